// Stand-in for the Unity engine (4.x): the geometry behind the physics stand-in. A collider is
// taken into world space through its transform (sphere, oriented box or a mesh's
// triangles) and tested with plain overlap and ray tests. Not a Unity class.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using NV = System.Numerics.Vector3;

namespace UnityEngine
{
	internal enum ShapeKind { Sphere = 0, Box = 2, Mesh = 3 }

	internal sealed class WorldShape
	{
		public Collider collider;
		public Rigidbody body;
		public ShapeKind kind;
		public NV center;
		public float radius;
		public NV axis0, axis1, axis2;    // box unit axes
		public float half0, half1, half2; // box half sizes along them
		public MeshData mesh;
		public NV min, max;               // world bounds


		public NV Axis(int i) { return i == 0 ? axis0 : i == 1 ? axis1 : axis2; }
		public float Half(int i) { return i == 0 ? half0 : i == 1 ? half1 : half2; }
	}

	// A mesh collider's triangles: read from the mesh again when the mesh, its vertex count or its
	// bounds change, put in world space again when the transform moves, with a bounding-volume
	// tree over the world triangles for ray and overlap queries.
	internal sealed class MeshData
	{
		public Mesh mesh;
		public int vertexCount;
		public Bounds bounds;
		public Vector3[] local;
		public int[] triangles;
		public NV o, x, y, z;
		public NV[] world;
		public NV min, max;
		// The tree: node bounds, children (-1 for a leaf) and each leaf's run of triangles in order.
		public List<NV> nodeMin = new List<NV>(), nodeMax = new List<NV>();
		public List<int> nodeLeft = new List<int>(), nodeRight = new List<int>(), nodeStart = new List<int>(), nodeCount = new List<int>();
		public int[] order;

		public bool Cooked(Mesh m)
		{
			return ReferenceEquals(mesh, m) && local != null && vertexCount == m.vertexCount && bounds == m.bounds;
		}

		public void Cook(Mesh m)
		{
			mesh = m;
			vertexCount = m.vertexCount;
			bounds = m.bounds;
			local = m.vertices;
			triangles = m.triangles;
			world = null;
		}

		public void Place(NV o, NV x, NV y, NV z)
		{
			if (world != null && this.o == o && this.x == x && this.y == y && this.z == z)
				return;
			this.o = o; this.x = x; this.y = y; this.z = z;
			world = new NV[local.Length];
			min = new NV(float.PositiveInfinity);
			max = new NV(float.NegativeInfinity);
			for (int i = 0; i < local.Length; i++)
			{
				Vector3 v = local[i];
				world[i] = o + x * v.x + y * v.y + z * v.z;
				min = NV.Min(min, world[i]);
				max = NV.Max(max, world[i]);
			}
			BuildTree();
		}

		void BuildTree()
		{
			nodeMin.Clear(); nodeMax.Clear(); nodeLeft.Clear(); nodeRight.Clear(); nodeStart.Clear(); nodeCount.Clear();
			int n = triangles.Length / 3;
			order = new int[n];
			var centroid = new NV[n];
			for (int i = 0; i < n; i++)
			{
				order[i] = i;
				centroid[i] = (world[triangles[i * 3]] + world[triangles[i * 3 + 1]] + world[triangles[i * 3 + 2]]) / 3f;
			}
			if (n > 0)
				BuildNode(0, n, centroid);
		}

		int BuildNode(int start, int count, NV[] centroid)
		{
			NV lo = new NV(float.PositiveInfinity), hi = new NV(float.NegativeInfinity);
			NV clo = lo, chi = hi;
			for (int i = start; i < start + count; i++)
			{
				int t = order[i] * 3;
				for (int k = 0; k < 3; k++)
				{
					lo = NV.Min(lo, world[triangles[t + k]]);
					hi = NV.Max(hi, world[triangles[t + k]]);
				}
				clo = NV.Min(clo, centroid[order[i]]);
				chi = NV.Max(chi, centroid[order[i]]);
			}
			int node = nodeMin.Count;
			nodeMin.Add(lo); nodeMax.Add(hi); nodeLeft.Add(-1); nodeRight.Add(-1); nodeStart.Add(start); nodeCount.Add(count);
			if (count <= 4)
				return node;
			NV extent = chi - clo;
			int axis = extent.X >= extent.Y && extent.X >= extent.Z ? 0 : extent.Y >= extent.Z ? 1 : 2;
			var keys = new float[count];
			var items = new int[count];
			for (int i = 0; i < count; i++)
			{
				items[i] = order[start + i];
				NV c = centroid[items[i]];
				keys[i] = axis == 0 ? c.X : axis == 1 ? c.Y : c.Z;
			}
			Array.Sort(keys, items);
			Array.Copy(items, 0, order, start, count);
			int half = count / 2;
			int left = BuildNode(start, half, centroid);
			int right = BuildNode(start + half, count - half, centroid);
			nodeLeft[node] = left;
			nodeRight[node] = right;
			return node;
		}

		// Whether a triangle whose bounds meet min..max passes the test.
		public bool AnyTriangle(NV qmin, NV qmax, Func<NV, NV, NV, bool> test)
		{
			if (order == null || order.Length == 0)
				return false;
			var stack = new Stack<int>();
			stack.Push(0);
			while (stack.Count > 0)
			{
				int node = stack.Pop();
				if (!Meets(nodeMin[node], nodeMax[node], qmin, qmax))
					continue;
				if (nodeLeft[node] >= 0)
				{
					stack.Push(nodeRight[node]);
					stack.Push(nodeLeft[node]);
					continue;
				}
				for (int i = nodeStart[node]; i < nodeStart[node] + nodeCount[node]; i++)
				{
					int t = order[i] * 3;
					NV p = world[triangles[t]], q = world[triangles[t + 1]], r = world[triangles[t + 2]];
					if (Meets(NV.Min(p, NV.Min(q, r)), NV.Max(p, NV.Max(q, r)), qmin, qmax) && test(p, q, r))
						return true;
				}
			}
			return false;
		}

		// Calls visit for each triangle in a leaf the ray (unit direction) reaches before maxDistance,
		// which visit may shorten by returning a nearer distance.
		public void RayTriangles(NV origin, NV dir, float maxDistance, Func<NV, NV, NV, float, float> visit)
		{
			if (order == null || order.Length == 0)
				return;
			var stack = new Stack<int>();
			stack.Push(0);
			while (stack.Count > 0)
			{
				int node = stack.Pop();
				if (!PhysicsShapes.RayBox(nodeMin[node], nodeMax[node], origin, dir, maxDistance))
					continue;
				if (nodeLeft[node] >= 0)
				{
					stack.Push(nodeRight[node]);
					stack.Push(nodeLeft[node]);
					continue;
				}
				for (int i = nodeStart[node]; i < nodeStart[node] + nodeCount[node]; i++)
				{
					int t = order[i] * 3;
					maxDistance = visit(world[triangles[t]], world[triangles[t + 1]], world[triangles[t + 2]], maxDistance);
				}
			}
		}

		static bool Meets(NV amin, NV amax, NV bmin, NV bmax)
		{
			return amin.X <= bmax.X && amax.X >= bmin.X && amin.Y <= bmax.Y && amax.Y >= bmin.Y && amin.Z <= bmax.Z && amax.Z >= bmin.Z;
		}
	}

	internal static class PhysicsShapes
	{
		static readonly ConditionalWeakTable<MeshCollider, MeshData> meshCache = new ConditionalWeakTable<MeshCollider, MeshData>();

		internal static NV N(Vector3 v) { return new NV(v.x, v.y, v.z); }
		internal static Vector3 U(NV v) { return new Vector3(v.X, v.Y, v.Z); }

		// The collider's shape in world space, or null when it has none (a mesh collider without mesh).
		internal static WorldShape Build(Collider c)
		{
			Transform t = c.transform;
			NV o = N(t.TransformPoint(Vector3.zero));
			NV x = N(t.TransformPoint(Vector3.right)) - o;
			NV y = N(t.TransformPoint(Vector3.up)) - o;
			NV z = N(t.TransformPoint(Vector3.forward)) - o;
			var s = new WorldShape { collider = c };

			SphereCollider sphere = c as SphereCollider;
			if (!ReferenceEquals(sphere, null))
			{
				s.kind = ShapeKind.Sphere;
				s.center = Apply(o, x, y, z, N(sphere.center));
				s.radius = Math.Abs(sphere.radius) * Math.Max(x.Length(), Math.Max(y.Length(), z.Length()));
				s.min = s.center - new NV(s.radius);
				s.max = s.center + new NV(s.radius);
				return s;
			}
			BoxCollider box = c as BoxCollider;
			if (!ReferenceEquals(box, null))
			{
				s.kind = ShapeKind.Box;
				s.center = Apply(o, x, y, z, N(box.center));
				NV size = N(box.size);
				SetAxis(s, 0, x * (size.X * 0.5f));
				SetAxis(s, 1, y * (size.Y * 0.5f));
				SetAxis(s, 2, z * (size.Z * 0.5f));
				NV e = NV.Abs(s.axis0 * s.half0) + NV.Abs(s.axis1 * s.half1) + NV.Abs(s.axis2 * s.half2);
				s.min = s.center - e;
				s.max = s.center + e;
				return s;
			}
			MeshCollider meshCollider = c as MeshCollider;
			if (!ReferenceEquals(meshCollider, null))
			{
				MeshData data = WorldMesh(meshCollider, o, x, y, z);
				if (data == null)
					return null;
				s.kind = ShapeKind.Mesh;
				s.mesh = data;
				s.min = data.min;
				s.max = data.max;
				return s;
			}
			// Colliders other than sphere, box and mesh ones get no shape here, so they are never
			// overlapped or hit, whereas Unity's physics also handles its other collider types
			// such as capsules.
			return null;
		}

		static NV Apply(NV o, NV x, NV y, NV z, NV p) { return o + x * p.X + y * p.Y + z * p.Z; }

		static void SetAxis(WorldShape s, int i, NV v)
		{
			float len = v.Length();
			NV unit = len > 0f ? v / len : (i == 0 ? NV.UnitX : i == 1 ? NV.UnitY : NV.UnitZ);
			if (i == 0) { s.axis0 = unit; s.half0 = len; }
			else if (i == 1) { s.axis1 = unit; s.half1 = len; }
			else { s.axis2 = unit; s.half2 = len; }
		}

		static MeshData WorldMesh(MeshCollider c, NV o, NV x, NV y, NV z)
		{
			Mesh mesh = c.sharedMesh;
			if (mesh == null || mesh.vertexCount == 0)
				return null;
			MeshData data = meshCache.GetValue(c, k => new MeshData());
			if (!data.Cooked(mesh))
				data.Cook(mesh);
			if (data.triangles.Length < 3)
				return null;
			data.Place(o, x, y, z);
			return data;
		}

		internal static bool BoundsOverlap(WorldShape a, WorldShape b)
		{
			return a.min.X <= b.max.X && a.max.X >= b.min.X
				&& a.min.Y <= b.max.Y && a.max.Y >= b.min.Y
				&& a.min.Z <= b.max.Z && a.max.Z >= b.min.Z;
		}

		// ---- overlap of two shapes ----

		internal static bool Overlap(WorldShape a, WorldShape b)
		{
			if (!BoundsOverlap(a, b))
				return false;
			if (a.kind > b.kind)
			{
				WorldShape t = a; a = b; b = t;
			}
			switch (a.kind)
			{
				case ShapeKind.Sphere:
					switch (b.kind)
					{
						case ShapeKind.Sphere: return NV.Distance(a.center, b.center) <= a.radius + b.radius;
						case ShapeKind.Box: return NV.Distance(a.center, ClosestOnBox(a.center, b)) <= a.radius;
						default: return MeshAny(b, a, (p, q, r) => NV.Distance(a.center, ClosestOnTriangle(a.center, p, q, r)) <= a.radius);
					}
				case ShapeKind.Box:
					if (b.kind == ShapeKind.Box)
						return BoxBox(a, b);
					return MeshAny(b, a, (p, q, r) => BoxTriangle(a, p, q, r));
				default:
					// Two mesh colliders: their bounds, which overlap.
					return true;
			}
		}

		// Whether any triangle of the mesh near the other shape's bounds passes the test.
		static bool MeshAny(WorldShape m, WorldShape other, Func<NV, NV, NV, bool> test)
		{
			return m.mesh.AnyTriangle(other.min, other.max, test);
		}

		internal static NV ClosestOnBox(NV p, WorldShape box)
		{
			NV d = p - box.center;
			return box.center
				+ box.axis0 * Math.Clamp(NV.Dot(d, box.axis0), -box.half0, box.half0)
				+ box.axis1 * Math.Clamp(NV.Dot(d, box.axis1), -box.half1, box.half1)
				+ box.axis2 * Math.Clamp(NV.Dot(d, box.axis2), -box.half2, box.half2);
		}

		// The point of triangle a-b-c nearest p (by its regions: vertices, edges, face).
		internal static NV ClosestOnTriangle(NV p, NV a, NV b, NV c)
		{
			NV ab = b - a, ac = c - a, ap = p - a;
			float d1 = NV.Dot(ab, ap), d2 = NV.Dot(ac, ap);
			if (d1 <= 0f && d2 <= 0f) return a;
			NV bp = p - b;
			float d3 = NV.Dot(ab, bp), d4 = NV.Dot(ac, bp);
			if (d3 >= 0f && d4 <= d3) return b;
			float vc = d1 * d4 - d3 * d2;
			if (vc <= 0f && d1 >= 0f && d3 <= 0f) return a + ab * (d1 / (d1 - d3));
			NV cp = p - c;
			float d5 = NV.Dot(ab, cp), d6 = NV.Dot(ac, cp);
			if (d6 >= 0f && d5 <= d6) return c;
			float vb = d5 * d2 - d1 * d6;
			if (vb <= 0f && d2 >= 0f && d6 <= 0f) return a + ac * (d2 / (d2 - d6));
			float va = d3 * d6 - d5 * d4;
			if (va <= 0f && (d4 - d3) >= 0f && (d5 - d6) >= 0f) return b + (c - b) * ((d4 - d3) / ((d4 - d3) + (d5 - d6)));
			float denom = va + vb + vc;
			if (denom == 0f) return a;
			float v = vb / denom, w = vc / denom;
			return a + ab * v + ac * w;
		}

		// Separating axes: the boxes overlap unless one of the 15 axes separates them.
		static bool BoxBox(WorldShape a, WorldShape b)
		{
			NV d = b.center - a.center;
			for (int i = 0; i < 3; i++)
			{
				if (Separates(a.Axis(i), d, a, b)) return false;
				if (Separates(b.Axis(i), d, a, b)) return false;
			}
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++)
				{
					NV axis = NV.Cross(a.Axis(i), b.Axis(j));
					if (axis.LengthSquared() > 1e-8f && Separates(axis, d, a, b)) return false;
				}
			return true;
		}

		static float BoxRadius(WorldShape box, NV axis)
		{
			return box.half0 * Math.Abs(NV.Dot(box.axis0, axis))
				+ box.half1 * Math.Abs(NV.Dot(box.axis1, axis))
				+ box.half2 * Math.Abs(NV.Dot(box.axis2, axis));
		}

		static bool Separates(NV axis, NV d, WorldShape a, WorldShape b)
		{
			return Math.Abs(NV.Dot(d, axis)) > BoxRadius(a, axis) + BoxRadius(b, axis);
		}

		static bool BoxTriangle(WorldShape box, NV p, NV q, NV r)
		{
			NV e0 = q - p, e1 = r - q, e2 = p - r;
			if (SeparatesTriangle(NV.Cross(e0, e1), box, p, q, r)) return false;
			for (int i = 0; i < 3; i++)
			{
				NV u = box.Axis(i);
				if (SeparatesTriangle(u, box, p, q, r)) return false;
				if (SeparatesTriangle(NV.Cross(u, e0), box, p, q, r)) return false;
				if (SeparatesTriangle(NV.Cross(u, e1), box, p, q, r)) return false;
				if (SeparatesTriangle(NV.Cross(u, e2), box, p, q, r)) return false;
			}
			return true;
		}

		static bool SeparatesTriangle(NV axis, WorldShape box, NV p, NV q, NV r)
		{
			if (axis.LengthSquared() <= 1e-12f)
				return false;
			float c = NV.Dot(box.center, axis), rad = BoxRadius(box, axis);
			float a0 = NV.Dot(p, axis), a1 = NV.Dot(q, axis), a2 = NV.Dot(r, axis);
			float min = Math.Min(a0, Math.Min(a1, a2)), max = Math.Max(a0, Math.Max(a1, a2));
			return min > c + rad || max < c - rad;
		}

		// ---- rays ----

		// The nearest hit of the ray (unit direction) within maxDistance, as distance, point and normal.
		// A ray starting inside a sphere or box does not hit it; a mesh is hit on its front faces.
		internal static bool Raycast(WorldShape s, NV origin, NV dir, float maxDistance, out float distance, out NV normal)
		{
			distance = 0f;
			normal = NV.Zero;
			if (!RayBox(s.min, s.max, origin, dir, maxDistance))
				return false;
			switch (s.kind)
			{
				case ShapeKind.Sphere:
					if (!RaySphere(origin, dir, s.center, s.radius, out distance)) return false;
					normal = Normal(origin + dir * distance - s.center);
					break;
				case ShapeKind.Box:
					if (!RayBox(s, origin, dir, out distance, out normal)) return false;
					break;
				default:
					if (!RayMesh(s.mesh, origin, dir, maxDistance, out distance, out normal)) return false;
					break;
			}
			return distance <= maxDistance;
		}

		static NV Normal(NV v)
		{
			float len = v.Length();
			return len > 0f ? v / len : NV.UnitY;
		}

		// Whether the ray meets the axis-aligned box min..max before maxDistance.
		internal static bool RayBox(NV min, NV max, NV origin, NV dir, float maxDistance)
		{
			float tmin = 0f, tmax = maxDistance;
			for (int i = 0; i < 3; i++)
			{
				float o = i == 0 ? origin.X : i == 1 ? origin.Y : origin.Z;
				float d = i == 0 ? dir.X : i == 1 ? dir.Y : dir.Z;
				float lo = i == 0 ? min.X : i == 1 ? min.Y : min.Z;
				float hi = i == 0 ? max.X : i == 1 ? max.Y : max.Z;
				if (Math.Abs(d) < 1e-12f)
				{
					if (o < lo || o > hi) return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				tmin = Math.Max(tmin, t1);
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			return true;
		}

		static bool RaySphere(NV origin, NV dir, NV center, float radius, out float distance)
		{
			distance = 0f;
			NV m = origin - center;
			float c = m.LengthSquared() - radius * radius;
			if (c <= 0f) return false;
			float b = NV.Dot(m, dir);
			if (b > 0f) return false;
			float disc = b * b - c;
			if (disc < 0f) return false;
			distance = -b - MathF.Sqrt(disc);
			return true;
		}

		static bool RayBox(WorldShape s, NV origin, NV dir, out float distance, out NV normal)
		{
			distance = 0f;
			normal = NV.Zero;
			NV m = origin - s.center;
			bool inside = true;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int face = -1;
			float faceSign = 0f;
			for (int i = 0; i < 3; i++)
			{
				float o = NV.Dot(m, s.Axis(i)), d = NV.Dot(dir, s.Axis(i)), h = s.Half(i);
				if (Math.Abs(o) > h) inside = false;
				if (Math.Abs(d) < 1e-12f)
				{
					if (Math.Abs(o) > h) return false;
					continue;
				}
				float t1 = (-h - o) / d, t2 = (h - o) / d;
				float sign = -1f;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; sign = 1f; }
				if (t1 > tmin) { tmin = t1; face = i; faceSign = sign; }
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (inside || face < 0 || tmin < 0f)
				return false;
			distance = tmin;
			normal = s.Axis(face) * faceSign;
			return true;
		}

		static bool RayMesh(MeshData mesh, NV origin, NV dir, float maxDistance, out float distance, out NV normal)
		{
			float best = float.PositiveInfinity;
			NV bestNormal = NV.Zero;
			mesh.RayTriangles(origin, dir, maxDistance, (a, b, c, limit) =>
			{
				NV e1 = b - a, e2 = c - a;
				NV n = NV.Cross(e1, e2);
				// Front faces only: the engine's winding (clockwise seen from the front) gives this normal.
				if (NV.Dot(dir, n) >= 0f)
					return limit;
				NV pvec = NV.Cross(dir, e2);
				float det = NV.Dot(e1, pvec);
				if (Math.Abs(det) < 1e-12f)
					return limit;
				float inv = 1f / det;
				NV tvec = origin - a;
				float u = NV.Dot(tvec, pvec) * inv;
				if (u < 0f || u > 1f)
					return limit;
				NV qvec = NV.Cross(tvec, e1);
				float v = NV.Dot(dir, qvec) * inv;
				if (v < 0f || u + v > 1f)
					return limit;
				float t = NV.Dot(e2, qvec) * inv;
				if (t < 0f || t > limit)
					return limit;
				best = t;
				bestNormal = Normal(n);
				return t;
			});
			distance = best;
			normal = bestNormal;
			return !float.IsPositiveInfinity(best);
		}
	}
}
