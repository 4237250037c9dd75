// Stand-in for the Unity engine (not rebuilt here): scene objects, their components and
// transforms, and the asset registry that Resources.Load reads.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>Takes the object, and for a GameObject its children, out of the scene at once.</summary>
		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null) return;
			go.destroyed = true;
			GameObject.scene.Remove(go);
			foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
		}

		/// <summary>A copy; for a GameObject a copy with its children and components, put in the scene.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			if (go == null) return (Object)original.MemberwiseClone();
			GameObject copy = go.Copy(null);
			copy.name = go.name + "(Clone)";
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal bool destroyed;
		readonly List<Component> components = new List<Component>();
		public Transform transform;
		public bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			scene.Add(this);
		}

		/// <summary>For the host that plays the engine's part: empties the scene before a new start.</summary>
		public static void ClearScene() { scene.Clear(); }

		public Component AddComponent(Type componentType)
		{
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		/// <summary>
		/// Finds a scene object by name, or by a path "parent/child" whose names follow the
		/// hierarchy upward from the last one. Destroyed objects and assets are not in the scene.
		/// </summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject go in scene)
			{
				Transform t = go.transform;
				int i = path.Length - 1;
				while (i >= 0 && t != null && t.gameObject.name == path[i]) { t = t.parent; i--; }
				if (i < 0) return go;
			}
			return null;
		}

		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(name);
			copy.active = active;
			copy.components.Clear();
			foreach (Component c in components)
			{
				Component cc = c.Clone();
				cc.gameObject = copy;
				copy.components.Add(cc);
				if (cc is Transform) copy.transform = (Transform)cc;
			}
			copy.transform.parentT = null;
			copy.transform.children = new List<Transform>();
			if (parent != null) { copy.transform.parentT = parent; parent.children.Add(copy.transform); }
			foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
			return copy;
		}

		internal void LeaveScene()
		{
			scene.Remove(this);
			foreach (Transform child in transform.children) child.gameObject.LeaveScene();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		internal virtual Component Clone() { return (Component)MemberwiseClone(); }
	}

	public class MonoBehaviour : Component
	{
		public bool useGUILayout = true;
	}

	/// <summary>Position, rotation and scale, local to the parent; a child follows its parent's moves.</summary>
	public class Transform : Component
	{
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set
			{
				// A zero rotation, as an unset Quaternion holds, is taken as no turn.
				if (value.x == 0 && value.y == 0 && value.z == 0 && value.w == 0) value = Quaternion.identity;
				localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
			}
		}

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (parentT != null) parentT.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

		Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 q = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : q.x / s.x, s.y == 0 ? 0 : q.y / s.y, s.z == 0 ? 0 : q.z / s.z);
		}
	}

	public static class Resources
	{
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>The asset registered under the path, or null when there is none, as for a missing asset.</summary>
		public static Object Load(string path)
		{
			Object asset;
			return assets.TryGetValue(path, out asset) ? asset : null;
		}

		/// <summary>For the host: makes an asset loadable. A GameObject becomes a prefab, out of the scene.</summary>
		public static void Register(string path, Object asset)
		{
			assets[path] = asset;
			GameObject go = asset as GameObject;
			if (go != null) go.LeaveScene();
		}

		/// <summary>For the host: forgets every registered asset before a new start.</summary>
		public static void Clear() { assets.Clear(); }
	}
}
