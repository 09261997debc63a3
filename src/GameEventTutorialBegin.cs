using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

    /// <summary>
    /// Opening event that shows a banner, clears it after ShowBanerDuration, then hands over to the
    /// turn one event.
    /// </summary>
    public class GameEventTutorialBegin : GameEvent
    {
        public float ShowBanerDuration = 2f;
        public Sprite spriteToShowOnStart;
        public GameEventTutorialTurn1 nextAction;
        Coroutine waitAndGo;


        // Start is called before the first frame update
        void Start()
        {
            // The event is marked active on Start, and the banner's wait starts with it.
            active = true;
            waitAndGo = StartCoroutine(WaitAndGoOn());
        }

        IEnumerator WaitAndGoOn()
        {
            yield return new WaitForSeconds(ShowBanerDuration);
            SetTutorialInfoMiddleSprite(null);
            SetTutorialInfoBottomSprite(null);
            waitAndGo = null;
            // Removing the event is what reaches OnRemove and activates nextAction.
            SetToRemove();
            yield return null;
        }

        public override void OnRemove()
        {
            // With no next event set, removal ends the chain.
            if (nextAction)
            {
                nextAction.Activate();
            }
        }
    }
