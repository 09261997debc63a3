/*
 * Base for information-only steps. Selecting a pawn, choosing a command or acting on a location is
 * refused with the wrong-move sound, and passing the turn is refused without a sound. Subclasses
 * override single checks to let one kind of input through.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

    public class StepShowInfoModal : GameEventTutorialStep
    {
        public override bool TrySelected(Unit pawn)
        {
            GameRunner.PlayTutorialWrongMoveAudioClip();
            return false;
        }

        public override bool TrySelected(BasePlayerAction action)
        {
            GameRunner.PlayTutorialWrongMoveAudioClip();
            return false;
        }

        public override bool TryAction(LocationView locationView)
        {
            GameRunner.PlayTutorialWrongMoveAudioClip();
            return false;
        }

        public override bool TryToPass()
        {
            return false;
        }
    }
