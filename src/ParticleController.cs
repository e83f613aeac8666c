using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// pool of the particle effects: those in the world are recycled when the player is far from them
/// </summary>
public class ParticleController : MonoInstance<ParticleController>
{
    // the particles in the world, and those stopped that wait for reuse
    public List<ParticleSystem> usingParticles = new List<ParticleSystem>();
    public List<ParticleSystem> unusedParticles = new List<ParticleSystem>();

    /// <summary>
    /// Stays 0 until ResetRecycleDistance runs, and at 0 Update recycles every particle away from
    /// the player.
    /// </summary>
    public float recycleDistance;

    // particles beyond a distance derived from the map's width in chunks are recycled
    public void ResetRecycleDistance(int chunkRectWidth)
    {
        // With a map 8 chunks wide, particles farther than 8 * 16 * 0.5 = 64 units are recycled.
        recycleDistance = chunkRectWidth * 16 * 0.5f;
    }

    // the world is left: every particle in it goes back to the pool
    public void RecycleAllUnused()
    {
        // Runs backwards because Recycle removes at i. Going forwards would skip the element that
        // shifts into that index.
        for (int i = usingParticles.Count - 1; i >= 0; i--)
        {
            Recycle(i);
        }
    }

    private void Update()
    {
        Vector3 player = MonoInstance<World>.instance.player.transform.position;
        for (int i = usingParticles.Count - 1; i >= 0; i--)
        {
            if (Vector3.Distance(usingParticles[i].transform.position, player) > recycleDistance)
            {
                Recycle(i);
            }
        }
    }

    private void Recycle(int index)
    {
        ParticleSystem particle = usingParticles[index];
        usingParticles.RemoveAt(index);
        particle.Stop();
        particle.gameObject.SetActive(false);
        unusedParticles.Add(particle);
    }
}
