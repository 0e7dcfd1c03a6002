// Stands in for Unity's Android Java bridge (AndroidJavaObject, AndroidJavaClass), covering only the Java calls
// the game makes: the external storage dir is a folder under persistentDataPath, the media scan does nothing.
using System;
using System.IO;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		// The path of a java.io.File; toString gives it.
		private string mPath;

		public AndroidJavaObject(string className, params object[] args)
		{
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Result<T>(methodName);
		}

		public void Call(string methodName, params object[] args)
		{
		}

		// The only field read is DisplayMetrics.density.
		public T Get<T>(string fieldName)
		{
			return fieldName == "density" ? (T)(object)2f : default(T);
		}

		protected T Result<T>(string methodName)
		{
			if (typeof(T) == typeof(string)) {
				return (T)(object)mPath;
			}
			AndroidJavaObject obj = new AndroidJavaObject(methodName);
			if (methodName == "getExternalStorageDirectory") {
				obj.mPath = Path.Combine(Application.persistentDataPath, "external");
			}
			return (T)(object)obj;
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}

		public T GetStatic<T>(string fieldName)
		{
			return Result<T>(fieldName);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Result<T>(methodName);
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}
	}
}
