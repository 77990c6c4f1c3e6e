// Stand-in for Unity's AndroidJavaClass: the Java class com.unity3d.player.UnityPlayer, whose static currentActivity is the game's activity.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only UnityPlayer and its currentActivity field exist in this stub, unlike Unity, which
    /// reaches any Java class and static field.
    /// </summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
            if (className != "com.unity3d.player.UnityPlayer")
            {
                throw new Exception("AndroidJavaClass: class " + className + " not found");
            }
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (fieldName != "currentActivity" || !typeof(FieldType).IsAssignableFrom(typeof(AndroidJavaObject)))
            {
                throw new Exception("AndroidJavaClass: no static field " + fieldName + " of type " + typeof(FieldType).Name + " on " + _className);
            }
            return (FieldType)(object)new AndroidJavaObject(global::AndroidActivity.ClassName);
        }
    }
}
