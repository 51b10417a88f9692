// Stand-in for the game engine's GameObject: a named, tagged object that holds components and a
// Transform, can be switched on and off, and receives messages by name.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();
        internal bool isRoot;

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null ? isRoot : transform.parent.gameObject.activeInHierarchy);

        public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { name = name, gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }

        /// <summary>Looks at this object and then its children, depth first, passing over inactive ones.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeSelf) return default;
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            return found;
        }

        /// <summary>Awakes what becomes active in the scene; stops the coroutines of what goes inactive.</summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (value) Engine.Awaken(this);
            else Engine.StopCoroutines(this);
        }

        /// <summary>Calls the method on every script of this object that has it, private ones too.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            object[] args = value == null ? new object[0] : new[] { value };
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b) Engine.Call(b, methodName, args);
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Engine.Objects())
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.Objects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }
}
