// Stands in for Unity's bridge to Java on Android (AndroidJavaObject, AndroidJavaClass).
// No Java runs here: every call is recorded in AndroidJavaObject.calls for the host's part to read.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class AndroidJavaObject
	{
		public class JavaCall
		{
			public string method;
			public object[] args;
		}

		/// <summary>Every call made through these objects, in order; the host's part reads it, EngineHost.Reset clears it.</summary>
		public static readonly List<JavaCall> calls = new List<JavaCall>();
		static AndroidJavaObject () { EngineHost.ResetHooks += calls.Clear; }

		static void Record (string method, object[] args) { calls.Add(new JavaCall { method = method, args = args }); }

		public void Call (string methodName, params object[] args) { Record(methodName, args); }

		/// <summary>An object answer is a new AndroidJavaObject; any other is the type's default.</summary>
		public T CallStatic<T> (string methodName, params object[] args)
		{
			Record(methodName, args);
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default(T);
		}
	}

	public partial class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) { }
	}
}
