/*
 * Builds an input action asset in code from the definitions table, one action per row with two
 * bindings, and exposes it through one struct wrapper per map whose properties find actions by
 * their own names. A caller constructs the instance, loads any saved binding overrides, and calls
 * Enable before actions fire. Overrides are stored as JSON and applied by binding id, so they
 * carry over to any other instance.
 */
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// C# wrapper of the "PlayerControlls" input action asset, in the form the Input System generates.
/// Every instance builds its own asset, disabled until Enable. Binding 0 of each action belongs to
/// the "KeyboardMouse" scheme and binding 1 to "Gamepad" (scripts pick the display string by that
/// index). Binding ids are the same in every instance, so overrides saved from one asset load into
/// another.
/// </summary>
public class PlayerControlls : global::System.IDisposable
{
    /// <summary>
    /// Created by the constructor and destroyed only by Dispose, so the asset lives as an engine
    /// object until then.
    /// </summary>
    public InputActionAsset asset { get; }

    // map, action, value control type (null for a button), keyboard/mouse path, gamepad path
    static readonly (string map, string action, string value, string keyboardMouse, string gamepad)[] definitions =
    {
        ("Player", "Skip", null, "<Keyboard>/enter", "<Gamepad>/buttonNorth"),
        ("Player", "Move", "Vector2", "<Keyboard>/wasd", "<Gamepad>/leftStick"),
        ("Player", "Look", "Vector2", "<Mouse>/delta", "<Gamepad>/rightStick"),
        ("Player", "Jump", null, "<Keyboard>/space", "<Gamepad>/buttonSouth"),
        ("Player", "Fire", null, "<Mouse>/leftButton", "<Gamepad>/rightTrigger"),
        ("Player", "Flash", null, "<Mouse>/rightButton", "<Gamepad>/leftTrigger"),
        ("Player", "HoldObject", null, "<Keyboard>/e", "<Gamepad>/buttonWest"),
        ("Player", "ThrowObject", null, "<Keyboard>/q", "<Gamepad>/buttonEast"),
        ("Player", "Rotate", null, "<Keyboard>/r", "<Gamepad>/rightShoulder"),
        ("Player", "WeaponScroll", "Vector2", "<Mouse>/scroll", "<Gamepad>/dpad"),
        ("Player", "W", null, "<Keyboard>/w", "<Gamepad>/dpad/up"),
        ("Player", "A", null, "<Keyboard>/a", "<Gamepad>/dpad/left"),
        ("Player", "S", null, "<Keyboard>/s", "<Gamepad>/dpad/down"),
        ("Player", "D", null, "<Keyboard>/d", "<Gamepad>/dpad/right"),
        ("Player", "Q", null, "<Keyboard>/q", "<Gamepad>/leftShoulder"),
        ("Player", "E", null, "<Keyboard>/e", "<Gamepad>/rightShoulder"),
        ("Player", "Z", null, "<Keyboard>/z", "<Gamepad>/buttonWest"),
        ("Player", "X", null, "<Keyboard>/x", "<Gamepad>/buttonSouth"),
        ("Player", "C", null, "<Keyboard>/c", "<Gamepad>/buttonEast"),
        ("UI", "Pause", null, "<Keyboard>/escape", "<Gamepad>/start"),
        ("UI", "Console", null, "<Keyboard>/backquote", "<Gamepad>/select"),
        ("UI", "Map", null, "<Keyboard>/m", "<Gamepad>/dpad/up"),
        ("UI", "MapBoard", null, "<Keyboard>/b", "<Gamepad>/dpad/down"),
        ("UI", "Inventory", null, "<Keyboard>/i", "<Gamepad>/dpad/left"),
        ("UI", "Journal", null, "<Keyboard>/j", "<Gamepad>/dpad/right"),
        ("UI", "CircleMenu", null, "<Keyboard>/tab", "<Gamepad>/leftShoulder"),
        ("UI", "ScrollWheel", "Vector2", "<Mouse>/scroll", "<Gamepad>/rightStick"),
        ("System", "Quicksave", null, "<Keyboard>/f5", "<Gamepad>/leftStickPress"),
        ("System", "Quickload", null, "<Keyboard>/f9", "<Gamepad>/rightStickPress"),
        ("System", "Screenshot", null, "<Keyboard>/f12", "<Gamepad>/rightShoulder"),
    };

    public PlayerControlls()
    {
        // CreateInstance gives an empty asset that is not saved to any file, so each instance
        // starts with the table's paths and no overrides.
        asset = ScriptableObject.CreateInstance<InputActionAsset>();
        asset.name = "PlayerControlls";
        // A map is added the first time a row names it, so the maps appear in row order: Player,
        // UI, System. A row with no value type becomes a Button. Look and Move become PassThrough.
        // Any other row, such as WeaponScroll or ScrollWheel, becomes a Value action with that
        // type as its expected control layout.
        foreach (var (map, action, value, keyboardMouse, gamepad) in definitions)
        {
            // Look and Move pass every change through, the one back to rest too: their scripts keep the
            // last performed value.
            InputAction inputAction = (asset.FindActionMap(map) ?? asset.AddActionMap(map)).AddAction(action,
                value == null ? InputActionType.Button : action is "Look" or "Move" ? InputActionType.PassThrough : InputActionType.Value,
                expectedControlLayout: value);
            // The id is the MD5 hash of the text "map/action/index", whose 16 bytes are read as a
            // Guid; for Jump's keyboard binding that text is "Player/Jump/0". Renaming a map or an
            // action, or swapping these two bindings, changes the id, and overrides saved under
            // the old id then match no binding.
            inputAction.AddBinding(new InputBinding { path = keyboardMouse, groups = "KeyboardMouse", id = BindingId(map + "/" + action + "/0") });
            // Rows may share a path, as ThrowObject and Q do on <Keyboard>/q. Each binding has its
            // own id, so an override moves only the one action.
            inputAction.AddBinding(new InputBinding { path = gamepad, groups = "Gamepad", id = BindingId(map + "/" + action + "/1") });
        }
    }

    // A fixed id per binding, as the ids written in the asset file are.
    static global::System.Guid BindingId(string binding) => new global::System.Guid(MD5.HashData(Encoding.UTF8.GetBytes(binding)));

    public void Dispose() => Object.Destroy(asset);
    public void Enable() => asset.Enable();
    public void Disable() => asset.Disable();
    /// <summary>
    /// Overrides find their bindings by id, which is why the ids come from names rather than being
    /// random.
    /// </summary>
    public void LoadBindingOverridesFromJson(string json) => asset.LoadBindingOverridesFromJson(json);
    /// <summary>
    /// Every binding returns to the path given in the table.
    /// </summary>
    public void RemoveAllBindingOverrides() => asset.RemoveAllBindingOverrides();

    /// <summary>
    /// Each access builds a new wrapper around the same map; FindAction with true throws if the map
    /// is missing. The wrappers return the same action objects, so a handler added through one
    /// wrapper can be removed through another. A property named System is why the class writes
    /// global::System for the namespace.
    /// </summary>
    public PlayerActions Player => new PlayerActions(asset.FindActionMap("Player", true));
    public UIActions UI => new UIActions(asset.FindActionMap("UI", true));
    public SystemActions System => new SystemActions(asset.FindActionMap("System", true));

    public readonly struct PlayerActions
    {
        readonly InputActionMap map;
        public PlayerActions(InputActionMap map) { this.map = map; }
        /// <summary>
        /// CallerMemberName passes the calling property's name, so each property name must equal
        /// its row's action name exactly. A property without a matching row throws on its first
        /// access.
        /// </summary>
        InputAction Action([CallerMemberName] string name = null) => map.FindAction(name, true);
        public InputAction Skip => Action();
        public InputAction Move => Action();
        public InputAction Look => Action();
        public InputAction Jump => Action();
        public InputAction Fire => Action();
        public InputAction Flash => Action();
        public InputAction HoldObject => Action();
        public InputAction ThrowObject => Action();
        public InputAction Rotate => Action();
        public InputAction WeaponScroll => Action();
        public InputAction W => Action();
        public InputAction A => Action();
        public InputAction S => Action();
        public InputAction D => Action();
        public InputAction Q => Action();
        public InputAction E => Action();
        public InputAction Z => Action();
        public InputAction X => Action();
        public InputAction C => Action();
    }

    public readonly struct UIActions
    {
        readonly InputActionMap map;
        public UIActions(InputActionMap map) { this.map = map; }
        InputAction Action([CallerMemberName] string name = null) => map.FindAction(name, true);
        public InputAction Pause => Action();
        public InputAction Console => Action();
        public InputAction Map => Action();
        public InputAction MapBoard => Action();
        public InputAction Inventory => Action();
        public InputAction Journal => Action();
        public InputAction CircleMenu => Action();
        public InputAction ScrollWheel => Action();
    }

    public readonly struct SystemActions
    {
        readonly InputActionMap map;
        public SystemActions(InputActionMap map) { this.map = map; }
        InputAction Action([CallerMemberName] string name = null) => map.FindAction(name, true);
        public InputAction Quicksave => Action();
        public InputAction Quickload => Action();
        public InputAction Screenshot => Action();
    }
}
