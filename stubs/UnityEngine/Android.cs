// Stands in for the Unity engine's Java bridge. A Java class is looked up by its full name among
// the loaded assemblies (the Android plugin stand-in); a class that is not there throws, as on a
// phone without it.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected object mObject;
		protected Type mType;

		protected AndroidJavaObject() { }

		internal AndroidJavaObject(object obj)
		{
			mObject = obj;
			mType = obj.GetType();
		}

		protected object Invoke(string methodName, object[] args)
		{
			foreach (MethodInfo m in mType.GetMethods())
			{
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name != methodName || ps.Length != args.Length || m.IsStatic != (mObject == null)) continue;
				var conv = new object[args.Length];
				for (int i = 0; i < args.Length; i++) conv[i] = Convert.ChangeType(args[i], ps[i].ParameterType);
				return m.Invoke(mObject, conv);
			}
			throw new Exception(string.Format("java.lang.NoSuchMethodError: {0}.{1}", mType.FullName, methodName));
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }

		public override string ToString() { return mType.FullName; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				mType = asm.GetType(className);
				if (mType != null) return;
			}
			throw new Exception("java.lang.ClassNotFoundException: " + className);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			object r = Invoke(methodName, args);
			if (typeof(T) == typeof(AndroidJavaObject)) return r == null ? default(T) : (T)(object)new AndroidJavaObject(r);
			return (T)r;
		}
	}
}
