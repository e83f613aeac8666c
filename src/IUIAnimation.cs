/*
 * Contract for an update step that returns a bool on each call.
 */
using UnityEngine;
using AnimationOrTween;

public interface IUIAnimation
{
    bool Update();
}
