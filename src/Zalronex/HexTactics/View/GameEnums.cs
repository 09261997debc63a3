/*
 * Shared view enums: game state, panel ids, high-level input actions, controller types and main
 * menu states. All of them except EHLInputActions give every member an explicit number. In
 * EHLInputActions only Accept is fixed, so inserting a member shifts every later value.
 */
namespace Zalronex.HexTactics.View
{
    public enum EGameState
    {
        /// <summary>
        /// Undefined is zero, so it is the value of an unset EGameState.
        /// </summary>
        Undefined = 0,
        MainMenu = 1,
        Transition = 2,
        Game = 3
    }

    public enum EPanelId
    {
        GameHUD = 0,
        SinglePlayerMenu = 1,
        WorldMenu = 2,
        WaitingForTheOpponent = 3,
        MainMenu = 4,
        MultiPlayerMenu = 5,
        BlackOutUIPanel = 6,
        RulesMenu = 7,
        RuleBookPanel = 8,
        TutorialPanel = 9,
        LeaveGameConfirm = 10,
        GameResultsPanel = 11,
        CampaignPanel = 12
    }

    public enum EHLInputActions
    {
        /// <summary>
        /// The later members follow in order: Cancel is 1, AxisVertical 2, and so on up to Stop at
        /// 6.
        /// </summary>
        Accept = 0,
        Cancel,
        
        AxisVertical,
        AxisHorizontal,

        Exit,
        Pass,
        Stop
    }

    public enum EPlayerControllerType
    {
        HumanController = 0,
        EasyAI = 1,
        NormalAI = 2,
        HardAI = 3,
        TutorialAIController = 4,
    }

    public enum EMainMenuState
    {
        MainMenu_Init = 0,
        MainMenu_SinglePlayer = 1,
        MainMenu_WorldChoose = 2,
        MainMenu_Multiplayer = 3,
        MainMenu_Rules = 4,
        MainMenu_Campaign = 5
    }
}
