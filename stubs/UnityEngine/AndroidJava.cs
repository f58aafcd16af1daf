// Stand-in for the Android device behind Unity's AndroidJavaClass and AndroidJavaObject: it records
// the calls made on a Java object, and the current activity's startActivity prints the intent it
// was handed (action, type, extras), as the share sheet would show it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string className;
        readonly List<string> calls = new List<string>();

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
            calls.Add(methodName + ": " + string.Join(" = ", args));
            if (methodName == "startActivity")
                Debug.Log("startActivity: " + ((AndroidJavaObject)args[0]).Describe());
        }

        string Describe()
        {
            string text = className;
            foreach (string call in calls)
                text += "\n  " + call;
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
