// Stand-in for the input devices, the host's part of the Input System stand-in: a device feeds
// every enabled action of a name (the game makes several PlayerControlls; a key reaches them all),
// sets the control scheme in use and answers a pending interactive rebind.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;

namespace UnityEngine.InputSystem
{
    internal static class InputDevices
    {
        /// <summary>The enabled actions: only they react to the devices.</summary>
        internal static readonly List<InputAction> enabledActions = new List<InputAction>();
        internal static string controlScheme = "KeyboardMouse";
        internal static InputActionRebindingExtensions.RebindingOperation pendingRebind;

#pragma warning disable CA2255 // registers the module's reset with the host when the stand-ins load
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register() => StandIn.Host.Reset_ += Reset;
#pragma warning restore CA2255

        static void Reset()
        {
            foreach (InputAction a in enabledActions) a.Forget();
            enabledActions.Clear();
            controlScheme = "KeyboardMouse";
            pendingRebind = null;
        }

        /// <summary>The enabled actions named "Map/Action" in live assets (a destroyed asset's actions are dropped).</summary>
        internal static InputAction[] Find(string mapAndAction)
        {
            int slash = mapAndAction?.IndexOf('/') ?? -1;
            if (slash <= 0) throw new ArgumentException($"An action is named \"Map/Action\", not '{mapAndAction}'");
            string map = mapAndAction.Substring(0, slash), action = mapAndAction.Substring(slash + 1);
            enabledActions.RemoveAll(a => a.actionMap.asset is InputActionAsset asset && asset == null);
            return enabledActions.Where(a => string.Equals(a.actionMap.name, map, StringComparison.OrdinalIgnoreCase)
                                             && string.Equals(a.name, action, StringComparison.OrdinalIgnoreCase)).ToArray();
        }

        /// <summary>The value a control gives the action: a Vector2 for Vector2 actions, else a float (1 when none is given).</summary>
        internal static object ValueFor(InputAction a, object value)
        {
            bool vector = a.expectedControlType == "Vector2";
            switch (value)
            {
                case null when !vector: return 1f;
                case Vector2 v when vector: return v;
                case float _ when !vector: return value;
                case int _ when !vector: case double _ when !vector: return Convert.ToSingle(value);
            }
            throw new ArgumentException($"Action '{a}' takes a {(vector ? "Vector2" : "float")} value, not '{value ?? "none"}'");
        }
    }
}

namespace StandIn
{
    public static partial class Host
    {
        /// <summary>A control of "Map/Action" is actuated: started (on the first actuation) and performed on every enabled
        /// action of that name; a button gives 1 when no value is given, a zero value releases. Returns how many actions it reached.</summary>
        public static int Hold(string action, object value = null)
        {
            InputAction[] found = InputDevices.Find(action);
            foreach (InputAction a in found)
            {
                if (!a.enabled) continue;
                object v = InputDevices.ValueFor(a, value);
                if (v is float f && f == 0f || v is Vector2 w && w == Vector2.zero) a.Release();
                else a.Actuate(v);
            }
            return found.Length;
        }
        /// <summary>The control of "Map/Action" goes back to rest: canceled on every action it had started.</summary>
        public static int Release(string action)
        {
            InputAction[] found = InputDevices.Find(action);
            foreach (InputAction a in found) if (a.enabled) a.Release();
            return found.Length;
        }
        /// <summary>Hold then Release.</summary>
        public static int Press(string action, object value = null)
        {
            int reached = Hold(action, value);
            Release(action);
            return reached;
        }

        /// <summary>"KeyboardMouse" (the default) or "Gamepad": the scheme every PlayerInput reports.</summary>
        public static void SetControlScheme(string scheme) => InputDevices.controlScheme = scheme;

        /// <summary>The pending interactive rebind takes this control path (e.g. "&lt;Keyboard&gt;/k") as its override.</summary>
        public static void CompleteRebind(string controlPath)
            => (InputDevices.pendingRebind ?? throw new InvalidOperationException("No interactive rebind is waiting for a control")).Complete(controlPath);
        public static void CancelRebind()
            => (InputDevices.pendingRebind ?? throw new InvalidOperationException("No interactive rebind is waiting for a control")).Cancel();
    }
}
