/*
 * Scores a position from the AI player's side. A finished game returns the win or lose constant at
 * once. Otherwise the score is a weighted sum of three differences against the other player: total
 * unit levels (weight 7, clamped to ±10), energy still to collect (weight 4, clamped to ±10) and
 * current energy (weight 1, clamped to 0..5). Two points are added for each AI unit at MAX_LEVEL.
 * Without that bonus an unfinished position scores from -110 to 115.
 */
using Zalronex.HexTactics.Core;
using Unity.IL2CPP.CompilerServices;
using UnityEngine;

namespace Zalronex.HexTactics.Core 
{
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public static class GameEvaluationFunction
    {
        public const int LOSE_VALUE = -200;
        public const int WIN_VALUE = 200;
		const int VALUE_RANGE = 10;
		const int ENERGY_VALUE_RANGE = 5;
		const int LEVEL_UP_TO_5_BONUS = 2;

		const float UNITS_WEIGHT = 7;
		const float TO_COLLECT_WEIGHT = 4;
		const float ENERGY_WEIGHT = 1;

		const int INACTIVITY_PENALTY = -5;
        
        public static float CalculateValue(Game game, int aiPlayerId, int actionsCount)
        {
            Player player = game.PlayersManager.GetPlayer(aiPlayerId);
            Player otherPlayer = game.PlayersManager.GetOtherPlayer(aiPlayerId);
            
            // Any winner other than this player, including no winner, scores as a loss.
            if (game.GameResults != null)
            {
                if (game.GameResults.WinningPlayer == player)
                {
                    return WIN_VALUE;
                }
                else
                {
                    return LOSE_VALUE;
                }
            }

            int unitsDiff = CalculateUnitsDifference(game, player, otherPlayer);
            int energyToCollectDiff = CalculateEnergyToCollectDifference(game, player, otherPlayer);
            int energyDiff = CalculateEnergyDifference(game, player, otherPlayer);
            int levelUpTo5Bonus = CalculateLevelUpTo5Bonus(game, player);

            return unitsDiff * UNITS_WEIGHT +
                energyToCollectDiff * TO_COLLECT_WEIGHT + 
                energyDiff * ENERGY_WEIGHT + 
                levelUpTo5Bonus;
        }

		static int CalculateUnitsDifference(Game game, Player p1, Player p2)
		{
			int p1Points = CalculateUnits(p1);
			int p2Points = CalculateUnits(p2);
			// Example: level totals 9 and 3 give 6, worth 42 after weighting; totals 20 and 3 give
			// 17, clamped to 10.
			return Mathf.Clamp(p1Points - p2Points, -VALUE_RANGE, VALUE_RANGE);
		}

		/// <summary>
		/// Sums levels rather than counting units, so one level-5 unit weighs as much as five
		/// level-1 units.
		/// </summary>
		static int CalculateUnits(Player p)
		{
			int ret = 0;
			for (int i = 0; i < p.Units.Count; i++)
			{
				ret += p.Units[i].Level;
			}
			return ret;
		}

		static int CalculateEnergyToCollectDifference(Game game, Player p1, Player p2)
		{
			return Mathf.Clamp(p1.EnergyToCollect - p2.EnergyToCollect, -VALUE_RANGE, VALUE_RANGE);
		}

		static int CalculateEnergyDifference(Game game, Player p1, Player p2)
		{
			// The lower bound of 0 means trailing on energy costs nothing; a lead of 8 counts as
			// 5.
			return Mathf.Clamp(p1.Energy - p2.Energy, 0, ENERGY_VALUE_RANGE);
		}

		static int CalculateLevelUpTo5Bonus(Game game, Player aiPlayer)
		{
			int levelUp5Bonus = 0;
			for (int i = 0; i < aiPlayer.Units.Count; i++)
			{
				// Each unit at MAX_LEVEL adds 2 on top of what its level already adds through the
				// units difference.
				if (aiPlayer.Units[i].Level == Unit.MAX_LEVEL)
				{
					levelUp5Bonus++;
				}
			}
			return levelUp5Bonus * LEVEL_UP_TO_5_BONUS;
		}
	}
}
