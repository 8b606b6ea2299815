// Stand-in for Unity's Java bridge (UnityEngine: AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy): compiles only; this build has no Java, so every call throws.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected static Exception NoJava() { return new NotSupportedException("No Java VM: this is not an Android build."); }

        public void Call(string methodName, params object[] args) { throw NoJava(); }
        public T Call<T>(string methodName, params object[] args) { throw NoJava(); }
        public void CallStatic(string methodName, params object[] args) { throw NoJava(); }
        public T CallStatic<T>(string methodName, params object[] args) { throw NoJava(); }
        public T Get<T>(string fieldName) { throw NoJava(); }
        public T GetStatic<T>(string fieldName) { throw NoJava(); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { throw NoJava(); }
    }

    public class AndroidJavaProxy
    {
        /// <summary>
        /// Unity's resolves the interface's Java class here; this one does nothing, so it never
        /// throws.
        /// </summary>
        public AndroidJavaProxy(string javaInterface) { }
    }
}
