// Stands in for the Unity engine's runtime state (UnityEngine): only the members src/ calls.
// Screen, Time, Input and Application hold the state that the player stand-in sets and reads.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Alpha0,
        Alpha1,
        Alpha2,
        Alpha3,
        Alpha4,
        Keypad0,
        Keypad1,
        Keypad2,
        Keypad3,
        Keypad4,
        K
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        internal static bool mouseButtonHeld;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButton(int button)
        {
            // Only button 0 can ever read as held here; Unity also reports buttons 1 and 2.
            return button == 0 && mouseButtonHeld;
        }

        public static bool GetKey(KeyCode key)
        {
            return keysHeld.Contains(key);
        }
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; }
        internal static bool quitRequested;

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    public interface ILogger
    {
    }

    public class Logger : ILogger
    {
        /// <summary>
        /// The handler is ignored, unlike Unity's Logger, which passes messages on to it.
        /// </summary>
        public Logger(ILogger logHandler)
        {
        }
    }

    public static class Debug
    {
        public static ILogger unityLogger { get; } = new Logger(null);
    }
}
