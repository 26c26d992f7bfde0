// Stand-in for the engine's object model (UnityEngine.Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour): the engine is not on these machines; only the members that the game, the example and the
// tests call. Messages, scenes and the frame loop are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object equals null and converts to false.
		static bool IsNull (Object o) { return (object)o == null || o.destroyed; }
		public static bool operator == (Object a, Object b)
		{
			if (IsNull (a) || IsNull (b)) {
				return IsNull (a) && IsNull (b);
			}
			return ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !IsNull (o); }

		/// <summary>
		/// Clones the whole hierarchy of the original into the scene and returns the clone of the original.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject clone = CloneHierarchy (source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component && !(pair.Key is Transform)) {
					CopyPublicFields ((Component)pair.Key, (Component)pair.Value, map);
				}
			}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Engine.Changed ();
			if (clone.activeSelf) {
				Engine.Activate (clone);
			}
			return map [original];
		}

		static GameObject CloneHierarchy (GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			// Every clone keeps its source's name. Unity's Instantiate appends "(Clone)" to the
			// returned object's name.
			GameObject clone = new GameObject (source.name, source.transform is RectTransform ? typeof(RectTransform) : null);
			clone.activeSelf = source.activeSelf;
			clone.tag = source.tag;
			clone.layer = source.layer;
			map [source] = clone;
			map [source.transform] = clone.transform;
			if (parent != null) {
				clone.transform.SetParent (parent, false);
			}
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			if (source.transform is RectTransform) {
				((RectTransform)clone.transform).sizeDelta = ((RectTransform)source.transform).sizeDelta;
			}
			foreach (Component component in source.components) {
				if (!(component is Transform)) {
					Component copy = (Component)Activator.CreateInstance (component.GetType (), true);
					copy.gameObject = clone;
					clone.components.Add (copy);
					map [component] = copy;
				}
			}
			foreach (Transform child in source.transform) {
				CloneHierarchy (child.gameObject, clone.transform, map);
			}
			return clone;
		}

		// Public fields of value types, strings and engine objects; references into the original point at the clone.
		static void CopyPublicFields (Component from, Component to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo field in from.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
				// Copies only public, non-readonly fields of value types, strings and engine
				// objects. Unity's Instantiate also copies other serialized state, such as lists,
				// arrays and private fields marked SerializeField.
				if (field.IsInitOnly || !(field.FieldType.IsValueType || field.FieldType == typeof(string) || typeof(Object).IsAssignableFrom (field.FieldType))) {
					continue;
				}
				object value = field.GetValue (from);
				Object reference = value as Object;
				if (reference != null && map.ContainsKey (reference)) {
					value = map [reference];
				}
				field.SetValue (to, value);
			}
		}

		/// <summary>Destroyed at the end of the frame, or after t seconds of game time.</summary>
		public static void Destroy (Object obj, float t = 0f)
		{
			Engine.ScheduleDestroy (obj, t);
		}

		public override bool Equals (object other) { return base.Equals (other); }
		public override int GetHashCode () { return base.GetHashCode (); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool isPrefab;
		Transform transformComponent;

		/// <summary>
		/// Any string is accepted as a tag here. Unity throws when the tag is not defined in the
		/// project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; internal set; }

		public GameObject (string name) : this (name, null) { }

		/// <summary>With typeof(RectTransform) among the types the object's transform is a RectTransform.</summary>
		public GameObject (string name, params Type[] componentTypes)
		{
			this.name = name;
			activeSelf = true;
			List<Type> types = new List<Type> (componentTypes ?? new Type[0]);
			types.RemoveAll (t => t == null);
			transformComponent = types.Remove (typeof(RectTransform)) ? new RectTransform () : new Transform ();
			transformComponent.gameObject = this;
			components.Add (transformComponent);
			Engine.AddRoot (this);
			foreach (Type type in types) {
				AddComponent (type);
			}
		}

		public Transform transform { get { return transformComponent; } }

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }

		/// <summary>On an active object in a running scene, the new component wakes at once.</summary>
		public Component AddComponent (Type type)
		{
			// Adding typeof(RectTransform) here appends a second transform component. Unity
			// replaces the object's Transform with the RectTransform.
			Component component = (Component)Activator.CreateInstance (type, true);
			component.gameObject = this;
			components.Add (component);
			Engine.Changed ();
			if (component is MonoBehaviour && Engine.GetsMessages (this)) {
				Engine.Wake ((MonoBehaviour)component);
			}
			return component;
		}

		public T GetComponent<T> () where T : class
		{
			foreach (Component component in components) {
				if (component is T && !component.destroyed) {
					return component as T;
				}
			}
			return null;
		}

		public void SetActive (bool value)
		{
			if (value == activeSelf) {
				return;
			}
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			Engine.Changed ();
			if (!wasActive && activeInHierarchy) {
				Engine.Activate (this);
			} else if (wasActive && !activeInHierarchy) {
				Engine.Deactivate (this);
			}
		}

		/// <summary>Calls the method of that name on every script of this object.</summary>
		public void SendMessage (string methodName)
		{
			foreach (Component component in components.ToArray ()) {
				if (component is MonoBehaviour) {
					Engine.Send ((MonoBehaviour)component, methodName, null);
				}
			}
		}

		/// <summary>Finds an active object by its path from the scene's roots, such as "/Canvas/menu".</summary>
		public static GameObject Find (string path)
		{
			// A plain name only matches root objects here. Unity's GameObject.Find without a slash
			// finds an active object of that name anywhere in the hierarchy.
			string[] names = path.TrimStart ('/').Split ('/');
			foreach (GameObject root in Engine.Roots) {
				if (root.name != names [0] || !root.activeSelf) {
					continue;
				}
				Transform found = root.transform;
				for (int i = 1; i < names.Length && found != null; i++) {
					found = found.Find (names [i]);
					if (found != null && !found.gameObject.activeSelf) {
						found = null;
					}
				}
				if (found != null) {
					return found.gameObject;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () where T : class { return gameObject.GetComponent<T> (); }

		/// <summary>This object's component, else the closest parent's.</summary>
		public T GetComponentInParent<T> () where T : class
		{
			// Components on inactive objects are returned too. Unity's default
			// GetComponentInParent skips inactive objects.
			for (Transform t = transform; t != null; t = t.parent) {
				T found = t.gameObject.GetComponent<T> ();
				if (found != null) {
					return found;
				}
			}
			return null;
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal List<Transform> Children { get { return children; } }

		/// <summary>Setting the parent keeps the world position.</summary>
		public Transform parent {
			get { return parentTransform; }
			set { SetParent (value, true); }
		}

		public void SetParent (Transform newParent, bool worldPositionStays)
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			if (parentTransform != null) {
				parentTransform.children.Remove (this);
			} else {
				Engine.RemoveRoot (gameObject);
			}
			parentTransform = newParent;
			Engine.Changed ();
			if (newParent != null) {
				newParent.children.Add (this);
				gameObject.isPrefab = newParent.gameObject.isPrefab;
			} else {
				Engine.AddRoot (gameObject);
			}
			if (worldPositionStays) {
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale (parentTransform.lossyScale, localScale); }
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * Vector3.Scale (parentTransform.lossyScale, localPosition); }
			set {
				if (parentTransform == null) {
					localPosition = value;
				} else {
					Vector3 local = Quaternion.Inverse (parentTransform.rotation) * (value - parentTransform.position);
					Vector3 scale = parentTransform.lossyScale;
					localPosition = new Vector3 (local.x / scale.x, local.y / scale.y, local.z / scale.z);
				}
			}
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformDirection (Vector3 direction) { return rotation * direction; }

		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }

		/// <summary>Finds a child, or a descendant by a path such as "a/b"; inactive ones too.</summary>
		public Transform Find (string path)
		{
			Transform found = this;
			foreach (string childName in path.Split ('/')) {
				found = found.children.Find (c => c.name == childName);
				if (found == null) {
					return null;
				}
			}
			return found;
		}

		/// <summary>True for this transform and its descendants of parent.</summary>
		public bool IsChildOf (Transform parent)
		{
			for (Transform t = this; t != null; t = t.parentTransform) {
				if (ReferenceEquals (t, parent)) {
					return true;
				}
			}
			return false;
		}

		public IEnumerator GetEnumerator () { return children.ToArray ().GetEnumerator (); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub. Setting enabled in Unity also calls OnEnable or OnDisable
		/// and stops Update on a disabled script.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void Invoke (string methodName, float time) { Engine.AddInvoke (this, methodName, time, -1f); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { Engine.AddInvoke (this, methodName, time, repeatRate); }
		public void CancelInvoke (string methodName) { Engine.CancelInvoke (this, methodName); }
		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine); }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
}
