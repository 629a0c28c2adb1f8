// Stand-in for UnityEngine's Android bridge: each call prints what the device would be asked to do.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    // Object results are plain objects that describe the call which made them.
    public class AndroidJavaObject : IDisposable
    {
        readonly string description;

        internal AndroidJavaObject(string description)
        {
            this.description = description;
        }

        public T GetStatic<T>(string fieldName)
        {
            return Result<T>(description + "." + fieldName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Result<T>(Describe(methodName, args));
        }

        // The device runs a runnable that it is handed (runOnUiThread) once the call is made.
        public void Call(string methodName, params object[] args)
        {
            Result<object>(Describe(methodName, args));
            foreach (var runnable in args.OfType<AndroidJavaRunnable>())
                runnable();
        }

        public void Dispose()
        {
        }

        string Describe(string methodName, object[] args)
        {
            return description + "." + methodName + "(" + string.Join(", ", args.Select(Argument)) + ")";
        }

        static string Argument(object arg)
        {
            if (arg is string s)
                return "\"" + s + "\"";
            return arg is AndroidJavaObject o ? o.description : Convert.ToString(arg, CultureInfo.InvariantCulture);
        }

        T Result<T>(string call)
        {
            Console.WriteLine("[android] " + call);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(call) : default;
        }
    }

    public delegate void AndroidJavaRunnable();

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    // Only the namespace is needed: WinState.cs imports it and uses nothing from it.
    internal static class Namespace
    {
    }
}
