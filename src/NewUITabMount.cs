/// <summary>
/// the mount tab of the package screen: a slot for each tamed mount, the selected one marked
/// </summary>
public class NewUITabMount : NewUITabBase
{
    public UILabel[] txtMounts;      // the kind of the mount in each slot
    public UISprite[] imgSelected;   // marks the selected slot
    public UIButton[] btMounts;      // selects the mount of its slot

    private void Awake()
    {
        for (int i = 0; i < btMounts.Length; i++)
        {
            int index = i;
            btMounts[i].onClick.Add(new EventDelegate(() => OnSelectMount(index)));
        }
    }

    public override void InstanceItems()
    {
        TamedEntityManager manager = MonoInstance<World>.instance.tamedEntityManager;
        for (int i = 0; i < txtMounts.Length; i++)
        {
            txtMounts[i].text = i < manager.tamedEntities.Count ? manager.tamedEntities[i].animalType.ToString() : "";
            imgSelected[i].enabled = i == manager.selectedEntity;
        }
    }

    /// <summary>
    /// a slot was tapped: its mount is the one the mount button calls
    /// </summary>
    public void OnSelectMount(int index)
    {
        if (index < MonoInstance<World>.instance.tamedEntityManager.tamedEntities.Count)
        {
            MonoInstance<World>.instance.tamedEntityManager.SelectEntity(index);
        }
        InstanceItems();
    }
}
