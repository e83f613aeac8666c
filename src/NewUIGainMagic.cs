using UnityEngine;

/// <summary>
/// the full-screen effect played when a gain magic is cast or a magic hits the player
/// </summary>
public class NewUIGainMagic : MonoBehaviour
{
    private const float SHOW_DURATION = 1f;

    // the effect over the screen: its sprite is named after the gain or projectile type
    public UISprite imgEffect;

    private float hideTime;

    public void PlayAnimScreenEffect(GainType gainType)
    {
        Play(gainType.ToString());
    }

    public void PlayAnimScreenEffect(ProjectileType projectileType)
    {
        Play(projectileType.ToString());
    }

    private void Play(string spriteName)
    {
        imgEffect.spriteName = spriteName;
        imgEffect.enabled = true;
        hideTime = Time.time + SHOW_DURATION;
    }

    private void Update()
    {
        if (imgEffect.enabled && Time.time >= hideTime)
        {
            imgEffect.enabled = false;
        }
    }
}
