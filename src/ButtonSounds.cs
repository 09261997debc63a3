/*
 * When the pointer leaves, clears the current selection of the assigned event system, and does
 * nothing if none is assigned or it was destroyed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Zalronex.Core;

public class ButtonSounds : MonoBehaviour {

    public EventSystem eventSystem;

    void Awake()
    {
    }

    public void OnPointerEnter()
    {
    }

    public void PlayOnAccept()
    {
    }

    public void OnPointerExit()
    {
        if (eventSystem)
        {
            eventSystem.SetSelectedGameObject(null);
        }
    }
}
