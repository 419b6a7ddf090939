// Stand-in for UnityEngine.AndroidJavaObject, AndroidJavaClass and AndroidJavaRunnable (Unity engine's
// Android bridge): there is no Java VM behind it. Calls do nothing and return default values; a Java
// object asked for is a new dead AndroidJavaObject; runnables are never run; GetRawObject is IntPtr.Zero.
// Written from src's callers (LORVOTEC.cs).
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        public void Call(string methodName, params object[] args) { }

        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Dead<ReturnType>(methodName); }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Dead<ReturnType>(methodName); }

        public FieldType GetStatic<FieldType>(string fieldName) { return Dead<FieldType>(fieldName); }

        public IntPtr GetRawObject() { return IntPtr.Zero; }

        public void Dispose() { }

        public override string ToString() { return "AndroidJavaObject(" + m_ClassName + ")"; }

        // default(T), except that a Java object is a new object with nothing behind it
        static T Dead<T>(string name)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
