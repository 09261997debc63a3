/*
 * Resolves a logical action name to a Unity Input name through the Mappings array, then reads
 * Unity's input using that mapping's flags. IsInverted negates an axis value, and ButtonIsAxis
 * makes a button read an axis. An action with no mapping goes to Unity under its own name, with
 * the flags of s_DefaultMapping.
 */
using System;
using UnityEngine;

namespace Zalronex.Core
{
    public class InputSchema
    {
        public BaseInputMapping[] Mappings;

        /// <summary>
        /// FindMapping returns this shared fallback when nothing matches, so the Get methods can
        /// read the flags without checking whether a mapping was found.
        /// </summary>
        public static readonly BaseInputMapping s_DefaultMapping = new BaseInputMapping();

        public float GetAxis(string axis)
        {
            BaseInputMapping mapping;
            string unityName = axis;
            if(FindMapping(axis, out mapping))
            {
                unityName = mapping.UnityName;
            }

            float v = Input.GetAxis(unityName);
            if(mapping.IsInverted)
            {
                v = -v;
            }
            return v;
        }

        public bool GetButton(string button)
        {
            BaseInputMapping mapping;
            string unityName = button;
            if (FindMapping(button, out mapping))
            {
                unityName = mapping.UnityName;
            }

            if(mapping.ButtonIsAxis)
            {
                // An axis counts as pressed only when strictly positive, so a negative deflection
                // reads as not pressed.
                return Input.GetAxis(unityName) > 0.0f;
            }

            return Input.GetButton(unityName);
        }

        public bool GetButtonUp(string button)
        {
            BaseInputMapping mapping;
            string unityName = button;
            if (FindMapping(button, out mapping))
            {
                unityName = mapping.UnityName;
            }

            if(mapping.ButtonIsAxis)
            {
                // Axis-backed buttons have no up or down edge to query, so both edge methods throw
                // for them.
                throw new Exception("Not supported. Button " + button);
            }
            return Input.GetButtonUp(unityName);
        }

        public bool GetButtonDown(string button)
        {
            BaseInputMapping mapping;
            string unityName = button;
            if (FindMapping(button, out mapping))
            {
                unityName = mapping.UnityName;
            }

            if (mapping.ButtonIsAxis)
            {
                throw new Exception("Not supported. Button " + button);
            }
            return Input.GetButtonDown(unityName);
        }

        bool FindMapping(string inputControllerAction, out BaseInputMapping mapping)
        {
            // A linear scan that returns the first mapping with that action name. Mappings must be
            // set before any query, or this throws NullReferenceException.
            for (int i = 0; i < Mappings.Length; i++)
            {
                if(Mappings[i].InputControllerAction == inputControllerAction)
                {
                    mapping = Mappings[i];
                    return true;
                }
            }

            mapping = s_DefaultMapping;
            return false;
        }
    }
}
