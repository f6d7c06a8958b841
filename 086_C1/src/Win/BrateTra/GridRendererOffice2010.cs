// Written from its caller (BrateTraBase.ApplyRenderer, which makes one for each Office 2010 visual style): the
// Office 2010 looks of the grid, painted by the Office 2007 renderer with the Office 2010 colours.
using System.Drawing;

namespace C1.Win.BrateTra
{
    /// <summary>Grid renderer that paints grid cells using an "Office 2010 Blue" look.</summary>
    public class GridRendererOffice2010Blue : GridRendererOffice2007
    {
        public GridRendererOffice2010Blue()
            : base(Color.FromArgb(213, 229, 248), Color.FromArgb(171, 186, 208), Color.FromArgb(228, 236, 247),
                Color.FromArgb(250, 252, 254), Color.FromArgb(203, 217, 235), Color.FromArgb(246, 249, 253), Color.FromArgb(221, 232, 245),
                Color.FromArgb(171, 186, 208), Color.FromArgb(255, 231, 162), Color.FromArgb(255, 216, 107), Color.FromArgb(194, 155, 41),
                Color.FromArgb(232, 240, 250), Color.FromArgb(206, 221, 240), Color.FromArgb(147, 171, 205), Color.FromArgb(255, 220, 135),
                Color.FromArgb(255, 199, 60), Color.FromArgb(194, 155, 41), Color.FromArgb(228, 236, 247), Color.FromArgb(171, 186, 208),
                Color.FromArgb(255, 216, 107), Color.FromArgb(194, 155, 41), Color.FromArgb(206, 221, 240), Color.FromArgb(147, 171, 205),
                Color.FromArgb(255, 199, 60), Color.FromArgb(194, 155, 41))
        {
        }
    }

    /// <summary>Grid renderer that paints grid cells using an "Office 2010 Silver" look.</summary>
    public class GridRendererOffice2010Silver : GridRendererOffice2007
    {
        public GridRendererOffice2010Silver()
            : base(Color.FromArgb(232, 234, 237), Color.FromArgb(188, 193, 200), Color.FromArgb(233, 236, 240),
                Color.FromArgb(252, 252, 253), Color.FromArgb(219, 223, 228), Color.FromArgb(250, 250, 251), Color.FromArgb(233, 235, 238),
                Color.FromArgb(188, 193, 200), Color.FromArgb(255, 231, 162), Color.FromArgb(255, 216, 107), Color.FromArgb(194, 155, 41),
                Color.FromArgb(240, 241, 243), Color.FromArgb(223, 226, 230), Color.FromArgb(165, 172, 181), Color.FromArgb(255, 220, 135),
                Color.FromArgb(255, 199, 60), Color.FromArgb(194, 155, 41), Color.FromArgb(233, 236, 240), Color.FromArgb(188, 193, 200),
                Color.FromArgb(255, 216, 107), Color.FromArgb(194, 155, 41), Color.FromArgb(223, 226, 230), Color.FromArgb(165, 172, 181),
                Color.FromArgb(255, 199, 60), Color.FromArgb(194, 155, 41))
        {
        }
    }

    /// <summary>Grid renderer that paints grid cells using an "Office 2010 Black" look.</summary>
    public class GridRendererOffice2010Black : GridRendererOffice2007
    {
        public GridRendererOffice2010Black()
            : base(Color.FromArgb(220, 220, 220), Color.FromArgb(96, 96, 96), Color.FromArgb(190, 190, 190),
                Color.FromArgb(240, 240, 240), Color.FromArgb(170, 170, 170), Color.FromArgb(225, 225, 225), Color.FromArgb(190, 190, 190),
                Color.FromArgb(96, 96, 96), Color.FromArgb(255, 231, 162), Color.FromArgb(255, 216, 107), Color.FromArgb(194, 155, 41),
                Color.FromArgb(205, 205, 205), Color.FromArgb(175, 175, 175), Color.FromArgb(80, 80, 80), Color.FromArgb(255, 220, 135),
                Color.FromArgb(255, 199, 60), Color.FromArgb(194, 155, 41), Color.FromArgb(210, 210, 210), Color.FromArgb(96, 96, 96),
                Color.FromArgb(255, 216, 107), Color.FromArgb(194, 155, 41), Color.FromArgb(180, 180, 180), Color.FromArgb(80, 80, 80),
                Color.FromArgb(255, 199, 60), Color.FromArgb(194, 155, 41))
        {
        }
    }
}
