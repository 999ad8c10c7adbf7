// Stand-in for the Unity engine's Java bridge (AndroidJavaObject/AndroidJavaClass): there is no Java here, so the calls go to the phone's Java side stand-in (stubs/PhoneJava), after the static answers the device's side gives.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		/// The Java side's answers to static calls, by "className.methodName", where the device (the example, a test) plays it; they come before the Java side stand-in's.
		public static readonly Dictionary<string, Func<object[], object>> StaticAnswers = new Dictionary<string, Func<object[], object>>();
		readonly string _className;

		/// Class names as Java writes them ("java.util.Locale"; JNI's "java/util/Locale" is the same class).
		public AndroidJavaObject(string className, params object[] args) { _className = className.Replace('/', '.'); }
		public void Call(string methodName, params object[] args) { PhoneJava.JavaSide.Call(_className, methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return As<T>(PhoneJava.JavaSide.Call(_className, methodName, args)); }
		public void CallStatic(string methodName, params object[] args) { CallStatic<object>(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args)
		{
			Func<object[], object> answer;
			return As<T>(StaticAnswers.TryGetValue(_className + "." + methodName, out answer) ? answer(args) : PhoneJava.JavaSide.CallStatic(_className, methodName, args));
		}
		public T GetStatic<T>(string fieldName) { return As<T>(PhoneJava.JavaSide.GetStatic(_className, fieldName)); }
		public void Dispose() { }

		static T As<T>(object value) { return value == null ? default(T) : (T)value; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
