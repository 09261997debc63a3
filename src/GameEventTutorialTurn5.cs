/*
 * An event subclass relying entirely on GameEvent's default behaviour.
 */
using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.View;
using Zalronex.HexTactics.Core;

public class GameEventTutorialTurn5 : GameEvent
{
}
