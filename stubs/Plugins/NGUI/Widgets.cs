// Stands in for NGUI's widgets, event trigger, event delegates and slider: plain state, no drawing.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback callback;

    public EventDelegate(Callback call) { callback = call; }

    public void Execute() { if (callback != null) callback(); }

    /// <summary>Runs each delegate of the list as it stood when called.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray())
            if (d != null) d.Execute();
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public List<EventDelegate> onPress = new List<EventDelegate>();
}

public class UIWidget : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
    public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;

    /// <summary>
    /// Does nothing in this stub; NGUI's version snaps the widget's size and position to whole
    /// pixels.
    /// </summary>
    public void MakePixelPerfect() { }

    public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UILabel : UIWidget
{
    public string text { get; set; } = string.Empty;
}

public class UIBasicSprite : UIWidget
{
    public enum Flip { Nothing, Vertically }

    public Flip flip { get; set; }
    public Color gradientTop { get; set; } = Color.white;
    public Color gradientBottom { get; set; } = Color.white;
}

public class UISprite : UIBasicSprite
{
    public string spriteName { get; set; }
    public UIAtlas atlas { get; set; }
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture { get; set; }
}

public class UIAtlas : MonoBehaviour { }

public class UISpriteAnimation : MonoBehaviour { }

/// <summary>A bar from 0 to 1, snapped to numberOfSteps when above 1; onChange fires when the value changes.</summary>
public class UISlider : MonoBehaviour
{
    private float raw = 1f;
    public int numberOfSteps;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public float value
    {
        get { return numberOfSteps > 1 ? (float)Math.Round(raw * (numberOfSteps - 1)) / (numberOfSteps - 1) : raw; }
        set { Set(value, true); }
    }

    public void Set(float input, bool notify)
    {
        float before = value;
        raw = Mathf.Clamp01(input);
        if (notify && before != value) EventDelegate.Execute(onChange);
    }

    /// <summary>
    /// Builds a Foreground sprite child when none exists, which NGUI's slider does not do.
    /// </summary>
    void Awake()
    {
        if (transform.Find("Foreground") != null) return;
        var fg = new GameObject("Foreground");
        fg.transform.SetParent(transform);
        fg.AddComponent<UISprite>();
    }
}
