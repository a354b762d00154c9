// Stand-in for the Unity engine: objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		private string objectName;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return this == other as Object;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject;
			// Only GameObjects can be cloned here; Unity also accepts a component and clones its
			// whole object.
			return source.Clone(null) as T;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject clone = Instantiate(original) as GameObject;
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone as T;
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			Engine.Destroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			Component component = target as Component;
			GameObject go = component != null ? component.gameObject : target as GameObject;
			go.transform.root.gameObject.kept = true;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		internal bool prefab;
		private bool active = true;
		public readonly Transform transform;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && !prefab && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
			if (activeInHierarchy)
			{
				Engine.AwakeTree(this);
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Attach(component);
			return component;
		}

		internal void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			if (activeInHierarchy && !Engine.building)
			{
				Engine.AwakeComponent(component);
			}
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component component in components)
			{
				if (component is T found && !component.destroyed)
				{
					return found;
				}
			}
			return null;
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		// Calls the method of that name, public or not, on every script of this object.
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (Component component in components.ToArray())
			{
				MethodInfo method = FindMessage(component.GetType(), methodName);
				if (method == null || !(component is MonoBehaviour))
				{
					continue;
				}
				received = true;
				ParameterInfo[] parameters = method.GetParameters();
				object[] args = new object[parameters.Length];
				if (parameters.Length == 1)
				{
					Type type = parameters[0].ParameterType;
					args[0] = value == null ? (type.IsValueType ? Activator.CreateInstance(type) : null) : Convert.ChangeType(value, type);
				}
				Engine.Invoke(component, method, args);
			}
			if (!received)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		internal static MethodInfo FindMessage(Type type, string methodName)
		{
			for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
			{
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name == methodName && method.GetParameters().Length <= 1)
					{
						return method;
					}
				}
			}
			return null;
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject clone = new GameObject(parent == null ? name + "(Clone)" : name);
			clone.active = active;
			clone.transform.localPosition = transform.localPosition;
			clone.transform.rotation = transform.rotation;
			if (parent != null)
			{
				clone.transform.SetParent(parent);
			}
			bool building = Engine.building;
			Engine.building = true;
			foreach (Component component in components)
			{
				if (component is Transform)
				{
					continue;
				}
				Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
				for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
				{
					// Only public instance fields are copied, and references are copied as they
					// are; Unity also copies serialized private fields and points references
					// inside the clone at the copies.
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					{
						field.SetValue(copy, field.GetValue(component));
					}
				}
				clone.Attach(copy);
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.Clone(clone.transform);
			}
			Engine.building = building;
			if (parent == null && clone.activeInHierarchy)
			{
				Engine.AwakeTree(clone);
			}
			return clone;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
			internal set { owner = value; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public T GetComponent<T>() where T : class
		{
			return owner.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: changing it sends no OnEnable or OnDisable, unlike Unity's property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}
	}

	public enum Space
	{
		World,
		Self
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		private Vector3 euler;

		public Transform parent
		{
			get { return parentTransform; }
		}

		public Transform root
		{
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		public void SetParent(Transform newParent)
		{
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			// The local position is kept, so the world position moves; Unity's SetParent keeps the
			// world position by default.
			newParent.children.Add(this);
		}

		public Vector3 position
		{
			// Adds positions only; the parent's rotation and scale play no part, unlike Unity.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(euler.x, euler.y, euler.z); }
			set { euler = value.eulerAngles; }
		}

		public Vector3 localEulerAngles
		{
			get { return euler; }
		}

		public void Rotate(Vector3 eulers)
		{
			rotation = Quaternion.Euler(euler.x + eulers.x, euler.y + eulers.y, euler.z + eulers.z);
		}

		public void Translate(float x, float y, float z, Space relativeTo = Space.Self)
		{
			// The relativeTo argument and the rotation are ignored: it always adds to the local
			// position, while Unity's Space.Self moves along the object's own axes.
			localPosition = localPosition + new Vector3(x, y, z);
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform Find(string name)
		{
			foreach (Transform child in children)
			{
				// Matches direct children by name only; Unity's Find also resolves paths with '/'.
				if (child.name == name && !child.destroyed)
				{
					return child;
				}
			}
			return null;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}
	}

	public class RectTransform : Transform
	{
		public Vector3 anchoredPosition3D;
	}
}
