/*
 * Sub-action that copies a character's flag from the profile database into the condition system.
 * OnStart asks pDM for the person condition under the enum name of character and turns it into a
 * boolean. It stores that boolean through the DataStorage singleton in the condition held by iOC's
 * furryCheckCondition, then ends at once.
 */
using System;
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    [SubActionNoWait]
    [SubActionGroup(SubActionGroup.Characters)]
	public class SubActionSetCharacterDatabase : SubAction
    {
        /// <summary>
        /// Only the names matter here, since ToString is what reaches the database; the order
        /// differs from SubActionSaveCharacter's enum.
        /// </summary>
        public enum Character { MO, NO, ZO, VI, EL, XA, CR }

        public InteractiveObjectCharacter iOC;

        public Character character;

        public ProfileDatabaseManager pDM;
        public Condition condition;

        #region Public methods

        public override string GetName()
        {
            if (iOC == null)
            {
                return "Set Condition...";
            }
            else
            {
                return "Set to " + iOC.l_name;
            }
        }

        #endregion

        #region Protected methods

        protected override void OnStart()
        {
            if (iOC != null)
            {
                MonoBehaviourSingleton<DataStorage>.Instance.SetCondition(iOC, iOC.furryCheckCondition.condition, CheckCharacterCondition(character));
                Debug.Log("ZMIENIONO CONDITION W CHARACTER SELVEFEN");
            }

            isEnded = true;
        }

        protected override void OnUpdate()
        {
        }

        public bool CheckCharacterCondition(Character character)
        {
            bool result = false;

            // Zero maps to false; any other number, including a negative one, maps to true.
            if (pDM.GetPersonCondition(character.ToString()) == 0)
            {
                result = false;
            }
            else
            {
                result = true;
            }
            return result;
        }

        #endregion
    }
}
