// Stand-in for Final IK's LookAtIK (RootMotion.FinalIK): nothing is solved; the solver keeps its values.
// Written from its callers in src/.
using System;
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class LookAtIK : MonoBehaviour
    {
        public IKSolverLookAt solver = new IKSolverLookAt();
    }

    [Serializable]
    public class IKSolverLookAt
    {
        [Serializable]
        public class LookAtBone
        {
            public Transform transform;
        }

        public Vector3 IKPosition;
        public float IKPositionWeight = 1f;
        public float bodyWeight = 0.5f;
        public float headWeight = 0.5f;
        public float eyesWeight = 1f;
        public LookAtBone head = new LookAtBone();
    }
}
