/*
 * Contract that builds a Chunk from block coordinates and a metadata value.
 */
using UnityEngine;

public interface IBaseCampGenerator
{
    Chunk GenerateBuilding(int blockX, int blockY, int blockZ, int metaData);
}
