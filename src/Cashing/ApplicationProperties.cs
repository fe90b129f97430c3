/*
 * Holds the app language, "ar" by default, and gives right-to-left layout for Arabic only.
 */
namespace WeltaTra.Cashing
{
    public static class ApplicationProperties
    {
        public static string Language { get; set; } = "ar";

        public static FlowDirection FlowDirection => Language == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
    }
}
