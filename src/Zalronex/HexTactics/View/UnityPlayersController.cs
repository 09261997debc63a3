/*
 * Singleton holding the inspector-assigned pool of player controller implementations.
 * GetNextController hands out the first one with no player yet, so each
 * UnityPlayerController.Initialize claims the next in array order.
 */
using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.Core;

namespace Zalronex.HexTactics.View
{
    public class UnityPlayersController : Singleton<UnityPlayersController>
    {
        [SerializeField]
        private UnityPlayerControllerImpl[] m_PlayersControllers;


        /// <summary>
        /// Try to get first unassigned player controller
        /// </summary>
        public UnityPlayerControllerImpl GetNextController()
        {
            for (int i = 0; i < m_PlayersControllers.Length; i++)
            {
                if (m_PlayersControllers[i].IsFree)
                {
                    return m_PlayersControllers[i];
                }
            }

            return null;
        }

        public UnityPlayerControllerImpl __GetUnityPlayerControllerImpl(int index)
        {
            // An index outside the array gives null rather than throwing.
            if(index < 0 || index >= m_PlayersControllers.Length)
            {
                return null;
            }

            return m_PlayersControllers[index];
        }
    }
}
