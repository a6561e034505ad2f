// Stand-in for InControl's PlayerAction and its one/two-axis combinations. State is computed on
// demand from the engine's Input through the default bindings, so it is the same all frame.
// Written from its callers in src/.
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public class PlayerAction
    {
        private enum SourceKind { Key, Mouse, Device }

        private struct Binding
        {
            public SourceKind kind;
            public Key key;
            public Mouse mouse;
        }

        private readonly List<Binding> bindings = new List<Binding>();
        private int clearedFrame = -1;

        public PlayerActionSet Owner { get; private set; }

        /// <summary>
        /// The name is dropped here, while an InControl action keeps it as its Name.
        /// </summary>
        public PlayerAction(string name, PlayerActionSet owner)
        {
            Owner = owner;
        }

        public void AddDefaultBinding(Key key)
        {
            bindings.Add(new Binding { kind = SourceKind.Key, key = key });
        }

        public void AddDefaultBinding(Mouse control)
        {
            bindings.Add(new Binding { kind = SourceKind.Mouse, mouse = control });
        }

        /// <summary>
        /// The control is dropped, and the binding always reads 0 because no controller is
        /// attached, while InControl reads that control from the active device.
        /// </summary>
        public void AddDefaultBinding(InputControlType control)
        {
            bindings.Add(new Binding { kind = SourceKind.Device });
        }

        public void ClearInputState()
        {
            clearedFrame = Time.frameCount;
        }

        private bool IsCleared
        {
            get
            {
                int frame = Time.frameCount;
                return clearedFrame == frame || InputManager.clearedFrame == frame || (Owner != null && Owner.clearedFrame == frame);
            }
        }

        public float Value
        {
            get
            {
                if (IsCleared)
                    return 0f;
                float value = 0f;
                BindingSourceType source = BindingSourceType.None;
                foreach (Binding b in bindings)
                {
                    float v = ValueOf(b);
                    if (v > value)
                    {
                        value = v;
                        source = b.kind == SourceKind.Key ? BindingSourceType.KeyBindingSource : BindingSourceType.MouseBindingSource;
                    }
                }
                // The owner's LastInputType changes only when some code reads Value (directly or
                // through IsPressed, WasPressed or an axis), while InControl sets it in its own
                // per-frame update.
                if (source != BindingSourceType.None && Owner != null)
                    Owner.SetLastInputType(source);
                return value;
            }
        }

        public bool IsPressed { get { return Value > 0f; } }

        /// <summary>
        /// Mouse axis bindings never count as held last frame, so moving the mouse makes WasPressed
        /// true on every frame it moves, while InControl reports it only on the frame the action
        /// turns on.
        /// </summary>
        public bool WasPressed { get { return IsPressed && !WasHeldLastFrame(); } }

        public bool WasReleased { get { return !IsCleared && !IsPressed && WasHeldLastFrame(); } }

        private bool WasHeldLastFrame()
        {
            foreach (Binding b in bindings)
            {
                if (b.kind == SourceKind.Key)
                {
                    foreach (KeyCode code in KeyCodes(b.key))
                    {
                        if ((Input.GetKey(code) && !Input.GetKeyDown(code)) || Input.GetKeyUp(code))
                            return true;
                    }
                }
                else if (b.kind == SourceKind.Mouse && MouseButton(b.mouse) >= 0)
                {
                    int button = MouseButton(b.mouse);
                    if ((Input.GetMouseButton(button) && !Input.GetMouseButtonDown(button)) || Input.GetMouseButtonUp(button))
                        return true;
                }
            }
            return false;
        }

        private static float ValueOf(Binding b)
        {
            switch (b.kind)
            {
                case SourceKind.Key:
                    foreach (KeyCode code in KeyCodes(b.key))
                    {
                        if (Input.GetKey(code))
                            return 1f;
                    }
                    return 0f;
                case SourceKind.Mouse:
                    switch (b.mouse)
                    {
                        case Mouse.PositiveX: return Mathf.Max(0f, Input.GetAxis("Mouse X"));
                        case Mouse.NegativeX: return Mathf.Max(0f, -Input.GetAxis("Mouse X"));
                        case Mouse.PositiveY: return Mathf.Max(0f, Input.GetAxis("Mouse Y"));
                        case Mouse.NegativeY: return Mathf.Max(0f, -Input.GetAxis("Mouse Y"));
                    }
                    int button = MouseButton(b.mouse);
                    return button >= 0 && Input.GetMouseButton(button) ? 1f : 0f;
                default:
                    // No controller is attached.
                    return 0f;
            }
        }

        private static int MouseButton(Mouse mouse)
        {
            switch (mouse)
            {
                case Mouse.LeftButton: return 0;
                case Mouse.RightButton: return 1;
                case Mouse.MiddleButton: return 2;
                default: return -1;
            }
        }

        private static readonly KeyCode[] None = new KeyCode[0];
        private static readonly KeyCode[] Shift = { KeyCode.LeftShift, KeyCode.RightShift };

        private static KeyCode[] KeyCodes(Key key)
        {
            switch (key)
            {
                case Key.A: return new[] { KeyCode.A };
                case Key.D: return new[] { KeyCode.D };
                case Key.E: return new[] { KeyCode.E };
                case Key.H: return new[] { KeyCode.H };
                case Key.I: return new[] { KeyCode.I };
                case Key.J: return new[] { KeyCode.J };
                case Key.K: return new[] { KeyCode.K };
                case Key.O: return new[] { KeyCode.O };
                case Key.Q: return new[] { KeyCode.Q };
                case Key.S: return new[] { KeyCode.S };
                case Key.U: return new[] { KeyCode.U };
                case Key.W: return new[] { KeyCode.W };
                case Key.Z: return new[] { KeyCode.Z };
                case Key.Space: return new[] { KeyCode.Space };
                case Key.Return: return new[] { KeyCode.Return };
                case Key.Escape: return new[] { KeyCode.Escape };
                case Key.Tab: return new[] { KeyCode.Tab };
                case Key.Shift: return Shift;
                case Key.LeftArrow: return new[] { KeyCode.LeftArrow };
                case Key.RightArrow: return new[] { KeyCode.RightArrow };
                case Key.UpArrow: return new[] { KeyCode.UpArrow };
                case Key.DownArrow: return new[] { KeyCode.DownArrow };
                default: return None;
            }
        }
    }

    public class PlayerOneAxisAction
    {
        private readonly PlayerAction negativeAction;
        private readonly PlayerAction positiveAction;

        internal PlayerOneAxisAction(PlayerAction negativeAction, PlayerAction positiveAction)
        {
            this.negativeAction = negativeAction;
            this.positiveAction = positiveAction;
        }

        public float Value { get { return positiveAction.Value - negativeAction.Value; } }
    }

    public class PlayerTwoAxisAction
    {
        private readonly PlayerAction negativeXAction;
        private readonly PlayerAction positiveXAction;
        private readonly PlayerAction negativeYAction;
        private readonly PlayerAction positiveYAction;

        internal PlayerTwoAxisAction(PlayerAction negativeXAction, PlayerAction positiveXAction, PlayerAction negativeYAction, PlayerAction positiveYAction)
        {
            this.negativeXAction = negativeXAction;
            this.positiveXAction = positiveXAction;
            this.negativeYAction = negativeYAction;
            this.positiveYAction = positiveYAction;
        }

        public float X { get { return positiveXAction.Value - negativeXAction.Value; } }
        public float Y { get { return positiveYAction.Value - negativeYAction.Value; } }
        public Vector2 Value { get { return new Vector2(X, Y); } }
    }
}
