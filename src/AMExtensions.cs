using UnityEngine;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;


/// <summary>
/// Extension helpers for transforms, components, layers, colours, enums, lists, numbers, vectors,
/// quaternions and meshes.
/// </summary>
public static class AMExtensions {

	public enum SearchMode { Shallow, Deep }

	/// <summary>
	/// Each child's own name is checked before its subtree, so in Deep mode the first match in
	/// depth-first order wins. Returns null when nothing matches.
	/// </summary>
	public static Transform FindInChildren(this Transform transform, string name, SearchMode searchMode)
	{
		foreach (Transform child in transform)
		{
			if (child.name == name) return child;
			if (searchMode == SearchMode.Deep) {
				Transform found = FindInChildren(child, name, searchMode);
				if (found != null) return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Only the immediate parent is compared. Returns null when there is no parent or its name
	/// differs.
	/// </summary>
	public static Transform FindInParent(this Transform transform, string name, SearchMode searchMode)
	{
		if (transform.parent != null && transform.parent.name == name)
			return transform.parent;
		return null;
	}

	public static Transform FindInChildren(this GameObject gameObject, string name, SearchMode searchMode)
	{
		return FindInChildren (gameObject.transform, name, searchMode);
	}

	/// <summary>
	/// This object's own components come first, then each child's subtree in child order. Shallow
	/// returns only this object's components.
	/// </summary>
	public static List<T> FindComponents<T>(this Component component, SearchMode searchMode) where T : Component
	{
		List<T> components = new List<T>(); 
		components.AddRange (component.GetComponents<T>());
		if (searchMode == SearchMode.Deep) {
			foreach (Transform child in component.transform) {
				components.AddRange(FindComponents<T>(child, searchMode));
			}
		}
		return components;
	}

	/// <summary>
	/// Same traversal and order as the Component overload, starting from this GameObject.
	/// </summary>
	public static List<T> FindComponents<T>(this GameObject gameObject, SearchMode searchMode) where T : Component
	{
		List<T> components = new List<T>(); 
		components.AddRange (gameObject.GetComponents<T>());
		if (searchMode == SearchMode.Deep) {
			foreach (Transform child in gameObject.transform) {
				components.AddRange(FindComponents<T>(child, searchMode));
			}
		}
		return components;
	}

	/// <summary>
	/// This object's own component wins. In Deep mode the first child subtree that yields one is
	/// used. Returns null when none is found.
	/// </summary>
	public static T FindComponentInChildren<T>(this GameObject gameObject, SearchMode searchMode) where T : Component
	{
		T component = gameObject.GetComponent<T> ();
		if (component == null) {
			if (searchMode == SearchMode.Deep) {
				foreach (Transform child in gameObject.transform) {
					component = child.FindComponentInChildren<T>(searchMode);
					// Unity's bool conversion on the component treats destroyed components as
					// missing as well as null ones.
					if (component) {
						return component;
					}
				}
			}
		}
		return component;
	}
	
	public static T FindComponentInChildren<T>(this Component component, SearchMode searchMode) where T : Component
	{
		T foundComponent = component.GetComponent<T> ();
		if (foundComponent == null) {
			if (searchMode == SearchMode.Deep) {
				foreach (Transform child in component.transform) {
					foundComponent = child.FindComponentInChildren<T>(searchMode);
					if (foundComponent) {
						return foundComponent;
					}
				}
			}
		}
		return foundComponent;
	}

	/// <summary>
	/// The walk starts at this transform itself, so the caller's own object is checked before its
	/// parents. Returns null once the root has been passed.
	/// </summary>
	public static T FindComponentInParents<T>(this Component component) where T : Component
	{
		var t = component.transform;
		while (t != null)
		{
			var comp = t.GetComponent<T>();
			if (comp != null)
			{
				return comp;
			}
			t = t.parent;
		}
		return null;
	}

	/// <summary>
	/// Generic method used so the caller doesn't have to cast the result.
	/// </summary>
	
	public static T Instantiate<T>(this UnityEngine.Object component, T objectPrefab) where T : UnityEngine.Object
	{
		return UnityEngine.Object.Instantiate(objectPrefab) as T;
	}

	/// <summary>
	/// Ordered nearest first, from this transform up to the root.
	/// </summary>
	public static List<T> FindComponentsInParents<T>(this Component component) where T : Component
	{
		var list = new List<T>();
		var t = component.transform;
		while (t != null)
		{
			var comp = t.GetComponent<T>();
			if (comp != null)
			{
				list.Add(comp);
			}
			t = t.parent;
		}
		return list;
	}

	/// <summary>
	/// Defaults to Shallow, so child colliders keep their state unless Deep is passed.
	/// </summary>
	public static void ToggleAllCollisions(this GameObject gameObject, bool enabled, SearchMode searchMode = SearchMode.Shallow)
	{
		var collidersFound = gameObject.transform.FindComponents<Collider> (searchMode);
		foreach (Collider collider in collidersFound) {
			collider.enabled = enabled;
		}
	}

	public static void ToggleAllRenderers(this GameObject gameObject, bool enabled, SearchMode searchMode = SearchMode.Shallow)
	{
		var renderersFound = gameObject.transform.FindComponents<Renderer> (searchMode);
		foreach (Renderer renderer in renderersFound) {
			renderer.enabled = enabled;
		}
	}

	/// <summary>
	/// Recurses through every descendant, not just direct children.
	/// </summary>
	public static void SetLayerRecursively(this GameObject gameObject, int layer)
	{
		gameObject.layer = layer;
		foreach (Transform child in gameObject.transform) {
			SetLayerRecursively (child.gameObject, layer);
		}
	}

	/// <summary>
	/// Bit i is set when the given layer collides with layer i in the physics matrix. -1 means the
	/// object's own layer. Example: if layer 0 ignores only layer 8, the mask is every bit except 1
	/// &lt;&lt; 8.
	/// </summary>
	public static int GetCollisionMask(this GameObject gameObject, int layer = -1)
	{
		if (layer == -1)
			layer = gameObject.layer;
		var collisionMask = 0;
		// Unity has 32 layers, one per bit of the int, so the mask goes negative when layer 31
		// collides.
		for (var i = 0; i < 32; i++)
			collisionMask |= ((!Physics.GetIgnoreLayerCollision(layer, i)) ? 1 : 0) << (i);
		return collisionMask;
	}

	#region Color
	
	/// <summary>
	/// Returnes a new color that is derived from an existing one by setting its alpha channel.
	/// </summary>
	public static Color WithAlpha(this Color color, float alpha)
	{
		return new Color(color.r, color.g, color.b, alpha);
	}
	
	/// <summary>
	/// Blends a color with another color.
	/// </summary>
	public static Color Blend(this Color a, Color b, float weight = 0.5f, bool mixAlpha = true) {
		// The original alpha is saved first because Lerp overwrites it.
		var ca = a.a;
		// A weight of 0 keeps a and 1 gives b. Color.Lerp clamps the weight to 0..1.
		a = Color.Lerp (a, b, weight);
		if (!mixAlpha)
			a.a = ca;
		return a;
	}
	
	#endregion
	
	#region Enum
	
	/// <summary>
	/// Method that allows enums to work with flags attribute (Extension method of the Enum class)
	/// </summary>
	public static bool HasFlag(this Enum variable, Enum value) 
	{ 
		// A null variable counts as having no flags. A null value throws instead.
		if (variable == null) 
			return false; 
		
		if (value == null) 
			throw new ArgumentNullException("value"); 
		
		// The value must be a named member of variable's enum type, so an undeclared combination
		// of flags is rejected.
		if (!Enum.IsDefined(variable.GetType(), value)) { 
			throw new ArgumentException(string.Format( 
				"Enumeration type mismatch.  The flag is of type '{0}', was expecting '{1}'.", 
				value.GetType(), variable.GetType())); 
		} 
		
		// True only when every bit of value is set. Example: variable 0b0110 with value 0b0100
		// gives true, and with 0b0101 gives false.
		var flagBits = Convert.ToUInt64(value); 
		return ((Convert.ToUInt64(variable) & flagBits) == flagBits); 
		
	} 
	
	#endregion

	#region IList<T>
	
	/// <summary>
	/// Shuffle the specified list (Fisher-Yates shuffle).
	/// </summary>
	public static void Shuffle<T>(this IList<T> list)
	{
		// Each position swaps with a random position at or after it. Integer Random.Range excludes
		// its max, so randomIndex falls in index..Count-1.
		for (var index = 0; index < list.Count; ++index) {
			var temp = list[index];
			var randomIndex = UnityEngine.Random.Range(index, list.Count);
			list[index] = list[randomIndex];
			list[randomIndex] = temp;
		}
	}
	
	/// <summary>
	/// Create and fills a list of a certain size with a specified value.
	/// </summary>
	public static IList<T> Fill<T>(this IList<T> list, T item, int count)
	{
		// Appends to whatever the list already holds. A count of zero or less adds nothing.
		for (var index = 0; index < count; ++index) {
			list.Add(item);
		}
		return list;
	}
	
	/// <summary>
	/// Gets the last value.
	/// </summary>
	public static T GetLast<T>(this IList<T> list)
	{
		// Throws on an empty list.
		return list [list.Count - 1];
	}
	
	/// <summary>
	/// Gets the first value.
	/// </summary>
	public static T GetFirst<T>(this IList<T> list)
	{
		return list [0];
	}
	
	/// <summary>
	/// Gets a random value.
	/// </summary>
	public static T GetRandom<T>(this IList<T> list)
	{
		// The integer overload excludes the upper bound, so any index from 0 to Count-1 can be
		// picked. An empty list throws on the index.
		var randomIndex = UnityEngine.Random.Range (0, list.Count);
		return list [randomIndex];
	}
	
	/// <summary>
	/// Gets the next item in list wrapping around if required.
	/// </summary>
	public static T NextWrapped<T>(this IList<T> list, int index)
	{
		// Only the last index wraps. Example: with Count 4, index 3 gives 0 and index 1 gives 2.
		var nextIndex = index == list.Count - 1 ? 0 : index + 1;
		return list [nextIndex];
	}

	/// <summary>
	/// Same as NextWrapped, but also returns the next index (not reference)
	/// </summary>
	public static T NextWrapped<T>(this IList<T> list, int index, out int nextIndex)
	{
		nextIndex = index == list.Count - 1 ? 0 : index + 1;
		return list [nextIndex];
	}
	
	/// <summary>
	/// Gets the previous item in list wrapping around if required.
	/// </summary>
	public static T PrevWrapped<T>(this IList<T> list, int index)
	{
		// Only index 0 wraps. Example: with Count 4, index 0 gives 3.
		var prevIndex = index == 0 ? list.Count - 1 : index - 1;
		return list [prevIndex];
	}

	/// <summary>
	/// Same as PrevWrapped, but also returns the previous index (not reference)
	/// </summary>
	public static T PrevWrapped<T>(this IList<T> list, int index, out int prevIndex)
	{
		prevIndex = index == 0 ? list.Count - 1 : index - 1;
		return list [prevIndex];
	}
	
	#endregion
	
	#region number
	
	/// <summary>
	/// Returns a 0..1 ratio, not a value times 100. Example: 25 of 200 gives 0.125. The casts avoid
	/// integer division, and a zero value gives infinity or NaN.
	/// </summary>
	public static float PercentageOf(this int number, int value)
	{
		return  (float)number / (float)value;
	}
	
	public static float PercentageOf(this int number, float value)
	{
		return number / value;
	}

	public static float PercentageOf(this float number, float value)
	{
		return number / value;
	}

	#endregion

	#region Vector3
	
	/// <summary>
	/// Result is in radians. Acos of the dot product is the angle only when both vectors are unit
	/// length.
	/// </summary>
	public static float AngleTo(this Vector3 a, Vector3 b) {
		if (a == b)
			return 0;
		return Mathf.Acos(Vector3.Dot(a,b));
	}
	
	/// <summary>
	/// The sign is negative when the cross product points away from the normal.
	/// </summary>
	public static float SignedAngleTo(this Vector3 a, Vector3 b, Vector3 normal) {
		var angle = a.AngleTo(b);
		var cross = Vector3.Cross(a, b);
		return Vector3.Dot(cross, normal) < 0 ? -angle : angle;
	}
	
	/// <summary>
	/// Returns a copied vector mirrored on the X axis
	/// </summary>
	public static Vector3 MirrorX(this Vector3 vector)
	{
		return new Vector3(-vector.x, vector.y, vector.z);
	}
	
	/// <summary>
	/// Returns a copied vector mirrored on the Y axis
	/// </summary>
	public static Vector3 MirrorY(this Vector3 vector)
	{
		return new Vector3(vector.x, -vector.y, vector.z);
	}
	
	/// <summary>
	/// Returns a copied vector mirrored on the Z axis
	/// </summary>
	public static Vector3 MirrorZ(this Vector3 vector)
	{
		return new Vector3(vector.x, vector.y, -vector.z);
	}

	/// <summary>
	/// Angle is in degrees.
	/// </summary>
	public static Vector3 Rotate(this Vector3 vector, float angle, Vector3 axis)
	{
		return Quaternion.AngleAxis(angle, axis) * vector;
	}

	public static Vector3 Pitch(this Vector3 vector, float angle)
	{
		return vector.Rotate(angle, Vector3.right);
	}

	public static Vector3 Roll(this Vector3 vector, float angle)
	{
		return vector.Rotate(angle, Vector3.forward);
	}

	public static Vector3 Yaw(this Vector3 vector, float angle)
	{
		return vector.Rotate(angle, Vector3.up);
	}

	// swaps vertices to create a new vector
	// in all proceeding methods, input is considered to originate from (0,0,0)

	public static Vector3 PitchUp90(this Vector3 vector)
	{
		return new Vector3(vector.x, vector.z, -vector.y);
	}

	public static Vector3 PitchDown90(this Vector3 vector)
	{
		return new Vector3(vector.x, -vector.z, vector.y);
	}

	public static Vector3 RollLeft90(this Vector3 vector)
	{
		return new Vector3(-vector.y, vector.x, vector.z);
	}

	public static Vector3 RollRight90(this Vector3 vector)
	{
		return new Vector3(vector.y, -vector.x, vector.z);
	}

	public static Vector3 YawLeft90(this Vector3 vector)
	{
		return new Vector3(-vector.z, vector.y, vector.x);
	}

	public static Vector3 YawRight90(this Vector3 vector)
	{
		return new Vector3(vector.z, vector.y, -vector.x);
	}
	
	/// <summary>
	/// The point is moved so the pivot sits at the origin, rotated, then moved back. Example:
	/// (2,0,0) around (1,0,0) by 90 degrees about up gives (1,0,-1).
	/// </summary>
	public static Vector3 RotateAroundPoint(this Vector3 vector, Vector3 pivot, Quaternion angle)
	{
		return angle * (vector - pivot) + pivot;
	}
	
	public static Vector3 RotateAroundPoint(this Vector3 vector, Vector3 pivot, float angle, Vector3 axis)
	{
		// axis * angle is used as Euler angles in degrees.
		return Quaternion.Euler(axis * angle) * (vector - pivot) + pivot;
	}
	
	#endregion
	
	#region Vector2
	
	/// <summary>
	/// Returns a copied vector with switched X and Y values.
	/// </summary>
	public static Vector2 Swap(this Vector2 vector)
	{
		return new Vector2 (vector.y, vector.x);
	}
	
	/// <summary>
	/// Returns a copied vector mirrored on the X axis
	/// </summary>
	public static Vector2 MirrorX(this Vector2 vector)
	{
		return new Vector2(-vector.x, vector.y);
	}
	
	/// <summary>
	/// Returns a copied vector mirrored on the Y axis
	/// </summary>
	public static Vector2 MirrorY(this Vector2 vector)
	{
		return new Vector2(vector.x, -vector.y);
	}
	
	/// <summary>
	/// Returns a copied vector restricted to 0..1 values.
	/// </summary>
	public static Vector2 Clamp01(this Vector2 vector)
	{
		vector.x = Mathf.Clamp01(vector.x);
		vector.y = Mathf.Clamp01(vector.y);
		return vector;
	} 
	
	public static Vector2 Clamp(this Vector2 vector, Vector2 min, Vector2 max) {
		vector.x = Mathf.Clamp(vector.x, min.x, max.x);
		vector.y = Mathf.Clamp(vector.y, min.y, max.y);
		return vector;
	}
	
	#endregion
		
	#region Quaternions
	
	public static float Length(this Quaternion q) {
		return Mathf.Sqrt(q.w*q.w + q.x*q.x + q.y*q.y + q.z*q.z);
	}
	
	public static Quaternion Normalize(this Quaternion q) {
		// A zero-length quaternion gives NaN components.
		var length = q.Length();
		return new Quaternion(q.x /= length, q.y /= length, q.z /= length, q.w /= length);
	}
	
	#endregion
	
	#region Meshes
	
	/// <summary>
	/// Unity mesh array properties return copies, so the new mesh shares no arrays with the source.
	/// </summary>
	public static Mesh Copy(this Mesh source) {
		var mesh = new Mesh();
		mesh.vertices = source.vertices;
		mesh.colors   = source.colors;
		mesh.uv       = source.uv;
		mesh.uv1      = source.uv1;
		mesh.uv2      = source.uv2;
		mesh.normals  = source.normals;
		mesh.tangents = source.tangents;
		// Triangles are assigned after the vertices because Unity checks the indices against the
		// current vertex count.
		mesh.triangles = source.triangles;
		// Bounds are rebuilt from the copied vertices.
		mesh.RecalculateBounds();
		return mesh;
	}
	#endregion
}
