using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

    /// <summary>
    /// Uses only the base step behaviour.
    /// </summary>
    public class StepLevelUpSuccess : GameEventTutorialStep
    {
    }
