/*
 * The three possible outcomes of comparing two values: equal, less or greater.
 */
namespace Cubic.Core
{
    public enum EValueRelation
    {
        Equal,
        Less,
        Greater
    }
}
