using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Conditions that trigger the animation
	/// </summary>

	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse
	}

	/// <summary>
	/// Direction to animate in
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are -1 and 1, so one is the negative of the other; Toggle is zero
		/// and is the default of an unset field.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Conditions for the object to be activated or stay disabled after the animation completes
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// These values match Direction (-1 Reverse, 1 Forward); keep the two enums aligned if
		/// either changes.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// Conditions for the object to be activated or stay disabled before the animation completes
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}
};
