/*
 * Reads a UI Text as a number, adds value to it or subtracts value from it, writes the result back
 * and finishes. A null text is skipped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SelveFen
{
	[Serializable]
	[SubActionNoWait]
	[SubActionGroup(SubActionGroup.Scene)]
	public class SubActionModifyTextUI : SubAction
	{

		public enum ActionType
		{
			Add,
			Substract
		}
		public ActionType	actionType = ActionType.Add;
		public Text			text;

		public float		value;

		public override string GetName()
		{
			// A value of exactly 0 is shown as "NULL" in the label.
			return ((text != null ? text.name : "NULL") + "change to: " + (value != 0f ? value.ToString() : "NULL"));
		}

		protected override void OnStart()
		{
			if (text != null)
			{
				
				// float.Parse throws a FormatException when the text is not a number, such as an
				// empty label. Text "12" with Add and value 3 becomes "15".
				float val = float.Parse(text.text);
				if (actionType == ActionType.Add)
                {
					val += value;
				} else

                {
					val -= value;
				}
				text.text = val.ToString();
			}
			isEnded = true;
		}

		protected override void OnUpdate()
		{
		}
	}
}
