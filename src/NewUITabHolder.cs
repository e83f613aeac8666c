using UnityEngine;

/// <summary>
/// the tab strip of the package screen (1 inventory, 2 crafting, 3 mount): one tab shown at a time, its button taps select it
/// </summary>
public class NewUITabHolder : MonoBehaviour
{
    public delegate void EventChangeTab(int fromIndex, int toIndex);

    public EventChangeTab eventChangeTab;

    // the tab panels, in the order of their buttons
    public NewUITabBase[] tabs;

    public UIButton[] btTabs;

    public int currentIndex = -1;

    private void Awake()
    {
        for (int i = 0; i < btTabs.Length; i++)
        {
            int index = i;
            btTabs[i].onClick.Add(new EventDelegate(() => SetSelect(index)));
        }
    }

    // each tab fills its list from the packages the screen holds now
    public void InstanceItems()
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].InstanceItems();
        }
    }

    // shows the tab and hides the others; a tab the player's level does not open yet shows its message instead
    public void SetSelect(int index)
    {
        if (index >= 0 && tabs[index].IsLevelLimited())
        {
            MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(tabs[index].GetErrorMessage());
            return;
        }
        for (int i = 0; i < tabs.Length; i++)
        {
            if (i == index)
            {
                tabs[i].Show();
            }
            else
            {
                tabs[i].Hide();
            }
        }
        int fromIndex = currentIndex;
        currentIndex = index;
        if (eventChangeTab != null)
        {
            eventChangeTab(fromIndex, index);
        }
    }
}
