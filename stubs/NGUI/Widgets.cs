// Stand-in for NGUI: the widgets the HUD uses; they keep their values, nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha = 1f;
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UIPanel : MonoBehaviour
{
    /// <summary>
    /// This does nothing here, while NGUI rebuilds the panel's draw calls.
    /// </summary>
    public void RebuildAllDrawCalls()
    {
    }
}

public class UIButton : MonoBehaviour
{
    public Color defaultColor = Color.white;
    public Color hover = Color.white;
    public Color pressed = Color.white;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    public void UpdateColor(bool shouldBeEnabled, bool immediate)
    {
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void BoolDelegate(GameObject go, bool state);

    // runs on a press (true) and on its release (false)
    public BoolDelegate onPress;

    public static UIEventListener Get(GameObject go)
    {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }
}

public class UIInput : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    private string text = "";

    public string value
    {
        get { return text; }
        set
        {
            if (text != value)
            {
                text = value;
                EventDelegate.Execute(onChange);
            }
        }
    }
}

public class UITweener : MonoBehaviour
{
    /// <summary>
    /// Both tween calls are empty here, so nothing animates, while NGUI resets the tween and plays
    /// it forward.
    /// </summary>
    public void ResetToBeginning()
    {
    }

    public void PlayForward()
    {
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }
}
