/*
 * Turns a fixed list of item objects on and off, all at once, one index at a time with
 * wrap-around, or one after another over a given time. GetItemDistance places item i at start +
 * distance / count * (i + 1) along the track, shifting by whole track lengths for indices outside
 * 0 to count - 1. Awake applies activeOnAwake to the items and empties the list when it meets a
 * null entry. count must not exceed the number of items, since wrapped indices are used on the
 * array directly.
 */
using System.Collections;
using UnityEngine;

[ExecuteInEditMode]
public class CollectionSpawner : MonoBehaviour
{
	[SerializeField]
	public GameObject[] items;
	[Range (1, 100)]
	public int count = 1;
	public float start = 0;
    public bool activeOnAwake = true;
	public float distance = 500;

    public void Show(float animationTime = 0f)
    {
        
        // A time of zero, or below float.Epsilon, shows everything in the same frame.
        if (animationTime < float.Epsilon)
        {
            foreach (GameObject item in items)
            {
                item.SetActive(true);
            }
        }
        else
        {
            foreach (GameObject item in items)
            {
                item.SetActive(false);
            }

            // Items are hidden first, then revealed in order by a coroutine hosted on the race
            // controller's object.
            RaceController.Instance.StartCoroutine(AnimateItems(animationTime, true));
        }

    }

	public void Show (int index, int count)
	{
		int last = index + count;
		// An int argument binds to Show(int), so each index here is wrapped on its own.
		for (int i = index; i < last; ++i) { Show (i); }
	}

	public void Show (int index)
	{
		// Wraps into 0 to count - 1; with count 5, index -1 becomes 4 and index 7 becomes 2.
		while (index < 0) { index += count; }
		while (index >= count) { index -= count; }
		items [index].SetActive (true);
	}

	public void Hide (int index)
	{
		while (index < 0) { index += count; }
		while (index >= count) { index -= count; }
		items [index].SetActive (false);
	}

	public float GetItemDistance (int index)
	{
		float offsets = 0f;
		// With count 4, distance 500 and start 0, index 5 wraps to 1 with one track length added,
		// giving 250 plus the track length.
		while (index < 0) { index += count; offsets -= Track.Instance.trackLength; }
		while (index >= count) { index -= count; offsets += Track.Instance.trackLength; }

		float start = this.start + distance / count * (index + 1);
		start += offsets;
		return start;
	}

	void Awake ()
	{
		bool hasMissing = false;
		foreach (GameObject item in items)
		{
			if(item == null)
			{
				hasMissing = true;
				break;
			}
			item.SetActive( activeOnAwake );
		}

		// The list is cleared after the loop, so items before the null one have already been set.
		if (hasMissing)
			items = new GameObject[0];
	}

    IEnumerator AnimateItems(float animationTime, bool isVisible)
    {
        // With 2 seconds and 4 items, changes happen at 0, 0.5, 1.0 and 1.5 seconds; an empty list
        // skips the loop.
        float interval = animationTime / items.Length;
        int index = 0;

        while (index < items.Length)
        {
            items[index].SetActive(isVisible);
            index++;
           
            yield return new WaitForSeconds(interval);
        }
    }

    public void Hide(float animationTime = 0f)
    {
        if (animationTime < float.Epsilon)
        {
            foreach (GameObject item in items)
            {
                item.SetActive(false);
            }
        }
        else
             StartCoroutine(AnimateItems(animationTime, false));
    }
}
