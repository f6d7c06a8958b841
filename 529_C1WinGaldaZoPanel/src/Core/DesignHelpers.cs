namespace C1.Win.GaldaZoPanel.Design
{
    /// <summary>Which resizing handle of a selected item the mouse is over (ServiceHolder.HotSpotType).</summary>
    internal static class HotSpotType
    {
        internal const int None = 0;
        internal const int RightSizing = 1;
        internal const int BottomSizing = 2;
        internal const int CornerSizing = 3;
    }
}

// The namespaces the panel's files import for types that stand elsewhere in this assembly.
namespace C1.Win.GaldaZoPanel.Events { }
namespace C1.Win.GaldaZoPanel.Util { }
namespace C1.Win.GaldaZoPanel.Design.Adorners { }
