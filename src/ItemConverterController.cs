/// <summary>
/// the furnaces and ovens placed in the world (converter tile entities)
/// </summary>
public class ItemConverterController
{
    /// <summary>
    /// whether the furnace or oven at that world block position is smelting or cooking (its front face shows lit)
    /// </summary>
    public bool IsConverterProcessing(Vector3i position)
    {
        throw new System.NotImplementedException("furnaces and ovens (ItemConverterController.IsConverterProcessing)");
    }
}
