using System.Collections.Generic;

/// <summary>
/// the furnaces and ovens placed in the world (converter tile entities)
/// </summary>
public class ItemConverterController
{
    // world block positions of the furnaces and ovens converting now; read by the mesh thread, so lock it to change it
    public HashSet<Vector3i> processingConverters = new HashSet<Vector3i>();

    /// <summary>
    /// whether the furnace or oven at that world block position is smelting or cooking (its front face shows lit)
    /// </summary>
    public bool IsConverterProcessing(Vector3i position)
    {
        lock (processingConverters)
        {
            return processingConverters.Contains(position);
        }
    }
}
