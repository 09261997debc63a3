using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.View;

/// <summary>
/// Serializable so Unity can store it as a field.
/// </summary>
[System.Serializable]
public class TutorialStepSelectPawn : GameEventTutorialStep
{
    /// <summary>
    /// Not set by any code.
    /// </summary>
    protected GameEvent parentEvent;
}
