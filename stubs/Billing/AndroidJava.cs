// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass): a handle on a Java
// object or class. There is no Java here; every call goes to BillingStandIn.cs, which plays the
// Java classes the billing scripts reach (UnityPlayer, the activity, Intent, the billing plugin).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly string className;
        internal readonly object[] args;
        /// <summary>The extras put on an android.content.Intent.</summary>
        internal readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args;
        }

        public void Call(string methodName, params object[] args) { BillingStandIn.Call(this, methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return (T)BillingStandIn.Call(this, methodName, args); }
        public T GetStatic<T>(string fieldName) { return (T)BillingStandIn.GetStatic(className, fieldName); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
