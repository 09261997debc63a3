using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

    /// <summary>
    /// Level-up highlight; all behaviour comes from StepHighlightAction.
    /// </summary>
    public class StepHighlightLevelUp : StepHighlightAction
    {
    }
