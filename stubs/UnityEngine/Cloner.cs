// Stand-in for the Unity engine, written for this project: Instantiate's copy of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		internal static T Instantiate<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
		{
			var source = original as GameObject ?? (original as Component)?.gameObject;
			if (source is null) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>();
			Engine.BeginBuild();
			try
			{
				var clone = CloneTree(source, map);
				clone.name = source.name + "(Clone)";
				if (parent is null) Engine.roots.Add(clone); else clone.transform.SetParent(parent, false);
				if (position.HasValue) clone.transform.position = position.Value;
				if (rotation.HasValue) clone.transform.rotation = rotation.Value;
				foreach (var pair in map)
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
				return (T)map[original];
			}
			finally
			{
				Engine.EndBuild();
			}
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, false) { tag = source.tag, layer = source.layer, active = source.active };
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (var c in source.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = go;
				go.components.Add(copy);
				map[c] = copy;
				Engine.Added(copy);
			}
			foreach (var child in source.transform.children)
			{
				var childClone = CloneTree(child.go, map);
				childClone.transform.parentTransform = go.transform;
				go.transform.children.Add(childClone.transform);
			}
			return go;
		}

		// Public and [SerializeField] fields of the project's types; every field of the stand-in's own.
		static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (var t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				bool own = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || !own && (f.IsInitOnly || !f.IsPublic && !f.IsDefined(typeof(SerializeField)))) continue;
					f.SetValue(target, Copy(f.GetValue(source), map));
				}
			}
		}

		static object Copy(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case null:
				case string _:
					return value;
				case Object o:
					return map.TryGetValue(o, out var mapped) ? mapped : o;
				// In this stub, plain delegates are copied and their targets are rebound to the
				// clones; Unity does not serialize delegate fields, so its clones keep their
				// initializer values.
				case Delegate d:
					Delegate result = null;
					foreach (var call in d.GetInvocationList())
						result = Delegate.Combine(result, call.Target is Object t && map.TryGetValue(t, out var m) ? Delegate.CreateDelegate(call.GetType(), m, call.Method) : call);
					return result;
				case Array a:
					var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) array.SetValue(Copy(a.GetValue(i), map), i);
					return array;
				case IList list when value.GetType().IsGenericType:
					var newList = (IList)Activator.CreateInstance(value.GetType());
					foreach (var item in list) newList.Add(Copy(item, map));
					return newList;
			}
			var type = value.GetType();
			// Objects that are not serializable, and System collections such as Dictionary, are
			// shared with the original here; Unity does not serialize these, so its clone keeps
			// its own initializer value.
			if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false) || type.Namespace != null && type.Namespace.StartsWith("System")) return value;
			var copy = Activator.CreateInstance(type, true);
			CopyFields(value, copy, map);
			return copy;
		}
	}
}
