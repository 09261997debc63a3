/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalronex.HexTactics.View;
using Zalronex.HexTactics.Core;
using Zalronex.Core;

public class StepAutoSelectPawn : MonoBehaviour
{

    void Start()
    {
    }

    void Update()
    {
    }
}
