/*
 * The two results an AI node can report: success or fail.
 */
namespace Zalronex.Core.AI
{
    public enum ENodeStatus
    {
        Success,
        Fail
    }
}
