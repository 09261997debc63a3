/*
 * Each frame, writes every input pad state, one per line, followed by the last button state, into
 * a single text element.
 */
using Zalronex.Core;
using nn.hid;
using UnityEngine;
using UnityEngine.UI;

namespace Zalronex.HexTactics.View
{
    public class GameStatsDebugWidget : MonoBehaviour
    {
        [SerializeField] private Text m_TextObj;

        private void Update()
        {
            InputManager im = Singleton<InputManager>.GetInstance();
            NpadState[] states = im.m_NpadStates;

            string val = string.Empty;
            
            foreach (NpadState state in states)
            {
                val += state.ToString() + "\n";
            }
            val += "LBS : " + im.m_LastButtonState + "\n";
            m_TextObj.text = val;
        }
    }
}
