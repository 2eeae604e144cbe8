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
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public Component[] GetComponents(Type type) => gameObject.GetComponents(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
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

        public bool isActiveAndEnabled => enabledFlag && gameObject.activeInHierarchy;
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
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            for (Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name != methodName || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType) || n > 1) continue;
                    IEnumerator routine;
                    try { routine = (IEnumerator)m.Invoke(this, n == 0 ? null : new[] { value }); }
                    catch (TargetInvocationException e) { Host.LogException(e.InnerException ?? e); return null; }
                    Coroutine co = StartCoroutine(routine);
                    if (co != null) co.methodName = methodName;
                    return co;
                }
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such IEnumerator method on " + GetType().Name + ".");
            return null;
        }

        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(c => c == routine);
        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(c => ReferenceEquals(c.owner, this) && c.routine == routine);
        public void StopCoroutine(string methodName) => Coroutines.Stop(c => ReferenceEquals(c.owner, this) && c.methodName == methodName);
        public void StopAllCoroutines() => Coroutines.Stop(c => ReferenceEquals(c.owner, this));

        // Calls the named method after that many seconds of scaled time, even if the object is inactive by then.
        public void Invoke(string methodName, float time) => Coroutines.Invoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Coroutines.Invoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Coroutines.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Coroutines.CancelInvoke(this, methodName);
        public bool IsInvoking() => Coroutines.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => Coroutines.IsInvoking(this, methodName);
    }
}
