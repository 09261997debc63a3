/*
 * Controller that picks nothing itself; it only stores the offered choices in Choices for other
 * code to read.
 */
using System.Collections.Generic;

namespace Zalronex.HexTactics.Core
{
    public class DummyAIController : BasePlayerController
    {
        public List<TurnChoice> Choices { get; set; }

        public override void RequestTurnChoice(List<TurnChoice> choices)
        {
            Choices = choices;
        }
    }
}
