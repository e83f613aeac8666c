/// <summary>
/// the food's own package; saved apart from the main package
/// </summary>
public class FoodPackage : ItemPackage
{
}
