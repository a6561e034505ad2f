/*
 * Sub-action that passes chapterID to the chapter manager's UpdateChapterIsFinish when started and
 * ends in that same call, so OnUpdate has nothing to do.
 */
using UnityEngine;
using SelveFen;
using System;

namespace SelveFen
{
[System.Serializable]
[SubActionNoWait]
[SubActionGroup(SubActionGroup.Database)]
public class SubActionActiveChapter : SubAction
{
 	public int chapterID;
 	public ChapterManager chapterManager; 
	
	 #region Public methods
	 public override string GetName()
    {  
        return "AKTYWOWANO ROZDZIAL: " + chapterID; 
    }
	#endregion
	#region Protected methods

    protected override void OnStart()
    {
		chapterManager.UpdateChapterIsFinish(chapterID);
		isEnded = true;
    }

    protected override void OnUpdate()
    {
    }

    #endregion
}
}
