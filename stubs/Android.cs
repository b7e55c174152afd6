// Stand-in for the Android phone: its current activity and package manager, answering only the
// Java calls that InAppManager makes. Nothing is installed unless a test adds to installedPackages.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AndroidNativeFunctions
{
    public static readonly List<string> installedPackages = new List<string>();

    public static AndroidJavaObject currentActivity
    {
        get { return new AndroidJavaObject("android.app.Activity"); }
    }
}

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "getPackageManager":
                    return (T)(object)new AndroidJavaObject("android.content.pm.PackageManager");
                case "getLaunchIntentForPackage":
                    // A package that is not installed has no launch intent.
                    return AndroidNativeFunctions.installedPackages.Contains((string)args[0])
                        ? (T)(object)new AndroidJavaObject("android.content.Intent")
                        : default(T);
            }
            throw new InvalidOperationException("java.lang.NoSuchMethodError: " + className + "." + methodName);
        }
    }
}
