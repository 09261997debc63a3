/*
 * Control schemas. DefaultController is zero, so a default Controller struct uses it.
 */
namespace Zalronex.Core
{
    public enum EControllSchema
    {
        DefaultController = 0,
        JoyCon_1,
        JoyCon_2
    }
}
