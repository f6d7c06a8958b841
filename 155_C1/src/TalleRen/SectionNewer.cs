// In no part: the newer report Section's members that 017's older one lacks, written from their callers (155's
// report Layout: BreakFlags in NewPage, PrintAtPageBottom in GetSectionPrintAtPageBottom; 018's TalleRen: Cleanup
// after a run; 018's xszSectionProps persists PrintAtPageBottom).
using System;
using System.ComponentModel;

namespace C1.TalleRen
{
    public partial class Section
    {
        /// <summary>The flags a section's page break hands the layout's NewPage: the ForcePageBreakEnum bits
        /// (Before, After; PageBefore/PageAfter add Always), and IgnoreOnPageFooter (017's DependingOnSectionLayout:
        /// the break is held until the next real break and dropped inside a page footer).</summary>
        [Flags]
        internal enum BreakFlags
        {
            None = 0,
            Before = (int)ForcePageBreakEnum.Before,
            After = (int)ForcePageBreakEnum.After,
            Always = 0x0100,
            IgnoreOnPageFooter = DependingOnSectionLayout,
        }

        private bool _printAtPageBottom;

        /// <summary>Gets or sets whether the section is printed at the bottom of the page (paged output only),
        /// rather than right below the section before it.</summary>
        [DefaultValue(false)]
        public bool PrintAtPageBottom
        {
            get { return _printAtPageBottom; }
            set { _printAtPageBottom = value; }
        }

        /// <summary>Drops what the last run calculated for the section (its grown height, the part of it left
        /// for the next page).</summary>
        internal void Cleanup()
        {
            _heightCG = 0;
            _remainder = 0;
        }
    }
}
