/*
 * Maps an EValueRelation to a float comparison of val1 against val2; any value other than Greater
 * or Less falls through to exact equality.
 */
namespace Cubic.Core
{
    // Collection of helpers to work with ValueRelation enum
    public static class EValueRelationExtension
    {
        public static bool Compare(this EValueRelation relation, float val1, float val2)
        {
            if (relation == EValueRelation.Greater)
                return (val1 > val2);
            else if (relation == EValueRelation.Less)
                return (val1 < val2);
            else
                return (val1 == val2);
        }
    }
}
