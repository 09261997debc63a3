/*
 * Player controller for the tutorial's scripted AI. When asked for a turn, it ignores the offered
 * choices and hands itself to the current step of the runner's current event, whose AIProceed
 * submits a choice or passes. It also holds a static heuristic: IfHasPredefinedChoice scans the
 * choices for a decisive one, such as attacking the enemy HQ, and otherwise picks at random among
 * choices that are only good, using one Check method per action type and neighbour scans for HQs.
 * IsChoiceStupid is a separate static filter that flags moves and certain attacks, level-ups and
 * spawns.
 */
using Zalronex.Core;
using Zalronex.HexTactics.View;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Zalronex.HexTactics.Core
{
    public class TutorialAIPlayerController : BasePlayerController
    {
    
        public TutorialAIPlayerController() 
        {
            //do nothing
        }


        public override void RequestTurnChoice(List<TurnChoice> choices)
        {
            GameRunner gameRunner = Singleton<GameRunner>.GetInstance();

            // If there is no runner, no current event or no current step, nothing is submitted for
            // this request.
            if (gameRunner && gameRunner.currentGameEvent && gameRunner.currentGameEvent.currentStep)
            {
                GameEventTutorialStep currentStep = gameRunner.currentGameEvent.currentStep;
                currentStep.AIProceed(this);
            }
        }


        /// <summary>
        /// Shared by all instances, for the random pick among good choices.
        /// </summary>
        private static System.Random s_Random = new System.Random();
        private TurnChoice IfHasPredefinedChoice(List<TurnChoice> choices)
        {
            // Uses this controller's own Player.
            return IfHasPredefinedChoice(Player, choices);
        }


        //This AI goes through existing choices, and picks best,
        // - Attack
        // - Disable
        // - Spawn
        // - LevelUp

        // each choice with ability, to win location needs to be checked with player a bit in mind:
        // level up do not to be done like this:
        //  Lvl 2 (next to crystal) - lvl 3 (not next to crystal) - then lvl4 on  nextto
        //  should be lvl 2 (ntc) -> lvl 4 (notc) -> lvl 3 (ntc)
        // doable with in prediction graph? I must lvl up to lvl 4 to get lvl 3
        // therefore spawn action needs to be at that location


        private static List<TurnChoice> s_GoodChoices = new List<TurnChoice>();

        /// <summary>
        /// Choices are scanned in list order, and the first decisive one wins whatever its action
        /// type; each Check method reacts only to its own action. Good choices that are not
        /// decisive collect in s_GoodChoices. For example, a Spawn next to a crystal and an Attack
        /// on a weaker enemy far from our HQ are both only good, so one of the two is picked at
        /// random. Returns null for a null or empty list, or when no choice qualifies.
        /// </summary>
        public static TurnChoice IfHasPredefinedChoice(Player player, List<TurnChoice> choices)
        {
            if (choices == null || choices.Count == 0) { return null; }

            // The list is static, so it is reset at the start of every call.
            s_GoodChoices.Clear();

            Game game = player.Game;

            int myPlayerId = player.PlayerId;
            int otherPlayerId = game.PlayersManager.GetOtherPlayer(myPlayerId).PlayerId;

            for (int i = 0; i < choices.Count; ++i)
            {
                TurnChoice c = choices[i];

                if (CheckAttack(c, myPlayerId, otherPlayerId, game))
                {
                    return c;
                }

                if (CheckDisable(c, myPlayerId, otherPlayerId, game))
                {
                    return c;
                }

                if (CheckSpawn(c, myPlayerId, otherPlayerId, game))
                {
                    return c;
                }

                if (CheckLevelUp(c, myPlayerId, otherPlayerId, game))
                {
                    return c;
                }

            }

            if (s_GoodChoices.Count == 0)
            {
                return null;
            }
            else
            {
                // The upper bound of Next is exclusive, so every index from 0 to Count-1 can come
                // up.
                int index = s_Random.Next(0, s_GoodChoices.Count);
                TurnChoice ret = s_GoodChoices[index];
                s_GoodChoices.Clear();

                return ret;
            }
        }

        /// <summary>
        /// A disable only counts when the source is of lower level than the target. It is decisive
        /// if the target stands next to our own HQ and otherwise only good; for example, level 1
        /// disabling level 3 away from our HQ is added as good.
        /// </summary>
        private static bool CheckDisable(TurnChoice choice, int thisPlayerId, int otherPlayerId, Game game)
        {
            if (choice.Action != EPlayerAction.Disable)
            {
                return false;
            }

            Unit sourceUnit = game.GameWorld.GetPawn<Unit>(choice.SourceUnit);
            Unit targetUnit = (game.GameWorld.PawnsInLocations[choice.Target] as Unit);

            if (sourceUnit.Level < targetUnit.Level)
            {
                if (IsNextToHQ(targetUnit, thisPlayerId, game))
                {
                    return true;
                }

                s_GoodChoices.Add(choice);
            }

            return false;
        }

        /// <summary>
        /// Target is read as a location index here. A spawn next to either player's HQ is decisive;
        /// otherwise it is good only if the location borders a crystal.
        /// </summary>
        private static bool CheckSpawn(TurnChoice choice, int thisPlayerId, int otherPlayerId, Game game)
        {
            if (choice.Action != EPlayerAction.Spawn)
            {
                return false;
            }

            Location l = game.GameWorld.Locations[choice.Target];

            if (IsNextToHQ(l, otherPlayerId, game) || IsNextToHQ(l, thisPlayerId, game))
            {
                return true;
            }

            if (l.IsNextToCrystal(game))
            {
                s_GoodChoices.Add(choice);
            }

            return false;
        }

        /// <summary>
        /// Never decisive. A level-up is rejected when the source outranks the target, unless the
        /// source is at MAX_LEVEL; otherwise it is good only next to a crystal, for example level 2
        /// onto level 3 beside a crystal.
        /// </summary>
        private static bool CheckLevelUp(TurnChoice choice, int thisPlayerId, int otherPlayerId, Game game)
        {
            if (choice.Action != EPlayerAction.LevelUp)
            {
                return false;
            }

            Location l = game.GameWorld.Locations[choice.Target];

            Unit u = game.GameWorld.GetPawn<Unit>(choice.SourceUnit);
            Unit targetUnit = (game.GameWorld.PawnsInLocations[choice.Target] as Unit);

            if (u.Level > targetUnit.Level && u.Level != Unit.MAX_LEVEL)
            {
                //Not good level up, as it is not level exlusive.
                return false;
            }

            //Basically L1, then E2, then L3, then E4
            //Is better than L1, then E2, then E4, then L3

            if (l.IsNextToCrystal(game))
            {
                s_GoodChoices.Add(choice);
            }

            return false;
        }

        /// <summary>
        /// An attack on an enemy unit of equal or lower level is decisive when that unit is next to
        /// our HQ, and otherwise good. An attack on the opponent's HQ is always decisive. Unit
        /// targets that we own or that are of higher level are ignored.
        /// </summary>
        private static bool CheckAttack(TurnChoice choice, int thisPlayerId, int otherPlayerId, Game game)
        {
            if (choice.Action != EPlayerAction.Attack)
            {
                return false;
            }

            Unit u = game.GameWorld.GetPawn<Unit>(choice.SourceUnit);
            Unit enemyU = (game.GameWorld.PawnsInLocations[choice.Target] as Unit);

            if (enemyU != null)
            {
                if (u.Owner.PlayerId != enemyU.Owner.PlayerId && u.Level >= enemyU.Level)
                {
                    if (IsNextToHQ(enemyU, thisPlayerId, game))
                    {
                        return true;
                    }

                    s_GoodChoices.Add(choice);
                }
            }
            else
            {
                PlayerHQ enemyHq = (game.GameWorld.PawnsInLocations[choice.Target] as PlayerHQ);
                if (enemyHq != null)
                {
                    if (enemyHq.Owner.PlayerId == otherPlayerId)
                    {
                        return true; //HQ is like a crystal, we should win over it as we do get crystals from it.
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Checks each neighbour's pawn through PawnsInLocations, keyed by LocationId, for an HQ
        /// owned by playerId; the location itself is not checked.
        /// </summary>
        private static bool IsNextToHQ(Location location, int playerId, Game game)
        {
            List<Location> ls = location.Neighbours;
            for (int i=0; i<ls.Count; ++i)
            {
                PlayerHQ pHq = game.GameWorld.PawnsInLocations[ls[i].LocationId] as PlayerHQ;
                if (pHq != null)
                {
                    if (pHq.Owner.PlayerId == playerId)
                    {
                        return true;
                    }
                }
            }

            return false;
        }


        private static bool IsNextToHQ(Unit unit, int playerId, Game game)
        {
            return IsNextToHQ(unit.Location, playerId, game);
        }

        //This is simulator "do not many stupid shit" checker:
        public static bool IsChoiceStupid(Game parentGame, TurnChoice choice, List<TurnChoice> otherChoices)
        {
            // A null choice is never counted as stupid.
            if (choice == null) { return false; }

            // Moves are always flagged.
            if (choice.Action == EPlayerAction.Move)
            {
                return true;
            }

            if (choice.Action == EPlayerAction.Attack)
            {
                Unit u = parentGame.GameWorld.GetPawn<Unit>(choice.SourceUnit);
                Unit enemyU = (parentGame.GameWorld.PawnsInLocations[choice.Target] as Unit);

                // Only attacks on an inactive unit are flagged. This branch always returns, so
                // attacks never reach the later checks.
                return enemyU != null && enemyU.IsActive == false;
            }

            if (choice.Action == EPlayerAction.LevelUp)
            {
                Unit u = parentGame.GameWorld.GetPawn<Unit>(choice.SourceUnit);
                Unit targetUnit = (parentGame.GameWorld.PawnsInLocations[choice.Target] as Unit);

                if (targetUnit.IsActive == false)
                {
                    //Unconditionally stupid
                    return true;
                }

                // A max-level source may level up any active target.
                if (u.Level == Unit.MAX_LEVEL)
                {
                    return false;
                }

                // Skipping more than one level is flagged, for example level 4 onto level 2; level
                // 3 onto level 2 falls through and ends unflagged.
                if (u.Level > targetUnit.Level + 1)
                {
                    return true;
                }
            }


            if (choice.Action == EPlayerAction.Spawn)
            {
                Unit u = parentGame.GameWorld.GetPawn<Unit>(choice.SourceUnit);

                int myLevel = u.Level;

                // Spawns from a max-level unit are never flagged.
                if (u.Level == Unit.MAX_LEVEL)
                {
                    return false;
                }

                // otherChoices may contain this choice itself; that comparison never flags it,
                // since a unit below max level is not above its own level.
                for (int j = 0; j < otherChoices.Count; ++j)
                {
                    TurnChoice otherChoice = otherChoices[j];

                    if (otherChoice == null) { continue; }

                    if (otherChoice.Action == EPlayerAction.Spawn)
                    {
                        if (otherChoice.Target == choice.Target)
                        {
                            //Same Spawn location, so lets just find if there is stronger unit for same spawn place...
                            Unit otherChoiceUnit = parentGame.GameWorld.GetPawn<Unit>(otherChoice.SourceUnit);

                            // A spawn is flagged when another spawn to the same target comes from
                            // a lower-level unit or from a max-level unit, for example this unit
                            // at level 3 against a level 1 unit there.
                            if (myLevel > otherChoiceUnit.Level || otherChoiceUnit.Level == Unit.MAX_LEVEL)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }
    }


}
