using System;
using System.Collections.Generic;
using Zalronex.Core;
using Zalronex.HexTactics.Core.Commands;

namespace Zalronex.HexTactics.Core
{
	/// <summary>
	/// The five actions with their costs, shared by both players. Each use makes an action dearer by
	/// one; each turn in which it was not used makes it cheaper by one, down to the base cost.
	/// </summary>
	public class PlayerActionsManager
	{
		public const int BASE_COST = 1;
		public const int USE_COST_INCREASE = 1;

		public Event<EPlayerAction> OnActionDataChanged = new Event<EPlayerAction>();

		/// <summary>
		/// In EPlayerAction order, so an action's value is its index in both arrays.
		/// </summary>
		public EPlayerAction[] AvailableActions { get; private set; }
		public BaseActionData[] Actions { get; private set; }

		public PlayerActionsManager(Game game)
		{
			AvailableActions = new EPlayerAction[] { EPlayerAction.Spawn, EPlayerAction.LevelUp, EPlayerAction.Attack, EPlayerAction.Disable, EPlayerAction.Move };
			Actions = new BaseActionData[AvailableActions.Length];
			Actions[(int)EPlayerAction.Spawn].Impl = new SpawnPlayerAction(game, this);
			Actions[(int)EPlayerAction.LevelUp].Impl = new LevelUpPlayerAction(game, this);
			Actions[(int)EPlayerAction.Attack].Impl = new AttackPlayerAction(game, this);
			Actions[(int)EPlayerAction.Disable].Impl = new DisablePlayerAction(game, this);
			Actions[(int)EPlayerAction.Move].Impl = new MovePlayerAction(game, this);
			for (int i = 0; i < Actions.Length; i++)
			{
				Actions[i].Cost = BASE_COST;
			}
		}

		public BasePlayerAction this[EPlayerAction action]
		{
			get { return Actions[(int)action].Impl; }
		}

		public int GetCost(EPlayerAction action)
		{
			return Actions[(int)action].Cost;
		}

		public void ReduceCost(EPlayerAction action, int amount)
		{
			SetCost(action, Math.Max(BASE_COST, Actions[(int)action].Cost - amount));
		}

		public bool GetWasUsed(EPlayerAction action)
		{
			return Actions[(int)action].WasUsed;
		}

		public void SetWasUsed(EPlayerAction action, bool wasUsed)
		{
			Actions[(int)action].WasUsed = wasUsed;
		}

		public void ActionWasUsed(EPlayerAction action)
		{
			Actions[(int)action].WasUsed = true;
			SetCost(action, Actions[(int)action].Cost + USE_COST_INCREASE);
		}

		public void CopyFrom(PlayerActionsManager other)
		{
			for (int i = 0; i < Actions.Length; i++)
			{
				Actions[i].Cost = other.Actions[i].Cost;
				Actions[i].WasUsed = other.Actions[i].WasUsed;
			}
		}

		void SetCost(EPlayerAction action, int cost)
		{
			if (Actions[(int)action].Cost != cost)
			{
				Actions[(int)action].Cost = cost;
				OnActionDataChanged.Invoke(action);
			}
		}
	}

	/// <summary>
	/// Every action reaches the locations next to the unit. IsTarget is the rule for both offering
	/// a target and carrying the action out.
	/// </summary>
	public abstract class NeighbourPlayerAction : BasePlayerAction
	{
		public NeighbourPlayerAction(Game game, PlayerActionsManager actionsManager, EPlayerAction action)
			: base(game, actionsManager, action)
		{
		}

		public override void CollectTargets(List<TurnChoice> choices, Game game, Unit user)
		{
			List<Location> neighbours = user.Location.Neighbours;
			for (int i = 0; i < neighbours.Count; i++)
			{
				if (IsTarget(game, user, neighbours[i]))
				{
					choices.Add(TurnChoice.GetInstance(user.PawnId, neighbours[i].LocationId, Action));
				}
			}
		}

		protected override bool ExecuteImpl(Unit src, Location dst)
		{
			if (!src.Location.Neighbours.Contains(dst) || !IsTarget(m_Game, src, dst))
			{
				return false;
			}
			Apply(src, dst);
			return true;
		}

		protected abstract bool IsTarget(Game game, Unit user, Location location);
		protected abstract void Apply(Unit src, Location dst);
	}

	/// <summary>
	/// A new level 1 unit of the same owner on an empty location.
	/// </summary>
	public class SpawnPlayerAction : NeighbourPlayerAction
	{
		public SpawnPlayerAction(Game game, PlayerActionsManager actionsManager) : base(game, actionsManager, EPlayerAction.Spawn)
		{
		}

		protected override bool IsTarget(Game game, Unit user, Location location)
		{
			return game.GameWorld.PawnsInLocations[location.LocationId] == null;
		}

		protected override void Apply(Unit src, Location dst)
		{
			m_Game.CommandsManager.PushCommand(SpawnUnitCommand.GetInstance(dst, src.Owner));
			GameStats.AddSpawned(src.Owner.PlayerId, m_Game);
		}
	}

	/// <summary>
	/// One level more for the unit itself or an own unit next to it, up to Unit.MAX_LEVEL.
	/// </summary>
	public class LevelUpPlayerAction : NeighbourPlayerAction
	{
		public LevelUpPlayerAction(Game game, PlayerActionsManager actionsManager) : base(game, actionsManager, EPlayerAction.LevelUp)
		{
		}

		public override void CollectTargets(List<TurnChoice> choices, Game game, Unit user)
		{
			if (user.CanLevelUp())
			{
				choices.Add(TurnChoice.GetInstance(user.PawnId, user.Location.LocationId, Action));
			}
			base.CollectTargets(choices, game, user);
		}

		protected override bool ExecuteImpl(Unit src, Location dst)
		{
			if (dst == src.Location && src.CanLevelUp())
			{
				Apply(src, dst);
				return true;
			}
			return base.ExecuteImpl(src, dst);
		}

		protected override bool IsTarget(Game game, Unit user, Location location)
		{
			Unit unit = game.GameWorld.PawnsInLocations[location.LocationId] as Unit;
			return unit != null && unit.Owner == user.Owner && unit.CanLevelUp();
		}

		protected override void Apply(Unit src, Location dst)
		{
			m_Game.CommandsManager.PushCommand(LevelUpCommand.GetInstance(m_Game.GameWorld.PawnsInLocations[dst.LocationId] as Unit));
			GameStats.AddUpgraded(src.Owner.PlayerId, m_Game);
		}
	}

	/// <summary>
	/// Deals the attacker's level as damage to a unit next to it (own units too), or takes the
	/// enemy HQ, which ends the game.
	/// </summary>
	public class AttackPlayerAction : NeighbourPlayerAction
	{
		public AttackPlayerAction(Game game, PlayerActionsManager actionsManager) : base(game, actionsManager, EPlayerAction.Attack)
		{
		}

		protected override bool IsTarget(Game game, Unit user, Location location)
		{
			BasePawn pawn = game.GameWorld.PawnsInLocations[location.LocationId];
			PlayerHQ hq = pawn as PlayerHQ;
			return pawn is Unit || (hq != null && hq.Owner != user.Owner);
		}

		protected override void Apply(Unit src, Location dst)
		{
			Unit target = m_Game.GameWorld.PawnsInLocations[dst.LocationId] as Unit;
			if (target == null)
			{
				m_Game.CommandsManager.PushCommand(EndGameCommand.GetInstance(src.Owner));
				return;
			}

			target.TakeDamage(src.Level);
			if (target.Health == 0)
			{
				GameStats.AddDestroyed(src.Owner.PlayerId, m_Game);
				GameStats.AddLost(target.Owner.PlayerId, m_Game);
			}
		}
	}

	/// <summary>
	/// Makes an active enemy unit next to it inactive; its owner gets it back when passing its
	/// next turn.
	/// </summary>
	public class DisablePlayerAction : NeighbourPlayerAction
	{
		public DisablePlayerAction(Game game, PlayerActionsManager actionsManager) : base(game, actionsManager, EPlayerAction.Disable)
		{
		}

		protected override bool IsTarget(Game game, Unit user, Location location)
		{
			Unit unit = game.GameWorld.PawnsInLocations[location.LocationId] as Unit;
			return unit != null && unit.Owner != user.Owner && unit.IsActive;
		}

		protected override void Apply(Unit src, Location dst)
		{
			m_Game.CommandsManager.PushCommand(SetUnitActiveCommand.GetInstance(m_Game.GameWorld.PawnsInLocations[dst.LocationId] as Unit, false));
		}
	}

	/// <summary>
	/// A level 5 unit that has not moved this turn flies to an empty location next to it.
	/// </summary>
	public class MovePlayerAction : NeighbourPlayerAction
	{
		public MovePlayerAction(Game game, PlayerActionsManager actionsManager) : base(game, actionsManager, EPlayerAction.Move)
		{
		}

		protected override bool IsTarget(Game game, Unit user, Location location)
		{
			return user.IfCanMove && game.GameWorld.PawnsInLocations[location.LocationId] == null;
		}

		protected override void Apply(Unit src, Location dst)
		{
			m_Game.CommandsManager.PushCommand(MoveUnitCommand.GetInstance(src, dst));
			if (!m_Game.IsSimulation)
			{
				m_Game.Events.OnUnitMoved.Invoke(src, dst);
			}
		}
	}
}
