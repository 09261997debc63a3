using Zalronex.HexTactics.Core;

/// <summary>
/// Attack highlight; all behaviour comes from StepHighlightAction.
/// </summary>
public class StepHighlightAttack : StepHighlightAction
{
}
