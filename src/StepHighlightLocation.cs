using UnityEngine;
using Zalronex.Tutorial;

/// <summary>
/// Doesn't do anything.
/// </summary>
public class StepHighlightLocation : MonoBehaviour {

	// Use this for initialization
	void Start () {

    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
