// Stand-in for the device side of the Unity engine that the scripts in src/ call: saved
// preferences, the screen, random numbers, quitting, the Android bridge and pointer mapping.
// Written from the scripts' calls; it is not Unity's code. There is no Android device here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public struct Resolution
    {
        public int width;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static Resolution currentResolution => new Resolution { width = width };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) => generator = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public static class Application
    {
        public static void Quit() => Environment.Exit(0);
    }

    /// <summary>Off a device, as here, creating one throws, as Unity's does.</summary>
    public class AndroidJavaObject
    {
        protected AndroidJavaObject() => throw new Exception("no Android device: Java classes cannot be reached");
        public T GetStatic<T>(string fieldName) => throw new Exception("no Android device");
        public void Call(string methodName, params object[] args) => throw new Exception("no Android device");
        public T Call<T>(string methodName, params object[] args) => throw new Exception("no Android device");
        public T Get<T>(string fieldName) => throw new Exception("no Android device");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }

    public static class RectTransformUtility
    {
        /// <summary>An overlay canvas: the world point is the screen point at the rect's depth.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }
}
