// Stand-in for the Android activity and its ad SDK behind Unity's AndroidJavaClass/AndroidJavaObject
// (UnityEngine): a static field gives the activity object; a call on it is printed and remembered.
// No ad is shown.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal static readonly List<string> Calls = new List<string>();
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args)
        {
            string call = args.Length == 0 ? methodName : methodName + "(" + string.Join(", ", args) + ")";
            Console.WriteLine("Android " + className + "." + call);
            Calls.Add(call);
        }

        // UnityPlayer.currentActivity is the only static field the game reads.
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return (FieldType)(object)new AndroidJavaObject(className + "." + fieldName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
