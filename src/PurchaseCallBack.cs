/*
 * Delegate type for a callback that takes no arguments and returns nothing.
 */
using UnityEngine;

public delegate void PurchaseCallBack();
