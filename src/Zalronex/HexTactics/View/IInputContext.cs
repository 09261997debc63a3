/*
 * Contract for an input handler: it is notified on activation and deactivation and asked to handle
 * input from a controller.
 */
namespace Zalronex.HexTactics.View
{
    public interface IInputContext
    {
		void InputContextActivated(InputController controller);
		void InputContextDeactivated(InputController controller);

		void HandleInput (InputController controller);
    }
}
