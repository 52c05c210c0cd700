// Stand-in for the Android side reached through Unity's Java bridge (UnityEngine.AndroidJava*).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>
        /// Every call throws here, whereas Unity's AndroidJavaObject invokes the named Java method
        /// through JNI.
        /// </summary>
        public virtual void Call(string methodName, params object[] args)
        {
            throw new NotSupportedException("No Java method " + methodName);
        }

        public virtual void CallStatic(string methodName, params object[] args)
        {
            throw new NotSupportedException("No static Java method " + methodName);
        }

        public virtual T GetStatic<T>(string fieldName)
        {
            throw new NotSupportedException("No static Java field " + fieldName);
        }

        public void Dispose()
        {
        }
    }
}
