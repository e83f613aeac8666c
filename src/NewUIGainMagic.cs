using UnityEngine;

/// <summary>
/// the full-screen effect played when a gain magic is cast or a magic hits the player
/// </summary>
public class NewUIGainMagic : MonoBehaviour
{
    public void PlayAnimScreenEffect(GainType gainType)
    {
        throw new System.NotImplementedException("full-screen gain magic effect");
    }

    public void PlayAnimScreenEffect(ProjectileType projectileType)
    {
        throw new System.NotImplementedException("full-screen magic hit effect");
    }
}
