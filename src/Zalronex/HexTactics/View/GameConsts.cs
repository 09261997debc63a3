/*
 * Scene names used by the view layer. GameScenes lists the four world scenes and leaves out the
 * main menu.
 */
namespace Zalronex.HexTactics.View
{
	public static class GameConsts
	{
		public const string MainMenuScene = "MainMenu";
		public const string GridWorldScene = "GridWorld";
		public const string HexWorldScene = "HexWorld";
		public const string GridWorldScene_4 = "GridWorld_4";
		public const string HexWorldScene_4 = "HexWorld_4";
		public static readonly string[] GameScenes = {GridWorldScene, HexWorldScene, GridWorldScene_4, HexWorldScene_4};
	}
}
