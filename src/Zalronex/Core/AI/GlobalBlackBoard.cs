/*
 * A singleton wrapping one BlackBoard that any node can reach through GetInstance, letting agents
 * share entries such as lock flags.
 */
using UnityEngine;

namespace Zalronex.Core.AI
{
    public class GlobalBlackBoard : Singleton<GlobalBlackBoard>
    {
        BlackBoard m_BlackBoard = new BlackBoard();

        //--

        public void SetEntry(string entryName, object val)
        {
            m_BlackBoard.SetEntry(entryName, val);
        }

        public T GetEntry<T>(string entryName)
        {
            return m_BlackBoard.GetEntry<T>(entryName);
        }
    }
}
