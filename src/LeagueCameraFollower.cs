/*
 * Each LateUpdate, moves the map camera toward the map's focus target, offset sideways along the
 * target's right axis. It either snaps to that point or eases toward it. One instance is kept in
 * the static Instance.
 */
using UnityEngine;

public class LeagueCameraFollower : MonoBehaviour
{
    public static LeagueCameraFollower Instance { get; private set; }

    public LeagueMapController map;
    Vector3 target;

    public float speed;
    public bool lerp;

    public float horOffset;

    void Start()
    {

    }

    void Awake()
    {
        // A second instance logs an error and destroys its whole GameObject, leaving the first as
        // Instance.
        if (Instance != null)
        {
            Debug.LogError("Cannot have more than one " + typeof(LeagueCameraFollower) + ". Source: " + this.gameObject.name);
            MonoBehaviour.DestroyImmediate(this.gameObject);
        }
        else
        {
            Instance = this;
        }
    }

    void OnDestroy()
    {
        // Instance is cleared only by its holder, so a destroyed duplicate cannot null the live
        // one.
        if (Instance == this)
        {
            Instance = null;
        }
    }


    void LateUpdate()
    {
        if (map == null) return;

        target = map.focusTarget.transform.position + map.focusTarget.transform.right * (this.horOffset);
        if (this.lerp)
        {
            // Each frame this covers a fraction deltaTime*speed of the remaining gap, e.g. speed 5
            // at 60 fps closes about 8%, so motion slows near the target.
            transform.position = Vector3.Lerp(transform.position, target, (Time.deltaTime * speed));
        }
        else
        {
            transform.position = target;
        }
    }
}
