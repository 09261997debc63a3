/*
 * Pairs an AI event name with one untyped parameter.
 */
namespace Zalronex.Core.AI
{
	public struct AIEventData
	{
		public string EventName;
        public object Param1;
	}
}
