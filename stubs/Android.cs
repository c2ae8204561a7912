// Stand-in for an Android phone with a vibrator, reached through the Unity engine's Java bridge:
// not the engine or the phone. Each vibrator call is logged and kept in Player.VibratorCalls; any
// other class or member throws, as a missing Java member does.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly string className;

        internal AndroidJavaObject(string className, bool _) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            switch (className + "." + fieldName)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity": return (T)(object)new AndroidJavaObject("android.app.Activity", true);
                // SDK_INT is fixed at 30 here, while a real phone reports its own API level.
                case "android.os.Build$VERSION.SDK_INT": return (T)(object)30;
                case "android.os.VibrationEffect.DEFAULT_AMPLITUDE": return (T)(object)(-1);
            }
            throw Missing(fieldName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (className == "android.os.VibrationEffect" && (methodName == "createOneShot" || methodName == "createWaveform"))
                return (T)(object)new AndroidJavaObject(methodName + "(" + Describe(args) + ")", true);
            throw Missing(methodName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            if (className == "android.app.Activity" && methodName == "getSystemService" && "vibrator".Equals(args[0]))
                return (T)(object)new AndroidJavaObject("android.os.Vibrator", true);
            // Both checks always answer true here, whereas on a real phone they depend on its
            // hardware.
            if (className == "android.os.Vibrator" && (methodName == "hasVibrator" || methodName == "hasAmplitudeControl"))
                return (T)(object)true;
            throw Missing(methodName);
        }

        public void Call(string methodName, params object[] args)
        {
            if (className != "android.os.Vibrator" || (methodName != "vibrate" && methodName != "cancel")) throw Missing(methodName);
            string call = methodName + "(" + Describe(args) + ")";
            Debug.Log("Vibrator: " + call);
            Player.VibratorCalls.Add(call);
        }

        static string Describe(object[] args) => string.Join(", ", args.Select(a =>
            a is AndroidJavaObject o ? o.className : a is Array arr ? "[" + string.Join(", ", arr.Cast<object>()) + "]" : a.ToString()));

        Exception Missing(string member) => new Exception("java.lang.NoSuchMethodError: no member " + member + " in " + className);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
            if (!new[] { "com.unity3d.player.UnityPlayer", "android.os.Build$VERSION", "android.os.VibrationEffect" }.Contains(className))
                throw new Exception("java.lang.ClassNotFoundException: " + className);
        }
    }
}
