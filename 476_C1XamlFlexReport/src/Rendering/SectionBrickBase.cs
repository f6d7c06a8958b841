#if WINFORMS
namespace C1.Win.FlexReport.Rendering
#else
namespace C1.Xaml.FlexReport.Rendering
#endif
{
    internal abstract class SectionBrickBase : BrickBase
    {
        public SplitBehavior SplitBehavior;

        /// <summary>
        /// Bit value 4 in the brick flags; c_flgMax is the next value, 8.
        /// </summary>
        private const int c_flgPrintAtPageBottom = 4;
        internal const int c_flgMax = 8;
        public bool PrintAtPageBottom { get { return GetFlag(c_flgPrintAtPageBottom); } set { SetFlag(c_flgPrintAtPageBottom, value); } }
    }
}
