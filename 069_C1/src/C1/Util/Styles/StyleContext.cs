/*
 * Keeps a set of named styles that inherit from one another and from a root base style, and uses a
 * style's attributes to measure and paint a cell holding text, an image or both. Render paints
 * outside-in: the background covers the whole rectangle, then margins, the border, the border's
 * width and the padding shrink it, and RenderContent draws the image and then the text inside what
 * remains. GetContentSize, GetWidth, GetHeight and GetSize add the same layers back around the
 * measured text and image. All text layout goes through one static StringFormat, which
 * UpdateStringFormat rewrites from the style before every MeasureString or DrawString call, so
 * that call must come first. Removing or clearing styles raises StyleChanged.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Collections;

using C1.Util.Styles.Borders;

namespace C1.Util.Styles
{
    public class StyleContext
    {
        /// <summary>
        /// Shared by every StyleContext instance; its trimming, wrap flag, alignment and tab stops
        /// hold whatever the last UpdateStringFormat call set, so each measure or draw sets it
        /// again right before using it.
        /// </summary>
        static protected internal StringFormat m_Format = new StringFormat();

        /// <summary>
        /// Root of inheritance, created by the constructor with no parent and kept outside
        /// m_Styles, so Count, Clear and GetStyles do not include it.
        /// </summary>
        protected internal Style m_BaseStyle;

        /// <summary>
        /// Named styles keyed by their name string; AddStyle inserts entries, and RemoveStyle and
        /// Clear take them out.
        /// </summary>
        protected internal Hashtable m_Styles;

        /// <summary>
        /// Replacement bounds for GetContentSize: a requested width or height that is negative or
        /// 10000 or more is swapped for the matching component here, so GetContentWidth and
        /// GetContentHeight, which pass -1, measure against these limits.
        /// </summary>
        protected internal SizeF m_limits;


        public StyleContext()
        {
            // The table is created before the base style because the Style constructor receives
            // this context.
            m_Styles = new Hashtable();
            m_BaseStyle = new Style(this, "Base", null);
            // Because this is virtual, a derived override runs here, before the derived class's
            // own constructor body, so it can rely only on what is already set at that point.
            SetBaseAttributes();
        }

        // set the default attributes of the base style
        public virtual void SetBaseAttributes()
        {
            // Attribute keys are the enum member names as strings. The values stored here fix the
            // types the rest of this class casts to: BackColor and ForeColor are brushes, and the
            // gradient and hatch code further casts BackColor to SolidBrush. Margins and Padding
            // are Margins, Border is a Border, and Spacing is an int of pixels between image and
            // text. BackColor2 starts empty, so no gradient or hatch brush is made until it is
            // given a color.
            m_BaseStyle.Attributes.Add(StyleAttributesEnum.BackColor.ToString(), (Brush)SystemBrushes.Window);
            m_BaseStyle.Attributes.Add(StyleAttributesEnum.ForeColor.ToString(), (Brush)SystemBrushes.WindowText);
            m_BaseStyle.Attributes.Add(StyleAttributesEnum.Opaque.ToString(), true);
            m_BaseStyle.Attributes.Add(StyleAttributesEnum.Font.ToString(), Control.DefaultFont);
            m_BaseStyle.Attributes.Add(StyleAttributesEnum.Trimming.ToString(), StringTrimming.Character);
            m_BaseStyle.Attributes.Add(StyleAttributesEnum.Wrap.ToString(), true);
            m_BaseStyle.Attributes.Add(StyleAttributesEnum.Margins.ToString(), new Margins(0, 0, 0, 0));
            m_BaseStyle.Attributes.Add(StyleAttributesEnum.Padding.ToString(), new Margins(0, 0, 0, 0));
            m_BaseStyle.Attributes.Add(StyleAttributesEnum.Border.ToString(), new Borders.Border());
            m_BaseStyle.Attributes.Add(StyleAttributesEnum.AlignHorz.ToString(), AlignHorzEnum.General);
            m_BaseStyle.Attributes.Add(StyleAttributesEnum.AlignVert.ToString(), AlignVertEnum.Top);
            m_BaseStyle.Attributes.Add(StyleAttributesEnum.AlignImage.ToString(), AlignImageEnum.Left);
            m_BaseStyle.Attributes.Add(StyleAttributesEnum.Spacing.ToString(), 2);
            m_BaseStyle.Attributes.Add(StyleAttributesEnum.Rotation.ToString(), RotationEnum.Rotate0);
            m_BaseStyle.Attributes.Add(StyleAttributesEnum.BackColor2.ToString(), Color.Empty);
            m_BaseStyle.Attributes.Add(StyleAttributesEnum.GradientStyle.ToString(), GradientStyleEnum.None);
            m_BaseStyle.Attributes.Add(StyleAttributesEnum.HatchStyle.ToString(), HatchStyleEnum.None);
        }

        /// <summary>
        /// Integer division that truncates toward zero, as C# does: Divide(7, 2) is 3 and
        /// Divide(-7, 2) is -3; a zero divisor throws DivideByZeroException.
        /// </summary>
        internal int Divide(int value, int divisor)
        {
            return value / divisor;
        }

        /// <summary>
        /// Used by GetImageRectangle to split leftover space: 15 spare pixels give an offset of 7,
        /// which leaves the odd pixel on the right or bottom side.
        /// </summary>
        internal int DivideByTwo(int value)
        {
            return Divide(value, 2);
        }

        /// <summary>
        /// The cast drops the fraction toward zero: 2.9f becomes 2 and -2.9f becomes -2.
        /// </summary>
        internal int ToInt(float value)
        {
            return (int)value;
        }

        /// <summary>
        /// Same truncation for doubles: 3.99 becomes 3.
        /// </summary>
        internal int ToInt(double value)
        {
            return (int)value;
        }

        // add a new base attribute
        // assumes that attribute value is an object
        protected virtual void AddBaseAttribute(string attname, object attval)
        {
            // Makes the key available on the base style next to those set by SetBaseAttributes;
            // the value is stored as the plain object given, so readers must cast it back to its
            // real type.
            m_BaseStyle.Attributes.Add(attname, attval);
        }


        // event handling functions
        public event StyleEventHandler StyleChanged;

        public virtual void OnStyleChanged(StyleEventArgs e)
        {
            // Handlers are invoked only when at least one is attached; an override that does not
            // call this base version keeps the event from being raised.
            if (StyleChanged != null)
                StyleChanged(this, e);
        }

        public virtual void NotifyChange(string message)
        {
            // Called by RemoveStyle and Clear; the message is free text such as "removed Style3".
            StyleEventArgs e = new StyleEventArgs(message);
            OnStyleChanged(e);
        }


        // add a new style with the given name
        public Style AddStyle(string name, Style parent)
        {
            // A null name gets the first free "StyleN" from CreateUniqueName, and a name already
            // present makes Hashtable.Add throw ArgumentException, which keeps names unique. The
            // parent may be null.
            if (name == null)
                name = CreateUniqueName();

            Style s = new Style(this, name, parent);
            m_Styles.Add(name, s);
            return s;
        }

        // add a new style with the given name and parent
        public Style AddStyle(string name, string parent)
        {
            // The parent is looked up by name first, so an undefined parent name throws from
            // GetStyle before any style is created.
            return AddStyle(name, GetStyle(parent));
        }

        // add a new style with the given name
        public Style AddStyle(string name)
        {
            // The cast selects the overload taking a parent object; a bare null literal would be
            // ambiguous between the Style and string parent overloads.
            return AddStyle(name, (Style)null);
        }

        // add a new style with a default name
        public Style AddStyle()
        {
            // Both name and parent are null, so the style gets a generated name and no parent.
            return AddStyle(null, (Style)null);
        }

        // remove a style
        public void RemoveStyle(string name)
        {
            // An undefined name throws ArgumentException through GetStyle.
            RemoveStyle(GetStyle(name));
        }

        // remove a style
        public void RemoveStyle(Style s)
        {
            // Every style whose parent is s is moved up to s's own parent, so a chain A-B-C with B
            // removed becomes A-C and C keeps inheriting from A. If s had no parent, its children
            // end up with none.
            Style p = s.GetParent();

            // add this style's children to this style's parent
            foreach (Style style in GetStyles())
            {
                if (ReferenceEquals(style.GetParent(), s))
                    style.SetParent(p);
            }

            // remove the style and fire the event
            string name = s.GetName();
            // Removal uses the name the style reports, then StyleChanged fires with "removed "
            // followed by that name.
            m_Styles.Remove(name);
            NotifyChange("removed " + name);
        }

        // clear all the styles
        public void Clear()
        {
            // Only the named styles go; the base style and its attributes stay, and a single
            // StyleChanged is raised rather than one per style.
            m_Styles.Clear();
            NotifyChange("clear all styles");
        }

        // return the total number of styles
        public int Count()
        {
            // Counts only named styles; the base style is never in the table.
            return m_Styles.Count;
        }


        // return the base style
        public Style GetBaseStyle()
        {
            return m_BaseStyle;
        }

        // return a style from the given name
        public Style GetStyle(string name)
        {
            // A missing name raises ArgumentException with a localized message built from the
            // "Style" and "not defined" strings around the requested name.
            Style s = (Style)m_Styles[name];
            if(s == null)
                throw new ArgumentException(LocalizationManager.GetString("Style") + " '" + name + "' " + LocalizationManager.GetString("not defined"));
            return (Style)m_Styles[name];
        }

        // see if a particular style exists
        public bool HasStyle(string name)
        {
            return m_Styles.Contains(name);
        }

        // return the entire list of styles
        public ICollection GetStyles()
        {
            // RemoveStyle and Dump enumerate this collection of style objects.
            return m_Styles.Values;
        }

        // return the innermost rectangle after taking into account
        // the style's margins, border, and padding
        // useful for determining pin-down area, etc
        public virtual Rectangle GetInnermostRect(Style s, Rectangle r)
        {
            // Applies the same three insets, in the same order, that Render and RenderNoBorder
            // apply before drawing content, so the result is the rectangle RenderContent receives.
            // Example: (0,0,100,50) with margins of 2 on each side, border style None and padding
            // of 3 gives (5,5,90,40).
            Margins m;

            // first the margin
            m = (Margins)s.GetAttribute(StyleAttributesEnum.Margins);
            r = InnerRect(r, m);

            // then the border             
            Border b = (Border)s.GetAttribute(StyleAttributesEnum.Border);
            // A border whose style is None takes no room, so its InnerRect is skipped.
            if (b.BorderStyle != BorderStyleEnum.None)
                r = b.InnerRect(r);

            // and finally the padding
            m = (Margins)s.GetAttribute(StyleAttributesEnum.Padding);
            r = InnerRect(r, m);

            return r;
        }

        private Brush CreateBackgroundGradient(Style s, Rectangle r, GradientStyleEnum gradtype)
        {
            // BackColor must hold a SolidBrush here, as SetBaseAttributes sets it; any other brush
            // type makes this cast throw InvalidCastException.
            Color color1 = ((SolidBrush)s.GetAttribute(StyleAttributesEnum.BackColor)).Color;
            Color color2 = (Color)s.GetAttribute(StyleAttributesEnum.BackColor2);

            // Offset then Inflate moves the left and top edges two pixels outward while the right
            // and bottom edges stay put: (10,10,20,20) becomes (9,9,20,20) and then (8,8,22,22),
            // whose right edge is still 30. The gradient geometry is built from this enlarged
            // rectangle.
            r.Offset(-1, -1);
            r.Inflate(1, 1);

            return CreateGradientBrush(color1, color2, r, gradtype);
        }

        private Brush CreateHatchBrush(Style s, HatchStyleEnum hatchstyle)
        {
            // The hatch lines use BackColor2 and the gaps use BackColor, because HatchBrush takes
            // the foreground color first.
            Color color1 = ((SolidBrush)s.GetAttribute(StyleAttributesEnum.BackColor)).Color;
            Color color2 = (Color)s.GetAttribute(StyleAttributesEnum.BackColor2);

            // A null result makes the render methods fall back to a plain BackColor fill.
            if (hatchstyle == HatchStyleEnum.None || color2.IsEmpty)
                return null;

            // The cast relies on HatchStyleEnum values matching
            // System.Drawing.Drawing2D.HatchStyle numerically; it is reached only after None has
            // been ruled out.
            return new System.Drawing.Drawing2D.HatchBrush((System.Drawing.Drawing2D.HatchStyle)hatchstyle, color2, color1);
        }

        /// <summary>
        /// Returns null when either color is empty, when the rectangle is 1 pixel or less in either
        /// direction, or for a gradient style without a case below; callers then paint a solid
        /// BackColor. color1 sits at the start point or the centre and color2 at the end point or
        /// the outer edge, except where the band cases also give edge points color1.
        /// </summary>
        public static Brush CreateGradientBrush
            (Color color1, Color color2, Rectangle r, GradientStyleEnum gradtype)
        {
            // sanity check
            if (color1.IsEmpty || color2.IsEmpty || r.Width <= 1 || r.Height <= 1)
                return null;

            // initialize the gradient brush depending on the style
            switch (gradtype)
            {
                // Both points lie on the top edge, so the color changes only from left to right
                // and each column is one color.
                case GradientStyleEnum.Horizontal:
                    {
                        Point start = new Point();
                        Point end = new Point();
                        start.X = r.Left; start.Y = r.Top;
                        end.X = r.Right; end.Y = r.Top;
                        return new System.Drawing.Drawing2D.LinearGradientBrush
                            (start, end, color1, color2);
                    }

                // Both points lie on the left edge from top to bottom, so each row is one color.
                case GradientStyleEnum.Vertical:
                    {
                        Point start = new Point();
                        Point end = new Point();
                        start.X = r.Left; start.Y = r.Top;
                        end.X = r.Left; end.Y = r.Bottom;
                        return new System.Drawing.Drawing2D.LinearGradientBrush
                            (start, end, color1, color2);
                    }

                // Runs from bottom-left to top-right; DiagonalBack below runs from top-left to
                // bottom-right.
                case GradientStyleEnum.Diagonal:
                    {
                        Point start = new Point();
                        Point end = new Point();
                        start.X = r.Left; start.Y = r.Bottom;
                        end.X = r.Right; end.Y = r.Top;
                        return new System.Drawing.Drawing2D.LinearGradientBrush
                            (start, end, color1, color2);
                    }

                case GradientStyleEnum.DiagonalBack:
                    {
                        Point start = new Point();
                        Point end = new Point();
                        start.X = r.Left; start.Y = r.Top;
                        end.X = r.Right; end.Y = r.Bottom;
                        return new System.Drawing.Drawing2D.LinearGradientBrush
                            (start, end, color1, color2);
                    }

                case GradientStyleEnum.Radial:
                    {
                        // Builds an ellipse with the rectangle's aspect ratio whose outline passes
                        // just outside the corners, so the corners are painted close to color2.
                        // With c the squared aspect ratio, the half-axes work out to about
                        // half-width and half-height times the square root of 2, plus one pixel.
                        // Example: 100x50 gives c = 4, a = 2500, b = 625, wa = floor(sqrt(5000)) +
                        // 1 = 71 and ha = floor(sqrt(1250)) + 1 = 36, an ellipse of 142x72 around
                        // the centre.
                        int x = (r.Left + r.Right) / 2;
                        int y = (r.Top + r.Bottom) / 2;
                        System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                        double c = (double)r.Width / (double)r.Height;
                        c = c * c;
                        double a = r.Width / 2;
                        a *= a;
                        double b = r.Height / 2;
                        b *= b;
                        int wa = (int)Math.Sqrt(a + c * b) + 1;
                        int ha = (int)Math.Sqrt(a / c + b) + 1;
                        path.AddEllipse(x - wa, y - ha,
                            wa * 2, ha * 2);
                        System.Drawing.Drawing2D.PathGradientBrush b1 = new System.Drawing.Drawing2D.PathGradientBrush(path);
                        path.Dispose();
                        b1.CenterPoint = new PointF(x, y);
                        b1.CenterColor = color1;
                        b1.SurroundColors = new Color[] { color2 };
                        // The brush goes to the caller; RenderNoBorder and Render dispose it after
                        // filling.
                        return b1;
                    }

                // Each corner gets color2 and the rectangle's midpoint gets color1, so the color
                // fades outward toward every edge.
                case GradientStyleEnum.FromCenter:
                    {
                        Point[] points = new Point[4];
                        points[0] = new Point(r.Left, r.Top);
                        points[1] = new Point(r.Left, r.Bottom);
                        points[2] = new Point(r.Right, r.Bottom);
                        points[3] = new Point(r.Right, r.Top);
                        System.Drawing.Drawing2D.PathGradientBrush b = new System.Drawing.Drawing2D.PathGradientBrush(points);
                        // Integer division puts the centre on a whole pixel: a left of 0 and a
                        // right of 5 give x = 2.
                        b.CenterPoint = new PointF((r.Left + r.Right) / 2, (r.Top + r.Bottom) / 2);
                        b.CenterColor = color1;
                        Color[] colors = { color2, color2, color2, color2 };
                        b.SurroundColors = colors;
                        return b;
                    }

                // The midpoints of the left and right edges also get color1, so a horizontal band
                // of color1 runs through the vertical middle and fades to color2 at the top and
                // bottom. CenterPoint is not set, so the brush keeps its own default centre.
                case GradientStyleEnum.VerticalCenter:
                    {
                        int vcenter = (r.Top + r.Bottom) / 2;
                        Point[] points = new Point[6];
                        points[0] = new Point(r.Left, r.Top);
                        points[1] = new Point(r.Left, vcenter);
                        points[2] = new Point(r.Left, r.Bottom);
                        points[3] = new Point(r.Right, r.Bottom);
                        points[4] = new Point(r.Right, vcenter);
                        points[5] = new Point(r.Right, r.Top);
                        System.Drawing.Drawing2D.PathGradientBrush b = new System.Drawing.Drawing2D.PathGradientBrush(points);
                        b.CenterColor = color1;
                        Color[] colors = { color2, color1, color2, color2, color1, color2 };
                        b.SurroundColors = colors;
                        return b;
                    }

                // Likewise the midpoints of the top and bottom edges get color1, giving a vertical
                // band through the horizontal middle that fades to color2 at the left and right.
                case GradientStyleEnum.HorizontalCenter:
                    {
                        int hcenter = (r.Left + r.Right) / 2;
                        Point[] points = new Point[6];
                        points[0] = new Point(r.Left, r.Top);
                        points[1] = new Point(r.Left, r.Bottom);
                        points[2] = new Point(hcenter, r.Bottom);
                        points[3] = new Point(r.Right, r.Bottom);
                        points[4] = new Point(r.Right, r.Top);
                        points[5] = new Point(hcenter, r.Top);
                        System.Drawing.Drawing2D.PathGradientBrush b = new System.Drawing.Drawing2D.PathGradientBrush(points);
                        b.CenterColor = color1;
                        Color[] colors = { color2, color2, color1, color2, color2, color1 };
                        b.SurroundColors = colors;
                        return b;
                    }

                // The corners are listed top-left, bottom-left, bottom-right and top-right; color1
                // on the first and third makes a band from top-left to bottom-right, with the
                // other two corners in color2.
                case GradientStyleEnum.DiagonalCenter:
                    {
                        Point[] points = new Point[4];
                        points[0] = new Point(r.Left, r.Top);
                        points[1] = new Point(r.Left, r.Bottom);
                        points[2] = new Point(r.Right, r.Bottom);
                        points[3] = new Point(r.Right, r.Top);
                        System.Drawing.Drawing2D.PathGradientBrush b = new System.Drawing.Drawing2D.PathGradientBrush(points);
                        b.CenterColor = color1;
                        Color[] colors = { color1, color2, color1, color2 };
                        b.SurroundColors = colors;
                        return b;
                    }

                // The opposite pairing puts color1 on bottom-left and top-right, so the band
                // follows the other diagonal.
                case GradientStyleEnum.DiagonalBackCenter:
                    {
                        Point[] points = new Point[4];
                        points[0] = new Point(r.Left, r.Top);
                        points[1] = new Point(r.Left, r.Bottom);
                        points[2] = new Point(r.Right, r.Bottom);
                        points[3] = new Point(r.Right, r.Top);
                        System.Drawing.Drawing2D.PathGradientBrush b = new System.Drawing.Drawing2D.PathGradientBrush(points);
                        b.CenterColor = color1;
                        Color[] colors = { color2, color1, color2, color1 };
                        b.SurroundColors = colors;
                        return b;
                    }
            }

            // Reached for None and for any value without a case above.
            return null;
        }

        private Color GetInheritedColor(Style s, string att)
        {
            // Starts at the given style and climbs through its parents until it reads a color
            // other than Transparent, then returns that color. It returns Transparent when every
            // style in the chain is transparent. It stops early with the last color read when
            // reading or casting the attribute throws, for example when the brush is not a
            // SolidBrush.
            Color c = Color.Transparent;
            do
            {
                try
                {
                    c = ((SolidBrush)s.GetAttribute(att)).Color;
                }
                catch (Exception)
                {
                    break;
                }
                if (!c.Equals(Color.Transparent))
                    break;
                s = s.GetParent();
            }
            while (s != null);
            return c;
        }

        private bool UpdateBorderColor(Style s, Border b)
        {
            // Only a Transparent border color is resolved: solid, double and dashed lines take the
            // inherited ForeColor, and all other border styles take the inherited BackColor. The
            // resolved color is written into b, and true is returned only when it differs from the
            // old one. Callers then put Transparent back, so the Transparent test above matches
            // again on the next call.
            Color backColor = b.Color;
            if (backColor.Equals(Color.Transparent))
            {
                switch (b.BorderStyle)
                {
                    case BorderStyleEnum.Solid:
                    case BorderStyleEnum.Double:
                    case BorderStyleEnum.Dashed:
                        backColor = GetInheritedColor(s, StyleAttributesEnum.ForeColor.ToString());
                        break;

                    default:
                        backColor = GetInheritedColor(s, StyleAttributesEnum.BackColor.ToString());
                        break;
                }
                if (!b.Color.Equals(backColor))
                {
                    b.Color = backColor;
                    return true;
                }
            }
            return false;
        }

        // render the cell
        public virtual void RenderBorder(Style s, Graphics g, Rectangle r)
        {
            // first the margin
            Margins m;
            // Only the margin is removed before the border is drawn along the inset rectangle; no
            // background or content is painted, and the border color is used as stored because
            // UpdateBorderColor is not called here.
            m = (Margins)s.GetAttribute(StyleAttributesEnum.Margins);
            r = InnerRect(r, m);

            // and finally the cell border
            Border b = (Border)s.GetAttribute(StyleAttributesEnum.Border);
            b.Render(g, r);
        }

        // render the non-border, non-margin components with the given style
        public virtual void RenderNoBorder(Style s, Graphics g, Rectangle r, string str, Image img)
        {
            // render the background
            Border b = (Border)s.GetAttribute(StyleAttributesEnum.Border);
            // When Opaque is false the background is skipped entirely, and whatever is already on
            // g shows through.
            bool opaque = (bool)s.GetAttribute(StyleAttributesEnum.Opaque);
            if (opaque)
            {
                Brush brush = null;
                Brush bgbrush = null;

                GradientStyleEnum gradstyle = (GradientStyleEnum)s.GetAttribute(StyleAttributesEnum.GradientStyle);
                HatchStyleEnum hatchstyle = (HatchStyleEnum)s.GetAttribute(StyleAttributesEnum.HatchStyle);
                // A gradient style other than None takes precedence over the hatch style; if it
                // yields no brush, no hatch is tried and the solid BackColor is used.
                if (gradstyle != GradientStyleEnum.None)
                    bgbrush = CreateBackgroundGradient(s, r, gradstyle);
                else
                    bgbrush = CreateHatchBrush(s, hatchstyle);

                // The background covers the whole r, margins included, and is filled through the
                // Border's FillRectangle. Only the brush created here is disposed; the BackColor
                // brush comes from the style's attributes and stays in use.
                if (bgbrush == null)
                {
                    brush = (Brush)s.GetAttribute(StyleAttributesEnum.BackColor);
                    b.FillRectangle(g, brush, r);
                }
                else
                {
                    b.FillRectangle(g, bgbrush, r);
                    bgbrush.Dispose();
                }
            }

            // first the margin
            Margins m;
            m = (Margins)s.GetAttribute(StyleAttributesEnum.Margins);
            r = InnerRect(r, m);

            // take the border out of the rectangle
            // we don't want to draw it
            bool good = UpdateBorderColor(s, b);
            if (b.BorderStyle != BorderStyleEnum.None)
                r = b.InnerRect(r);

            // but set our color to transparent so that DrawString()
            // is always calculated right
            if (good)
                b.Color = Color.Transparent;

            // and finally the padding
            m = (Margins)s.GetAttribute(StyleAttributesEnum.Padding);
            r = InnerRect(r, m);

            // render the content
            RenderContent(s, g, r, str, img);
        }

        // render the cell
        public virtual void Render(Style s, Graphics g, Rectangle r, string str, Image img)
        {
            // render the background
            Border b = (Border)s.GetAttribute(StyleAttributesEnum.Border);
            bool opaque = (bool)s.GetAttribute(StyleAttributesEnum.Opaque);
            if (opaque)
            {
                Brush brush = null;
                Brush bgbrush = null;

                GradientStyleEnum gradstyle = (GradientStyleEnum)s.GetAttribute(StyleAttributesEnum.GradientStyle);
                HatchStyleEnum hatchstyle = (HatchStyleEnum)s.GetAttribute(StyleAttributesEnum.HatchStyle);
                // The background logic matches RenderNoBorder: the gradient first, then the hatch,
                // then the solid BackColor.
                if (gradstyle != GradientStyleEnum.None)
                    bgbrush = CreateBackgroundGradient(s, r, gradstyle);
                else
                    bgbrush = CreateHatchBrush(s, hatchstyle);

                if (bgbrush == null)
                {
                    brush = (Brush)s.GetAttribute(StyleAttributesEnum.BackColor);
                    b.FillRectangle(g, brush, r);
                }
                else
                {
                    b.FillRectangle(g, bgbrush, r);
                    bgbrush.Dispose();
                }
            }

            // first the margin
            Margins m;
            m = (Margins)s.GetAttribute(StyleAttributesEnum.Margins);
            r = InnerRect(r, m);

            // render the cell border
            bool good = UpdateBorderColor(s, b);
            // The border is drawn along the margin-inset rectangle with its resolved color; only
            // afterwards is its own width taken out for the content.
            b.Render(g, r);

            // take the border out of the rectangle
            // we don't want to draw it
            if (b.BorderStyle != BorderStyleEnum.None)
                r = b.InnerRect(r);

            // but set our color to transparent so that DrawString()
            // is always calculated right
            if (good)
                b.Color = Color.Transparent;

            // and finally the padding
            m = (Margins)s.GetAttribute(StyleAttributesEnum.Padding);
            r = InnerRect(r, m);

            // render the content
            RenderContent(s, g, r, str, img);
        }

        // render the cell
        public virtual void Render(Style s, Graphics g, Rectangle r, string str)
        {
            // A null image means only the text is drawn.
            Render(s, g, r, str, null);
        }

        // render the cell
        public virtual void Render(Style s, Graphics g, Rectangle r, Image img)
        {
            // A null string means only the image is drawn.
            Render(s, g, r, null, img);
        }

        // return the size including the margins, borders, and padding
        public virtual SizeF GetContentSize(Style s, Graphics g, SizeF sz, string str, Image img)
        {
            // a size designed to return the minimum size for an image and/or string

            // a typical call to this routine, assuming infinite width and height is:
            // GetContentSize(style, graphics, new SizeF(0,0), string, null)

            // another typical use might be to call the routine with a width of
            // some maximum, or 0, but a specified height
            // GetContentSize(style, graphics, new SizeF(maxwidth, 0), string, null)

            SizeF c = SizeF.Empty;
            // sz2 keeps the size exactly as requested, before limit replacement or text
            // measurement changes sz, for the Scale image case below.
            SizeF sz2 = sz;

            // make sure the limits are correct
            if (sz.Height < 0.0f || sz.Height >= 10000.0f)
                sz.Height = m_limits.Height;

            if (sz.Width < 0.0f || sz.Width >= 10000.0f)
                sz.Width = m_limits.Width;

            // start off by taking the margin into account
            Margins m = (Margins)s.GetAttribute(StyleAttributesEnum.Margins);
            // Margins and padding are counted on both sides; the border is not counted here but is
            // added by GetWidth, GetHeight and GetSize. Example: margins of 2 and padding of 1 all
            // round make c 6x6 before any content.
            c.Width += m.Left + m.Right;
            c.Height += m.Top + m.Bottom;

            // now the padding
            m = (Margins)s.GetAttribute(StyleAttributesEnum.Padding);
            c.Width += m.Left + m.Right;
            c.Height += m.Top + m.Bottom;

            // A null or empty string adds nothing, and sz then still holds the limit-adjusted
            // request that the image branches below compare against.
            if (str != null && str.Length > 0)
            {
                // get the font and setup the string format
                // and measure the string size according to our format
                Font f = (Font)s.GetAttribute(StyleAttributesEnum.Font);
                // Must run before MeasureString so the shared m_Format carries this style's wrap,
                // trimming and alignment.
                UpdateStringFormat(s, str, g, f);

                // get the string size
                // are we going to rotate the string?
                RotationEnum rot = (RotationEnum)s.GetAttribute(StyleAttributesEnum.Rotation);
                // Text turned by 90 or 270 degrees wraps along the cell's height, so the bound is
                // swapped before measuring and the result is swapped back. Example: a request 0
                // wide and 80 high at Rotate90 is measured within 80 wide and 0 high; if
                // MeasureString reports 75x15, the text takes 15x75 in the cell. Rotate180 keeps
                // the orientation and takes the else branch.
                if (rot == RotationEnum.Rotate90 || rot == RotationEnum.Rotate270)
                {
                    // if necessary rotate the string at a prior stage
                    switch (rot)
                    {
                        case RotationEnum.Rotate90:
                        case RotationEnum.Rotate270:
                            {
                                float w2 = sz.Height;
                                sz.Height = sz.Width;
                                sz.Width = w2;
                                break;
                            }
                    }

                    // get the definitely rotated size
                    sz = g.MeasureString(str, f, sz, m_Format);

                    // swap it since we are going to rotate it
                    switch (rot)
                    {
                        case RotationEnum.Rotate90:
                        case RotationEnum.Rotate270:
                            {
                                float w2 = sz.Height;
                                sz.Height = sz.Width;
                                sz.Width = w2;
                                break;
                            }
                    }
                }
                else
                {
                    // get the size in the normal orientation
                    sz = g.MeasureString(str, f, sz, m_Format);
                }
                // Rounded up to whole pixels, so a measured 74.2 becomes 75 and integer rectangles
                // built from the size still hold the text.
                sz.Width = (float)Math.Ceiling(sz.Width);
                sz.Height = (float)Math.Ceiling(sz.Height);
                c.Width += sz.Width;
                c.Height += sz.Height;
            }

            if (img != null)
            {
                // Spacing is the pixel gap between image and text. For Left and Right the image
                // sits beside the text: width grows by the image width plus spacing, and height
                // grows only by how much the image is taller than sz. Example: text 40x15, image
                // 16x20 and spacing 2 add 18 in width and 5 in height. Center, Stretch, Tile and
                // Hide add nothing.
                AlignImageEnum aimg = (AlignImageEnum)s.GetAttribute(StyleAttributesEnum.AlignImage);
                int space = (int)s.GetAttribute(StyleAttributesEnum.Spacing);
                if (aimg == AlignImageEnum.Left || aimg == AlignImageEnum.Right)
                {
                    // update content to indicate the width and height needed by the image
                    c.Width += img.Width + space;
                    if (img.Height > sz.Height)
                        c.Height += img.Height - sz.Height;
                }
                else if (aimg == AlignImageEnum.Top || aimg == AlignImageEnum.Bottom)
                {
                    // update content to indicate the width and height needed by the image
                    c.Height += img.Height + space;
                    // Top and Bottom follow the same rule with width and height exchanged.
                    if (img.Width > sz.Width)
                        c.Width += img.Width - sz.Width;
                }
                else if (aimg == AlignImageEnum.Scale)
                {
                    // we have no inherent size, because we are stretched
                    sz = sz2;
                    // A scaled image has no size of its own: the original request is shrunk on one
                    // side to the image's aspect ratio. Example: a request of 100x40 with a 50x50
                    // image gives 40x40.
                    if (sz.Width * img.Height > sz.Height * img.Width)
                        sz.Width = sz.Height * img.Width / img.Height;
                    else
                        sz.Height = sz.Width * img.Height / img.Width;

                    // When nothing else contributed, meaning no margins, padding or text, the
                    // scaled size is the result; otherwise each side is raised to at least the
                    // scaled size. SizeF.IsEmpty is true only when both sides are zero.
                    if (c.IsEmpty)
                    {
                        // no size
                        c = sz;
                    }
                    else
                    {
                        // other size parts, fit into the specified size
                        if (c.Width < sz.Width)
                            c.Width = sz.Width;
                        if (c.Height < sz.Height)
                            c.Height = sz.Height;
                    }
                }
            }

            return c;
        }

        // returns the width of the rectangle
        public virtual int GetContentWidth(Style s, Graphics g, int height, string str, Image img)
        {
            // A width of -1 is out of range, so GetContentSize replaces it with m_limits.Width;
            // the height is passed through and is also replaced if negative or 10000 or more. The
            // float result is truncated to int.
            return (int)GetContentSize(s, g, new SizeF(-1.0f, height), str, img).Width;
        }

        // returns the width of the rectangle
        public virtual int GetContentWidth(Style s, Graphics g, string str, Image img)
        {
            return (int)GetContentSize(s, g, new SizeF(-1.0f, -1.0f), str, img).Width;
        }

        // returns the width of the rectangle
        public virtual int GetWidth(Style s, Graphics g, int height, string str, Image img)
        {
            // Adds the border's left and right insets plus its maximum radius capped at the
            // content width. Example: insets of 1 on each side and a radius of 4 turn a content
            // width of 50 into 56, and a content width of 3 into 3 + 2 + 3 = 8. With border style
            // None the width is returned unchanged.
            int width = GetContentWidth(s, g, height, str, img);

            // add in size of border in to the mix
            Border b = (Border)s.GetAttribute(StyleAttributesEnum.Border);
            if (b.BorderStyle != BorderStyleEnum.None)
            {
                Margins m = b.GetInsets();
                int halfBorder = Math.Min(b.GetMaxRadius(), width);
                width += m.Left + m.Right + halfBorder;
            }

            return width;
        }

        // returns the width of the rectangle
        public virtual int GetWidth(Style s, Graphics g, string str, Image img)
        {
            // The -1 height is replaced by m_limits.Height inside GetContentSize.
            return GetWidth(s, g, -1, str, img);
        }

        // returns the height of the rectangle
        public virtual int GetContentHeight(Style s, Graphics g, int wid, string str, Image img)
        {
            // The -1 height is replaced by m_limits.Height, so text wraps within wid and that
            // limit.
            return (int)GetContentSize(s, g, new SizeF(wid, -1.0f), str, img).Height;
        }


        // returns the height of the rectangle
        public virtual int GetHeight(Style s, Graphics g, int wid, string str, Image img)
        {
            int height = GetContentHeight(s, g, wid, str, img);

            // add in size of border
            Border b = (Border)s.GetAttribute(StyleAttributesEnum.Border);
            if (b.BorderStyle != BorderStyleEnum.None)
            {
                Margins m = b.GetInsets();
                // The radius added here is capped at half the content height: a content height of
                // 6 with a radius of 4 adds 3, plus the top and bottom insets.
                int halfBorder = Math.Min(b.GetMaxRadius(), height / 2);
                height += m.Top + m.Bottom + halfBorder;
            }

            return height;
        }

        // returns the size of the rectangle
        public virtual SizeF GetSize(Style s, Graphics g, SizeF sz, string str, Image img)
        {
            SizeF c = GetContentSize(s, g, sz, str, img);

            // add in size of border
            Border b = (Border)s.GetAttribute(StyleAttributesEnum.Border);
            if (b.BorderStyle != BorderStyleEnum.None)
            {
                Margins m = b.GetInsets();
                // Here the full radius is added twice to the width and once to the height, with no
                // cap. Example: insets of 1 on each side and a radius of 4 add 10 to the width and
                // 6 to the height.
                int halfBorder = b.GetMaxRadius();
                c.Width += m.Left + m.Right + halfBorder * 2;
                c.Height += m.Top + m.Bottom + halfBorder;
            }

            return c;
        }

        // render the content
        public virtual void RenderContent(Style s, Graphics g, Rectangle r, string str, Image img)
        {
            // return if the rectangle is meaningless
            if (r.Width <= 0 || r.Height <= 0)
                return;

            // A rectangle with no area returns before anything is drawn. The image is drawn before
            // the text so the text lies on top, and the text rectangle is narrowed by the image
            // only when both are present.
            bool imagePresent = (img != null);
            bool stringPresent = (str != null && str.Length > 0);
            if (!imagePresent && !stringPresent)
                return;

            // render the image if any
            if (imagePresent)
                RenderImage(s, g, r, img);

            // get the bounding rectangle
            if (imagePresent)
                if (stringPresent)
                    r = GetTextRectangle(s, r, img);

            // render the string
            if (stringPresent)
                RenderString(s, g, r, str);
        }

        // render the image
        public virtual void RenderImage(Style s, Graphics g, Rectangle r, Image img)
        {
            // find out the spacing requested between image and text
            AlignImageEnum aimg = (AlignImageEnum)s.GetAttribute(StyleAttributesEnum.AlignImage);
            switch (aimg)
            {
                case AlignImageEnum.Stretch:
                    {
                        // Stretch scales the image to fill r without keeping its aspect ratio.
                        g.DrawImage(img, r);
                        break;
                    }

                case AlignImageEnum.Tile:
                    {
                        // tile
                        TextureBrush brush = new TextureBrush(img);
                        // The texture brush repeats the image at its natural size over r and is
                        // disposed right after the fill.
                        g.FillRectangle(brush, r);
                        brush.Dispose();
                        break;
                    }

                case AlignImageEnum.Hide:
                    {
                        // completely hide it
                        return;
                    }

                default:
                    {
                        // otherwise, align images normally
                        Rectangle ir = GetImageRectangle(s, r, img);
                        // A placement rectangle with no area is skipped.
                        if (ir.Width > 0 && ir.Height > 0)
                        {
                            // Scale resizes the whole image into ir.
                            if (aimg == AlignImageEnum.Scale)
                            {
                                // faster
                                g.DrawImage(img, ir);
                            }
                            else
                            {
                                // The other alignments draw at natural size: the source rectangle
                                // copies only the part of the image, counted from its top-left,
                                // that fits ir. Example: a 64x64 image in a 40x30 area shows only
                                // its top-left 40x30 pixels.
                                Rectangle srcRect = new Rectangle(0, 0, ir.Width, ir.Height);
                                g.DrawImage(img, ir, srcRect, GraphicsUnit.Pixel);
                            }
                        }
                        break;
                    }
            }
        }

        // render the string
        public virtual void RenderString(Style s, Graphics g, Rectangle r, string str)
        {
            // return if there is meaningless
            if (str.Length == 0 || r.Width <= 0 || r.Height <= 0)
                return;

            // get the font, brushes, and alignment setup in the gdi
            Font f = (Font)s.GetAttribute(StyleAttributesEnum.Font);
            // ForeColor is used directly as the text brush, so any brush type works here, unlike
            // BackColor in the gradient and hatch code.
            Brush brush = (Brush)s.GetAttribute(StyleAttributesEnum.ForeColor);
            // Sets the shared m_Format for this style and string; it must come before the
            // DrawString calls below.
            UpdateStringFormat(s, str, g, f);

            RotationEnum rot = (RotationEnum)s.GetAttribute(StyleAttributesEnum.Rotation);

            if (rot != RotationEnum.Rotate0)
            {
                // save current state
                System.Drawing.Drawing2D.GraphicsState state = g.Save();
                // The current transform is cloned, so RotateAt adds the turn on top of any
                // existing transform instead of replacing it.
                System.Drawing.Drawing2D.Matrix m = (System.Drawing.Drawing2D.Matrix)g.Transform.Clone();
                RectangleF r2 = r;
                // The rotation is about the centre c of r. For 90 and 270 degrees the layout box
                // r2 has r's width and height exchanged around the same centre, so after turning
                // it covers r. Example: r = (0,0,100,20) gives c = (50,10) and r2 =
                // (40,-40,20,100). For Rotate180, r2 stays equal to r.
                PointF c = new PointF(r.X + 0.5f * r.Width, r.Y + 0.5f * r.Height);
                float angle = 0;

                switch (rot)
                {
                    case RotationEnum.Rotate90:
                        {
                            angle = 90.0f;
                            r2.Width = r.Height;
                            r2.X = c.X - r2.Width / 2;
                            r2.Height = r.Width;
                            r2.Y = c.Y - r2.Height / 2;

                            break;
                        }

                    case RotationEnum.Rotate180:
                        {
                            angle = 180.0f;
                            break;
                        }

                    case RotationEnum.Rotate270:
                        {
                            angle = 270.0f;
                            r2.Width = r.Height;
                            r2.X = c.X - r2.Width / 2;
                            r2.Height = r.Width;
                            r2.Y = c.Y - r2.Height / 2;
                            break;
                        }
                }

                // rotate the rendering
                m.RotateAt(angle, c);
                g.Transform = m;

                // render the string
                g.DrawString(str, f, brush, r2, m_Format);

                // restore the graphics state
                m.Dispose();
                // Restore brings back the transform saved by Save, so later drawing on g is not
                // rotated.
                g.Restore(state);
            }
            else
            {
                // render the string
                // we are using m_Format, which we set in the statement "UpdateStringFormat(s, str, g, f);"
                g.DrawString(str, f, brush, r, m_Format);
            }
            return;
        }

        // create a unique name for a style
        protected virtual string CreateUniqueName()
        {
            // Tries Style1, Style2 and so on and returns the first name not in m_Styles; with
            // Style1 and Style2 taken, the result is Style3.
            int i = 0;
            string name = null;
            do
            {
                i++;
                name = "Style" + i;
            }
            while (HasStyle(name));
            return name;
        }

        // return the rectangle where the image needs to be drawn
        // The attribute containing the container alignment may be
        // used to influence the positioning within the enclosing
        // rectangle.
        protected virtual Rectangle GetImageRectangle(Style s, Rectangle r, Image img)
        {
            // Hide, Stretch and Tile use the whole r. The other alignments first clip the image
            // rectangle to r and then place it: r = (10,10,100,30) with a 16x16 image leaves 84
            // spare pixels across and 14 down, so Left gives (10,17,16,16), Right (94,17,16,16),
            // Top (52,10,16,16) and Bottom (52,24,16,16).
            AlignImageEnum aimg = (AlignImageEnum)s.GetAttribute(StyleAttributesEnum.AlignImage);
            switch (aimg)
            {
                case AlignImageEnum.Hide:
                case AlignImageEnum.Stretch:
                case AlignImageEnum.Tile:
                    return r;
            }
            Rectangle r2 = r;
            Size size = img.Size;
            // An image larger than r is cut down to r's size on that side, so the placement never
            // extends outside r.
            if (size.Width < r2.Width)
                r2.Width = size.Width;
            if (size.Height < r2.Height)
                r2.Height = size.Height;
            int h = r.Height - r2.Height;
            int w = r.Width - r2.Width;

            switch (aimg)
            {
                case AlignImageEnum.Left:
                    r2.Offset(0, DivideByTwo(h));
                    break;

                case AlignImageEnum.Top:
                    r2.Offset(DivideByTwo(w), 0);
                    break;

                case AlignImageEnum.Right:
                    r2.Offset(w, DivideByTwo(h));
                    break;

                case AlignImageEnum.Bottom:
                    r2.Offset(DivideByTwo(w), h);
                    break;

                case AlignImageEnum.Center:
                    r2.Offset(DivideByTwo(w), DivideByTwo(h));
                    break;

                case AlignImageEnum.Scale:
                    // Scale first fits the clipped rectangle to the image's aspect ratio, then
                    // enlarges it to fill r. Example: r 100x40 with a 20x10 image: r2 starts at
                    // 20x10 and the aspect step leaves it so. Both sides are smaller than r, so
                    // the height is recomputed as 100 * 10 / 20 = 50. That exceeds 40, so the
                    // width becomes 20 * 40 / 10 = 80 and the height 40. Centring then adds 10
                    // across.
                    if (r2.Width * size.Height > r2.Height * size.Width)
                        r2.Width = Divide((r2.Height * size.Width), (size.Height));
                    else
                        r2.Height = Divide((r2.Width * size.Height), (size.Width));

                    // At this point the image fits into the rectangle
                    // The remaining steps are to make the image cover as much of
                    // the rectangle without losing an aspect ratio > 1.0
                    if (r2.Width < r.Width && r2.Height < r.Height)
                    {
                        // d keeps the height from before it is overwritten, because the width
                        // fallback below needs the height as it was before scaling.
                        int d = r2.Height;
                        r2.Height = (r.Width * r2.Height) / (r2.Width);
                        if (r2.Height <= r.Height)
                        {
                            r2.Width = r.Width;
                        }
                        else
                        {
                            r2.Width = (r2.Width * r.Height) / d;
                            r2.Height = r.Height;
                        }
                    }

                    // Redetermine the centering position
                    h = r.Height - r2.Height;
                    w = r.Width - r2.Width;
                    r2.Offset(DivideByTwo(w), DivideByTwo(h));
                    break;
            }
            return r2;
        }

        // return the rectangle where the text is to be rendered
        protected virtual Rectangle GetTextRectangle(Style s, Rectangle r, Image img)
        {
            // find out the spacing requested between image and text
            AlignImageEnum aimg = (AlignImageEnum)s.GetAttribute(StyleAttributesEnum.AlignImage);
            // Stretch and Tile fill the whole area, so the text shares r with the image.
            if (aimg == AlignImageEnum.Stretch || aimg == AlignImageEnum.Tile)
                return r;

            // otherwise account for string
            int space = (int)s.GetAttribute(StyleAttributesEnum.Spacing);
            // Left moves the text's left edge past the image and the spacing; Top moves the top
            // edge down; Right and Bottom only shorten r. Example: r = (0,0,100,20) with a
            // 16-pixel-wide image and spacing 2 at Left gives (18,0,82,20). Scale, Center and Hide
            // leave r unchanged.
            int dw = img.Width + space;
            int dh = img.Height + space;

            switch (aimg)
            {
                case AlignImageEnum.Left:
                    r.X += dw;
                    r.Width -= dw;
                    break;

                case AlignImageEnum.Top:
                    r.Y += dh;
                    r.Height -= dh;
                    break;

                case AlignImageEnum.Right:
                    r.Width -= dw;
                    break;

                case AlignImageEnum.Bottom:
                    r.Height -= dh;
                    break;

                case AlignImageEnum.Scale:
                    break;
            }

            return r;
        }

        private StringAlignment ReverseAlignment(StringAlignment align)
        {
            // Swaps Near and Far and leaves Center alone, which mirrors an alignment for the 180-
            // and 270-degree cases.
            if (align == StringAlignment.Near)
                align = StringAlignment.Far;
            else if (align == StringAlignment.Far)
                align = StringAlignment.Near;
            return align;
        }

        // setup the format for the given string
        protected virtual void UpdateStringFormat(Style s, string str, Graphics g, Font f)
        {
            // set a few initial options
            m_Format.Trimming = (StringTrimming)s.GetAttribute(StyleAttributesEnum.Trimming);
            // The flags are reset to none on each call, so no flag from a previous style survives,
            // and wrapping then depends only on the Wrap attribute.
            m_Format.FormatFlags = (StringFormatFlags)0;
            if ((bool)s.GetAttribute(StyleAttributesEnum.Wrap))
                m_Format.FormatFlags &= ~StringFormatFlags.NoWrap;
            else
                m_Format.FormatFlags |= StringFormatFlags.NoWrap;

            // and now alignment, which depends on the rotation
            AlignHorzEnum align = (AlignHorzEnum)s.GetAttribute(StyleAttributesEnum.AlignHorz);
            AlignVertEnum vertalign = (AlignVertEnum)s.GetAttribute(StyleAttributesEnum.AlignVert);
            RotationEnum rot = (RotationEnum)s.GetAttribute(StyleAttributesEnum.Rotation);
            switch (rot)
            {
                case RotationEnum.Rotate0:
                case RotationEnum.Rotate180:
                    // For upright or upside-down text, the horizontal setting drives Alignment
                    // along the line and the vertical setting drives LineAlignment. Justify is
                    // drawn as Near, and General looks at the string itself.
                    switch (align)
                    {
                        case AlignHorzEnum.Near:
                            m_Format.Alignment = StringAlignment.Near;
                            break;

                        case AlignHorzEnum.Far:
                            m_Format.Alignment = StringAlignment.Far;
                            break;

                        case AlignHorzEnum.Center:
                            m_Format.Alignment = StringAlignment.Center;
                            break;

                        case AlignHorzEnum.Justify:
                            m_Format.Alignment = StringAlignment.Near;
                            break;

                        case AlignHorzEnum.General:
                            m_Format.Alignment = GetGeneralAlignment(s, str);
                            break;
                    }
                    switch (vertalign)
                    {
                        case AlignVertEnum.Top:
                            m_Format.LineAlignment = StringAlignment.Near;
                            break;

                        case AlignVertEnum.Center:
                            m_Format.LineAlignment = StringAlignment.Center;
                            break;

                        case AlignVertEnum.Bottom:
                            m_Format.LineAlignment = StringAlignment.Far;
                            break;
                    }
                    break;

                case RotationEnum.Rotate90:
                case RotationEnum.Rotate270:
                    // At 90 and 270 degrees the line runs vertically, so the horizontal setting
                    // moves to LineAlignment with Near and Far exchanged, and the vertical setting
                    // moves to Alignment. With the reversal below, Near comes out Far at 90
                    // degrees and Near at 270 degrees.
                    switch (align)
                    {
                        case AlignHorzEnum.Near:
                            m_Format.LineAlignment = StringAlignment.Far;
                            break;

                        case AlignHorzEnum.Far:
                            m_Format.LineAlignment = StringAlignment.Near;
                            break;

                        case AlignHorzEnum.Center:
                            m_Format.LineAlignment = StringAlignment.Center;
                            break;

                        case AlignHorzEnum.Justify:
                            m_Format.LineAlignment = StringAlignment.Far;
                            break;

                        case AlignHorzEnum.General:
                            m_Format.LineAlignment = GetGeneralAlignment(s, str);
                            break;
                    }
                    switch (vertalign)
                    {
                        case AlignVertEnum.Top:
                            m_Format.Alignment = StringAlignment.Near;
                            break;

                        case AlignVertEnum.Center:
                            m_Format.Alignment = StringAlignment.Center;
                            break;

                        case AlignVertEnum.Bottom:
                            m_Format.Alignment = StringAlignment.Far;
                            break;
                    }
                    break;
            }

            // reverse it if necessary
            if (rot == RotationEnum.Rotate180 || rot == RotationEnum.Rotate270)
            {
                // At 180 and 270 degrees the text is drawn turned around, so both alignments are
                // mirrored: horizontal Far at Rotate180 becomes Near before the rotation is
                // applied.
                m_Format.Alignment = ReverseAlignment(m_Format.Alignment);
                m_Format.LineAlignment = ReverseAlignment(m_Format.LineAlignment);
            }

            // set up the format locally to include tab stops
            SizeF size = g.MeasureString(" ", f);
            // Tab stops fall every eight space widths of this font; a space measuring 4.5 pixels
            // gives stops every 36 pixels.
            m_Format.SetTabStops(0.0f, new float[] { 8.0f * size.Width });
        }

        internal StringAlignment GetTextAlignment(string str)
        {
            double value;
            // Text that parses as a number in the current culture, with any NumberStyles allowed,
            // aligns Far and other text aligns Near. Example: "42", "-1.5" and " 3 " go Far, and
            // "abc" goes Near.
            if (double.TryParse(str, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out value))
                return StringAlignment.Far;

            return StringAlignment.Near;
        }

        // determines the general alignment depending on the string
        protected virtual StringAlignment GetGeneralAlignment(string s)
        {
            // Delegates to GetTextAlignment without taking any rotation into account.
            return GetTextAlignment(s);
        }

        // determines the general alignment depending on the string
        // and the orientation
        protected virtual StringAlignment GetGeneralAlignment(Style s, string str)
        {
            // At 90 and 270 degrees this value lands in LineAlignment, so it is reversed here
            // first. Trace for a number: Far becomes Near; at 90 degrees it stays Near, and at 270
            // degrees the final reversal in UpdateStringFormat turns it back to Far.
            StringAlignment align = GetTextAlignment(str);

            RotationEnum rot = (RotationEnum)s.GetAttribute(StyleAttributesEnum.Rotation);
            if (rot == RotationEnum.Rotate90 || rot == RotationEnum.Rotate270)
                align = ReverseAlignment(align);

            return align;
        }

        // account for the margin inherent in the style
        public static Rectangle InnerRect(Rectangle r, Margins m)
        {
            // Margins wider or taller than r leave a zero or negative width or height, which
            // RenderContent and RenderString treat as nothing to draw. Example: (0,0,100,50) with
            // left 2, right 3, top 1 and bottom 4 gives (2,1,95,45).
            r.X += m.Left;
            r.Y += m.Top;
            r.Width -= (m.Left + m.Right);
            r.Height -= (m.Top + m.Bottom);
            return r;
        }

        // for debugging purposes
        public void Dump()
        {
            // Writes a header with the count of named styles, then the base style, then each named
            // style through its own Dump.
            Console.WriteLine("=============================================");
            Console.WriteLine("Style Context with {0} styles", m_Styles.Count);
            Console.WriteLine("=============================================");

            ((Style)(GetBaseStyle())).Dump();

            Console.WriteLine("=============================================");

            foreach (Style s in (ICollection)GetStyles())
                s.Dump();

            Console.WriteLine("=============================================\n\n");
        }
    }
}
