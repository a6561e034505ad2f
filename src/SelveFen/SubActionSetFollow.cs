/*
 * Starts or stops one object following another. OnStart gets an IFollower from follower, either
 * directly or as a component of a GameObject. When objectToFollow is empty it calls EndFollow;
 * otherwise it calls StartFollow with the target's transform and the two distances. isEnded is set
 * in the same call.
 */
using UnityEngine;
using SelveFen;

namespace SelveFen
{
    [System.Serializable]
    [SubActionNoWait]
    [SubActionGroup(SubActionGroup.Movement)]
    public class SubActionSetFollow : SubAction
    {
        public UnityEngine.Object follower;

        public UnityEngine.Object objectToFollow;

        /// <summary>
        /// startDistance and endDistance go unchanged to StartFollow, and the IFollower decides
        /// what they mean.
        /// </summary>
        public float startDistance = 2f;
        public float endDistance = 0.5f;

        public override string GetName()
        {
            return "Follow " + (objectToFollow != null ? objectToFollow.name : "NULL");
        }

        protected override void OnStart()
        {
            IFollower sureFollower = follower as IFollower;
            if (sureFollower == null && follower as GameObject != null)
            {
                sureFollower = (follower as GameObject).GetComponent<IFollower>();
            }

            if (sureFollower != null)
            {
                // Leaving objectToFollow empty is how following is switched off.
                if (objectToFollow == null)
                {
                    sureFollower.EndFollow();
                }
                else
                {
                    InteractiveObjectCharacter character = objectToFollow as InteractiveObjectCharacter;
                    // Characters and GameObjects both pass their transform. Any other object type,
                    // such as a bare Transform, leaves the follower as it was.
                    if (character != null)
                    {
                        sureFollower.StartFollow(character.transform, startDistance, endDistance);
                    }
                    else
                    {
                        GameObject gameObj = objectToFollow as GameObject;   // OTHER
                        if (gameObj != null)
                        {
                            sureFollower.StartFollow(gameObj.transform, startDistance, endDistance);
                        }
                    }
                }
            }

            // The step also ends when no follower is found.
            isEnded = true;
        }

        protected override void OnUpdate()
        {

        }
    }
}
