using UnityEngine;

namespace AnimationOrTween {
	/// <summary>
	/// What to do before the animation plays.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Don't do anything and keep the object as it is.
		/// </summary>

		DoNothing,

		/// <summary>
		/// Re-enable the game object before playing.
		/// </summary>

		EnableThenPlay,
	}

	/// <summary>
	/// What to do when the animation finishes.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Disable the game object after the animation finishes playing in reverse.
		/// </summary>

		DisableAfterReverse = -1,

		/// <summary>
		/// Don't do anything and keep the object active.
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// Disable the game object after the animation finishes playing in the forward direction.
		/// </summary>

		DisableAfterForward = 1,
	}

	/// <summary>
	/// Direction to animate in.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Play animation in reverse, making it go from the end to the beginning.
		/// </summary>

		Reverse = -1,

		/// <summary>
		/// Toggle the animation direction.
		/// </summary>

		Toggle = 0,

		/// <summary>
		/// Play animation forward, making it go from the beginning towards the end.
		/// </summary>

		Forward = 1,
	}

	/// <summary>
	/// Condition that must be met before the commands above execute.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Trigger the action when the OnClick event gets sent.
		/// </summary>
		OnClick,

		/// <summary>
		/// Trigger the action when the OnHover event gets sent, whatever the value of isOver.
		/// </summary>
		OnHover,

		/// <summary>
		/// Trigger the action when the OnPress event gets sent, whatever the value of isPressed.
		/// </summary>
		OnPress,

		/// <summary>
		/// Trigger the action when the OnHover event (isOver = true) gets sent.
		/// </summary>

		OnHoverTrue,

		/// <summary>
		/// Trigger the action when the OnHover event (isOver = false) gets sent.
		/// </summary>

		OnHoverFalse,

		/// <summary>
		/// Trigger the action when the OnPress event (isPressed = true) gets sent.
		/// </summary>

		OnPressTrue,

		/// <summary>
		/// Trigger the action when the OnPress event (isPressed = false) gets sent.
		/// </summary>

		OnPressFalse,

		/// <summary>
		/// Trigger the action when the OnActivate event gets sent, whatever the value of set.
		/// </summary>
		OnActivate,

		/// <summary>
		/// Trigger the action when the OnActivate event (set = true) gets sent.
		/// </summary>

		OnActivateTrue,

		/// <summary>
		/// Trigger the action when the OnActivate event (set = false) gets sent.
		/// </summary>

		OnActivateFalse,
	}
}
