/*
 * A selector whose search starts at a random child and wraps around, returning the first child
 * that can activate.
 */
using UnityEngine;

namespace Zalronex.Core.AI
{
	[BehTreeInfo("Random Selector", "Core/Decorators", true)]
	public class RandomSelectorBTNode : SelectorBTNode
	{
		[SerializeField]
		private bool m_NoRepeat = false;

		int m_LastSelection = -1;

		//--

		protected override int FindChildToActivate()
		{
			// find first 
			int firstCandidate = Random.Range(0, Children.Count);
			// With m_NoRepeat, a roll equal to the previous pick is moved on by one. For example,
			// with 4 children and a last pick of 2, a roll of 2 becomes 3. The scan can still land
			// on 2 if none of 3, 0 and 1 can run.
			if(m_NoRepeat && m_LastSelection != -1 && m_LastSelection == firstCandidate)
			{
				firstCandidate = (firstCandidate + 1) % Children.Count;
			}

			for(int i = 0;i < Children.Count; ++i)
			{
				int idx = (i + firstCandidate) % Children.Count;
				if(Children[idx].IfCanActivate())
				{
					m_LastSelection = idx;
					return idx;
				}
			}

			return -1;
		}
	}
}
