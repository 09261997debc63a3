/*
 * Implements the select, deselect and move handler interfaces with empty bodies, so each event it
 * receives does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zalronex.Core.UI
{
    public class UIInteractableContainer : ISelectHandler, IDeselectHandler, IMoveHandler
    {

        public void OnDeselect(BaseEventData eventData)
        {
        }
        public void OnMove(AxisEventData eventData)
        {
        }

        public void OnSelect(BaseEventData eventData)
        {
        }
    }
}
