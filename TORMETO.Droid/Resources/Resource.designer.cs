// The ids of the app's Android resources (Resources/), as the Android build generates them.
namespace TORMETO.Droid
{
    public partial class Resource
    {
        public static class Drawable
        {
            public const int OneWayCircleDark = 0x7f020000;
            public const int OneWayCircleLight = 0x7f020001;
            public const int OneWaySlider = 0x7f020002;
            public const int tormeto_switch_thumb_auto = 0x7f020003;
            public const int tormeto_switch_thumb_auto_dark = 0x7f020004;
            public const int tormeto_switch_thumb_manual_off = 0x7f020005;
            public const int tormeto_switch_thumb_manual_off_dark = 0x7f020006;
            public const int tormeto_switch_thumb_manual_on = 0x7f020007;
            public const int tormeto_switch_thumb_manual_on_dark = 0x7f020008;
        }

        public static class Layout
        {
            public const int Tabbar = 0x7f030000;
            public const int Toolbar = 0x7f030001;
            public const int ToolbarWhite = 0x7f030002;
        }

        public static class Style
        {
            public const int TORMETOThemeDark = 0x7f050000;
            public const int TORMETOThemeLight = 0x7f050001;
        }
    }
}
