// Stand-in for the Unity engine's Android bridge: off Android, making one throws, as in Unity (not Unity's code).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw new Exception($"AndroidJavaObject '{className}': Java is only available on Android");
        }

        protected AndroidJavaObject() { }

        public void Call(string methodName, params object[] args) => throw new NotSupportedException();
        public T Call<T>(string methodName, params object[] args) => throw new NotSupportedException();
        public void CallStatic(string methodName, params object[] args) => throw new NotSupportedException();
        public T CallStatic<T>(string methodName, params object[] args) => throw new NotSupportedException();
        public T Get<T>(string fieldName) => throw new NotSupportedException();
        public void Set<T>(string fieldName, T value) => throw new NotSupportedException();
        public T GetStatic<T>(string fieldName) => throw new NotSupportedException();
        public void SetStatic<T>(string fieldName, T value) => throw new NotSupportedException();
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            throw new Exception($"AndroidJavaClass '{className}': Java is only available on Android");
        }
    }

    public class AndroidJavaProxy
    {
        /// <summary>
        /// The interface name is dropped in this stub and no javaInterface field exists, unlike
        /// Unity's AndroidJavaProxy, which keeps the interface as an AndroidJavaClass.
        /// </summary>
        public AndroidJavaProxy(string javaInterface) { }
    }
}
