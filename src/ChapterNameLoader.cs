using UnityEngine;
using UnityEngine.UI;
using SelveFen;

/// <summary>
/// On start, shows a chapter title in chapterName and fades the camera in over time.
/// </summary>
public class ChapterNameLoader : MonoBehaviour {
	public Text chapterName; //ZMIENNE, KTORE TRZEBA RECZNIE ZASETOWAC!!!!
	public ChapterManager chapterManager;//ZMIENNE, KTORE TRZEBA RECZNIE ZASETOWAC!!!!
	public GameObject selectChapter;
	public float time = 1;
	// Use this for initialization
	void Start () {
		string nameChapter = null;
		// Needs a scene object named "SelectChapter" that carries a SelectChapter component.
		selectChapter = GameObject.Find("SelectChapter");
		if(selectChapter.GetComponent<SelectChapter>().selectChapter == true)
		{	
			// Uses whichChapter minus one, so 3 asks for GetChapterName(2).
			nameChapter = Language.Get(chapterManager.GetChapterName(selectChapter.GetComponent<SelectChapter>().whichChapter - 1), "GUI");
			chapterName.text = nameChapter;
		}
		else
		{
			// Otherwise asks for ChaptersCount() as the chapter index, with no subtraction.
			nameChapter = Language.Get(chapterManager.GetChapterName(chapterManager.ChaptersCount()), "GUI");
			chapterName.text = nameChapter;
		}
		MonoBehaviourSingleton<CameraEffectsSystem>.Instance.FadeIn(time, delegate()
        {
			Debug.Log("FADE IN");
        });
	}
	
	// Update is called once per frame
	void Update () {
	}
}
