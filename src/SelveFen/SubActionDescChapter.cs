/*
 * Sub-action that hands chapter number whatChapter and description number descQueue to the
 * description manager's ChangeIsActiveDescChapter, then ends within OnStart. DescQueueCount
 * reports descQueue unchanged, and GetName shows both numbers.
 */
using UnityEngine;
using SelveFen;
using System;

namespace SelveFen
{
[System.Serializable]
[SubActionNoWait]
[SubActionGroup(SubActionGroup.Database)]
public class SubActionDescChapter : SubAction
{
	public string l_message = string.Empty;
	public int whatChapter;
	public int descQueue;
    public GUIWindowJournal guiWindowJournal;
	public DescChapterManager descChapterManager; 

public int DescQueueCount ()
	{
		return descQueue;
	}
	
	#region Public methods
	 public override string GetName()
    {  
        return "AKTYWOWANO - OPIS: " + descQueue + " W ROZDZIALE: " + whatChapter; 
    }
	#endregion
	#region Protected methods

    protected override void OnStart()
    {
		descChapterManager.ChangeIsActiveDescChapter(whatChapter, descQueue);
		isEnded = true;
    }

    protected override void OnUpdate()
    {
    }

    #endregion
}
}
