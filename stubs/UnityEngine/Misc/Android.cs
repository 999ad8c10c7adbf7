// Stand-in for the Unity engine's Java bridge (AndroidJavaObject/AndroidJavaClass): there is no Java here, so calls give default values, except the static calls the device's side answers (or, for a call with no result, carries out).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		/// The Java side's answers to static calls, by "className.methodName", where the device (the example, a test) plays it.
		public static readonly Dictionary<string, Func<object[], object>> StaticAnswers = new Dictionary<string, Func<object[], object>>();
		readonly string _className;

		public AndroidJavaObject(string className, params object[] args) { _className = className; }
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public void CallStatic(string methodName, params object[] args) { CallStatic<object>(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args)
		{
			Func<object[], object> answer;
			return StaticAnswers.TryGetValue(_className + "." + methodName, out answer) ? (T)answer(args) : default(T);
		}
		public T Get<T>(string fieldName) { return default(T); }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
