using UnityEngine;

/// <summary>
/// stand-in for the store's billing: a purchase is answered unpaid, so the callback does not run,
/// unless paid has been set (by a test)
/// </summary>
public class NewUIInAppPurchase : MonoBehaviour
{
    public bool paid;

    public void Show(MoneyType moneyType, PurchaseCallBack callBack)
    {
        Debug.Log("In-app purchase of " + moneyType + (paid ? ": paid" : ": unpaid"));
        if (paid)
        {
            callBack();
        }
    }
}
