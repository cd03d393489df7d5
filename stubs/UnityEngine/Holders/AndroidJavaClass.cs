// Stand-in for UnityEngine.AndroidJavaClass: this is not Android, so no Java class is reached; calls do nothing and reads give the type's default ("" for a string: no device name).
namespace UnityEngine
{
	public class AndroidJavaClass : System.IDisposable
	{
		public AndroidJavaClass(string className) { this.className = className; }

		public string className { get; private set; }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return Empty<T>(); }
		public T GetStatic<T>(string fieldName) { return Empty<T>(); }
		static T Empty<T>() { return typeof(T) == typeof(string) ? (T)(object)"" : default(T); }
		public void Dispose() { }
	}
}
