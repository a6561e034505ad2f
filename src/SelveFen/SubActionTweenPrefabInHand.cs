/*
 * Sub-action that animates the prop held in a character's left or right hand to a target local
 * position, rotation and scale with DOTween. OnStart reads the character's CharacterProps and
 * builds one sequence with the three tweens running together over tweenTime. It appends a callback
 * that ends the sub-action when they finish. With no character, or no prop in the chosen hand, it
 * ends at once.
 */
using UnityEngine;
using DG.Tweening;

namespace SelveFen
{
    [SubActionGroup(SubActionGroup.Characters)]
    public class SubActionTweenPrefabInHand : SubAction
    {
        public InteractiveObjectCharacter character;
        /// <summary>
        /// Only Left is handled specially; every other PropAnatomyType value animates the
        /// right-hand prop.
        /// </summary>
        public SubActionAddPrefabToHand.PropAnatomyType hand = SubActionAddPrefabToHand.PropAnatomyType.Right;
        public float tweenTime = 1.0f;
        public Vector3 localPosition = Vector3.zero;
        [HideInInspector]
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public override string GetName()
        {
            return (character!=null ? character.l_name : "NULL") + " tween prop";
        }
        protected override void OnStart()
        {
            if (character!=null)
            {
                CharacterProps props = character.transform.GetComponent<CharacterProps>();
                if (hand == SubActionAddPrefabToHand.PropAnatomyType.Left)
                {
                    if (props.leftHandPrefab!=null)
                    {
                        // Join places all three tweens at the start of the sequence, so the
                        // sequence lasts tweenTime and the callback runs once after they all
                        // finish.
                        Sequence s = DOTween.Sequence();
                        s.Join(props.leftHandPrefab.DOScale(localScale, tweenTime));
                        s.Join(props.leftHandPrefab.DOLocalMove(localPosition, tweenTime));
                        s.Join(props.leftHandPrefab.DOLocalRotate(localRotation.eulerAngles, tweenTime));
                        // The appended callback is what lets this sub-action wait: it sets isEnded
                        // only after the joined tweens complete.
                        s.AppendCallback(OnEnd);
                    }
                    else
                    {
                        isEnded = true;
                    }
                }
                else
                {
                    if (props.rightHandPrefab != null)
                    {
                        // Same sequence as the left-hand case, applied to the right-hand prop.
                        Sequence s = DOTween.Sequence();
                        s.Join(props.rightHandPrefab.DOScale(localScale, tweenTime));
                        s.Join(props.rightHandPrefab.DOLocalMove(localPosition, tweenTime));
                        s.Join(props.rightHandPrefab.DOLocalRotate(localRotation.eulerAngles, tweenTime));
                        s.AppendCallback(OnEnd);
                    }
                    else
                    {
                        isEnded = true;
                    }
                }
            }
            else
            {
                isEnded = true;
            }
        }

        void OnEnd()
        {
            isEnded = true;
        }

        protected override void OnUpdate()
        {
        }

    }
}
