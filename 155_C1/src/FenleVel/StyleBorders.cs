// A style's borders and grid lines (015's Style.BordersTemp and GridLinesTemp, made partial): whether each value
// is set in this style (not inherited from a parent), and its reset (the style's value deleted, so the inherited
// one shows again), as IBorders and IGridLines declare them (019's Borders and GridLines values give them too).
namespace C1.FenleVel
{
    public partial class Style
    {
        private partial class BordersTemp
        {
            private bool Has(int key) { return m_Style.GetPropIndex(key) != -1; }

            public bool HasLeft { get { return Has(_left); } }
            public bool HasTop { get { return Has(_top); } }
            public bool HasRight { get { return Has(_right); } }
            public bool HasBottom { get { return Has(_bottom); } }
            public bool HasRadiusX { get { return Has(_radiusX); } }
            public bool HasRadiusY { get { return Has(_radiusY); } }

            public void ResetLeft() { m_Style.DeletePropValue(_left); }
            public void ResetTop() { m_Style.DeletePropValue(_top); }
            public void ResetRight() { m_Style.DeletePropValue(_right); }
            public void ResetBottom() { m_Style.DeletePropValue(_bottom); }
            public void ResetRadiusX() { m_Style.DeletePropValue(_radiusX); }
            public void ResetRadiusY() { m_Style.DeletePropValue(_radiusY); }

            public void ResetAll()
            {
                ResetLeft();
                ResetTop();
                ResetRight();
                ResetBottom();
                ResetRadiusX();
                ResetRadiusY();
            }
        }

        private partial class GridLinesTemp
        {
            private bool Has(int key) { return m_Style.GetPropIndex(key) != -1; }

            public bool HasLeft { get { return Has(_left); } }
            public bool HasTop { get { return Has(_top); } }
            public bool HasRight { get { return Has(_right); } }
            public bool HasBottom { get { return Has(_bottom); } }
            public bool HasVert { get { return Has(_vert); } }
            public bool HasHorz { get { return Has(_horz); } }

            public void ResetLeft() { m_Style.DeletePropValue(_left); }
            public void ResetTop() { m_Style.DeletePropValue(_top); }
            public void ResetRight() { m_Style.DeletePropValue(_right); }
            public void ResetBottom() { m_Style.DeletePropValue(_bottom); }
            public void ResetVert() { m_Style.DeletePropValue(_vert); }
            public void ResetHorz() { m_Style.DeletePropValue(_horz); }

            public void ResetAll()
            {
                ResetLeft();
                ResetTop();
                ResetRight();
                ResetBottom();
                ResetVert();
                ResetHorz();
            }
        }
    }
}
