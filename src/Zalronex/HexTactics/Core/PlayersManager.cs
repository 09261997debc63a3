/*
 * Owns the game's list of players and keeps their units and HQ linked to pawns in the game's
 * world. SetupPlayers builds the players from a GameDefinition, creating and placing new pawns.
 * Clone and TrimTo instead rebuild ownership by looking up pawns that already exist, by PawnId, in
 * a world that contains them, then sort each unit list once. GetPlayer and GetHash address players
 * by list position, while RegisterController and GetOtherPlayer match on PlayerId.
 */
using System;
using System.Collections.Generic;


namespace Zalronex.HexTactics.Core
{
    public class PlayersManager
    {
        private Game m_Game;

        public PlayersManager(Game game)
        {
            m_Game = game;
        }

        public List<Player> Players { get; private set; }


        /// <summary>
        /// Replaces any previous player list. Each unit pawn is created, placed at its definition's
        /// location and added to the player before its level, active flag, health and moved flag
        /// are copied; the HQ pawn is created after all the units.
        /// </summary>
        public void SetupPlayers(GameDefinition gameDefinition)
        {
            Players = new List<Player>(gameDefinition.Players.Count);

            for (int i = 0; i < gameDefinition.Players.Count; ++i)
            {
                PlayerDefinition playerDef = gameDefinition.Players[i];

                Player p = new Player(m_Game);
                p.Energy = playerDef.PlayerEnergy;
                p.PlayerId = playerDef.PlayerId;

                //Setup lvl 0 Units...
                for (int j = 0; j < playerDef.Units.Count; ++j)
                {
                    UnitDefinition unitDef = playerDef.Units[j];
                    Unit u = m_Game.GameWorld.CreatePawn<Unit>();
                    m_Game.GameWorld.Locations[unitDef.LocationId].AddPawn(u, m_Game.GameWorld);

                    // sort is true only here, for freshly created units; Clone and TrimTo
                    // re-add units that already exist and pass false.
                    p.AddUnit(u, sort: true);
                    u.Level = unitDef.Level;
                    u.IsActive = unitDef.IsActive;
                    u.Health = unitDef.Health;
                    u.Moved = unitDef.Moved;
                }


                //Setup PlayerHQ...
                PlayerHQ hq = m_Game.GameWorld.CreatePawn<PlayerHQ>();
                m_Game.GameWorld.Locations[playerDef.HQLocationId].AddPawn(hq, m_Game.GameWorld);
                hq.Owner = p;
                p.HQ = hq;


                Players.Add(p);
            } //for
        }


        /// <summary>
        /// Every player with a matching id gets the controller; an unknown id changes nothing.
        /// </summary>
        public void RegisterController(int playerId, BasePlayerController controller)
        {
            for (int i = 0; i < Players.Count; ++i)
            {
                if (Players[i].PlayerId == playerId)
                {
                    Players[i].Controller = controller;
                }
            }
        }

        /// <summary>
        /// Returns the first player whose id differs, which in a two-player game is the opponent;
        /// returns null if no player's id differs.
        /// </summary>
        public Player GetOtherPlayer(int playerId)
        {
            for (int i = 0; i < Players.Count; ++i)
            {
                if (Players[i].PlayerId != playerId)
                {
                    return Players[i];
                }
            }

            return null;
        }


        /// <summary>
        /// Indexes by list position, so it relies on each player's id matching its position, for
        /// example id 1 being Players[1].
        /// </summary>
        public Player GetPlayer(int playerId)
        {
            return Players[playerId];
        }


        /// <summary>
        /// The target game's world must already hold the cloned pawns under the same PawnIds,
        /// because units are looked up there rather than copied. Units are added unsorted and then
        /// sorted once per player.
        /// </summary>
        public PlayersManager Clone(Game game)
        {
            var clone = new PlayersManager(game);
            clone.m_Game = game;
            clone.Players = new List<Player>(Players.Count);

            for (int i=0; i< Players.Count; ++i)
            {
                Player p = Players[i];
                Player pClone = p.Clone(game);

                //all the pawns already exist, so just add existing cloned pawns...
                for (int j=0; j < p.Units.Count; ++j)
                {
                    Unit unit = p.Units[j];
                    Unit clonedUnit = game.GameWorld.GetPawn<Unit>(unit.PawnId);
                    pClone.AddUnit(clonedUnit, sort: false);
                }
                pClone.SortUnits();

                //Setup PlayerHQ...
                PlayerHQ clonedHq = game.GameWorld.GetPawn<PlayerHQ>(p.HQ.PawnId);
                // The cloned HQ is added again to its own location in the cloned world.
                clonedHq.Location.AddPawn(clonedHq, game.GameWorld);
                clonedHq.Owner = pClone;
                pClone.HQ = clonedHq;

                clone.Players.Add(pClone);
            }

            return clone;
        }


        /// <summary>
        /// Makes this manager's players mirror the players in pm: each player's data is copied,
        /// then its units and HQ are resolved by PawnId in this manager's own world. Players are
        /// matched by position, so pm needs at least as many players as this manager.
        /// </summary>
        public void TrimTo(PlayersManager pm)
        {
            //Unit ownership is mostly defined by PlayersData, so there is no
            //need to store whole Unit in here.
            //Here we just need to retrieve correct units from ParentGame...

            for (int i=0; i < Players.Count; ++i)
            {
                Player pSrc = pm.Players[i];
                Player pTarget = Players[i];

                // Units are cleared first and rebuilt below from pawns in this world.
                pTarget.Units.Clear();
                pSrc.CopyTo(pTarget);

                for (int j=0; j < pSrc.Units.Count; ++j)
                {
                    Unit unit = pSrc.Units[j];

                    Unit resolvedUnitFromParent = m_Game.GameWorld.GetPawn<Unit>(unit.PawnId);
                    pTarget.AddUnit(resolvedUnitFromParent, sort: false);
                } 

                pTarget.SortUnits();

                //Setup PlayerHQ...
                PlayerHQ hq = m_Game.GameWorld.GetPawn<PlayerHQ>(pSrc.HQ.PawnId);
                hq.Location.AddPawn(hq, m_Game.GameWorld);
                hq.Owner = pTarget;
                pTarget.HQ = hq;
            }
        }


        public long GetHash(int forPlayer)
        {
            Player p = GetPlayer(forPlayer);

            return p.GetHash();
        }


        public List<PlayerDefinition> GetPlayersDefinition()
        {
            // The capacity of two is only a starting size; the list grows if there are more
            // players.
            List<PlayerDefinition> pds = new List<PlayerDefinition>(2);
            
            for (int i=0; i < Players.Count; ++i)
            {
                pds.Add(Players[i].GetPlayerDefinition());
            }

            return pds;
        }
    }
}
