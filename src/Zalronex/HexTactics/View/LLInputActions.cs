/*
 * Names of the low-level input actions, one per player with _p0 and _p1 suffixes, and their
 * assignment to npad buttons. InputController.AddMapping uses the same strings as Unity input
 * names. They are also keys into three button tables, chosen by the npad's current style.
 */
using System.Collections.Generic;
using nn.hid;

namespace Zalronex.HexTactics.View
{
    public static class LLInputActions
    {
        public const string Accept_p0 = "Accept_p0";
        public const string Accept_p1 = "Accept_p1";
        public const string Cancel_p0 = "Cancel_p0";
        public const string Cancel_p1 = "Cancel_p1";
        public const string AxisVertical_p0 = "AxisVertical_p0";
        public const string AxisVertical_p1 = "AxisVertical_p1";
        public const string AxisHorizontal_p0 = "AxisHorizontal_p0";
        public const string AxisHorizontal_p1 = "AxisHorizontal_p1";
        public const string Exit_p0 = "Exit_p0";
        public const string Exit_p1 = "Exit_p1";
        public const string Pass_p0 = "Pass_p0";
        public const string Pass_p1 = "Pass_p1";
        public const string Trigger_Left_p0 = "Trigger_Left_p0";
        public const string Trigger_Left_p1 = "Trigger_Left_p1";
        public const string Trigger_Right_p0 = "Trigger_Right_p0";
        public const string Trigger_Right_p1 = "Trigger_Right_p1";
        public const string Stop_p0 = "Stop_p0";
        public const string Stop_p1 = "Stop_p1";

        /// <summary>
        /// Table for an npad in JoyLeft style. It pairs the face actions with the directional
        /// buttons, Exit with Minus, and the triggers with the side buttons SL and SR. Both
        /// players' names map to the same button, so the npad being read decides which player acts.
        /// </summary>
        public static Dictionary<string, NpadButton> NpadJoyLeftAssignments = new Dictionary<string, NpadButton>()
        {
            {Accept_p0,         NpadButton.Down},
            {Accept_p1,         NpadButton.Down},
            {Cancel_p0,         NpadButton.Left},
            {Cancel_p1,         NpadButton.Left},
            {Exit_p0,           NpadButton.Minus},
            {Exit_p1,           NpadButton.Minus},
            {Pass_p0,           NpadButton.Right},
            {Pass_p1,           NpadButton.Right},
            {Trigger_Left_p0,   NpadButton.LeftSL},
            {Trigger_Left_p1,   NpadButton.LeftSL},
            {Trigger_Right_p0,  NpadButton.LeftSR},
            {Trigger_Right_p1,  NpadButton.LeftSR},
            {Stop_p0,           NpadButton.Up},
            {Stop_p1,           NpadButton.Up},
        };

        /// <summary>
        /// Table for an npad in JoyRight style. It pairs the face actions with X, A, Y and B, Exit
        /// with Plus, and the triggers with that side's SL and SR.
        /// </summary>
        public static Dictionary<string, NpadButton> NpadJoyRightAssignments = new Dictionary<string, NpadButton>()
        {
            {Accept_p0,         NpadButton.X},
            {Accept_p1,         NpadButton.X},
            {Cancel_p0,         NpadButton.A},
            {Cancel_p1,         NpadButton.A},
            {Exit_p0,           NpadButton.Plus},
            {Exit_p1,           NpadButton.Plus},
            {Pass_p0,           NpadButton.Y},
            {Pass_p1,           NpadButton.Y},
            {Trigger_Left_p0,   NpadButton.RightSL},
            {Trigger_Left_p1,   NpadButton.RightSL},
            {Trigger_Right_p0,  NpadButton.RightSR},
            {Trigger_Right_p1,  NpadButton.RightSR},
            {Stop_p0,           NpadButton.B},
            {Stop_p1,           NpadButton.B},
        };

        /// <summary>
        /// Used for every style that is neither JoyLeft nor JoyRight; Exit holds Plus and Minus
        /// combined into one flag value.
        /// </summary>
        public static Dictionary<string, NpadButton> NpadFullKeyAssignments = new Dictionary<string, NpadButton>()
        {
            {Accept_p0,         NpadButton.A},
            {Accept_p1,         NpadButton.A},
            {Cancel_p0,         NpadButton.B},
            {Cancel_p1,         NpadButton.B},
            {Exit_p0,           NpadButton.Plus | NpadButton.Minus},
            {Exit_p1,           NpadButton.Plus | NpadButton.Minus},
            {Pass_p0,           NpadButton.X},
            {Pass_p1,           NpadButton.X},
            {Trigger_Left_p0,   NpadButton.L},
            {Trigger_Left_p1,   NpadButton.L},
            {Trigger_Right_p0,  NpadButton.R},
            {Trigger_Right_p1,  NpadButton.R},
            {Stop_p0,           NpadButton.Y},
            {Stop_p1,           NpadButton.Y},
        };

        public static NpadButton GetNpadButton(string mapping, NpadId npadId)
        {
            // Returns 0, meaning no button, for an npad that has no style.
            NpadStyle npadStyle = Npad.GetStyleSet(npadId);
            if (npadStyle == NpadStyle.None)
            {
                return 0;
            }

            Dictionary<string, NpadButton> assignments;
            if (npadStyle == NpadStyle.JoyLeft)
                assignments = NpadJoyLeftAssignments;
            else if (npadStyle == NpadStyle.JoyRight)
                assignments = NpadJoyRightAssignments;
            else
                assignments = NpadFullKeyAssignments;

            // Names missing from the table, such as the axis names, also give 0. For example,
            // Accept_p0 gives X on a JoyRight npad and A on any style other than JoyLeft or
            // JoyRight.
            if (!assignments.ContainsKey(mapping))
                return 0;

            return assignments[mapping];
        }
    }
}
