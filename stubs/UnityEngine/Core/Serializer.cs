// Stand-in for the Unity engine (4.x): what the engine's serializer does to scripts: which fields are serialized,
// null serialized fields starting non-null on a new component, and Instantiate's copy of a hierarchy.
#pragma warning disable SYSLIB0050 // TypeAttributes.Serializable: the [Serializable] mark the engine looks for
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Serializer
	{
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		const int MaxDepth = 7;
		static readonly Assembly engine = typeof(Object).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

		static bool IsCore(Type t)
		{
			return t == typeof(object) || t == typeof(ValueType) || t == typeof(Object) || t == typeof(Component)
				|| t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform);
		}

		// Scripts: public or [SerializeField] fields, not static/readonly/[NonSerialized], of a serializable type,
		// through base classes. The engine's own stand-in types: every such field (the engine copies all their state).
		public static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] result;
			if (fields.TryGetValue(type, out result))
				return result;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && !IsCore(t); t = t.BaseType)
				foreach (var f in t.GetFields(Declared))
				{
					if (f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (t.Assembly != engine && (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !IsSerializable(f.FieldType)))
						continue;
					list.Add(f);
				}
			result = list.ToArray();
			fields[type] = result;
			return result;
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static Type ElementType(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }

		static bool IsSerializable(Type t)
		{
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
			if (IsList(t))
				return IsSerializableElement(t.GetGenericArguments()[0]);
			return IsSerializableElement(t);
		}

		static bool IsSerializableElement(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray || IsList(t))
				return false;
			if (t.IsValueType)
				return t.Assembly == engine || IsSerializableClassOrStruct(t);
			return IsSerializableClassOrStruct(t);
		}

		// A [Serializable] type of the game, a plug-in or the engine (AnimationCurve, Gradient): not one of the runtime's.
		static bool IsSerializableClassOrStruct(Type t)
		{
			if ((t.Attributes & TypeAttributes.Serializable) == 0 || t.IsAbstract || t.IsInterface || t.IsGenericType
				|| typeof(Delegate).IsAssignableFrom(t) || typeof(Object).IsAssignableFrom(t) || Nullable.GetUnderlyingType(t) != null)
				return false;
			string ns = t.Namespace ?? "";
			return !ns.StartsWith("System") && !ns.StartsWith("Microsoft");
		}

		static object New(Type t)
		{
			if (t.IsValueType || t.GetConstructor(Declared, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		// As the serializer leaves a new script: null strings, lists, arrays and [Serializable] class fields made empty.
		public static void InitFields(object obj)
		{
			InitFields(obj, 0, new List<Type>());
		}

		static void InitFields(object obj, int depth, List<Type> chain)
		{
			var type = obj.GetType();
			if (type.Assembly == engine || depth > MaxDepth)
				return;
			chain.Add(type);
			foreach (var f in Fields(type))
			{
				var ft = f.FieldType;
				object value = f.GetValue(obj);
				if (value == null)
				{
					if (ft == typeof(string))
						value = "";
					else if (ft.IsArray)
						value = Array.CreateInstance(ft.GetElementType(), 0);
					else if (IsList(ft))
						value = Activator.CreateInstance(ft);
					else if (!ft.IsValueType && IsSerializableClassOrStruct(ft) && !chain.Contains(ft))
						value = New(ft);
					else
						continue;
					f.SetValue(obj, value);
				}
				if (!ft.IsValueType && IsSerializableClassOrStruct(ft) && !chain.Contains(ft))
					InitFields(value, depth + 1, chain);
			}
			chain.RemoveAt(chain.Count - 1);
		}

		// Copies the serialized fields of one object onto another of the same type.
		public static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (var f in Fields(from.GetType()))
				f.SetValue(to, CloneValue(f.GetValue(from), map, 0));
		}

		// A copy of a serialized value: references to objects of the cloned hierarchy point into the clone,
		// other engine objects are shared, [Serializable] instances, lists and arrays are copied.
		static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
				return null;
			var obj = value as Object;
			if (obj != null || value is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)value, out mapped) ? mapped : value;
			}
			var t = value.GetType();
			if (t.IsValueType || value is string || depth > MaxDepth)
				return value;
			if (t.IsArray)
			{
				var from = (Array)value;
				if (from.Rank != 1)
					return value;
				var copy = Array.CreateInstance(t.GetElementType(), from.Length);
				for (int i = 0; i < from.Length; i++)
					copy.SetValue(CloneValue(from.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (IsList(t))
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (var item in (IList)value)
					copy.Add(CloneValue(item, map, depth + 1));
				return copy;
			}
			if (IsSerializableClassOrStruct(t) || t.Assembly == engine)
			{
				var copy = New(t);
				foreach (var f in Fields(t))
					f.SetValue(copy, CloneValue(f.GetValue(value), map, depth + 1));
				return copy;
			}
			return value;
		}
	}

	// Instantiate: GameObjects with their children and components, components through their GameObject,
	// ScriptableObjects by their serialized fields, other engine objects by a copy of their state.
	internal static class Cloner
	{
		public static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null || original.destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var sourceGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (sourceGo != null)
			{
				var pairs = new List<KeyValuePair<Component, Component>>();
				var root = CloneTree(sourceGo, map, pairs);
				foreach (var pair in pairs)
				{
					var b = pair.Key as Behaviour;
					if (b != null)
						((Behaviour)pair.Value).enabledSelf = b.enabledSelf;
					Serializer.CopyFields(pair.Key, pair.Value, map);
				}
				root.objectName = sourceGo.objectName + "(Clone)";
				if (position.HasValue)
				{
					root.transform.localPos = position.Value;
					root.transform.localRot = rotation.Value;
				}
				var added = new List<Component>();
				foreach (var go in Engine.Subtree(root))
					added.AddRange(go.components);
				Engine.ComponentsAdded(added);
				return map[original];
			}
			var so = original as ScriptableObject;
			if (so != null)
			{
				var copy = ScriptableObject.Create(original.GetType(), false);
				map[original] = copy;
				Serializer.CopyFields(original, copy, map);
				copy.objectName = original.objectName + "(Clone)";
				ScriptableObject.Wake(copy);
				return copy;
			}
			var clone = original.CloneShallow();
			clone.objectName = original.objectName + "(Clone)";
			return clone;
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(source.objectName);
			go.active = source.active;
			go.layer = source.layer;
			go.hideFlags = source.hideFlags;
			map[source] = go;
			var st = source.transform;
			var t = go.transform;
			map[st] = t;
			t.localPos = st.localPos;
			t.localRot = st.localRot;
			t.localScl = st.localScl;
			foreach (var c in source.components)
			{
				if (c.destroyed || c is Transform)
					continue;
				var copy = Engine.CreateComponent(go, c.GetType());
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (var child in st.children)
			{
				if (child.destroyed)
					continue;
				var childCopy = CloneTree(child.gameObject, map, pairs);
				childCopy.transform.parentTransform = t;
				t.children.Add(childCopy.transform);
			}
			return go;
		}
	}
}
