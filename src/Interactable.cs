/*
 * Routes cursor events to the UnityEvents set on this component, or forwards them to the nearest
 * Interactable on an ancestor object when bAttachToParent is set. Start resolves that ancestor
 * once, and then each Trigger method and HasCallback check it, so the child acts as a proxy for
 * its ancestor. TriggerCallback maps a CursorCallbackType value to the matching Trigger method.
 */
using UnityEngine;
using UnityEngine.Events;

public class Interactable : MonoBehaviour
{
    public UnityEvent OnCursorOver;
    public UnityEvent OnCursorExit;
    public UnityEvent OnCursorDown;
    public UnityEvent OnCursorClick;
    public UnityEvent OnCursorRightClick;
    public UnityEvent OnCursorDoubleClick;
    /// <summary>
    /// When true, events are handed to the nearest Interactable above this object instead of to
    /// this object's own events.
    /// </summary>
    public bool bAttachToParent = false;

    /// <summary>Whether to allow repeated clicks to actually cycle to the event instead of double clicking.</summary>
    public bool bCycleClicks = false;

    /// <summary>The parent linked to, if copying.</summary>
    private Interactable parent = null;

    public void Start()
    {
        if( bAttachToParent == true )
        {
            // Searching from transform.parent skips this object's own Interactable, so the lookup
            // finds the nearest one on an ancestor. If there is none, parent stays null and this
            // component handles events itself.
            parent = gameObject.transform.parent.GetComponentInParent<Interactable>();
        }
    }

    public void TriggerCursorOver()
    {
        // Forwarding needs both the flag and a resolved parent. Before Start runs, or when no
        // ancestor was found, the local event is invoked instead.
        if( bAttachToParent == true && parent != null )
        {
            parent.TriggerCursorOver();
        }
        else if( OnCursorOver != null )
        {
            OnCursorOver.Invoke();
        }
    }

    public void TriggerCursorExit()
    {
        if( bAttachToParent == true && parent != null )
        {
            parent.TriggerCursorExit();
        }
        else if( OnCursorExit != null )
        {
            OnCursorExit.Invoke();
        }
    }

    public void TriggerCursorDown()
    {
        if( bAttachToParent == true && parent != null )
        {
            parent.TriggerCursorDown();
        }
        else if( OnCursorDown != null )
        {
            OnCursorDown.Invoke();
        }
    }

    public void TriggerCursorClick()
    {
        if( bAttachToParent == true && parent != null )
        {
            parent.TriggerCursorClick();
        }
        else if( OnCursorClick != null )
        {
            OnCursorClick.Invoke();
        }
    }

    public void TriggerCursorRightClick()
    {
        if( bAttachToParent == true && parent != null )
        {
            parent.TriggerCursorRightClick();
        }
        else if( OnCursorRightClick != null )
        {
            OnCursorRightClick.Invoke();
        }
    }

    public void TriggerCursorDoubleClick()
    {
        if( bAttachToParent == true && parent != null )
        {
            parent.TriggerCursorDoubleClick();
        }
        else if( OnCursorDoubleClick != null )
        {
            OnCursorDoubleClick.Invoke();
        }
    }

    /// <summary>
    /// Any type not matched below triggers nothing.
    /// </summary>
    public void TriggerCallback( CursorCallbackType type )
    {
        switch( type )
        {
            case CursorCallbackType.MouseEnter:
                TriggerCursorOver();
                break;
            case CursorCallbackType.MouseExit:
                TriggerCursorExit();
                break;
            case CursorCallbackType.MouseDown:
                TriggerCursorDown();
                break;
            case CursorCallbackType.MouseClick:
                TriggerCursorClick();
                break;
            case CursorCallbackType.MouseDoubleClick:
                TriggerCursorDoubleClick();
                break;
            case CursorCallbackType.MouseRightClick:
                TriggerCursorRightClick();
                break;
        }
    }

    public bool HasCallback(CursorCallbackType type)
    {
        // Uses the same forwarding rule as the Trigger methods, so the answer describes whichever
        // component would actually receive the event.
        if( bAttachToParent == true && parent != null )
        {
            return parent.HasCallback(type);
        }
        
        // A UnityEvent field counts as a callback whenever it is non-null, even if it has no
        // listeners.
        switch( type )
        {
            case CursorCallbackType.MouseEnter:
                return( OnCursorOver != null );
            case CursorCallbackType.MouseExit:
                return( OnCursorExit != null );
            case CursorCallbackType.MouseDown:
                return( OnCursorDown != null );
            case CursorCallbackType.MouseClick:
                return( OnCursorClick != null );
            case CursorCallbackType.MouseDoubleClick:
                return( OnCursorDoubleClick != null );
            case CursorCallbackType.MouseRightClick:
                return( OnCursorRightClick != null );
        }
        // Types without a case report no callback.
        return false;
    }
}
