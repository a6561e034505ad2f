// Stand-in for InControl: the binding enums (keys, mouse, device controls, source types) with the members src/ uses.
// Written from its callers in src/.
namespace InControl
{
    public enum Key
    {
        None, A, D, E, H, I, J, K, O, Q, S, U, W, Z,
        Space, Return, Escape, Tab, Shift,
        LeftArrow, RightArrow, UpArrow, DownArrow
    }

    public enum Mouse
    {
        None, LeftButton, RightButton, MiddleButton, NegativeX, PositiveX, NegativeY, PositiveY
    }

    public enum InputControlType
    {
        None,
        LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight,
        RightStickUp, RightStickDown, RightStickLeft, RightStickRight,
        DPadUp, DPadDown, DPadLeft, DPadRight,
        Action1, Action2, Action3, Action4,
        Command
    }

    public enum BindingSourceType
    {
        None, DeviceBindingSource, KeyBindingSource, MouseBindingSource, UnknownDeviceBindingSource
    }
}
