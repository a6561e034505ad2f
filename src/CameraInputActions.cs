/*
 * Builds one shared InControl action set for moving the camera. GetInstance creates it on first
 * use and binds each direction to a keyboard key, a mouse axis direction and a right-stick
 * direction, and binds the right mouse button to MouseControlsActive. The four directional actions
 * also feed a combined two-axis Move and separate horizontal and vertical one-axis actions.
 */
using InControl;

public class CameraInputActions : PlayerActionSet {
	private static CameraInputActions _instance;

	public PlayerAction Left;
	public PlayerAction Right;
	public PlayerAction Up;
	public PlayerAction Down;

	public PlayerAction MouseControlsActive;

	public PlayerTwoAxisAction Move;
	public PlayerOneAxisAction MoveHorizontal;
	public PlayerOneAxisAction MoveVertical;

	private CameraInputActions() {
		Left = CreatePlayerAction("Camera Left");
		Right = CreatePlayerAction("Camera Right");
		Up = CreatePlayerAction("Camera Up");
		Down = CreatePlayerAction("Camera Down");

		MouseControlsActive = CreatePlayerAction("Mouse Active");

		// Each axis takes its negative action before its positive one, so Left and Down give
		// negative values and Right and Up give positive ones.
		Move = CreateTwoAxisPlayerAction(Left, Right, Down, Up);

		MoveHorizontal = CreateOneAxisPlayerAction(Left, Right);
		MoveVertical = CreateOneAxisPlayerAction(Down, Up);
	}

	/// <summary>
	/// Every caller gets the same instance, so a binding changed through one caller is seen by all
	/// of them.
	/// </summary>
	public static CameraInputActions GetInstance() {
		if (_instance == null) {
			_instance = CreateWithDefaultBindings();
		}

		return _instance;
	}
	
	private static CameraInputActions CreateWithDefaultBindings() {
		CameraInputActions playerActions = new CameraInputActions();

		playerActions.Left.AddDefaultBinding(Key.H);
		playerActions.Right.AddDefaultBinding(Key.K);
		playerActions.Up.AddDefaultBinding(Key.U);
		playerActions.Down.AddDefaultBinding(Key.J);

		playerActions.Left.AddDefaultBinding(Mouse.NegativeX);
		playerActions.Right.AddDefaultBinding(Mouse.PositiveX);
		playerActions.Up.AddDefaultBinding(Mouse.PositiveY);
		playerActions.Down.AddDefaultBinding(Mouse.NegativeY);
		
		playerActions.MouseControlsActive.AddDefaultBinding(Mouse.RightButton);

		playerActions.Left.AddDefaultBinding(InputControlType.RightStickLeft);
		playerActions.Right.AddDefaultBinding(InputControlType.RightStickRight);
		playerActions.Up.AddDefaultBinding(InputControlType.RightStickUp);
		playerActions.Down.AddDefaultBinding(InputControlType.RightStickDown);

		return playerActions;
	}
}
