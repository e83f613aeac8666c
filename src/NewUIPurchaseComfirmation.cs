using UnityEngine;

/// <summary>
/// the coin shop's confirmation dialog: offers an item for coins. Confirming pays with
/// GlobalData.coins when there are enough; otherwise it opens the in-app purchase of coins and keeps the offer.
/// </summary>
public class NewUIPurchaseComfirmation : NewUIBase
{
    public UILabel txtMessage;

    public UILabel txtPrice;

    public UISprite imgItem;

    public UIButton btOk;

    public UIButton btCancel;

    private int price;
    private PurchaseCallBack onOk;
    private JumpType jumpType;

    private void Awake()
    {
        btOk.onClick.Add(new EventDelegate(Confirm));
        btCancel.onClick.Add(new EventDelegate(Cancel));
    }

    public void Show(string message, int price, int itemID, PurchaseCallBack onOk, JumpType jumpType)
    {
        this.price = price;
        this.onOk = onOk;
        this.jumpType = jumpType;
        txtMessage.text = message;
        txtPrice.text = price.ToString();
        // itemID indexes spriteNames, so it must be in range. Otherwise this throws before the
        // dialog is shown.
        imgItem.spriteName = MonoInstance<UIItemIconFactory>.instance.spriteNames[itemID];
        Show();
    }

    // the OK button
    public void Confirm()
    {
        // Cancel leaves onOk null, so a second tap on OK after paying does nothing and charges
        // nothing.
        if (onOk == null)
        {
            return;
        }
        NewUIPlaying uiPlaying = MonoInstance<GameSceneController>.instance.uiPlaying;
        if (GlobalData.coins >= price)
        {
            GlobalData.coins -= price;
            // onOk is copied first because Cancel clears it. Running the callback after Cancel
            // means the dialog is hidden before it runs, and an offer the callback shows is not
            // dropped.
            PurchaseCallBack callBack = onOk;
            Cancel();
            callBack();
            uiPlaying.RefreshShortPackage();
            uiPlaying.RefreshMoney();
        }
        else
        {
            // The offer stays set, so once coins are bought the player can tap OK again and pay.
            MonoInstance<GameSceneController>.instance.uiInAppPurchase.Show(MoneyType.Coin, new PurchaseCallBack(uiPlaying.RefreshMoney));
            Platform.FlurryPurchaseJump((int)jumpType);
        }
    }

    // the cancel button: drops the offer
    public void Cancel()
    {
        onOk = null;
        Hide();
    }
}
