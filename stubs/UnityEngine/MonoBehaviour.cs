// Stand-in for UnityEngine.MonoBehaviour (Unity engine): coroutines (by IEnumerator or by method name with 0 or
// 1 argument), Invoke/InvokeRepeating by name. The messages (Awake, OnEnable, Start, Update, ...) are called by
// name from EngineHost; written from src's callers.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;       // Awake sent
        internal bool awaking;      // inside its Awake: its OnEnable follows when Awake returns
        internal bool enabledSent;  // OnEnable sent without a matching OnDisable
        internal bool started;      // Start sent
        internal List<Coroutine> coroutines;  // running ones, for StopCoroutine

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartByName(methodName, false, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return StartByName(methodName, true, value);
        }

        Coroutine StartByName(string methodName, bool hasArg, object value)
        {
            MethodInfo m = hasArg ? EngineHost.FindMethod(GetType(), methodName, 1) : null;
            if (m == null) m = EngineHost.FindMethod(GetType(), methodName, 0);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            IEnumerator routine = EngineHost.Call(this, m, m.GetParameters().Length == 1 ? new object[] { value } : null) as IEnumerator;
            return EngineHost.StartCoroutine(this, routine, methodName);
        }

        /// <summary>Stops the coroutines of this behaviour started by this method name.</summary>
        public void StopCoroutine(string methodName)
        {
            EngineHost.StopCoroutines(this, c => c.methodName == methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            EngineHost.StopCoroutines(this, c => c.routine == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            EngineHost.StopCoroutines(this, c => c == routine);
        }

        public void StopAllCoroutines()
        {
            EngineHost.StopCoroutines(this, c => true);
        }

        public void Invoke(string methodName, float time)
        {
            EngineHost.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineHost.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            EngineHost.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            EngineHost.CancelInvokes(this, methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return EngineHost.IsInvoking(this, methodName);
        }
    }
}
