/*
 * AI callbacks for the start, end and progress of thinking, plus a cancellation flag.
 */
namespace Zalronex.HexTactics.Core
{
    public interface IAIControllerInterface
    {
        void OnProgressReport( float progress );
        void OnThinkingStarted();
        void OnThinkingEnded();

        bool IsCancelled { get; }
    }
}
