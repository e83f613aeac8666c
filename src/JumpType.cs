/*
 * Two enums: twelve jump targets, and two money kinds, Coin and Gem.
 */
using UnityEngine;

public enum JumpType{
	Coin, 
    Gem,
	Furnance, 
	ShopSales, 
	ShopRefresh, 
	SaveSlot, 
	Inventory, 
	Mount, 
	Revive, 
	Drawing, 
	SkillReset,
    AddItem,
}

public enum MoneyType{
    Coin,
    Gem,
}
