/*
 * Sub-action that inserts infoQuestText through the info-quest manager unless the manager reports
 * that text as already present. In that case it logs an error and inserts nothing. Either way it
 * ends within OnStart.
 */
using UnityEngine;
using SelveFen;
using System;

namespace SelveFen
{
[System.Serializable]
[SubActionNoWait]
[SubActionGroup(SubActionGroup.Database)]
public class SubActionAddToDBInfoQuest : SubAction
{
 	public string infoQuestText;
	public InfoQuestManager infoQuestManager;
	 #region Public methods
	 public override string GetName()
    {  
        return "ADDED TO DB INFOQUEST: '" + infoQuestText + "'"; 
    }
	#endregion
	#region Protected methods

    protected override void OnStart()
    {

		if(infoQuestManager.CheckIsItInfoQuest(infoQuestText) == true)
		{
			Debug.LogError("PODANY INFO QUEST JUZ ISTNIEJE");
		}
		else 
		{
			infoQuestManager.InsertInfoQuest(infoQuestText);
		}
		
		isEnded = true;
    }

    protected override void OnUpdate()
    {
    }

    #endregion
}
}
