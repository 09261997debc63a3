/*
 * Translates logical controller actions into Unity input reads according to one of three control
 * schemas. Awake builds the schemas, so queries must come after it. Each query indexes
 * m_InputSchemas by the controller's Schema value and hands the action name to that InputSchema,
 * which maps it to a Unity axis or button name. Controllers come from CreateController and carry
 * only the chosen schema.
 */
using UnityEngine;

namespace Zalronex.Core
{
    public class InputManager : MonoBehaviour
    {
        /// <summary>
        /// SetupSchemas fills index 0 with the in-game schema, 1 with top-down and 2 with
        /// side-scroll. A Schema value outside 0 to 2 makes every query throw
        /// IndexOutOfRangeException.
        /// </summary>
        InputSchema[] m_InputSchemas = new InputSchema[3];

        void Awake()
        {
            SetupSchemas();
        }

        public float GetAxis(ref Controller controller, string axis)
        {
            return m_InputSchemas[(int)controller.Schema].GetAxis(axis);
        }

        public bool GetButton(ref Controller controller, string button)
        {
            return m_InputSchemas[(int)controller.Schema].GetButton(button);
        }

        public bool GetButtonUp(ref Controller controller, string button)
        {
            return m_InputSchemas[(int)controller.Schema].GetButtonUp(button);
        }

        public bool GetButtonDown(ref Controller controller, string button)
        {
            return m_InputSchemas[(int)controller.Schema].GetButtonDown(button);
        }

        public Controller CreateController(EControllSchema schema)
        {
            return new Controller()
            {
                Schema = schema
            };
        }

        public static InputManager GetInstance()
        {
            // Searches the scene on every call and returns null when no active InputManager
            // exists.
            return FindObjectOfType<InputManager>();
        }

        void SetupSchemas()
        {
            var ingame = new InputSchema();
            // Identity mapping: each action reads the Unity input of the same name.
            ingame.Mappings = new BaseInputMapping[]
            {
                new BaseInputMapping() {InputControllerAction = "LAnalogX", UnityName = "LAnalogX"},
                new BaseInputMapping() {InputControllerAction = "LAnalogY", UnityName = "LAnalogY"},
                new BaseInputMapping() {InputControllerAction = "RDPadUp", UnityName = "RDPadUp"},
                new BaseInputMapping() {InputControllerAction = "RDPadDown", UnityName = "RDPadDown"},
                new BaseInputMapping() {InputControllerAction = "RDPadRight", UnityName = "RDPadRight"},
                new BaseInputMapping() {InputControllerAction = "RDPadLeft", UnityName = "RDPadLeft"},
            };

            var topDown = new InputSchema();
            // A rotated layout. Reading LAnalogX returns the negated Unity axis LAnalogY, and the
            // right d-pad actions read left d-pad axes, so GetButton("RDPadUp") is true while
            // Input.GetAxis("LDPadRight") is above 0. GetButtonUp and GetButtonDown throw for
            // these four actions.
            topDown.Mappings = new BaseInputMapping[]
            {
                new BaseInputMapping() {InputControllerAction = "LAnalogX", UnityName = "LAnalogY",IsInverted = true},
                new BaseInputMapping() {InputControllerAction = "LAnalogY", UnityName = "LAnalogX"},
                new BaseInputMapping() {InputControllerAction = "RDPadUp", UnityName = "LDPadRight",ButtonIsAxis = true},
                new BaseInputMapping() {InputControllerAction = "RDPadDown", UnityName = "LDPadLeft", ButtonIsAxis = true},
                new BaseInputMapping() {InputControllerAction = "RDPadRight", UnityName = "LDPadDown", ButtonIsAxis = true},
                new BaseInputMapping() {InputControllerAction = "RDPadLeft", UnityName = "LDPadUp", ButtonIsAxis = true},
            };

            var sideScroll = new InputSchema();
            // Reads the right stick instead: LAnalogX returns RAnalogY unchanged and LAnalogY
            // returns negated RAnalogX. Each d-pad action is read from a different right d-pad
            // button.
            sideScroll.Mappings = new BaseInputMapping[]
            {
                new BaseInputMapping() {InputControllerAction = "LAnalogX", UnityName = "RAnalogY",},
                new BaseInputMapping() {InputControllerAction = "LAnalogY", UnityName = "RAnalogX",IsInverted = true},
                new BaseInputMapping() {InputControllerAction = "RDPadUp", UnityName = "RDPadLeft"},
                new BaseInputMapping() {InputControllerAction = "RDPadDown", UnityName = "RDPadRight"},
                new BaseInputMapping() {InputControllerAction = "RDPadLeft", UnityName = "RDPadDown"},
                new BaseInputMapping() {InputControllerAction = "RDPadRight", UnityName = "RDPadUp"},
            };

            m_InputSchemas[0] = ingame;
            m_InputSchemas[1] = topDown;
            m_InputSchemas[2] = sideScroll;
        }
    }
}
