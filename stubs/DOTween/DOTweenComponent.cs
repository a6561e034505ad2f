// Stand-in for DOTween (DG.Tweening): the hidden object, created on first use, whose Update
// advances every live tween by Time.deltaTime. Written from its callers in src/.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (instance == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            instance.tweens.Add(t);
        }

        // Tweens added during this step start on the next frame. As in DOTween's safe mode, a tween
        // whose target was destroyed, or that throws, is killed.
        void Update()
        {
            float dt = Time.deltaTime;
            int count = tweens.Count;
            for (int i = 0; i < count; i++)
            {
                Tween t = tweens[i];
                if (!t.active || t.sequenceParent != null) continue;
                if (!ReferenceEquals(t.target, null) && t.target == null)
                {
                    t.Kill();
                    continue;
                }
                try
                {
                    t.Update(dt);
                }
                catch (Exception e)
                {
                    t.Kill();
                    Debug.LogWarning("DOTween: a tween raised an error and was killed: " + e.Message);
                }
            }
            tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
        }
    }
}
