using UnityEngine;

/// <summary>
/// stand-in for the store's billing: the panel opens for coins or gems and the purchase is answered
/// unpaid, so the callback does not run, unless paid has been set (by a test)
/// </summary>
public class NewUIInAppPurchase : NewUIBase
{
    public bool paid;

    // the currency the panel was opened for
    public MoneyType moneyType;

    public UIButton btClose;

    private void Awake()
    {
        btClose.onClick.Add(new EventDelegate(Hide));
    }

    public void Show(MoneyType moneyType, PurchaseCallBack callBack)
    {
        this.moneyType = moneyType;
        Show();
        Debug.Log("In-app purchase of " + moneyType + (paid ? ": paid" : ": unpaid"));
        if (paid)
        {
            callBack();
        }
    }
}
