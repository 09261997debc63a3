/*
 * On Awake, initialises the scene manager with the scene named "GlobalScene".
 */
using Zalronex.Core;
using UnityEngine;

public class GlobalInitializer : MonoBehaviour
{
	private void Awake()
	{
		SceneManager.Initialize("GlobalScene");
	}
}
