using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

    /// <summary>
    /// Spawn highlight; all behaviour comes from StepHighlightAction.
    /// </summary>
    public class StepHighlightSpawn : StepHighlightAction
    {
    }
