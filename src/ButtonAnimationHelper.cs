/*
 * Forwards pointer enter and exit on a Button to UnityEvents. Both are skipped while the button is
 * not interactable, unless ignoreInteractableState is set.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonAnimationHelper : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public UnityEvent PointerEnterMessage;
    public UnityEvent PointerExitMessage;
    public bool ignoreInteractableState;

    private Button attachedButton;
    private bool m_bIsRolledOver;
    public bool m_onlyInPressBuild;

    void Start()
    {
        attachedButton = GetComponent<Button>();
        // Removes only this component, not the GameObject, when no Button is present or when
        // m_onlyInPressBuild is set.
        if (attachedButton == null)
        {
            Destroy(this);
        }

        if(m_onlyInPressBuild)
            Destroy(this);
    }

    public void OnPointerEnter(PointerEventData pointerEventData)
    {
        if (!ignoreInteractableState && !attachedButton.interactable)
            return;
        
        this.m_bIsRolledOver = true;
        if (PointerEnterMessage != null)
            PointerEnterMessage.Invoke();
    }

    public void OnPointerExit(PointerEventData pointerEventData)
    {
        // Exit still fires if the pointer entered while the button was interactable, so listeners
        // get an exit to match each enter.
        if (!ignoreInteractableState && !attachedButton.interactable && !m_bIsRolledOver)
            return;
        
        this.m_bIsRolledOver = false;
        if (PointerExitMessage != null)
            PointerExitMessage.Invoke();
    }
}
