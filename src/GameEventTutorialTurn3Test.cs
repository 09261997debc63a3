using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.View;

/// <summary>
/// Tutorial event whose Start and Update are empty.
/// </summary>
public class GameEventTutorialTurn3Test : GameEvent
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
