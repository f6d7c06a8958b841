/*
 * Lists the built-in palette names, with Standard first and so the default value, and a Custom
 * member last.
 */
namespace C1.UWP.Chart
{
    public enum Palette
    {
        Standard,
        Cocoa,
        Coral,
        Dark,
        Highcontrast,
        Light,
        Material,
        Midnight,
        Minimal,
        Modern,
        Organic,
        Slate,
        Zen,
        Cyborg,
        Superhero,
        Flatly,
        Darkly,
        Cerulean,
        Custom
    }
}
