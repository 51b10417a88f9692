// Stand-in for the game engine's UnityEngine.Object: names, the engine's null rule (a destroyed
// object equals null and tests false), Destroy at the end of the frame, FindObjectOfType over the
// loaded scene, and Instantiate, which copies an object with its children and components and points
// every reference inside the original at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.Objects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public static GameObject Instantiate(GameObject original)
        {
            var copies = new Dictionary<Object, Object>();
            var clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            void Collect(GameObject go)
            {
                copies[go] = (Object)clone.Invoke(go, null);
                foreach (Component c in go.components) copies[c] = (Object)clone.Invoke(c, null);
                foreach (Transform child in go.transform.children) Collect(child.gameObject);
            }
            Collect(original);
            foreach (Object copy in copies.Values)
            {
                CopyFields(copy, copies, clone);
                if (copy is MonoBehaviour b) b.awoken = b.started = false;
                if (copy is GameObject g) g.isRoot = false;
            }
            return (GameObject)copies[original];
        }

        // Fields are copied as the engine's serializer would: references into the original point at
        // the copy, lists and arrays are new, and the project's own plain classes are copied too.
        static void CopyFields(object target, Dictionary<Object, Object> copies, MethodInfo clone)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(target, Copy(f.GetValue(target), copies, clone));
        }

        static object Copy(object v, Dictionary<Object, Object> copies, MethodInfo clone)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return copies.TryGetValue(o, out Object c) ? c : o;
                case Delegate: return v;
                case Array a:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) array.SetValue(Copy(a.GetValue(i), copies, clone), i);
                    return array;
                case IList l:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object x in l) list.Add(Copy(x, copies, clone));
                    return list;
            }
            if (v.GetType().IsValueType || v.GetType().Assembly != typeof(Object).Assembly) return v;
            object copy = clone.Invoke(v, null);
            CopyFields(copy, copies, clone);
            return copy;
        }
    }
}
