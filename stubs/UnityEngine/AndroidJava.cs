// Stand-in for the Android device behind Unity's AndroidJavaClass and AndroidJavaObject: it records
// the calls made on a Java object, and the current activity's startActivity prints the intent it
// was handed (action, type, extras), as the share sheet would show it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string className;
        readonly List<object[]> calls = new List<object[]>();

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return (ReturnType)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            List<object> call = new List<object> { methodName };
            call.AddRange(args);
            calls.Add(call.ToArray());
            if (methodName == "startActivity")
                Debug.Log("startActivity: " + ((AndroidJavaObject)args[0]).Describe());
        }

        string Describe()
        {
            string text = className;
            foreach (object[] call in calls)
                text += "\n  " + call[0] + ": " + string.Join(" = ", call, 1, call.Length - 1);
            return text;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        /// <summary>
        /// A string field gives its qualified name; an object field, such as
        /// UnityPlayer.currentActivity, a Java object of that name.
        /// </summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(string))
                return (FieldType)(object)(className + "." + fieldName);
            return (FieldType)(object)new AndroidJavaObject(className + "." + fieldName);
        }
    }
}
