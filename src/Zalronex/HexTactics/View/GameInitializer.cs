/*
 * Scene component that passes the inspector-chosen starting state to GlobalGameController in
 * Awake, then initializes the scene manager with the global scene name in Start, after every Awake
 * has run.
 */
using Zalronex.Core;
using UnityEngine;

namespace Zalronex.HexTactics.View
{
    public class GameInitializer : MonoBehaviour
    {
        [SerializeField]
        private EGameState m_StartingState;

        [SerializeField]
        private string m_GlobalSceneName = "GlobalScene";

        private void Awake()
        {
            GlobalGameController.StartingState = m_StartingState;
        }

        private void Start()
        {
            Zalronex.Core.SceneManager.Initialize(m_GlobalSceneName);
        }
    }
}
