// Stand-in for the engine's Android plugin bridge: calls go by name to the phone's Java stand-ins (AndroidPhone.cs).
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public partial class AndroidJavaObject : IDisposable
	{
		internal readonly object _java;

		internal AndroidJavaObject(object java) { _java = java; }

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(methodName, args)); }
		/// <summary>
		/// Dispose does nothing in this stub, while Unity's releases the Java object reference.
		/// </summary>
		public void Dispose() { }

		internal static T Wrap<T>(object value)
		{
			return typeof(T) == typeof(AndroidJavaObject) && value != null ? (T)(object)new AndroidJavaObject(value) : (T)value;
		}

		object Invoke(string name, object[] args)
		{
			var m = _java.GetType().GetMethod(name, args.Select(a => a.GetType()).ToArray());
			if (m == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + name);
			try { return m.Invoke(_java, args); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}
	}

	public partial class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(AndroidPhone.FindClass(className)) { }

		public T GetStatic<T>(string fieldName)
		{
			var f = ((Type)_java).GetField(fieldName, BindingFlags.Static | BindingFlags.Public);
			if (f == null) throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
			return Wrap<T>(f.GetValue(null));
		}
	}

	public sealed partial class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}
}
