using Zalronex.HexTactics.Core;

/// <summary>
/// Disable highlight; all behaviour comes from StepHighlightAction.
/// </summary>
public class StepHighlightDisable : StepHighlightAction
{
}
