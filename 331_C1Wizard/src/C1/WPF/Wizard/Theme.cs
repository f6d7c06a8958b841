/*
 * Describes one selectable theme. ClassName, RibbonClassName and UsingName are worked out from
 * Name, HasRibbon and ReferenceName on every read; for example, Name "Cosmopolitan" with HasRibbon
 * gives "C1ThemeCosmopolitan" and "C1ThemeRibbonCosmopolitan".
 */
namespace C1.WPF.Wizard
{
    internal class Theme
    {
        public bool HasSeries { get; set; }
        public bool HasRibbon { get; set; }
        public string Name { get; set; }
        public string ReferenceName { get; set; }
        public string UsingName { get {
                if (Name.Equals("Office2016Black"))
                {
                    return "Office2016";
                }
                return ReferenceName;
            }
        }
        public string[] SeriesReferences { get; set; }
        public string ClassName { get { return Name == null? string.Empty : "C1Theme"+ Name; } }
        public string RibbonClassName { get { return !HasRibbon? string.Empty : "C1ThemeRibbon" + Name; } }
    }
}
