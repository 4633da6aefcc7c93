// Stand-in for the Unity engine's Application, Screen, Debug, Gizmos and the script attributes:
// persistentDataPath is a folder the host sets, OpenURL prints the address (there is no browser),
// Quit raises Application.quitting for the host to end the program.
using System;

namespace UnityEngine
{
    public static class Application
    {
        static string s_persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-persistent");

        public static event Action quitting;

        /// <summary>A folder this machine can write; the host and tests set it.</summary>
        public static string persistentDataPath
        {
            get
            {
                System.IO.Directory.CreateDirectory(s_persistentDataPath);
                return s_persistentDataPath;
            }
            set { s_persistentDataPath = value; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("[browser] opens " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("[application] quits");
            if (quitting != null)
            {
                quitting();
            }
        }
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>Editor drawing: nothing is drawn here.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}
