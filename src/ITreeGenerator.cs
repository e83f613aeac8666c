/*
 * Contract that tries generation at block coordinates and returns a bool.
 */
using UnityEngine;

public interface ITreeGenerator
{
    bool Generate(int x, int y, int z);
}
