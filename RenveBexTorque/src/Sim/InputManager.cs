using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using RenveBex.Torque.GUI;

namespace RenveBex.Torque.Sim
{
    /// <summary>
    /// Knows the input devices by name and turns what they report into input events: first
    /// offered to the shown screen's InputMap, then, when it binds nothing to them, to the
    /// players' maps.
    /// </summary>
    public class InputManager
    {
        #region Static methods, fields, constructors

        public static InputManager Instance
        {
            get { return _instance; }
            internal set { _instance = value; }
        }

        static InputManager _instance = new InputManager();

        #endregion

        #region Public methods

        /// <summary>
        /// The number of the device of that name, or -1. The keyboard reports its Keys; the
        /// gamepads are known, but the XNA stand-in has no pad, so none of them reports anything.
        /// </summary>
        public int FindDevice(string name)
        {
            return _devices.IndexOf(name);
        }

        /// <summary>
        /// Sends an event for each key that went up or down since the last call.
        /// </summary>
        public void Pump()
        {
            Keys[] keys = Keyboard.GetState().GetPressedKeys();
            int keyboard = FindDevice("keyboard");

            foreach (Keys key in _keysDown)
            {
                if (Array.IndexOf(keys, key) < 0)
                {
                    _ProcessInput(keyboard, (int)key, false);
                }
            }

            foreach (Keys key in keys)
            {
                if (Array.IndexOf(_keysDown, key) < 0)
                {
                    _ProcessInput(keyboard, (int)key, true);
                }
            }

            _keysDown = keys;
        }

        #endregion

        #region Private, protected, internal methods

        void _ProcessInput(int deviceNumber, int objectCode, bool make)
        {
            GUIControl screen = GUICanvas.Instance.ContentControl;

            if (screen == null || !screen.InputMap._ProcessInput(deviceNumber, objectCode, make))
            {
                PlayerManager.Instance._ProcessInput(deviceNumber, objectCode, make);
            }
        }

        #endregion

        #region Private, protected, internal fields

        List<string> _devices = new List<string>(new string[] { "keyboard", "gamepad0", "gamepad1", "gamepad2", "gamepad3" });
        Keys[] _keysDown = new Keys[0];

        #endregion
    }
}
