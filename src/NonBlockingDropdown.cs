using UnityEngine;

/// <summary>
/// Extends Unity UI Dropdown, to prevent the Dropdown's "blocker" pane from blocking the canvas.
/// 
/// Unfortunately this means that the canvas 1) can't be scrolled while the Dropdown is visible (since scrolling would normally close the dropdown)
/// 2) and the dropdown doesn't close when anything else is clicked
/// </summary>
public class NonBlockingDropdown : UnityEngine.UI.Dropdown
{
    protected override GameObject CreateBlocker(Canvas rootCanvas)
    {
        return null;
    }
}
