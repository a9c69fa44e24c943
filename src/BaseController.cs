/*
 * Gives controllers a Load, Unload, Enable and Disable lifecycle in which each public call just
 * forwards to an empty On hook for subclasses to fill. A subclass that overrides Load itself skips
 * OnLoad unless it calls it. AddClick ties a button's UIEventTrigger to the button sound and a
 * callback.
 */
using UnityEngine;
using Framework;

public class BaseController : IController
{
    public virtual void Load()
    {
        OnLoad();
    }
    public virtual void OnLoad()
    {
    }

    public virtual void Unload()
    {
        OnUnload();
    }

    public virtual void OnUnload()
    {
    }

    public virtual void Enable()
    {
        OnEnable();
    }
    public virtual void OnEnable()
    {
    }

    public virtual void Disable()
    {
        OnDisable();
    }
    public virtual void OnDisable()
    {
    }

    /// <summary>Sets the button's only click: the button sound, then evt.</summary>
    protected void AddClick(GameObject obj, EventDelegate.Callback evt)
    {
        // Calling AddClick again on the same object replaces the earlier callback rather than
        // stacking a second sound and action.
        obj.GetComponent<UIEventTrigger>().onClick.Clear();
        obj.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate()
        {
            GameSystem.Instance.SoundsManager.PlayAudioBtn();
            evt();
        }));
    }
}
