using UnityEngine;

/// <summary>
/// the tab strip of the package screen (inventory, crafting, mount)
/// </summary>
public class NewUITabHolder : MonoBehaviour
{
    public delegate void EventChangeTab(int fromIndex, int toIndex);

    public EventChangeTab eventChangeTab;

    public void InstanceItems()
    {
        throw new System.NotImplementedException("package screen tabs: filling the tabs");
    }

    public void SetSelect(int index)
    {
        throw new System.NotImplementedException("package screen tabs: switching tabs");
    }
}
