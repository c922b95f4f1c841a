using UnityEngine;

//Base class for mono behaviour singeltons.
//Usage:
//public class GameCanvas : SingeltonBehaviour<GameCanvas>

public abstract class SingeltonBehaviour<T> : MonoBehaviour where T : SingeltonBehaviour<T>
{
	//parent class T is the implementing one
	private static T privateInstance = null;

    protected SingeltonBehaviour() {}

    /// <summary>
    /// Finds an existing T in the scene, or creates a GameObject carrying T when none exists. Init
    /// runs when this getter finds the instance; a created one runs it in its own Awake.
    /// </summary>
    public static T instance
	{
		get
		{
			if ( privateInstance == null)
			{
				privateInstance = FindObjectOfType(typeof(T)) as T;

                if (privateInstance == null)
                {
                    Debug.LogWarning("No instance of " + typeof(T) + " found, one will be automatically instantiated.");
                    GameObject GO = new GameObject("Singelton " + typeof(T), typeof (T));
                    privateInstance = GO.GetComponent<T>();
                    if (privateInstance == null)
                 	    Debug.LogError("Something bad happened when trying to instantiate " +typeof (T));
                }
				else
					privateInstance.Init();
			}
			return privateInstance;
		}
	}

	/// <summary>
	/// The first Awake becomes the instance. Later copies neither replace it nor get Init.
	/// </summary>
	void Awake() {
        if ( privateInstance == null)
        {
			privateInstance = this as T;
			privateInstance.Init ();
		}
	}

    /// <summary>
    /// Called when instance is first referenced
    /// </summary>
	public virtual void Init() { }

    void OnApplicationQuit() 
    {
		// Cleared so the next access searches again.
		privateInstance = null;
	}
}
