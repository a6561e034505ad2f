/*
 * Sub-action that either shows an info-quest text in a UI Text or clears it. With a message set,
 * it looks the text up through the info-quest manager and localizes it with Language.Get in the
 * GUI table. It writes the result to txtInfoQuest and records the message as the manager's tag;
 * otherwise it blanks the text. It ends in OnStart.
 */
using UnityEngine;
using SelveFen;
using System;
using UnityEngine.UI;

namespace SelveFen
{
[System.Serializable]
[SubActionNoWait]
[SubActionGroup(SubActionGroup.Database)]
public class SubActionInfoQuest : SubAction
{
	public string l_tag = string.Empty;
 	public int infoQuestID;
	public float textPitch = 1;
	public string l_message;
	public Text txtInfoQuest;
	public InfoQuestManager infoQuestManager;

	 #region Public methods
	 public override string GetName()
    {  
		if (!string.IsNullOrEmpty(l_message))
        {
            return "PROMPT: '" + l_message + "'";
        }
		else
		{
		return "RESET INFO QUEST";
		}
	}
	#endregion
	#region Protected methods

    protected override void OnStart()
    {
		if(l_message != string.Empty)
		{
			txtInfoQuest.text = Language.Get(infoQuestManager.GetInfoQuestText(l_message), "GUI");
			infoQuestManager.tagInfoQuest = l_message;
		}
		else
		{
			txtInfoQuest.text = string.Empty;
		}
		isEnded = true;
    }

    protected override void OnUpdate()
    {
    }

    #endregion
}
}
