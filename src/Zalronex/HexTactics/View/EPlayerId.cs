namespace Zalronex.HexTactics.View
{
	/// <summary>
	/// Seat of a player; the value is the index into the controllers of a saved game.
	/// </summary>
	public enum EPlayerId
	{
		Player1 = 0,
		Player2
	}
}
