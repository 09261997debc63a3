/*
 * Icon asset name constants for the A, B, X and Y buttons, four arrows, and the minus and plus
 * buttons. Being const, each string is copied into every use at compile time.
 */
namespace Zalronex.HexTactics.View
{
    public static class InputIconName
    {
        public const string ICON_A = "controls_a";
        public const string ICON_B = "contorls_b";
        public const string ICON_X = "controls_x";
        public const string ICON_Y = "controls_y";

        public const string ICON_DOWN = "controls_strzalka_dol";
        public const string ICON_UP = "controls_strzalka_gora";
        public const string ICON_LEFT = "controls_strzalka_lewa";
        public const string ICON_RIGHT = "controls_strzalka_prawa";

        public const string ICON_MINUS = "controls_minus";
        public const string ICON_PLUS = "controls_plus";
    }
}
