/*
 * Publishes wind settings as global shader properties every frame, edit mode included: the forward
 * axis as direction with strength in w, and turbulence times five. A gizmo arrow shows the
 * direction.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WindController : MonoBehaviour 
{
    public Vector3 direction;
    [Range(0f, 25f)]
    public float strength;
    [Range(0f, 1f)]
    public float turbulence;

    public int runtimeFactor = 1;

	void Awake ()
    {
	}

	void Update ()
    {
        // Overwritten every frame, so only the object's rotation sets the direction.
        direction= transform.forward;
        Shader.SetGlobalVector("_WindDirection", new Vector4(direction.x, direction.y, direction.z, strength));
        Shader.SetGlobalFloat("_WindTurbulence", turbulence * 5);
    }
    
    void OnDrawGizmos()
    {
        DebugUtility.DrawArrow(transform.position, transform.rotation, 15f, 5f, 30f, Color.blue);
    }
}
