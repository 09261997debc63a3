/*
 * Action name constants, such as values for BaseInputMapping.InputControllerAction. Each value is
 * the same text as its constant's name, and const strings are copied into each use at compile
 * time.
 */
namespace Zalronex.Core
{
    public static class InputControllerAction
    {
        public const string LAnalogX  = "LAnalogX";
        public const string LAnalogY  = "LAnalogY";
        
        public const string RAnalogX  = "RAnalogX";
        public const string RAnalogY  = "RAnalogY";

        public const string LDPadUp   = "LDPadUp";
        public const string LDPadDown = "LDPadDown";
        public const string LDPadRight = "LDPadRight";
        public const string LDPadLeft = "LDPadLeft";

        public const string RDPadUp   = "RDPadUp";
        public const string RDPadDown = "RDPadDown";
        public const string RDPadRight = "RDPadRight";
        public const string RDPadLeft = "RDPadLeft";

        /// <summary>
        /// Pause is the one action tied to neither a left nor a right side.
        /// </summary>
        public const string Pause     = "Pause";
    }
}
