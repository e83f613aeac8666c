// Stand-in for the game's Flurry analytics wrapper: logs each event, sends nothing.
using UnityEngine;

public static class Platform
{
    public static void FlurryDungeonEnter(int portalIndex)
    {
        Debug.Log("Flurry: dungeon enter " + portalIndex);
    }

    public static void FlurryPurchaseJump(int jumpType)
    {
        Debug.Log("Flurry: purchase jump " + jumpType);
    }
}
