using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.View;

    /// <summary>
    /// Event with empty Start and Update; the opponent's scripted moves come from the AI step
    /// classes.
    /// </summary>
    public class GameEventTutorialAIMoves : GameEvent
    {
        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
