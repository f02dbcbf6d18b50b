// Stand-in for the Input System package (UnityEngine.InputSystem): action assets, maps, actions and
// their bindings, binding overrides (JSON), display strings and interactive rebinding. Devices are
// the host's part (Host.Input.cs): it starts, performs and cancels enabled actions with a value.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button, PassThrough }

    public class InputActionAsset : ScriptableObject
    {
        readonly List<InputActionMap> maps = new List<InputActionMap>();
        public IReadOnlyList<InputActionMap> actionMaps => maps;

        public InputActionMap AddActionMap(string name)
        {
            var map = new InputActionMap(name) { asset = this };
            maps.Add(map);
            return map;
        }
        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
            => maps.FirstOrDefault(m => string.Equals(m.name, nameOrId, StringComparison.OrdinalIgnoreCase))
               ?? (throwIfNotFound ? throw new ArgumentException($"Cannot find action map '{nameOrId}' in '{name}'") : (InputActionMap)null);
        public void Enable() => maps.ForEach(m => m.Enable());
        public void Disable() => maps.ForEach(m => m.Disable());

        public void RemoveAllBindingOverrides() => maps.ForEach(m => m.RemoveAllBindingOverrides());

        /// <summary>The overridden bindings as {"bindings":[{"action":"Map/Action","id":...,"path":...}]}.</summary>
        public string SaveBindingOverridesAsJson()
        {
            var list = new BindingOverrideListJson();
            foreach (InputAction a in maps.SelectMany(m => m.actions))
                foreach (InputBinding b in a.bindings)
                    if (b.overridePath != null)
                        list.bindings.Add(new BindingOverrideJson { action = a.actionMap.name + "/" + a.name, id = b.id.ToString(), path = b.overridePath });
            return list.bindings.Count == 0 ? "" : JsonConvert.SerializeObject(list);
        }

        /// <summary>Applies saved overrides to the bindings with the same ids (first removing the present ones).</summary>
        public void LoadBindingOverridesFromJson(string json, bool removeExisting = true)
        {
            if (removeExisting) RemoveAllBindingOverrides();
            if (string.IsNullOrEmpty(json)) return;
            foreach (BindingOverrideJson entry in JsonConvert.DeserializeObject<BindingOverrideListJson>(json)?.bindings ?? new List<BindingOverrideJson>())
            {
                InputAction action = Guid.TryParse(entry.id, out Guid id)
                    ? maps.SelectMany(m => m.actions).FirstOrDefault(a => a.bindingList.Any(b => b.id == id)) : null;
                if (action != null) action.ApplyBindingOverride(Array.FindIndex(action.bindingList, b => b.id == id), entry.path);
                else Debug.LogWarning("Could not override binding as no existing binding was found with the id: " + entry.id);
            }
        }

        [Serializable] class BindingOverrideListJson { public List<BindingOverrideJson> bindings = new List<BindingOverrideJson>(); }
        [Serializable] class BindingOverrideJson { public string action, id, path, interactions = "", processors = ""; }
    }

    public sealed class InputActionMap
    {
        readonly List<InputAction> actionList = new List<InputAction>();
        public InputActionMap(string name) { this.name = name; }
        public string name { get; }
        public InputActionAsset asset { get; internal set; }
        public IReadOnlyList<InputAction> actions => actionList;

        public InputAction AddAction(string name, InputActionType type = InputActionType.Value, string expectedControlLayout = null)
        {
            var action = new InputAction(name, type, expectedControlLayout) { actionMap = this };
            actionList.Add(action);
            return action;
        }
        public InputAction FindAction(string nameOrId, bool throwIfNotFound = false)
            => actionList.FirstOrDefault(a => string.Equals(a.name, nameOrId, StringComparison.OrdinalIgnoreCase))
               ?? (throwIfNotFound ? throw new ArgumentException($"No action '{nameOrId}' in map '{name}'") : (InputAction)null);
        public void Enable() => actionList.ForEach(a => a.Enable());
        public void Disable() => actionList.ForEach(a => a.Disable());
        public void RemoveAllBindingOverrides() => actionList.ForEach(a => a.RemoveAllBindingOverrides());
        public override string ToString() => (asset != null ? asset.name + ":" : "") + name;
    }

    public sealed class InputAction
    {
        internal InputBinding[] bindingList = new InputBinding[0];
        internal bool inProgress;
        internal object value;

        internal InputAction(string name, InputActionType type, string expectedControlType)
        {
            this.name = name;
            this.type = type;
            this.expectedControlType = expectedControlType ?? (type == InputActionType.Button ? "Button" : null);
        }

        public string name { get; }
        public InputActionType type { get; }
        public string expectedControlType { get; }
        public InputActionMap actionMap { get; internal set; }
        public IReadOnlyList<InputBinding> bindings => Array.AsReadOnly(bindingList);
        public bool enabled { get; private set; }

        public event Action<CallbackContext> started, performed, canceled;

        public void AddBinding(InputBinding binding)
        {
            if (binding.id == Guid.Empty) binding.id = Guid.NewGuid();
            bindingList = bindingList.Append(binding).ToArray();
        }

        public void Enable()
        {
            if (enabled) return;
            enabled = true;
            InputDevices.enabledActions.Add(this);
        }
        /// <summary>Disabling an action in progress cancels it, as in the package.</summary>
        public void Disable()
        {
            if (!enabled) return;
            enabled = false;
            InputDevices.enabledActions.Remove(this);
            if (inProgress) { inProgress = false; value = null; Raise(canceled); }
        }

        /// <summary>A control moved: started on the first actuation, then performed (a held button performs once).</summary>
        internal void Actuate(object newValue)
        {
            bool starting = !inProgress;
            if (!starting && type == InputActionType.Button) { value = newValue; return; }
            inProgress = true;
            value = newValue;
            if (starting) Raise(started);
            if (enabled && inProgress) Raise(performed);
        }
        internal void Release()
        {
            if (!inProgress) return;
            inProgress = false;
            value = null;
            // A pass-through action performs every change of its control, the one back to rest too.
            if (type == InputActionType.PassThrough) Raise(performed);
            Raise(canceled);
        }
        /// <summary>Host.Reset: the world is gone, the action no longer counts as enabled.</summary>
        internal void Forget() { enabled = false; inProgress = false; value = null; }

        /// <summary>Exceptions in callbacks are logged and the other callbacks still run, as in the package.</summary>
        void Raise(Action<CallbackContext> callbacks)
        {
            if (callbacks == null) return;
            var context = new CallbackContext(this, value);
            foreach (Action<CallbackContext> callback in callbacks.GetInvocationList())
                try { callback(context); }
                catch (Exception e) { Debug.LogException(e); }
        }

        public void ApplyBindingOverride(int bindingIndex, string path)
        {
            CheckIndex(bindingIndex);
            bindingList[bindingIndex].overridePath = path;
        }
        public void RemoveAllBindingOverrides()
        {
            for (int i = 0; i < bindingList.Length; i++) bindingList[i].overridePath = null;
        }

        public string GetBindingDisplayString(int bindingIndex)
        {
            CheckIndex(bindingIndex);
            return InputBinding.DisplayName(bindingList[bindingIndex].effectivePath);
        }

        /// <summary>Starts waiting for a control; the host completes it with a control path or cancels it.</summary>
        public InputActionRebindingExtensions.RebindingOperation PerformInteractiveRebinding(int bindingIndex)
        {
            CheckIndex(bindingIndex);
            return new InputActionRebindingExtensions.RebindingOperation(this, bindingIndex);
        }

        void CheckIndex(int bindingIndex)
        {
            if (bindingIndex < 0 || bindingIndex >= bindingList.Length)
                throw new ArgumentOutOfRangeException(nameof(bindingIndex), $"Binding index {bindingIndex} is out of range for action '{this}' with {bindingList.Length} bindings");
        }

        public override string ToString() => (actionMap != null ? actionMap.name + "/" : "") + name;

        public struct CallbackContext
        {
            readonly InputAction action;
            readonly object value;
            internal CallbackContext(InputAction action, object value) { this.action = action; this.value = value; }

            /// <summary>The value the control gave (default once canceled); the wrong type throws, as in the package.</summary>
            public TValue ReadValue<TValue>() where TValue : struct
            {
                if (value == null) return default;
                if (value is TValue v) return v;
                throw new InvalidOperationException($"Cannot read value of type '{typeof(TValue).Name}' from action '{action}' (its value is a '{value.GetType().Name}')");
            }
        }
    }

    public struct InputBinding
    {
        public Guid id { get; set; }
        public string path { get; set; }
        public string overridePath { get; set; }
        public string groups { get; set; }
        public string effectivePath => overridePath ?? path;

        /// <summary>A readable name of a control path: "&lt;Keyboard&gt;/space" is "Space", "&lt;Gamepad&gt;/buttonSouth" "Button South".</summary>
        internal static string DisplayName(string path)
        {
            if (string.IsNullOrEmpty(path)) return "";
            string control = path.StartsWith("<") && path.Contains('/') ? path.Substring(path.IndexOf('/') + 1) : path.TrimStart('/');
            return string.Join(" ", control.Split('/').Select(part => Names.TryGetValue(part, out string known) ? known : Words(part)));
        }
        // Controls the package names otherwise than by their path; "wasd" stands for the four movement keys
        // as one control (the stand-in has no composite bindings).
        static readonly Dictionary<string, string> Names = new Dictionary<string, string> { ["dpad"] = "D-Pad", ["wasd"] = "WASD" };
        static string Words(string camel)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < camel.Length; i++)
            {
                char c = camel[i];
                if (i == 0) c = char.ToUpperInvariant(c);
                else if (char.IsUpper(c)) sb.Append(' ');
                sb.Append(c);
            }
            return sb.ToString();
        }
    }

    /// <summary>An inspector reference to one action of an asset.</summary>
    public class InputActionReference : ScriptableObject
    {
        InputAction referenced;
        public InputAction action => referenced;
        public InputAction ToInputAction() => referenced;
        public static InputActionReference Create(InputAction action)
        {
            var reference = CreateInstance<InputActionReference>();
            reference.referenced = action;
            reference.name = action?.ToString() ?? "";
            return reference;
        }
    }

    public static class InputActionRebindingExtensions
    {
        /// <summary>Waits for a control to bind; the host's CompleteRebind or CancelRebind ends it.</summary>
        public sealed class RebindingOperation : IDisposable
        {
            readonly InputAction target;
            readonly int bindingIndex;
            Action<RebindingOperation> onComplete, onCancel;
            internal RebindingOperation(InputAction action, int bindingIndex) { target = action; this.bindingIndex = bindingIndex; }

            bool started;

            public RebindingOperation OnComplete(Action<RebindingOperation> callback) { onComplete = callback; return this; }
            public RebindingOperation OnCancel(Action<RebindingOperation> callback) { onCancel = callback; return this; }

            public RebindingOperation Start()
            {
                if (target.enabled) throw new InvalidOperationException($"Cannot rebind action '{target}' while it is enabled");
                if (InputDevices.pendingRebind != null && InputDevices.pendingRebind != this) InputDevices.pendingRebind.Cancel();
                started = true;
                InputDevices.pendingRebind = this;
                return this;
            }
            internal void Complete(string controlPath)
            {
                InputDevices.pendingRebind = null;
                target.ApplyBindingOverride(bindingIndex, controlPath);
                started = false;
                onComplete?.Invoke(this);
            }
            public void Cancel()
            {
                if (!started) return;
                InputDevices.pendingRebind = null;
                started = false;
                onCancel?.Invoke(this);
            }
            public void Dispose()
            {
                if (InputDevices.pendingRebind == this) InputDevices.pendingRebind = null;
                started = false;
            }
        }
    }
}
