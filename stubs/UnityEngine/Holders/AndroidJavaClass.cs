// Stand-in for UnityEngine.AndroidJavaClass: this is not Android, so no Java class is reached; calls do nothing and reads give the type's default.
namespace UnityEngine
{
	public class AndroidJavaClass : System.IDisposable
	{
		public AndroidJavaClass(string className) { this.className = className; }

		public string className { get; private set; }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void Dispose() { }
	}
}
