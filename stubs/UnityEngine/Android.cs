// Stand-in for UnityEngine's Android bridge: the types exist, but Application.platform is never Android here, so no call reaches them.
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        public T GetStatic<T>(string fieldName)
        {
            throw new NotSupportedException("Android bridge: no Java runtime here");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            throw new NotSupportedException("Android bridge: no Java runtime here");
        }

        public void Call(string methodName, params object[] args)
        {
            throw new NotSupportedException("Android bridge: no Java runtime here");
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// This throws at once, while Unity's constructor binds the named Java class.
        /// </summary>
        public AndroidJavaClass(string className)
        {
            throw new NotSupportedException("Android bridge: no Java runtime here");
        }
    }
}
