// Stands in for NGUI's tools, tables, grids, panels, scroll views, centring and localisation:
// layout by child order in fixed cells, no drawing.
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        return Object.Instantiate(prefab, parent.transform);
    }

    /// <summary>Unparents a GameObject at once, as NGUI does, then destroys it at the end of the frame.</summary>
    public static void Destroy(Object obj)
    {
        if (obj is GameObject go && go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }

    public static void DestroyChildren(Transform t)
    {
        while (t.childCount > 0) Destroy(t.GetChild(0).gameObject);
    }
}

/// <summary>Lays out the active children, by child order, in rows of 'columns' cells (0: one row).</summary>
public class UIGrid : MonoBehaviour
{
    private const float Cell = 200f;

    public void Reposition() { Arrange(transform, 0); }

    internal static void Arrange(Transform t, int columns)
    {
        int i = 0;
        foreach (Transform child in t)
        {
            if (!child.gameObject.activeSelf) continue;
            int col = columns > 0 ? i % columns : i, row = columns > 0 ? i / columns : 0;
            child.localPosition = new Vector3(col * Cell, -row * Cell, child.localPosition.z);
            i++;
        }
    }
}

public class UITable : MonoBehaviour
{
    public int columns;

    public void Reposition() { UIGrid.Arrange(transform, columns); }
}

public class UICenterOnChild : MonoBehaviour
{
    public SpringPanel.OnFinished onFinished;

    public GameObject centeredObject { get; private set; }

    public void CenterOn(Transform target)
    {
        centeredObject = target.gameObject;
        if (onFinished != null) onFinished();
    }
}

/// <summary>Moves its object toward target, faster with strength, then stops.</summary>
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target;
    public float strength = 10f;

    void Update()
    {
        Vector3 d = target - transform.localPosition;
        if (Mathf.Abs(d.x) + Mathf.Abs(d.y) + Mathf.Abs(d.z) < 1f)
        {
            transform.localPosition = target;
            enabled = false;
        }
        else transform.localPosition = Vector3.Lerp(transform.localPosition, target, Mathf.Clamp01(strength * Time.deltaTime));
    }
}

public class UIScrollView : MonoBehaviour
{
    public bool isDragging { get { return false; } }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView { get; set; }
}

public class UIPanel : MonoBehaviour
{
    public Vector4 baseClipRegion { get; set; }
    public Vector2 clipOffset { get; set; }
}

/// <summary>No text is loaded here, so Get returns the key, as NGUI does when it has none.</summary>
public static class Localization
{
    public static string language { get; set; }

    public static string Get(string key) { return key; }
}
