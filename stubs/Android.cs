// A stand-in for Unity's bridge to the phone's Java classes, which exists only on the device: each
// object records the calls made on it, and startActivity prints the intent as the phone would open it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		/// <summary>
		/// The intent of the last startActivity call.
		/// </summary>
		public static AndroidJavaObject startedActivity;
		public readonly string name;
		public readonly List<string> calls = new List<string>();

		public AndroidJavaObject(string name)
		{
			this.name = name;
		}

		public override string ToString() => name;

		public T Call<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return (T)(object)this;
		}

		public void Call(string methodName, params object[] args)
		{
			calls.Add(methodName + "(" + string.Join(", ", args) + ")");
			if (methodName == "startActivity")
			{
				startedActivity = (AndroidJavaObject)args[0];
				Console.WriteLine("startActivity: " + string.Join(" ", startedActivity.calls));
			}
		}

		public T GetStatic<T>(string fieldName)
		{
			return (T)(typeof(T) == typeof(string) ? fieldName : (object)new AndroidJavaObject(fieldName));
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return (T)(object)new AndroidJavaObject(methodName + "(" + string.Join(", ", args) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
