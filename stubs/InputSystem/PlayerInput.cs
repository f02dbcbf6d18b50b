// Stand-in for the Input System package's PlayerInput component: its action asset, the control
// scheme of the device in use (the host switches it) and the current action map.
using System;

namespace UnityEngine.InputSystem
{
    public class PlayerInput : Behaviour
    {
        [SerializeField] InputActionAsset m_Actions;
        [NonSerialized] InputActionMap currentMap;

        public InputActionAsset actions { get => m_Actions; set => m_Actions = value; }
        /// <summary>"KeyboardMouse" or "Gamepad": the scheme of the device the player last used (Host.SetControlScheme).</summary>
        public string currentControlScheme => InputDevices.controlScheme;

        /// <summary>Disables the current map and enables the named one.</summary>
        public void SwitchCurrentActionMap(string mapNameOrId)
        {
            InputActionMap map = m_Actions != null ? m_Actions.FindActionMap(mapNameOrId) : null;
            if (map == null)
            {
                Debug.LogError($"Cannot find action map '{mapNameOrId}' in actions '{m_Actions}'");
                return;
            }
            currentMap?.Disable();
            currentMap = map;
            map.Enable();
        }
    }
}
