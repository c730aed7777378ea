// Stand-in for Unity's Android Java bridge (AndroidJavaClass, AndroidJavaObject): a phone's activity, whose UI mode is normal, not a TV.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // android.content.res.Configuration values.
        const int UiModeTypeNormal = 1;
        const int UiModeTypeTelevision = 4;

        protected readonly string className;
        readonly object value;

        internal AndroidJavaObject(string className, object value)
        {
            this.className = className;
            this.value = value;
        }

        /// <summary>
        /// Unity reads any static field through JNI; this stub answers only the three fields below
        /// and throws NotSupportedException for any other.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            object result;
            switch (className + "." + fieldName)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity":
                    result = new AndroidJavaObject("android.app.Activity", null);
                    break;
                case "android.content.Context.UI_MODE_SERVICE":
                    result = new AndroidJavaObject("java.lang.String", "uimode");
                    break;
                case "android.content.res.Configuration.UI_MODE_TYPE_TELEVISION":
                    result = UiModeTypeTelevision;
                    break;
                default:
                    throw new NotSupportedException("AndroidJavaObject stand-in has no static field " + className + "." + fieldName);
            }
            return (T)result;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            object result;
            switch (className + "." + methodName)
            {
                case "android.app.Activity.getSystemService":
                    AndroidJavaObject service = args.Length > 0 ? args[0] as AndroidJavaObject : null;
                    if (service == null || !"uimode".Equals(service.value))
                    {
                        throw new NotSupportedException("AndroidJavaObject stand-in has only the UI mode service");
                    }
                    result = new AndroidJavaObject("android.app.UiModeManager", null);
                    break;
                case "android.app.UiModeManager.getCurrentModeType":
                    // Always the normal type, so a check against UI_MODE_TYPE_TELEVISION never
                    // finds a TV here, even where a real Android TV would.
                    result = UiModeTypeNormal;
                    break;
                default:
                    throw new NotSupportedException("AndroidJavaObject stand-in has no method " + className + "." + methodName);
            }
            return (T)result;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, null)
        {
        }
    }
}
