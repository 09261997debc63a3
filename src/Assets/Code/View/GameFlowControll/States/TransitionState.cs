/*
 * Declares a class with no members beyond an empty constructor, so it holds no state.
 */
namespace Assets.Code.View.GameFlowControll.States
{
    class TransitionState
    {
        public TransitionState()
        {

        }
    }
}
