// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject): there is no Android
// here, so the activity's native plugin is absent: Call prints the method and its arguments, and
// Call<T> answers default.
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args) => m_ClassName = className;

        public void Call(string methodName, params object[] args) => Debug.Log($"native {m_ClassName}.{methodName}({string.Join(", ", args.Select(a => a?.ToString()))})");

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default;
        }

        public T GetStatic<T>(string fieldName) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
