/*
 * A tutorial step type that takes all its behaviour from GameEventTutorialStep.
 */
using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.View;
using Zalronex.Tutorial;
using Zalronex.HexTactics.Core;

public class StepSpawnPawnNextToCrystal : GameEventTutorialStep
{
}
