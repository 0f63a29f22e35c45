/*
 * Prism region name strings for the main, header, footer and home-page areas of the UI.
 */
namespace SELBENOR.Goals.Infrastructure
{
    public static class RegionNames
    {
        public const string Main = "MainRegion";

        public const string Header = "HeaderRegion";

        public const string Footer = "FooterRegion";

        public const string HomePage = "HomePageRegion";
    }
}
