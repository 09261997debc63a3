/*
 * Stages of a scene load request: none, awaiting load, awaiting activation.
 */
namespace Zalronex.Core
{
    public enum ESceneLoadRequestState
    {
        None,
        WaitingForLoad,
        WaitingForActivation
    }
}
