// The host's helpers for building scenes in code, as Unity's scene loader and serializer would.
using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static class Build
	{
		public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent.transform);
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		public static T Add<T>(GameObject go) where T : Component
		{
			return go.AddComponent<T>();
		}

		// Sets a field, public or private, as Unity's serializer sets [SerializeField] fields.
		public static void Set(object target, string field, object value)
		{
			for (System.Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
				if (f == null) continue;
				f.SetValue(f.IsStatic ? null : target, value);
				return;
			}
			throw new MissingFieldException(target.GetType().Name, field);
		}

		public static tk2dSprite Sprite(string name, GameObject parent, string sprite, float x = 0, float y = 0, tk2dSpriteCollectionData col = null)
		{
			tk2dSprite s = Obj(name, parent, x, y).AddComponent<tk2dSprite>();
			// A placeholder name of the builder's own joins the common collection, so the sprite shows it.
			if (col == null && !Art.Common.spriteNames.Contains(sprite)) Art.Common.spriteNames.Add(sprite);
			s.Collection = col ?? Art.Common;
			s.SetSprite(sprite);
			return s;
		}

		public static TextMesh Text(string name, GameObject parent, string text, float x = 0, float y = 0)
		{
			TextMesh t = Obj(name, parent, x, y).AddComponent<TextMesh>();
			t.text = text;
			return t;
		}

		// An inactive holder: prefabs built under it neither wake nor update, and Instantiate copies them out.
		public static GameObject Holder(GameObject parent = null)
		{
			GameObject go = Obj("Prefabs", parent);
			go.SetActive(false);
			return go;
		}
	}
}
