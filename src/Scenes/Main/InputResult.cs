/*
 * Enumerates touch or key states, and pairs a key code with one such state.
 */
using UnityEngine;

namespace Assets.Scripts.Scenes.Main
{
    public enum InputResult
    {
        TAPPED, PRESS, RELEASED, NOT_TOUCH
    }

    public struct KeyboardInputStruct
    {
        public KeyCode K;
        public InputResult Result;
    }
}
