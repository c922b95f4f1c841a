/*
 * Caches the BaseTransition components on its own GameObject at Awake and passes every SetTime and
 * SetColor call on to each of them. Show and Hide switch the GameObject on or off together with
 * the emission of each listed particle system.
 */
using UnityEngine;
using System.Collections.Generic;

public class FXController : MonoBehaviour
{
	public List<ParticleSystem> particleSystems;

	public MonoBehaviour projectile;

    private BaseTransition[] transitions;

	// Use this for initialization
	void Awake ()
	{
        transitions = GetComponents<BaseTransition>();
    }

    /// <summary>
    /// Matches the exact runtime type, so subclasses of T are not returned. Returns null when there
    /// is no match.
    /// </summary>
    public T GetTransition<T>() where T : BaseTransition
    {
        foreach (BaseTransition transition in transitions)
        {
            if (transition.GetType() == typeof(T))
            {
                return (T)transition;
            }
        }
        return null;
    }

    public List<T> GetTransitions<T>() where T : BaseTransition
    {
        List<T> transitionList = new List<T>();
        foreach (BaseTransition transition in transitions)
        {
            if (transition.GetType() == typeof(T))
            {
                transitionList.Add((T)transition);
            }
        }
        return transitionList;
    }

    public void SetTime(float t)
    {
        // Returns without effect if called before Awake has filled the array.
        if (transitions == null)
        {
            return;
        }

        foreach (BaseTransition transition in transitions)
        {
            transition.SetTime(t);
        }
    }

    public void SetColor(Color c)
    {
        if (transitions == null)
        {
            return;
        }

        foreach (BaseTransition transition in transitions)
        {
            transition.SetColor(c);
        }
    }

	public void Show()
	{
        // The object is activated before emission is turned on. Null entries in the list are
        // logged and skipped, so one missing system does not stop the rest.
        gameObject.SetActive(true);
        foreach (ParticleSystem system in particleSystems)
        {
            if (system == null)
            {
                Debug.LogError("Null particle system in" + gameObject.name);
                continue;
            }

            system.enableEmission = true;
        }
	}

	public void Hide()
	{
        gameObject.SetActive(false);
		foreach(ParticleSystem system in particleSystems)
		{
			if (system == null)
			{
				Debug.LogError ("Null particle system in" + gameObject.name);
				continue;
			}
			
			system.enableEmission = false;
		}
	}
}
