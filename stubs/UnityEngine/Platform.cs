// Stands in for Unity's bridge to Java on Android (AndroidJavaObject, AndroidJavaClass).
// No Java runs here: every call is recorded in AndroidJavaObject.calls for the host's part to read.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class AndroidJavaObject
	{
		public class JavaCall
		{
			public string className;
			public string method;
			public object[] args;
		}

		/// <summary>Every call made through these objects, in order; the host's part reads it, EngineHost.Reset clears it.</summary>
		public static readonly List<JavaCall> calls = new List<JavaCall>();
		static AndroidJavaObject () { EngineHost.ResetHooks += calls.Clear; }

		public readonly string className;

		public AndroidJavaObject (string className, params object[] args) { this.className = className; }

		void Record (string method, object[] args) { calls.Add(new JavaCall { className = className, method = method, args = args }); }

		/// <summary>An object answer is a new AndroidJavaObject of the same class; any other is the type's default.</summary>
		T Answer<T> () => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className) : default(T);

		public void Call (string methodName, params object[] args) { Record(methodName, args); }
		public T Call<T> (string methodName, params object[] args) { Record(methodName, args); return Answer<T>(); }
		public T CallStatic<T> (string methodName, params object[] args) { Record(methodName, args); return Answer<T>(); }
	}

	public partial class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base(className) { }
	}
}
