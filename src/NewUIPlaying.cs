/*
 * Runs the in-game HUD. It shows a six-slot quick bar mirrored from the first six slots of the
 * item package, the shoot and gain magic buttons with their cooldown masks and usability tints,
 * money labels, mount controls, a boss health bar and a mission hint. Show and Hide switch the
 * gameplay input on and off together: the camera controller, the joystick and the player's
 * movement. Selecting a slot notifies World before the entries change highlight, and currentSelect
 * remembers the highlighted slot so it can be cleared later. An editable world name is copied into
 * the world info and saved on change, and PlayerPrefs under a key per world hold it so Show can
 * refill the input.
 */
using UnityEngine;

public class NewUIPlaying : NewUIBase
{
	private void Start()
	{
		NewUIPlaying._instance = this;
		// Saves the world name every time the input's value changes.
		this.uiInput.onChange.Add(new EventDelegate(this.OnInputFinished));
		if (GlobalData.GameModel == GameModel.Survival)
		{
			// Only the money display depends on the game mode. Both branches hide the mount
			// buttons, and ShowMountButton reveals them later.
			this.money.SetActive(true);
			this.mountBt.SetActive(false);
			this.objBtMount.SetActive(false);
		}
		else
		{
			this.money.SetActive(false);
			this.mountBt.SetActive(false);
			this.objBtMount.SetActive(false);
		}
	}

	public void ClearMissionHint()
	{
		this.missionHint.enabled = false;
	}

	public NewUIItemPackageEntry GetItemEntry(int itemID)
	{
		// Scans the first six package slots, which are the quick bar. It returns the UI entry at
		// the first slot whose id matches, or null if none matches. A negative id marks an empty
		// slot.
		for (int i = 0; i < 6; i++)
		{
			ItemPackageEntry itemPackageEntry = this.itemPackage.GetItemPackageEntry(i);
			if (itemPackageEntry != null && itemPackageEntry.id >= 0 && itemPackageEntry.id == itemID)
			{
				return this.itemEntrys[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Runs the same scan as GetItemEntry but returns only whether a match was found.
	/// </summary>
	public bool GetItemEntry2(int itemID)
	{
		for (int i = 0; i < 6; i++)
		{
			ItemPackageEntry itemPackageEntry = this.itemPackage.GetItemPackageEntry(i);
			if (itemPackageEntry != null && itemPackageEntry.id >= 0 && itemPackageEntry.id == itemID)
			{
				return true;
			}
		}
		return false;
	}

	public override void Hide()
	{
		// Turns off the gameplay input that Show turns on, and cancels any item drop in progress.
		this.joyStick.Hide();
		MonoInstance<World>.instance.player.StopMove();
		base.Hide();
		MonoInstance<CamController>.instance.enabled = false;
		MonoInstance<World>.instance.CancelDropItem();
		if (MonoInstance<World>.instance.isTutorial)
		{
			NGUITools.SetActive(MonoInstance<TutorialManager>.instance.btSkip, false);
		}
	}

	public void HideDropPercentage()
	{
		this.dropPercentageMask.enabled = false;
	}

	public void HideShortPackage()
	{
		NGUITools.SetActive(this.shortPackage, false);
	}

	public void InitialItemPackage()
	{
		this.itemPackage = MonoInstance<World>.instance.itemPackage;
	}

	/// <summary>
	/// Returns the first selected entry among the six. If none is selected it returns 0, the same
	/// as when slot 0 is selected.
	/// </summary>
	public int IsCurrentSelected()
	{
		for (int i = 0; i < 6; i++)
		{
			if (this.itemEntrys[i].IsSelected())
			{
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// Returns the first slot among the six that either holds id or is empty (-1), whichever comes
	/// first in slot order. For example, with slots [5, -1, 7] and id 7, it returns 1. It returns
	/// 77 when no slot qualifies.
	/// </summary>
	public int IsEmptyPack(int id)
	{
		for (int i = 0; i < 6; i++)
		{
			if (MonoInstance<World>.instance.itemPackage.itemEntrys[i].id == id)
			{
				return i;
			}
			if (MonoInstance<World>.instance.itemPackage.itemEntrys[i].id == -1)
			{
				return i;
			}
		}
		return 77;
	}

	public void OnInputFinished()
	{
		WorldInfo curWorldInfo = WorldInfoManager.GetCurWorldInfo(GlobalData.worldID);
		if (curWorldInfo != null)
		{
			// Clears the stored name in place before appending the new text, so the name is
			// replaced rather than added to.
			curWorldInfo.name.Length = 0;
			curWorldInfo.name.Append(this.uiInput.value);
			// Show reads this same per-world key to refill the input.
			PlayerPrefs.SetString("VILLAGE_G" + GlobalData.worldID, this.uiInput.value);
			WorldInfoManager.SaveWorldData();
		}
	}

	private void RefreshButtonState()
	{
		// Usable actions get white tints and unusable ones get grey, with a darker grey for the
		// pressed state. UpdateColor applies the new colors straight away.
		if (MonoInstance<World>.instance.player.skillMgr.CanUseShootMagic())
		{
			this.btShoot.defaultColor = Color.white;
			this.btShoot.hover = Color.white;
			this.btShoot.pressed = Color.grey;
			this.btShoot.UpdateColor(true, true);
		}
		else
		{
			this.btShoot.defaultColor = Color.grey;
			this.btShoot.hover = Color.grey;
			this.btShoot.pressed = new Color(0.25f, 0.25f, 0.25f, 1f);
			this.btShoot.UpdateColor(true, true);
		}
		if (MonoInstance<World>.instance.player.skillMgr.CanUseGainMagic())
		{
			this.btGain.defaultColor = Color.white;
			this.btGain.hover = Color.white;
			this.btGain.pressed = Color.grey;
			this.btGain.UpdateColor(true, true);
		}
		else
		{
			this.btGain.defaultColor = Color.grey;
			this.btGain.hover = Color.grey;
			this.btGain.pressed = new Color(0.25f, 0.25f, 0.25f, 1f);
			this.btGain.UpdateColor(true, true);
		}
		// Mount buttons look usable only outside a boss stage, when the skill allows mounting and
		// a tamed entity is selected (index >= 0).
		if (!MonoInstance<World>.instance.isInBossStage && MonoInstance<World>.instance.player.skillMgr.CanUseMount() && MonoInstance<World>.instance.tamedEntityManager.selectedEntity >= 0)
		{
			foreach (UIButton uibutton in this.btMountGroup)
			{
				uibutton.defaultColor = Color.white;
				uibutton.hover = Color.white;
				uibutton.pressed = Color.grey;
				uibutton.UpdateColor(true, true);
			}
		}
		else
		{
			foreach (UIButton uibutton in this.btMountGroup)
			{
				uibutton.defaultColor = Color.grey;
				uibutton.hover = Color.grey;
				uibutton.pressed = new Color(0.25f, 0.25f, 0.25f, 1f);
				uibutton.UpdateColor(true, true);
			}
		}
	}

	public void RefreshMagicButton()
	{
		float magicCoolTimeRatio = MonoInstance<World>.instance.player.handHolder.MagicCoolTimeRatio;
		// A ratio of 1 or more means the cooldown is over. Below that, the button is disabled and
		// the mask covers the remaining share: a ratio of 0.3 gives a mask fill of 0.7.
		if (magicCoolTimeRatio >= 1f)
		{
			if (!this.btShoot.isEnabled)
			{
				this.btShoot.isEnabled = true;
			}
			this.btShootMask.fillAmount = 0f;
			this.btShootMask.enabled = false;
		}
		else
		{
			if (this.btShoot.isEnabled)
			{
				this.btShoot.isEnabled = false;
			}
			this.btShootMask.enabled = true;
			this.btShootMask.fillAmount = 1f - magicCoolTimeRatio;
		}
		magicCoolTimeRatio = MonoInstance<World>.instance.player.handHolder.GainCoolTimeRatio;
		if (magicCoolTimeRatio >= 1f)
		{
			if (!this.btGain.isEnabled)
			{
				this.btGain.isEnabled = true;
			}
			this.btGainMask.fillAmount = 0f;
			this.btGainMask.enabled = false;
		}
		else
		{
			if (this.btGain.isEnabled)
			{
				this.btGain.isEnabled = false;
			}
			this.btGainMask.enabled = true;
			this.btGainMask.fillAmount = 1f - magicCoolTimeRatio;
		}
	}

	public void RefreshMoney()
	{
		this.txtCoin.text = GlobalData.coins.ToString();
		this.txtGem.text = GlobalData.gems.ToString();
	}

	public void RefreshPanel()
	{
		this.uiPanel.RebuildAllDrawCalls();
	}

	public void RefreshShortPackage()
	{
		for (int i = 0; i < 6; i++)
		{
			ItemPackageEntry itemPackageEntry = itemPackage.GetItemPackageEntry(i);
			// A slot is hidden when it is missing, empty, or its item has no icon sprite name.
			if (itemPackageEntry == null || itemPackageEntry.id < 0)
			{
				itemEntrys[i].Hide();
			}
			else if (!string.IsNullOrEmpty(MonoInstance<UIItemIconFactory>.instance.spriteNames[itemPackageEntry.id]))
			{
				this.itemEntrys[i].Show();
				// Creative mode hides the count label and survival mode shows the count. Nothing
				// shown here turns the label back on.
				if (GlobalData.GameModel == GameModel.Creative)
				{
					this.itemEntrys[i].txtNum.transform.gameObject.SetActive(false);
				}
				else
				{
					this.itemEntrys[i].txtNum.text = itemPackageEntry.count.ToString();
				}
				this.itemEntrys[i].imgBt.spriteName = MonoInstance<UIItemIconFactory>.instance.spriteNames[itemPackageEntry.id];
				if (this.itemEntrys[i].durabilityBar != null)
				{
					// The durability bar appears only for items that have durability and are not
					// at full durability. For example, 30 of 60 shows a 0.5 bar.
					if (itemPackageEntry.maxDurability > 0 && itemPackageEntry.maxDurability != itemPackageEntry.durability)
					{
						this.itemEntrys[i].durabilityBar.Show();
						this.itemEntrys[i].durabilityBar.SetDurability((float)itemPackageEntry.durability / (float)itemPackageEntry.maxDurability);
					}
					else
					{
						this.itemEntrys[i].durabilityBar.Hide();
					}
				}
			}
			else
			{
				this.itemEntrys[i].Hide();
			}
		}
	}

	private void ResetDropPercentagePosition(Vector3 position)
	{
		this.dropPercentageMask.transform.localPosition = position;
	}

	private void ResetMagicButtons()
	{
		bool shootMagicShown = false;
		bool gainMagicShown = false;
		// Slots 1 to 3 match the magic and gain type values cast to int. Slot 0 is a fallback
		// image, shown only when no other slot matched. For example, with magicType 2 only
		// imgShootMagic[2] is enabled.
		for (int i = 1; i < 4; i++)
		{
			this.imgShootMagic[i].enabled = (i == (int)MonoInstance<World>.instance.player.skillMgr.magicType);
			if (this.imgShootMagic[i].enabled)
			{
				shootMagicShown = true;
			}
			this.imgGainMagic[i].enabled = (i == (int)MonoInstance<World>.instance.player.skillMgr.gainType);
			if (this.imgGainMagic[i].enabled)
			{
				gainMagicShown = true;
			}
		}
		this.imgShootMagic[0].enabled = !shootMagicShown;
		this.imgGainMagic[0].enabled = !gainMagicShown;
	}

	public void ResetSelectItem()
	{
		// Re-applies the current selection without sound. If currentSelect is -1, this clears
		// every highlight.
		this.SetSelect(this.currentSelect, false);
		MonoInstance<World>.instance.CancelDropItem();
	}

	public void SetBossHealth(float ratio)
	{
		this.bossHealthFore.fillAmount = ratio;
	}

	public void SetBossHealthVisibility(bool visible)
	{
		this.bossHealthFore.enabled = visible;
		this.bossHealthBack.enabled = visible;
	}

	public void SetMountButton(NewUIPlaying.MountState state)
	{
		// Any state other than Summon shows the dismount image.
		if (state == NewUIPlaying.MountState.Summon)
		{
			this.imgSummon.enabled = true;
			this.imgDismount.enabled = false;
		}
		else
		{
			this.imgSummon.enabled = false;
			this.imgDismount.enabled = true;
		}
	}

	public void SetSelect(int index, bool playSound = true)
	{
		if (playSound)
		{
			MonoInstance<AudioManager>.instance.PlayButtonSound();
		}
		// World is told about every index, including negative ones, before the entries are
		// updated.
		MonoInstance<World>.instance.OnSetItemSelect(index);
		if (index < 0)
		{
			// A negative index deselects all entries and stores the negative value, so later calls
			// find nothing to unselect.
			this.currentSelect = index;
			for (int i = 0; i < this.itemEntrys.Length; i++)
			{
				this.itemEntrys[i].SetUnselected();
			}
		}
		else
		{
			// Moves the drop-progress mask over the chosen entry.
			this.ResetDropPercentagePosition(this.itemEntrys[index].transform.localPosition);
			if (index < this.itemEntrys.Length && index >= 0)
			{
				// Unhighlights the previous selection before highlighting the new one, so only one
				// entry is selected.
				if (this.currentSelect >= 0)
				{
					this.itemEntrys[this.currentSelect].SetUnselected();
				}
				this.currentSelect = index;
				this.itemEntrys[index].SetSelected();
			}
		}
	}

	public override void Show()
	{
		// Must take the current package before RefreshShortPackage, because that method reads
		// itemPackage.
		this.itemPackage = MonoInstance<World>.instance.itemPackage;
		base.Show();
		if (!MonoInstance<World>.instance.isTutorial)
		{
			this.buttonMask.active = false;
		}
		this.RefreshShortPackage();
		MonoInstance<CamController>.instance.enabled = true;
		this.joyStick.Show();
		this.RefreshMagicButton();
		this.RefreshMoney();
		MonoInstance<GameSceneController>.instance.adDisplayManager.ShowFullScreenAd(false);
		this.RefreshButtonState();
		this.ResetMagicButtons();
		string savedName = PlayerPrefs.GetString("VILLAGE_G" + GlobalData.worldID, "");
		Debug.Log("temp name is==============" + savedName);
		this.uiInput.value = savedName;
	}

	public void ShowDropPercentage(float fillAmount)
	{
		this.dropPercentageMask.enabled = true;
		this.dropPercentageMask.fillAmount = fillAmount;
	}

	public void ShowFood()
	{
		this.objPlayerStatus.active = true;
		NGUITools.SetActive(this.statusFood, true);
	}

	public void ShowHealth()
	{
		this.objPlayerStatus.active = true;
		NGUITools.SetActive(this.statusHealth, true);
	}

	public void ShowInAppPurchaseCoin()
	{
		// Passes RefreshMoney as the callback so the coin and gem labels update after a purchase.
		MonoInstance<GameSceneController>.instance.uiInAppPurchase.Show(MoneyType.Coin, new PurchaseCallBack(this.RefreshMoney));
		Platform.FlurryPurchaseJump(0);
	}

	public void ShowInAppPurchaseGem()
	{
		MonoInstance<GameSceneController>.instance.uiInAppPurchase.Show(MoneyType.Gem, new PurchaseCallBack(this.RefreshMoney));
		Platform.FlurryPurchaseJump(1);
	}

	public void ShowJumpButton()
	{
		NGUITools.SetActive(this.objBtJump, true);
	}

	public void ShowMissionHint()
	{
		// The hint appears only while there are unclaimed missions and the pause UI is not active.
		// The tween restarts from the beginning each time.
		if (MonoInstance<MissionController>.instance.HasNotClaimed() && !MonoInstance<GameSceneController>.instance.uiPause.gameObject.active)
		{
			this.missionHint.enabled = true;
			this.missionHintTweener.ResetToBeginning();
			this.missionHintTweener.PlayForward();
		}
	}

	public void ShowMountButton()
	{
		NGUITools.SetActive(this.objBtMount, true);
		if (!this.buttons.activeSelf)
		{
			this.buttons.SetActive(true);
		}
	}

	public void ShowShortPackage()
	{
		NGUITools.SetActive(this.shortPackage, true);
		this.RefreshShortPackage();
	}

	public void ShowUIPackage()
	{
		// A static counter that rises on every call. On each third call it resets to 0 and shows
		// an ad before the package opens.
		NewUIPlaying.ADNumbers++;
		if (NewUIPlaying.ADNumbers == 3)
		{
			NewUIPlaying.ADNumbers = 0;
			RiseSdk.Instance.ShowAd("custom");
			HomeKey.handAd = true;
		}
		this.Hide();
		// Opens the inventory on its regular tab. ShowUIMount opens it on the mount tab instead.
		MonoInstance<GameSceneController>.instance.uiPackage.Show();
	}

	public void ShowUIMount()
	{
		this.Hide();
		MonoInstance<GameSceneController>.instance.uiPackage.ShowMount();
	}

	public void WorldName()
	{
	}

	public UIPanel uiPanel;

	public JoyStick joyStick;

	public int currentSelect = -1;

	public NewUIItemPackageEntry[] itemEntrys;

	public UIButton btPackage;

	public ItemPackage itemPackage;

	public UILabel txtBiome;

	public UISprite dropPercentageMask;

	public UIButton btShoot;

	public UIButton btGain;

	public UIButton[] btMountGroup;

	public UISprite btShootMask;

	public UISprite btGainMask;

	public UISprite[] imgShootMagic;

	public UISprite[] imgGainMagic;

	public UISprite missionHint;

	public UITweener missionHintTweener;

	public GameObject statusHealth;

	public GameObject statusArmour;

	public GameObject statusFood;

	public GameObject statusMagic;

	public UILabel txtCoin;

	public UILabel txtGem;

	public GameObject objBtShoot;

	public GameObject objBtGain;

	public GameObject objBtMount;

	public GameObject objBtJump;

	public UISprite imgSummon;

	public UISprite imgDismount;

	public UISprite bossHealthBack;

	public UISprite bossHealthFore;

	public GameObject btPause;

	public GameObject shortPackage;

	public GameObject buttonMask;

	public UISprite imgPackage;

	public Transform btDismountTr;

	public static NewUIPlaying _instance;

	public GameObject objPlayerStatus;

	public UISprite imgHealth;

	public UISprite imgHealthBack;

	public UISprite imgHealthContainer;

	public UISprite imgFood;

	public UISprite imgFoodBack;

	public UISprite imgFoodContainer;

	public GameObject testView;

	public GameObject money;

	public GameObject mountBt;

	public GameObject buttons;

	public UIInput uiInput;

	public static int ADNumbers;

	/// <summary>
	/// Chooses which image SetMountButton shows.
	/// </summary>
	public enum MountState
	{
		Summon,
		Dismount
	}
}
