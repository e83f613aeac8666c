// Stand-in for the Ivy RiseSdk ad SDK: logs the call, shows no ad.
using UnityEngine;

public class RiseSdk
{
    private static RiseSdk instance;

    public static RiseSdk Instance
    {
        get { return instance ?? (instance = new RiseSdk()); }
    }

    public void ShowAd(string tag)
    {
        Debug.Log("RiseSdk.ShowAd " + tag);
    }
}
