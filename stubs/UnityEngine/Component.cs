// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour (not Unity's code): a component belongs to one
// GameObject and forwards the GetComponent family to it; a Behaviour can be enabled and disabled (OnEnable/OnDisable on
// scripts); a MonoBehaviour is a script with coroutines, Invoke and print. Its messages are called by Host.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb && gameObject != null && gameObject.wasLive && mb.awoken) Host.SetEnabledState(mb, value);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableCalled;

        public static void print(object message) => Debug.Log(message);

        // Runs the routine at once to its first yield; the rest runs in the frames that follow.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: the routine is null."); return null; }
            if (!gameObject.activeInHierarchy || gameObject.isAsset || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        // The named IEnumerator method, one taking no argument or one (given null).
        public Coroutine StartCoroutine(string methodName)
        {
            for (Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name != methodName || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType) || n > 1) continue;
                    IEnumerator routine;
                    try { routine = (IEnumerator)m.Invoke(this, n == 0 ? null : new object[] { null }); }
                    catch (TargetInvocationException e) { Host.LogException(e.InnerException ?? e); return null; }
                    return StartCoroutine(routine);
                }
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such IEnumerator method on " + GetType().Name + ".");
            return null;
        }

        public void StopAllCoroutines() => Coroutines.Stop(c => ReferenceEquals(c.owner, this));

        // Calls the named method after that many seconds of scaled time, even if the object is inactive by then.
        public void Invoke(string methodName, float time) => Coroutines.Invoke(this, methodName, time);
    }
}
