// Stand-in for the Unity engine: objects, components and transforms, with prefabs kept out of the scene.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// Copies a prefab whole into the scene, named "<name>(Clone)".
		public static Object Instantiate(Object original)
		{
			var copy = Copy((GameObject)original, null);
			copy.name += "(Clone)";
			Engine.Add(copy);
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// The object and its children leave the scene at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (obj is GameObject gone)
			{
				gone.destroyed = true;
				foreach (var child in gone.transform.children)
				{
					Destroy(child.gameObject);
				}
			}
		}

		static GameObject Copy(GameObject original, Transform parent)
		{
			var copy = new GameObject(original.name) { tag = original.tag };
			if (parent != null)
			{
				copy.transform.SetParent(parent);
			}
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.rotation = original.transform.rotation;
			foreach (var component in original.components.Skip(1))
			{
				copy.components.Add(component.CopyTo(copy));
			}
			foreach (var child in original.transform.children)
			{
				Copy(child.gameObject, copy.transform);
			}
			return copy;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed;

		// A new object is a prefab until Engine.Load or Instantiate puts it in the scene.
		public GameObject(string name)
		{
			this.name = name;
			this.transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name)
		{
			return Engine.scene.Find(found => found.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.scene.Find(found => found.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.scene.FindAll(found => found.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		// The object itself first, then its children.
		public T GetComponentInChildren<T>() where T : class
		{
			return GetComponent<T>() ?? transform.children.Select(child => child.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);
		}

		internal Component CopyTo(GameObject owner)
		{
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		// Runs the routine up to its first yield at once; the engine resumes it later.
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Resume(new Engine.Routine { owner = this, body = routine });
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }

		// A child's position follows its parent's.
		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value + -1 * parent.position; }
		}

		public void SetParent(Transform parent)
		{
			var stays = position;
			this.parent = parent;
			parent.children.Add(this);
			position = stays;
		}

		public void Translate(float x, float y, float z)
		{
			localPosition = localPosition + new Vector3(x, y, z);
		}

		public Transform FindChild(string name)
		{
			return children.Find(child => child.gameObject.name == name);
		}
	}
}
