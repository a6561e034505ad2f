/*
 * Sub-action that writes one character's furry flag to the profile database. OnStart passes the
 * enum name of characterTag, such as "MO", and isFurry to UpdatePersonIsFurry, then ends at once.
 */
using UnityEngine;
using SelveFen;
using System;

namespace SelveFen
{
[System.Serializable]
[SubActionNoWait]
[SubActionGroup(SubActionGroup.Database)]
public class SubActionSaveCharacter : SubAction
{
	/// <summary>
	/// The enum names are the keys sent to the database, so renaming one changes the key.
	/// </summary>
	public enum CharacterTag{ MO, ZO, VI, NO, EL, XA,  CR}
 public CharacterTag characterTag; 
 public bool isFurry;
 public ProfileDatabaseManager profileDatabaseManager;
	 #region Public methods
	 public override string GetName()
    {  
        return characterTag.ToString() + " ZAPISANO W BAZIE JAKO " + ((isFurry == false) ? "LUDZIA" : "FUTRZAKA");
    }
	#endregion
	#region Protected methods

    protected override void OnStart()
    {
		profileDatabaseManager.UpdatePersonIsFurry(characterTag.ToString(), isFurry);
		isEnded = true;
    }

    protected override void OnUpdate()
    {
    }

    #endregion
}
}
