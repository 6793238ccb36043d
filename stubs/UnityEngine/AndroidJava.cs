// Stand-in for the Android Java bridge: the video and toast plug-ins print what they would show, and the
// package manager finds no installed app.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("Android " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject ? "activity" : a)) + ")");
        }
        public T Call<T>(string methodName, params object[] args)
        {
            // Nothing reaches Java here: size gives 0, AndroidJavaObject results are new wrappers
            // and everything else gives default(T), unlike Unity, which calls the Java method.
            if (methodName == "size") return (T)(object)0;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + methodName);
            return default(T);
        }
        public T Get<T>(string fieldName) { return default(T); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }
        public T GetStatic<T>(string fieldName) { return Call<T>(fieldName); }
    }
}
