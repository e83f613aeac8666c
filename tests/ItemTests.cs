/*
 * Checks the hotbar, the hand and the purchase dialogs in the shared started game, working the
 * hotbar buttons through their UIEventListener press handlers as the scene wires them. Each test
 * builds its own ItemPackage with NewPackage, which installs it in the world, rebuilds the hotbar
 * from it and empties the hand, so no test sees another's items. Pressing or tapping an empty slot
 * opens the purchase confirmation, while holding the selected slot down throws its stack once the
 * timer runs out. The last test also checks the table that maps each kind of item to its hand
 * state against the item registry.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// the hotbar, the held item and the purchases, in one started game; each test gives the player a package of its own
/// </summary>
public class ItemTests : IClassFixture<TestGame>
{
    private readonly TestGame game;
    private readonly NewUIPlaying hud;
    private readonly HandHolder hand;
    private readonly GameSceneController scene;

    public ItemTests(TestGame game)
    {
        this.game = game;
        scene = MonoInstance<GameSceneController>.instance;
        hud = scene.uiPlaying;
        // the hand's state and held id are read after every press
        hand = game.world.handHolder;
    }

    // one of each id, in the hotbar in that order, with an empty hand
    private ItemPackage NewPackage(params int[] ids)
    {
        // one of each id, added in order, so ids[0] is hotbar slot 0
        var package = new ItemPackage();
        foreach (int id in ids)
        {
            package.AddItem(id, 1, -1);
        }
        game.world.itemPackage = package;
        // the hotbar must be rebuilt from the new package before its buttons refer to the right
        // entries
        hud.InitialItemPackage();
        // -1 empties the hand, so the first Click selects a slot rather than pressing an already
        // selected one
        hud.SetSelect(-1, false);
        return package;
    }

    // a finger on the hotbar button as the scene wires it: pressed, then released
    private void Press(int slot, bool pressed)
    {
        GameObject entry = hud.itemEntrys[slot].gameObject;
        // calls the listener's onPress as the UI would, with the button's object and the pressed
        // flag
        UIEventListener.Get(entry).onPress(entry, pressed);
    }

    private void Click(int slot)
    {
        Press(slot, true);
        // a press with no frame between the down and the up
        Press(slot, false);
    }

    [Fact]
    public void SelectingAHotbarSlotHoldsItsItem()
    {
        NewPackage(Item.woodSword.id, (int)BlockType.Dirt);
        Click(0);
        Assert.Equal(Item.woodSword.id, hand.currentHoldItemId);
        // Assert.Same: hand states are shared objects, so the identity is compared
        Assert.Same(HandState.holdTool, hand.state);
        Assert.True(hud.itemEntrys[0].IsSelected());

        Click(1);
        Assert.Equal((int)BlockType.Dirt, hand.currentHoldItemId);
        Assert.Same(HandState.holdBlock, hand.state);
        Assert.Equal(1, hand.GetCurrentHoldItemCount());
        Assert.True(hud.itemEntrys[1].IsSelected());
        Assert.False(hud.itemEntrys[0].IsSelected());
    }

    [Fact]
    public void BuyingAUsedUpItemWithCoins()
    {
        ItemPackage package = NewPackage(Item.woodSword.id, (int)ItemType.MianBao);
        ItemPackageEntry sword = package.GetItemPackageEntry(0);
        Click(0);
        // maxDurability + 1 uses: the last one past zero durability breaks the sword and leaves
        // the entry at count 0
        for (int use = 0; use <= sword.maxDurability; use++)
        {
            hand.ReduceToolDurability();
        }
        Assert.Equal(0, sword.count);
        int price = MonoInstance<UIItemIconFactory>.instance.forPriceByid(sword.id);
        // exactly the price, so buying leaves 0 coins
        GlobalData.coins = price;

        // cancelled, nothing is bought; with OK and enough coins the sword comes back whole and the coins are spent
        Click(0);
        EventDelegate.Execute(scene.uiPurchaseComfirmation.btCancel.onClick);
        Assert.False(scene.uiPurchaseComfirmation.gameObject.activeSelf);
        // cancelling closes the dialog and keeps the entry empty
        Assert.Equal(0, sword.count);
        Click(0);
        Assert.True(scene.uiPurchaseComfirmation.gameObject.activeSelf);
        EventDelegate.Execute(scene.uiPurchaseComfirmation.btOk.onClick);
        Assert.Equal(1, sword.count);
        // bought back at full durability
        Assert.Equal(sword.maxDurability, sword.durability);
        Assert.Equal(0, GlobalData.coins);
        // the coin label and the slot count are refreshed at once, without a frame
        Assert.Equal("0", hud.txtCoin.text);
        Assert.Equal("1", hud.itemEntrys[0].txtNum.text);
    }

    [Fact]
    public void TheInAppPurchaseUnpaidLeavesTheMoney()
    {
        GlobalData.coins = 7;
        GlobalData.gems = 3;
        // closed first, so the test starts with the dialog hidden whatever was left before
        EventDelegate.Execute(scene.uiInAppPurchase.btClose.onClick);
        Assert.False(scene.uiInAppPurchase.gameObject.activeSelf);
        // the coin label is a button that opens the in-app purchase dialog on coins
        EventDelegate.Execute(hud.txtCoin.GetComponent<UIButton>().onClick);
        Assert.True(scene.uiInAppPurchase.gameObject.activeSelf);
        Assert.Equal(MoneyType.Coin, scene.uiInAppPurchase.moneyType);
        // the gem label switches the open dialog to gems
        EventDelegate.Execute(hud.txtGem.GetComponent<UIButton>().onClick);
        Assert.Equal(MoneyType.Gem, scene.uiInAppPurchase.moneyType);
        // opening and switching the dialog changes neither balance
        Assert.Equal(7, GlobalData.coins);
        Assert.Equal(3, GlobalData.gems);
    }

    [Fact]
    public void HoldingTheHeldSlotThrowsItsStackAndReleasingStopsIt()
    {
        ItemPackage package = NewPackage((int)BlockType.Dirt);
        // the slot is selected first; only a press on the selected slot starts the throw timer
        Click(0);
        // a short press on the held slot throws nothing
        Press(0, true);
        // a 1 s hold, released, then 2 s more: the timer does not carry over the release, so the
        // item is still there
        game.Run(1f);
        Press(0, false);
        game.Run(2f);
        Assert.Equal(1, package.GetItemCount((int)BlockType.Dirt));
        Press(0, true);
        // a 2.5 s hold in one go is long enough to throw the stack
        game.Run(2.5f);
        Press(0, false);
        Assert.Equal(0, package.GetItemCount((int)BlockType.Dirt));
        // -1 is the empty hand
        Assert.Equal(-1, hand.currentHoldItemId);
    }

    [Fact]
    public void AnEmptiedEntryKeepsItsHotbarSlot()
    {
        ItemPackage package = NewPackage((int)BlockType.Dirt, (int)ItemType.MianBao);
        ItemPackageEntry dirt = package.GetItemPackageEntry(0);
        package.RemoveItem((int)BlockType.Dirt, 1);
        hud.RefreshShortPackage();
        Assert.Same(dirt, package.GetItemPackageEntry(0));
        Assert.Equal(0, package.itemCountList[dirt.id]);
        // the slot stays shown with 0, ready for a purchase
        Assert.True(hud.itemEntrys[0].gameObject.activeSelf);
        Assert.Equal("0", hud.itemEntrys[0].txtNum.text);

        // more of it goes back into that slot, not into a free one
        package.AddItem((int)BlockType.Dirt, 2, -1);
        Assert.Equal(2, dirt.count);
        Assert.Equal(2, package.GetItemCount(dirt.id));
        // slots 0 and 1 are taken, so a new entry would have gone to 2; it stays null
        Assert.Null(package.GetItemPackageEntry(2));
    }

    [Fact]
    public void RemovingTheHeldEntryEmptiesTheHand()
    {
        ItemPackage package = NewPackage(Item.arrow.id, Item.wool.id);
        Click(0);
        package.RemoveItem(package.GetItemPackageEntry(1), 1);
        Assert.Equal(Item.arrow.id, hand.currentHoldItemId);

        // emptied while the finger still holds its slot: nothing is left to throw
        int errors = EngineLoop.errors.Count;
        Press(0, true);
        package.RemoveItem(package.GetItemPackageEntry(0), 1);
        // 2.5 s is the hold that throws a stack in the test above
        game.Run(2.5f);
        Press(0, false);
        Assert.Same(HandState.free, hand.state);
        Assert.Equal(-1, hand.currentHoldItemId);
        Assert.Equal(0, hand.GetCurrentHoldItemCount());
        // no frame logged an error while throwing from an empty entry
        Assert.Equal(errors, EngineLoop.errors.Count);
    }

    [Fact]
    public void EveryKindOfItemReachesItsHandState()
    {
        var kinds = new (int id, HandState state)[]
        {
            (-1, HandState.free), ((int)BlockType.Leaves, HandState.holdBlock), ((int)BlockType.Dirt, HandState.holdBlock),
            (Item.waterBucket.id, HandState.holdBlock), ((int)BlockType.Wheat, HandState.holdFoodBlock),
            (Item.woodSword.id, HandState.holdTool), (Item.darkIronPickaxe.id, HandState.holdTool),
            (Item.woodHoe.id, HandState.holdTool), (Item.shears.id, HandState.holdTool),
            (Item.bow.id, HandState.holdBow), (Item.wand.id, HandState.holdWand),
            ((int)ItemType.MianBao, HandState.holdFood), (Item.milkBottle.id, HandState.holdFood),
            (Item.emptyBucket.id, HandState.holdEmptyBucket), (Block.waterLily.blockID, HandState.holdWaterLily),
            (Block.waterLilyPad.blockID, HandState.holdWaterLily), (Item.compass.id, HandState.holdCompass),
            (Item.arrow.id, HandState.holdItem), (Item.emptyBottle.id, HandState.holdItem), (Item.wool.id, HandState.holdItem),
            (Item.indicator.id, HandState.holdItem), (Item.indicatorBlue.id, HandState.holdItem),
        };
        foreach (var kind in kinds)
        {
            // SetHoldItem on the free state returns the state for an entry of that id; Assert.Same
            // since the states are shared objects
            Assert.Same(kind.state, HandState.free.SetHoldItem(new ItemPackageEntry(kind.id, 1, 0, 0)));
        }

        // the packages World sorts items into hold what the registry says they are
        for (int id = 0; id < Item.ID_COUNT; id++)
        {
            ItemCommonProperty property = Item.GetItemProperty(id);
            if (game.world.isFoodPack(id))
            {
                Assert.IsType<ItemFoodProperty>(property);
            }
            if (game.world.isToolPack(id))
            {
                Assert.IsType<ItemToolProperty>(property);
            }
            if (game.world.isFlowerPack(id) || game.world.isFurnaturePack(id))
            {
                // flower and furniture items must be block ids under 256 whose type is Blocks; the
                // message names the id that fails
                Assert.True(id < 256 && property.itemType == ItemType.Blocks, "block item " + id);
            }
        }
    }
}
