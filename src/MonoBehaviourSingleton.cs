using UnityEngine;

 /// <summary>
/// Be aware this will not prevent a non singleton constructor
///   such as `T myT = new T();`
/// To prevent that, add `protected T () {}` to your singleton class.
/// </summary>
public class MonoBehaviourSingleton<TSelfType> : MonoBehaviour
where TSelfType : MonoBehaviour
{
	static TSelfType m_Instance;
	public static TSelfType Instance
	{
		get
		{
			// Once quitting has started, this returns the stored value, possibly null, instead of
			// creating an object during teardown.
			if(m_Instance == null && !isQuitting)
			{
				m_Instance =(TSelfType) FindObjectOfType(typeof(TSelfType));

			
				// Create a new game object and add the component
				if (m_Instance == null)
					m_Instance = new GameObject(typeof(TSelfType).Name).AddComponent<TSelfType>();
				
				// Also applies to an instance found in the scene, so it survives later scene
				// loads.
				DontDestroyOnLoad(m_Instance.gameObject);
			}
			
			return m_Instance;
		}
	}
	static bool isQuitting = false;
	public void OnApplicationQuit()
	{
		isQuitting = true;
	}
}
