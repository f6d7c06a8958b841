using System.ComponentModel;
using C1.Win.Interop;

#if OFFICIAL
using C1.Win.BeldaTor.Util;
#else
using C1.Util.Win;
using C1.Win.BeldaTor.Serialization;
using C1.Win.BeldaTor.Util;
#endif

namespace C1.Win.BeldaTor
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct DrawAttrs
    {
        System.Drawing.Color m_fillColor;

        public System.Drawing.Color FillColor
        {
            get { return m_fillColor; }
            set { m_fillColor = value; }
        }

        public static readonly DrawAttrs Default = new DrawAttrs { FillColor = C1Colors.Transparent };
        public static readonly DrawAttrs Whiten = new DrawAttrs { FillColor = C1Colors.White };
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1Page : IPageObject, ICloneableObject, IC1KeyedItem<int>
    {
        #region object model

        public C1Page(BeldaTor document)
        {
            m_document = document;
        }

        private void HitTestMargins(HitTestInfo ht, Point point)
        {
            Rect marginArea = new Rect(0, 0, Margins.Left, Margins.Top);
            if (marginArea.Contains(point))
            {
                ht.PageArea = PageArea.MarginLeftTop;
                return;
            }

            marginArea.X = Margins.Left;
            marginArea.Width = FullWidth - Margins.Left - Margins.Right;
            if (marginArea.Contains(point))
            {
                ht.PageArea = PageArea.MarginTop;
                return;
            }

            marginArea.X = FullWidth - Margins.Right;
            marginArea.Width = Margins.Right;
            if (marginArea.Contains(point))
            {
                ht.PageArea = PageArea.MarginRightTop;
                return;
            }

            marginArea.Y = Margins.Top;
            marginArea.Height = FullHeight - Margins.Top - Margins.Bottom;
            if (marginArea.Contains(point))
            {
                ht.PageArea = PageArea.MarginRight;
                return;
            }

            marginArea.Y = FullHeight - Margins.Bottom;
            marginArea.Height = Margins.Bottom;
            if (marginArea.Contains(point))
            {
                ht.PageArea = PageArea.MarginRightBottom;
                return;
            }

            marginArea.X = Margins.Left;
            marginArea.Width = FullWidth - Margins.Left - Margins.Right;
            if (marginArea.Contains(point))
            {
                ht.PageArea = PageArea.MarginBottom;
                return;
            }

            marginArea.X = 0;
            marginArea.Width = Margins.Left;
            if (marginArea.Contains(point))
            {
                ht.PageArea = PageArea.MarginLeftBottom;
                return;
            }

            marginArea.Y = Margins.Top;
            marginArea.Height = FullHeight - Margins.Top - Margins.Bottom;
            if (marginArea.Contains(point))
            {
                ht.PageArea = PageArea.MarginLeft;
                return;
            }

            if (point.X >= 0.0 && point.X <= FullWidth &&
                point.Y >= 0.0 && point.Y <= FullHeight)
            {
                ht.PageArea = PageArea.PageBody;
            }
            else
            {
                ht.PageArea = PageArea.None;
            }
        }

        private static double CalcCharDist(double val, double minval, double maxval)
        {
            if (FC.L(val, minval))
            {
                return minval - val;
            }
            else if (FC.G(val, maxval))
            {
                return val - maxval;
            }
            return 0.0;
        }

        private bool HitTestProc(IC1TextMeasurementContext tmc, Point contentPoint, RenderTextLine txtLine, double offsX, double offsY, HitTestData data)
        {
            if (!txtLine.HasText(tmc))
            {
                return true;
            }

            Rect lineBounds = txtLine.Extractor.Bounds;
            lineBounds.X += offsX;
            lineBounds.Y += offsY;
            if (FC.LEQ(lineBounds.Top, contentPoint.Y) && FC.GEQ(lineBounds.Bottom, contentPoint.Y))
            {
                double curDist = CalcCharDist(contentPoint.X, lineBounds.Left, lineBounds.Right);
                if ((data.TextHit.Line == null) || FC.G(data.CharDist, curDist))
                {
                    data.TextHit.Line = txtLine;
                    data.TextHit.LineOffsetX = offsX;
                    data.TextHit.LineOffsetY = offsY;
                    data.CharDist = curDist;
                }
            }
            else if (FC.L(lineBounds.Bottom, contentPoint.Y))
            {
                double curHeightDist = contentPoint.Y - lineBounds.Bottom;
                double curDist = CalcCharDist(contentPoint.X, lineBounds.Left, lineBounds.Right);
                if ((data.BeforeTextHit.Line == null) ||
                    FC.G(data.HeightDistBeforeText, curHeightDist) ||
                    (FC.EQ(data.HeightDistBeforeText, curHeightDist) && FC.G(data.CharDistBeforeText, curDist)))
                {
                    data.BeforeTextHit.Line = txtLine;
                    data.BeforeTextHit.LineOffsetX = offsX;
                    data.BeforeTextHit.LineOffsetY = offsY;
                    data.HeightDistBeforeText = curHeightDist;
                    data.CharDistBeforeText = curDist;
                }
            }
            else
            {
                double curHeightDist = lineBounds.Top - contentPoint.Y;
                double curDist = CalcCharDist(contentPoint.X, lineBounds.Left, lineBounds.Right);
                if ((data.AfterTextHit.Line == null) ||
                    FC.G(data.HeightDistAfterText, curHeightDist) ||
                    (FC.EQ(data.HeightDistAfterText, curHeightDist) && FC.G(data.CharDistAfterText, curDist)))
                {
                    data.AfterTextHit.Line = txtLine;
                    data.AfterTextHit.LineOffsetX = offsX;
                    data.AfterTextHit.LineOffsetY = offsY;
                    data.HeightDistAfterText = curHeightDist;
                    data.CharDistAfterText = curDist;
                }
            }

            return true;
        }

        private bool WalkFragments<TFragment>(RenderFragmentCollection fragments, double offsX, double offsY, WalkFragmentProc<TFragment> walkProc)
            where TFragment : class
        {
            foreach (RenderFragment frag in fragments)
            {
                TFragment castFrag = frag as TFragment;
                if (castFrag != null && !walkProc(castFrag, offsX, offsY))
                {
                    return false;
                }
                if (frag.HasChildFragments)
                {
                    Point childOffs = frag.GetTopLeftChildrenOffset();
                    var innerOffsX = offsX + frag.Bounds.X + childOffs.X;
                    var innerOffsY = offsY + frag.Bounds.Y + childOffs.Y;
                    if (!WalkFragments(frag.ChildFragments, innerOffsX, innerOffsY, walkProc))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private bool WalkFragments<TFragment>(RenderFragmentCollection fragments, Rect walkingArea, double offsX, double offsY, WalkFragmentProc<TFragment> walkProc)
            where TFragment : class
        {
            Rect newArea = walkingArea;
            foreach (RenderFragment frag in fragments)
            {
                if (!FC.AreIntersecting(walkingArea, frag.Bounds))
                {
                    continue;
                }
                TFragment castFrag = frag as TFragment;
                if (castFrag != null && !walkProc(castFrag, offsX, offsY))
                {
                    return false;
                }

                if (frag.HasChildFragments )
                {
                    Point childOffs = frag.GetTopLeftChildrenOffset();
                    var innerOffsX = offsX + frag.Bounds.X + childOffs.X;
                    var innerOffsY = offsY + frag.Bounds.Y + childOffs.Y;

                    newArea.X = walkingArea.X - (frag.Bounds.X + childOffs.X);
                    newArea.Y = walkingArea.Y - (frag.Bounds.Y + childOffs.Y);

                    if (!WalkFragments(frag.ChildFragments, newArea, innerOffsX, innerOffsY, walkProc))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Iterates fragments calling user provided callback.
        /// </summary>
        internal void WalkFragmentsForEach<T>(WalkFragmentProc<T> walkProc) where T : class
        {
            if (HasFragments)
            {
                WalkFragments(Fragments, 0.0, 0.0, walkProc);
            }
        }

        internal void WalkFragmentsForEach<T>(Rect visibilityRect, WalkFragmentProc<T> walkProc) where T : class
        {
            if (HasFragments)
            {
                WalkFragments(Fragments, visibilityRect, 0.0, 0.0, walkProc);
            }
        }
        #endregion

        #region IPageObject methods

        public virtual void Draw(C1Graphics graphics, Point pointPx, Rect? visibilityRectPx, IC1HighlightingManager highlightingManager, DrawAttrs drawAttrs)
        {
            Rect drawAreaPx = new Rect(pointPx.X, pointPx.Y, 
                graphics.ToPixelsX(FullWidth, m_document.MeasurementUnits), 
                graphics.ToPixelsY(FullHeight, m_document.MeasurementUnits));

            if (visibilityRectPx != null && !visibilityRectPx.Value.IntersectsWith(drawAreaPx))
            {
                return;
            }

            if (!C1Colors.IsTransparent(drawAttrs.FillColor))
            {
                graphics.FillRectangle(drawAttrs.FillColor, drawAreaPx);
            }

            if (!HasFragments) return;

            foreach (RenderFragment frag in Fragments)
            {
                Rect fragArea = graphics.ToPixels(frag.Bounds, m_document.MeasurementUnits);
                fragArea.X += pointPx.X;
                fragArea.Y += pointPx.Y;

                frag.Draw(graphics, fragArea, visibilityRectPx, highlightingManager);
            }
        }

        public HitTestInfo HitTest(IC1TextMeasurementContext tmc, Point point)
        {
            HitTestInfo resultValue = new HitTestInfo();

            this.HitTestMargins(resultValue, point);

            if (HasFragments)
            {
                Rect bounds = Bounds;
                for (int i = Fragments.Count - 1; i >= 0; i--)
                {
                    RenderFragment frag = Fragments[i];
                    if (frag.Bounds.Contains(point))
                    {
                        frag.CalcHitTest(tmc, resultValue, point, bounds, 0.0, 0.0);
                        break;
                    }
                }

                if (resultValue.TextPosition == null)
                {
                    HitTestData data = new HitTestData();
                    WalkFragmentsForEach<RenderTextLine>(
                        bounds,
                        (txtLine, offsX, offsY) => HitTestProc(tmc, point, txtLine, offsX, offsY, data));

                    HitTestData.HitTestTuple tuple = data.TextHit;
                    if (tuple.Line == null)
                    {
                        tuple = data.AfterTextHit;
                    }
                    if (tuple.Line == null)
                    {
                        tuple = data.BeforeTextHit;
                    }

                    if (tuple.Line != null)
                    {
                        resultValue.TextPosition = tuple.Line.GetNearestTextPosition(tmc, point, tuple.LineOffsetX, tuple.LineOffsetY);
                        resultValue.IsInsideText = false;
                    }
                }
            }
            return resultValue;
        }
        #endregion

        #region object model
        public BeldaTor Document
        {
            get { return m_document; }
        }

        public IC1PageOwner Owner
        {
            get { return m_owner; }
            [EditorBrowsable(EditorBrowsableState.Never)]
            set { m_owner = value; }
        }

        public int PageIndex
        {
            get { return m_indexPage; }
            [EditorBrowsable(EditorBrowsableState.Never)]
            set { m_indexPage = value; }
        }

        public double FullWidth
        {
            get { return m_fullWidth; }
            set { m_fullWidth = value; }
        }

        public double FullHeight
        {
            get { return m_fullHeight; }
            set { m_fullHeight = value; }
        }

        public Thickness Margins
        {
            get { return m_margins; }
            set { m_margins = value; }
        }


        public bool HasFragments
        {
            get { return m_pageFragments != null && m_pageFragments.Count > 0; }
        }

        public RenderFragmentCollection Fragments
        {
            get
            {
                if (m_pageFragments == null)
                {
                    m_pageFragments = new RenderFragmentCollection { Owner = this };
                }
                return m_pageFragments;
            }
        }

        public Rect Bounds
        {
            get
            {
                return new Rect(0.0, 0.0, FullWidth, FullHeight);
            }
        }

        #endregion

        class HitTestData
        {
            #region ** fields
            public HitTestTuple TextHit;
            public double CharDist;

            public HitTestTuple BeforeTextHit;
            public double HeightDistBeforeText;
            public double CharDistBeforeText;

            public HitTestTuple AfterTextHit;
            public double HeightDistAfterText;
            public double CharDistAfterText;
            #endregion //** fields
            #region ** nested structures
            public struct HitTestTuple
            {
                public RenderTextLine Line;
                public double LineOffsetX;
                public double LineOffsetY;
            }
            #endregion //** nested structures
        }

        #region ** fields

        private IC1PageOwner m_owner;
        private BeldaTor m_document;
        private int m_indexPage;
        private int m_pageNo;
        private int m_pageCount;
        private int m_pageX;
        private int m_pageY;
        private double m_fullWidth;
        private double m_fullHeight;

        private Thickness m_margins;
        private RenderFragmentCollection m_pageFragments;

        #endregion //** fields

        #region IObjectPosition implementation

        public int X
        {
            get { return m_pageX; }
            set { m_pageX = value; }
        }

        public int Y
        {
            get { return m_pageY; }
            set { m_pageY = value; }
        }

        #endregion

        #region IPageObject implementation

        public int PageNo
        {
            get { return m_pageNo; }
            set { m_pageNo = value; }
        }

        public int PageCount
        {
            get { return m_pageCount; }
            set { m_pageCount = value; }
        }

        IPageObject IPageObject.Parent
        {
            get { return null; }
        }

        #endregion

        #region ICloneableObject

        object ICloneableObject.CreateSame()
        {
            return new C1Page(m_document);
        }

        void ICloneableObject.AssignFrom(object src)
        {
            C1Page sp = (C1Page)src;
            this.m_document = sp.m_document;
            this.m_pageNo = sp.m_pageNo;
            this.m_pageCount = sp.m_pageCount;
            this.m_pageX = sp.m_pageX;
            this.m_pageY = sp.m_pageY;
            this.m_fullWidth = sp.m_fullWidth;
            this.m_fullHeight = sp.m_fullHeight;

            this.m_margins = sp.m_margins;

            RenderFragmentCollection.AssignProcessor(this, sp.m_pageFragments, ref this.m_pageFragments);
        }
        #endregion

        #region IC1KeyedItem<int> Members

        int IC1KeyedItem<int>.GetKey()
        {
            return m_indexPage;
        }
        #endregion
    }
}
