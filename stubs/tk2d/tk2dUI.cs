// Stands in for 2D Toolkit's UI: buttons, toggles, toggle groups, text inputs, scroll areas and
// layouts keep their state; the host clicks a button through tk2dUIItem.SimulateClick and types by
// setting tk2dUITextInput.Text. No touch handling, no rendering.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnClickMethodName = "";
    public event Action OnClick;

    // Host-facing: does what a click does. An inactive or disabled item takes no click (false).
    public bool SimulateClick()
    {
        if (!gameObject.activeInHierarchy || !enabled)
            return false;
        if (OnClick != null)
            OnClick();
        if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
            sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this);
        return true;
    }
}

// A click on its tk2dUIItem flips IsOn and sends the toggle message; setting IsOn in code does not.
public class tk2dUIToggleButton : MonoBehaviour
{
    public tk2dUIItem uiItem;
    public GameObject sendMessageTarget;
    public string SendMessageOnToggleMethodName = "";
    public bool IsOn;
    public event Action<tk2dUIToggleButton> OnToggle;

    void Awake()
    {
        if (uiItem == null)
            uiItem = GetComponent<tk2dUIItem>();
        if (uiItem == null)
            uiItem = gameObject.AddComponent<tk2dUIItem>();
    }

    void OnEnable()
    {
        uiItem.OnClick += Toggle;
    }

    void OnDisable()
    {
        uiItem.OnClick -= Toggle;
    }

    void Toggle()
    {
        IsOn = !IsOn;
        if (OnToggle != null)
            OnToggle(this);
        if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnToggleMethodName))
            sendMessageTarget.SendMessage(SendMessageOnToggleMethodName, this);
    }
}

// The toggle at SelectedIndex is on, the others off (all off at -1). A change of SelectedIndex, by
// a click or from code, sends the change message.
public class tk2dUIToggleButtonGroup : MonoBehaviour
{
    public tk2dUIToggleButton[] toggleBtns = new tk2dUIToggleButton[0];
    public GameObject sendMessageTarget;
    public string SendMessageOnChangeMethodName = "";
    [SerializeField] int selectedIndex;

    public int SelectedIndex
    {
        get { return selectedIndex; }
        set
        {
            bool changed = selectedIndex != value;
            selectedIndex = value;
            for (int i = 0; i < toggleBtns.Length; i++)
                toggleBtns[i].IsOn = i == value;
            if (changed && sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnChangeMethodName))
                sendMessageTarget.SendMessage(SendMessageOnChangeMethodName, this);
        }
    }

    void OnEnable()
    {
        foreach (tk2dUIToggleButton button in toggleBtns)
            button.OnToggle += ButtonToggled;
        SelectedIndex = selectedIndex;
    }

    void OnDisable()
    {
        foreach (tk2dUIToggleButton button in toggleBtns)
            button.OnToggle -= ButtonToggled;
    }

    void ButtonToggled(tk2dUIToggleButton button)
    {
        SelectedIndex = button.IsOn ? Array.IndexOf(toggleBtns, button) : selectedIndex;
    }
}

public class tk2dUITextInput : MonoBehaviour
{
    public string Text = "";
}

// Value is the scroll position from 0 to 1; setting it from code raises no OnScroll.
public class tk2dUIScrollableArea : MonoBehaviour
{
    public enum Axes { XAxis, YAxis }

    public Axes scrollAxes = Axes.YAxis;
    public float ContentLength;
    public float VisibleAreaLength = 1f;
    public GameObject contentContainer;
    public event Action<tk2dUIScrollableArea> OnScroll;
    [SerializeField] float value;

    public float Value
    {
        get { return value; }
        set { this.value = float.IsNaN(value) ? 0f : Mathf.Clamp01(value); }
    }

    // The span of the active items' positions along the scroll axis.
    public float MeasureContentLength()
    {
        float min = float.MaxValue, max = float.MinValue;
        Transform content = contentContainer.transform;
        for (int i = 0; i < content.childCount; i++)
        {
            Transform item = content.GetChild(i);
            if (!item.gameObject.activeSelf)
                continue;
            float at = scrollAxes == Axes.XAxis ? item.localPosition.x : -item.localPosition.y;
            min = Mathf.Min(min, at);
            max = Mathf.Max(max, at);
        }
        return max < min ? 0f : max - min;
    }
}

public class tk2dUILayout : MonoBehaviour
{
    public Vector3 bMin = Vector3.zero;
    public Vector3 bMax = Vector3.one;

    public Vector3 GetMinBounds()
    {
        return bMin;
    }

    public Vector3 GetMaxBounds()
    {
        return bMax;
    }

    public void Reshape(Vector3 dMin, Vector3 dMax, bool updateChildren)
    {
        bMin += dMin;
        bMax += dMax;
    }
}
