/*
 * Drives the inventory screen, which opens on one of three tabs: the regular package, crafting or
 * mount. Each Show variant takes the player's packages from the World singleton, tells the
 * crafting tab whether a crafting table is in use, and then has the tab holder build its items and
 * select a tab. Closing goes back to the tutorial's playing UI or to the game scene's playing UI.
 * When the active tab changes, the background sprite is swapped.
 */
using UnityEngine;

public class NewUIPackage : NewUIBase
{
	private void Awake()
	{
		// Registers the tab-change handler in Awake, so the background follows the selected tab
		// from the very first SetSelect.
		this.uiTabHolder.eventChangeTab = new NewUITabHolder.EventChangeTab(this.OnChangeItemListTab);
	}

	public void HideAfterDeath()
	{
		this.Hide();
		// Unlike HideUIPackage, this does not bring back any playing UI.
		this.uiTabMount.Hide();
	}

	public void HideUIPackage()
	{
		this.Hide();
		this.uiTabMount.Hide();
		if (MonoInstance<World>.instance.isTutorial)
		{
			MonoInstance<TutorialManager>.instance.ShowUIPlaying();
		}
		else
		{
			MonoInstance<GameSceneController>.instance.uiPlaying.Show();
		}
	}

	private void OnChangeItemListTab(int fromIndex, int toIndex)
	{
		// A negative toIndex leaves the background as it is. Otherwise toIndex must be a valid
		// index into backgroundSpriteNames.
		if (toIndex >= 0)
		{
			this.background.spriteName = this.backgroundSpriteNames[toIndex];
		}
	}

	public void ShowMount()
	{
		this.itemPackage = MonoInstance<World>.instance.itemPackage;
		this.flowerPackage = MonoInstance<World>.instance.flowerPackage;
		this.furnaturePackage = MonoInstance<World>.instance.furnaturePackage;
		this.toolPackage = MonoInstance<World>.instance.toolPackage;
		this.foodPackage = MonoInstance<World>.instance.foodPackage;
		// The mount and regular views both count as being away from a crafting table. Only
		// ShowCrafting sets this to true.
		this.uiTabCrafting.isInCraftingTable = false;
		base.Show();
		for (int i = 0; i < this.Bts.Length; i++)
		{
			if (this.Bts[i].activeSelf)
			{
				this.Bts[i].SetActive(false);
			}
		}
		if (!MonoInstance<World>.instance.isTutorial)
		{
			this.buttonMask.active = false;
		}
		this.uiTabHolder.InstanceItems();
		// Tab 3 is the mount view. Show selects tab 1 and ShowCrafting selects tab 2.
		this.uiTabHolder.SetSelect(3);
	}

	public override void Show()
	{
		this.itemPackage = MonoInstance<World>.instance.itemPackage;
		this.flowerPackage = MonoInstance<World>.instance.flowerPackage;
		this.furnaturePackage = MonoInstance<World>.instance.furnaturePackage;
		this.toolPackage = MonoInstance<World>.instance.toolPackage;
		this.foodPackage = MonoInstance<World>.instance.foodPackage;
		this.uiTabCrafting.isInCraftingTable = false;
		base.Show();
		for (int i = 0; i < this.Bts.Length; i++)
		{
			if (this.Bts[i].activeSelf)
			{
				this.Bts[i].SetActive(false);
			}
		}
		if (!MonoInstance<World>.instance.isTutorial)
		{
			this.buttonMask.active = false;
		}
		this.uiTabHolder.InstanceItems();
		this.uiTabHolder.SetSelect(1);
	}

	public void ShowCrafting()
	{
		this.itemPackage = MonoInstance<World>.instance.itemPackage;
		this.uiTabCrafting.isInCraftingTable = true;
		// Refreshes only the item package, and leaves the Bts buttons in whatever state they were
		// in.
		base.Show();
		if (!MonoInstance<World>.instance.isTutorial)
		{
			this.buttonMask.active = false;
		}
		this.uiTabHolder.InstanceItems();
		this.uiTabHolder.SetSelect(2);
	}

	public ItemPackage itemPackage;

	public FlowerPackage flowerPackage;

	public FurnaturePackage furnaturePackage;

	public ToolPackage toolPackage;

	public FoodPackage foodPackage;

	public NewUITabCrafting uiTabCrafting;

	public NewUITabHolder uiTabHolder;

	public NewUITabMount uiTabMount;

	public string[] backgroundSpriteNames;

	public UISprite background;

	public GameObject buttonMask;

	public UIPanel uiPanelPackage;

	public UISprite imgCrafting;

	public UISprite imgCraftingTitle;

	public UISprite imgClose;

	public UISprite imgMount;

	public UISprite imgMountTitle;

	public GameObject[] Bts;

	public int currentSelect = -1;
}
