/*
 * Links a controller action name to a Unity input name, with inversion and axis flags.
 */
namespace Zalronex.Core
{
    public struct BaseInputMapping
    {
        public string InputControllerAction;
        public string UnityName;
        public bool IsInverted;
        public bool ButtonIsAxis;
    }
}
