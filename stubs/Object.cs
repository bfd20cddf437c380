// Stand-in for Unity (not Unity's code): objects, GameObjects, components and transforms of a scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public class Object
	{
		public string name;
		internal bool destroyed;
		static int lastId;
		internal readonly int id = ++lastId;

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Scene.Instantiate(original, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Scene.Destroy(obj);
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Scene.objects)
			{
				if (go.destroyed)
					continue;
				foreach (Component component in go.components)
				{
					if (type.IsInstanceOfType(component))
						return component;
				}
			}
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Scene.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)Scene.Attach(this, Scene.WithDefaults(new T()));
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in components)
			{
				if (component is T)
					return (T)component;
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T found = GetComponent<T>();
			if (found != null)
				return found;
			foreach (Transform child in transform.children)
			{
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found) where T : Component
		{
			foreach (Component component in components)
			{
				if (component is T)
					found.Add((T)component);
			}
			foreach (Transform child in transform.children)
				child.gameObject.Collect(found);
		}

		/// <summary>
		/// Unity by default logs an error when no component has the method; this stub stays silent
		/// then.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (Component component in components.ToArray())
			{
				if (component is MonoBehaviour)
					Scene.Call((MonoBehaviour)component, methodName, value);
			}
		}

		/// <summary>
		/// A tag that no live object carries gives null here, as does a tag that was never defined,
		/// unlike Unity, which throws for an undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Scene.objects)
			{
				if (!go.destroyed && go.tag == tag)
					return go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Scene.objects)
			{
				if (!go.destroyed && go.tag == tag)
					found.Add(go);
			}
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;
		[NonSerialized] internal Action update;
		[NonSerialized] internal Action onGUI;
		[NonSerialized] internal Action<Collider> onTriggerEnter;

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		// Setting the parent keeps the world position and rotation, as in Unity.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		internal void Attach(Transform newParent)
		{
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
		}

		public Vector3 position
		{
			// The parent's localScale plays no part in the world position here, unlike Unity,
			// where it scales localPosition.
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void Rotate(Vector3 eulerAngles)
		{
			localRotation = localRotation * Quaternion.Euler(eulerAngles);
		}
	}
}
