using UnityEngine;

/// <summary>
/// The camera look control; the playing UI turns it on and off through enabled.
/// </summary>
public class S_CamController : MonoInstance<S_CamController>
{
}
