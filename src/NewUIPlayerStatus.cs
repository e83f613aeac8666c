/*
 * Shows the player's stats as UI fill bars. Each setter divides a raw value by its maximum to get
 * a fill fraction, then passes the raw value on to an optional extra NewUIPlayerStatus. The extra
 * instance handles it the same way, so a chain of displays stays in step. Oxygen is the exception:
 * its maximum comes from the player's skill manager, and it is not forwarded.
 */
using UnityEngine;

public class NewUIPlayerStatus : MonoBehaviour
{
	private void Start()
	{
		// When more than one instance exists, the one whose Start runs last becomes _instance.
		NewUIPlayerStatus._instance = this;
	}

	public void SetDefenseLevel(int defense)
	{
		// For example, a defense of 10 gives 10 / 20 = 0.5 fill.
		this.defenseLevel.fillAmount = (float)defense / this.MAX_DEFENSE_LEVEL;
		if (this.extraPlayerStatus != null)
		{
			this.extraPlayerStatus.SetDefenseLevel(defense);
		}
	}

	public void SetExp(int level, float experienceFillAmount)
	{
		this.expValue.text = level.ToString();
		this.expLevel.fillAmount = experienceFillAmount;
		if (this.extraPlayerStatus != null)
		{
			this.extraPlayerStatus.SetExp(level, experienceFillAmount);
		}
	}

	public void SetFoodLevel(int food)
	{
		this.foodLevel.fillAmount = (float)food / this.MAX_FOOD_LEVEL;
		if (this.extraPlayerStatus != null)
		{
			this.extraPlayerStatus.SetFoodLevel(food);
		}
	}

	public void SetHealthLevel(int health)
	{
		this.healthLevel.fillAmount = (float)health / this.MAX_HEALTH_LEVEL;
		if (this.HealthValue != null)
		{
			// Shows the fill as a percentage, so a health of 15 gives 0.75 and the label reads
			// "75".
			this.HealthValue.text = string.Empty + this.healthLevel.fillAmount * 100f;
		}
		if (this.extraPlayerStatus != null)
		{
			this.extraPlayerStatus.SetHealthLevel(health);
		}
	}

	public void SetMagic(float magic)
	{
		this.magicValue.fillAmount = magic / this.MAX_MAGIC_LEVEL;
		if (this.extraPlayerStatus != null)
		{
			this.extraPlayerStatus.SetMagic(magic);
		}
	}

	public void SetOxygen(int oxygen)
	{
		// The oxygen bar and its back are visible only while oxygen is below the maximum. At full
		// oxygen both are hidden.
		bool showOxygen = oxygen < MonoInstance<World>.instance.player.skillMgr.MaxOxygenLevel;
		this.oxygenLevel.enabled = showOxygen;
		this.oxygenBack.enabled = showOxygen;
		this.oxygenLevel.fillAmount = (float)oxygen / (float)MonoInstance<World>.instance.player.skillMgr.MaxOxygenLevel;
	}

	/// <summary>
	/// Optional second display that receives every setter's raw value except oxygen.
	/// </summary>
	public NewUIPlayerStatus extraPlayerStatus;

	public UISprite healthLevel;

	public UISprite defenseLevel;

	public UISprite foodLevel;

	public UISprite magicValue;

	public UISprite expLevel;

	public UISprite oxygenBack;

	public UISprite oxygenLevel;

	public UILabel expValue;

	public UILabel HealthValue;

	private float MAX_FOOD_LEVEL = 20f;

	private float MAX_HEALTH_LEVEL = 20f;

	private float MAX_DEFENSE_LEVEL = 20f;

	private float MAX_MAGIC_LEVEL = 20f;

	public static NewUIPlayerStatus _instance;
}
