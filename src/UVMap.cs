/*
 * UVData pairs an enabled flag and a target rect with a list of stored UVs. UVMap groups three of
 * these and reports which combination is enabled, which mesh code uses to choose each vertex's UV
 * layout. Enumerating a UVMap yields uv0, uv1 and uv2 in that order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class UVData : GameData {

	public bool enabled;
	public Rect rect;

	public UVData() {
		enabled = false;
		// The default rect is the unit square, so MapToRect returns inputs in 0..1 unchanged.
		rect = new Rect (0, 0, 1, 1);
		ClearUVs ();
	}

	public UVData( Rect rect ) {
		enabled = false;
		this.rect = rect;
		ClearUVs ();
	}

	public UVData( bool enabled ) {
		this.enabled = enabled;
		rect = new Rect (0, 0, 1, 1);
		ClearUVs ();
	}
	
	public UVData( bool enabled, Rect rect ) {
		this.enabled = enabled;
		this.rect = rect;
		ClearUVs ();
	}

	public List<Vector2> UVs { get; protected set; }

	public Vector2 this[ int index ] {
		get {
			return UVs [index];
		}
	}

	public void ClearUVs() {
		UVs = new List<Vector2>();
	}

	public Vector2 GetUV( float x, float y ) {
		// Mathf.Lerp clamps, so inputs outside 0..1 land on the rect edges; for example, rect
		// (0.5,0,0.5,1) sends x 0.5 to 0.75.
		return new Vector2 (Mathf.Lerp (rect.xMin, rect.xMax, x), Mathf.Lerp (rect.yMin, rect.yMax, y));
	}

	public Vector2 MapToRect( Vector2 uv ) {
		return GetUV (uv.x, uv.y);
	}
}

[System.Serializable]
public class UVMap : GameData, IEnumerable {
	public UVData      uv0;
	public UVData      uv1;
	public UVData      uv2;

	public UVMap( UVData uv0 = null, UVData uv1 = null, UVData uv2 = null  ) {
		// Missing channels become disabled placeholders, so the three fields are non-null after
		// construction.
		this.uv0 = uv0 ?? new UVData (false);
		this.uv1 = uv1 ?? new UVData (false);
		this.uv2 = uv2 ?? new UVData (false);
	}

	public UVChannels Channels {
		get {
			// Only these exact enabled combinations are recognised; any other mix returns None.
			if( uv0.enabled && !uv1.enabled && !uv2.enabled ) return UVChannels.First;
			if( uv0.enabled && uv1.enabled && !uv2.enabled ) return UVChannels.FirstAndSecond;
			if( uv0.enabled && !uv1.enabled && uv2.enabled ) return UVChannels.FirstAndLightmap;
			if( uv0.enabled && uv1.enabled && uv2.enabled ) return UVChannels.All;
			return UVChannels.None;
		}
	}

	/// <summary>
	/// Any index other than 0, 1 or 2 returns null.
	/// </summary>
	public UVData this[ int listIndex ] {
		get {
			switch( listIndex ) {
				case 0: return uv0;
				case 1: return uv1;
				case 2: return uv2;
			}
			return null;
		}
	}

	public void ClearUVs() {
		uv0.ClearUVs ();
		uv1.ClearUVs ();
		uv2.ClearUVs ();
	}

	IEnumerator IEnumerable.GetEnumerator () {
		return GetEnumerator ();
	}

	public UVMappingEnumerator GetEnumerator () {
		return new UVMappingEnumerator (this);
	}

	public class UVMappingEnumerator : IEnumerator {
		int            index;
		UVMap           collection;

		public UVMappingEnumerator (UVMap map) {
			collection = map;
			index      = -1;
		}

		object IEnumerator.Current {
			get {
				return Current;
			}
		}

		public void Reset() {
			index = -1;
		}

		public bool MoveNext() {
			index++;
			// Three steps yield uv0, uv1 and uv2. Reading Current before the first MoveNext or
			// after the end goes through the indexer and returns null.
			return index < 3;
		}

		public UVData Current {
			get { return collection[index]; }
		}
	}
}
