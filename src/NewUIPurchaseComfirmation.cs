using UnityEngine;

/// <summary>
/// the coin shop's confirmation dialog (spelling kept)
/// </summary>
public class NewUIPurchaseComfirmation : MonoBehaviour
{
    public void Show(string message, int price, int itemID, PurchaseCallBack onOk, JumpType jumpType)
    {
        throw new System.NotImplementedException("coin-shop purchase confirmation");
    }
}
