/*
 * Loads the named scene and finishes. The InteractiveSystem singleton is told about the exit
 * first, while the current scene is still loaded.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SelveFen
{
	[Serializable]
	[SubActionNoWait]
	[SubActionGroup(SubActionGroup.Scene)]
	public class SubActionLoadScene : SubAction
	{
		public string sceneToLoad = string.Empty;

		public override string GetName()
		{
			return "Load Scene: " + sceneToLoad;
		}

		protected override void OnStart()
		{
			MonoBehaviourSingleton<InteractiveSystem>.Instance.OnSceneExit();
			SceneManager.LoadScene(sceneToLoad);
			isEnded = true;
		}

		protected override void OnUpdate()
		{

		}
	}
}
