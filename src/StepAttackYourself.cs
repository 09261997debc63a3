using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

/// <summary>
/// Plain MonoBehaviour rather than a tutorial step; both callbacks are empty.
/// </summary>
public class StepAttackYourself : MonoBehaviour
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
