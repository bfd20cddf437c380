// Stand-in for Unity (not Unity's code): the engine's scene, cloning, destruction and frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static string levelToLoad;
		static readonly List<Object> toDestroy = new List<Object>();
		static HashSet<long> overlaps = new HashSet<long>();
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Component Attach(GameObject go, Component component)
		{
			component.gameObject = go;
			go.components.Add(component);
			if (component is MonoBehaviour && !go.isPrefab)
				behaviours.Add((MonoBehaviour)component);
			return component;
		}

		// As Unity's serialization does, a new script's serialized lists, arrays and strings start empty, not null.
		internal static Component WithDefaults(Component component)
		{
			if (!(component is MonoBehaviour))
				return component;
			for (Type type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(Members))
				{
					if (field.GetValue(component) != null || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
						continue;
					Type fieldType = field.FieldType;
					if (fieldType == typeof(string))
						field.SetValue(component, "");
					else if (fieldType.IsArray)
						field.SetValue(component, Array.CreateInstance(fieldType.GetElementType(), 0));
					else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
						field.SetValue(component, Activator.CreateInstance(fieldType));
				}
			}
			return component;
		}

		internal static void MakePrefab(GameObject go)
		{
			go.isPrefab = true;
			objects.Remove(go);
			foreach (Component component in go.components)
				behaviours.Remove(component as MonoBehaviour);
			foreach (Transform child in go.transform.children)
				MakePrefab(child.gameObject);
		}

		internal static void Clear()
		{
			foreach (GameObject go in objects)
				Kill(go);
			objects.Clear();
			behaviours.Clear();
			toDestroy.Clear();
			overlaps.Clear();
			levelToLoad = null;
		}

		internal static void Load(string name)
		{
			Action build;
			if (!levels.TryGetValue(name, out build))
				throw new ArgumentException("Level '" + name + "' is not registered with the host.");
			Clear();
			build();
		}

		// Instantiate: the hierarchy is copied with its components' serialized fields (public or [SerializeField]);
		// references into the copied hierarchy point at the copies.
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (original == null)
				throw new ArgumentException("Instantiate was given no object to copy.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> sources = new List<Component>();
			GameObject copy = CloneTree(source, null, map, sources);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			foreach (Component component in sources)
				CopyFields(component, map[component], map);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.Attach(parent);
			for (int i = 1; i < source.components.Count; i++)
			{
				Component component = source.components[i];
				map[component] = Attach(copy, (Component)Activator.CreateInstance(component.GetType()));
				sources.Add(component);
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, copy.transform, map, sources);
			return copy;
		}

		static void CopyFields(object source, object copy, Dictionary<Object, Object> map)
		{
			for (Type type = source.GetType(); type != null && type != typeof(Component) && type != typeof(object); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(Members))
				{
					if ((field.Attributes & FieldAttributes.NotSerialized) != 0 || field.IsInitOnly || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
						continue;
					object value;
					if (TryCopy(field.GetValue(source), map, out value))
						field.SetValue(copy, value);
				}
			}
		}

		static bool TryCopy(object value, Dictionary<Object, Object> map, out object copy)
		{
			copy = value;
			if (value == null || value is string || value.GetType().IsValueType)
				return true;
			Type type = value.GetType();
			if (value is Object)
			{
				Object mapped;
				if (map.TryGetValue((Object)value, out mapped))
					copy = mapped;
				return true;
			}
			if (value is Array)
			{
				Array array = (Array)value;
				Array newArray = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object element;
					if (TryCopy(array.GetValue(i), map, out element))
						newArray.SetValue(element, i);
				}
				copy = newArray;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					object element;
					list.Add(TryCopy(item, map, out element) ? element : null);
				}
				copy = list;
				return true;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type))
			{
				copy = Activator.CreateInstance(type);
				CopyFields(value, copy, map);
				return true;
			}
			return false;
		}

		internal static void Destroy(Object obj)
		{
			if (obj == null)
				return;
			toDestroy.Add(obj);
		}

		static void Kill(GameObject go)
		{
			go.destroyed = true;
			foreach (Component component in go.components)
				component.destroyed = true;
			foreach (Transform child in go.transform.children)
				Kill(child.gameObject);
		}

		static void DestroyPending()
		{
			if (toDestroy.Count == 0)
				return;
			foreach (Object obj in toDestroy.ToArray())
			{
				GameObject go = obj as GameObject;
				if (go != null)
				{
					if (go.transform.parent != null)
						go.transform.parent.children.Remove(go.transform);
					Kill(go);
				}
				else if (obj is Component && !(obj is Transform))
				{
					obj.destroyed = true;
					((Component)obj).gameObject.components.Remove((Component)obj);
				}
			}
			toDestroy.Clear();
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		static MethodInfo FindMethod(Type type, string name, Type[] parameters)
		{
			for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(name, Members, null, parameters, null);
				if (method != null)
					return method;
			}
			return null;
		}

		static T Bind<T>(MonoBehaviour behaviour, string name, Type[] parameters) where T : class
		{
			MethodInfo method = FindMethod(behaviour.GetType(), name, parameters);
			return method == null ? null : (T)(object)Delegate.CreateDelegate(typeof(T), behaviour, method);
		}

		internal static void Call(MonoBehaviour behaviour, string name, object value)
		{
			for (Type type = behaviour.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
			{
				foreach (MethodInfo method in type.GetMethods(Members))
				{
					ParameterInfo[] parameters = method.GetParameters();
					// Only methods with exactly one parameter are called here, unlike Unity's
					// SendMessage, whose receiver may also take no parameter.
					if (method.Name == name && parameters.Length == 1 && (value == null || parameters[0].ParameterType.IsInstanceOfType(value)))
					{
						try
						{
							method.Invoke(behaviour, new object[] { value });
						}
						catch (TargetInvocationException e)
						{
							System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
						}
						return;
					}
				}
			}
		}

		static bool Live(MonoBehaviour behaviour)
		{
			return behaviour.enabled && !behaviour.destroyed;
		}

		static void StartNew()
		{
			for (bool any = true; any; )
			{
				any = false;
				foreach (MonoBehaviour behaviour in behaviours.ToArray())
				{
					if (behaviour.started || !Live(behaviour))
						continue;
					any = true;
					behaviour.started = true;
					// Only Start, Update, OnGUI and OnTriggerEnter are bound; Unity also calls
					// Awake, OnEnable, OnDisable and OnDestroy, which this stub never calls.
					behaviour.update = Bind<Action>(behaviour, "Update", Type.EmptyTypes);
					behaviour.onGUI = Bind<Action>(behaviour, "OnGUI", Type.EmptyTypes);
					behaviour.onTriggerEnter = Bind<Action<Collider>>(behaviour, "OnTriggerEnter", new Type[] { typeof(Collider) });
					Action start = Bind<Action>(behaviour, "Start", Type.EmptyTypes);
					if (start != null)
						start();
				}
			}
		}

		// One frame: Start for new behaviours, Update, OnGUI, trigger entries, then the frame's Destroys and level load.
		internal static void Frame()
		{
			Time.time += Time.deltaTime;
			StartNew();
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (behaviour.started && Live(behaviour) && behaviour.update != null)
					behaviour.update();
			}
			GUI.drawn.Clear();
			// OnGUI runs once a frame here, where Unity calls it once for each GUI event, at least
			// once for layout and once for repaint.
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (behaviour.started && Live(behaviour) && behaviour.onGUI != null)
					behaviour.onGUI();
			}
			StartNew();
			// Trigger entries come after Update and OnGUI here, while Unity reports them from its
			// physics step before Update.
			Triggers();
			DestroyPending();
			if (levelToLoad != null)
				Load(levelToLoad);
		}

		static Transform Root(Transform transform)
		{
			while (transform.parent != null)
				transform = transform.parent;
			return transform;
		}

		static void Triggers()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in objects)
			{
				if (go.destroyed)
					continue;
				foreach (Component component in go.components)
				{
					Collider collider = component as Collider;
					if (collider != null && collider.enabled)
						colliders.Add(collider);
				}
			}
			Bounds[] bounds = new Bounds[colliders.Count];
			Transform[] roots = new Transform[colliders.Count];
			for (int i = 0; i < colliders.Count; i++)
			{
				bounds[i] = colliders[i].bounds;
				roots[i] = Root(colliders[i].transform);
			}
			HashSet<long> now = new HashSet<long>();
			List<Collider> entering = new List<Collider>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					// Any two enabled colliders under different roots whose boxes meet count,
					// where Unity needs a trigger collider and a Rigidbody; exits and stays are
					// never reported.
					if (roots[i] == roots[j] || !bounds[i].Intersects(bounds[j]))
						continue;
					int a = Math.Min(colliders[i].id, colliders[j].id), b = Math.Max(colliders[i].id, colliders[j].id);
					long key = ((long)a << 32) | (uint)b;
					now.Add(key);
					if (!overlaps.Contains(key))
					{
						entering.Add(colliders[i]);
						entering.Add(colliders[j]);
					}
				}
			}
			overlaps = now;
			for (int i = 0; i < entering.Count; i += 2)
			{
				SendTrigger(entering[i].gameObject, entering[i + 1]);
				SendTrigger(entering[i + 1].gameObject, entering[i]);
			}
		}

		static void SendTrigger(GameObject go, Collider other)
		{
			foreach (Component component in go.components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null && behaviour.started && !behaviour.destroyed && behaviour.onTriggerEnter != null)
					behaviour.onTriggerEnter(other);
			}
		}
	}
}
