/*
 * Keeps a name-keyed table of styles plus a base style that holds default attributes, and uses a
 * style's resolved attributes to measure and paint grid cell content. Styles are added, renamed
 * and removed here; removal moves the removed style's children to its parent, and removal or
 * clearing raises StyleChanged with no style attached. Painting runs from Render through
 * RenderBorders (background fill, margin inset, border paint) into RenderContent, which places the
 * foreground image and text with ComputeTextBitmapRect and draws them with RenderImage and
 * RenderString. GetTextSize, GetWidth and GetHeight add margins, padding and border margins to
 * measured text and image sizes. Every text path reads one static StringFormat that
 * UpdateStringFormat rewrites from the style, so that call must come right before each measure or
 * draw.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Text;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Linq;
using C1.Win.C1TrueDBGrid.Styles.Borders;
using C1.Win.C1TrueDBGrid.Util;
using C1.Util.Localization;

namespace C1.Win.C1TrueDBGrid.Styles
{
    /// <summary>
    /// Holds the named styles and renders content with them.
    /// </summary>
    internal class StyleContext // : ISerializable
	{
		#region types
        /// <summary>
        /// Next number CreateUniqueName tries when it generates a "StyleN" name. It starts at 1 and
        /// moves past each name handed out, so later searches skip numbers already used.
        /// </summary>
        private long _uniqueIdx = 1L;
		#endregion

		#region interface
		#region fields
		/// <summary>
		/// Root style built by the constructor, whose attribute table SetBaseAttributes fills with
		/// the defaults.
		/// </summary>
		internal BaseStyle m_BaseStyle = null;
		/// <summary>
		/// Registered styles keyed by name. Hashtable.Add throws ArgumentException when the name is
		/// already present, and a null key throws ArgumentNullException, so names must be unique
		/// and non-null.
		/// </summary>
		internal	Hashtable m_Styles = null;
        /// <summary>
        /// Static, so one StringFormat is shared by every StyleContext. UpdateStringFormat
        /// overwrites trimming, wrap, direction and alignment on each call, and settings it does
        /// not touch persist from earlier calls.
        /// </summary>
        protected static System.Drawing.StringFormat m_Format = new System.Drawing.StringFormat();

        #region StyleContext()

        /// <summary>
        /// Default constructor.
        /// </summary>
        internal StyleContext()
		{
            // When false, text is drawn and measured with TextRenderer wherever the StringFormat
            // can be converted to TextFormatFlags.
            UseCompatibleTextRendering = false;
            this.m_Styles = new Hashtable();
			// The base style must exist before SetBaseAttributes runs, because that method writes
			// into its attribute table.
			this.m_BaseStyle = new BaseStyle(this, "Base", null);
			this.SetBaseAttributes();
		}

        #endregion StyleContext()

        /// <summary>
        /// When true, RenderString and the layout overload of MeasureString skip TextRenderer and
        /// use only Graphics.DrawString and Graphics.MeasureString.
        /// </summary>
        internal bool UseCompatibleTextRendering{ get; set; }

        /// <summary>
        /// Sets base attributes.
        /// </summary>
        internal virtual void SetBaseAttributes()
		{
			// Hashtable.Add throws on an existing key, so this succeeds only when none of these
			// keys is already in the base table. Colors are stored as brushes, and GetBrush later
			// casts BackColor and BackColor2 to SolidBrush.
			m_BaseStyle.m_Atts.Add(AttributeFlags.BackColor, SystemBrushes.Window);
			m_BaseStyle.m_Atts.Add(AttributeFlags.ForeColor, SystemBrushes.WindowText);
			m_BaseStyle.m_Atts.Add(AttributeFlags.Opaque, true);
			m_BaseStyle.m_Atts.Add(AttributeFlags.Font, Control.DefaultFont);
			m_BaseStyle.m_Atts.Add(AttributeFlags.Trimming, StringTrimming.Character);
			m_BaseStyle.m_Atts.Add(AttributeFlags.WrapText, TextWrapping.NoWrap);
            // Zero margins and padding by default, so the content rectangle is inset only by the
            // border's own margins.
            m_BaseStyle.m_Atts.Add(AttributeFlags.Margins, new Margins(0, 0, 0, 0));
            m_BaseStyle.m_Atts.Add(AttributeFlags.Padding, new Margins(0, 0, 0, 0));
			m_BaseStyle.m_Atts.Add(AttributeFlags.Border, new BorderBase());
			m_BaseStyle.m_Atts.Add(AttributeFlags.AlignHorz, AlignHorzEnum.General);
			m_BaseStyle.m_Atts.Add(AttributeFlags.AlignVert, AlignVertEnum.Top);
			m_BaseStyle.m_Atts.Add(AttributeFlags.AlignImage, AlignImageEnum.Stretch);
			// Gap between an image and text, used by GetWidth, GetHeight and GetTextRectangle.
			m_BaseStyle.m_Atts.Add(AttributeFlags.Spacing, 2);
			m_BaseStyle.m_Atts.Add(AttributeFlags.BackgroundImage, null);
			m_BaseStyle.m_Atts.Add(AttributeFlags.ForegroundImage, null);
			m_BaseStyle.m_Atts.Add(AttributeFlags.ForegroundImagePos, ForeGroundPicturePositionEnum.LeftOfText);
			m_BaseStyle.m_Atts.Add(AttributeFlags.Locked, false);
            m_BaseStyle.m_Atts.Add(AttributeFlags.CellCondition, new ArrayList());
			m_BaseStyle.m_Atts.Add(AttributeFlags.RTL, false);
			m_BaseStyle.m_Atts.Add(AttributeFlags.BackColor2, SystemBrushes.Window);
			m_BaseStyle.m_Atts.Add(AttributeFlags.GammaCorrection, false);
			m_BaseStyle.m_Atts.Add(AttributeFlags.GradientMode, GradientModeEnum.None);
            // Fully opaque. GetBrush compares the back color's alpha with this value and builds a
            // new brush when they differ.
            m_BaseStyle.m_Atts.Add(AttributeFlags.Alpha, 255);
			// Eight tab stops 48 units apart from a zero offset. They are set on the static
			// format, so they are applied again each time a context is built.
			m_Format.SetTabStops(0.0f, new float[] { 48.0f, 48.0f, 48.0f, 48.0f, 48.0f, 48.0f, 48.0f, 48.0f });
		}

        #endregion fields

        #region events
        #region StyleChanged event (internal)

        /// <summary>
        /// Occurs when one of the styles changes.
        /// </summary>
        internal event StyleEventHandler StyleChanged;

        #endregion StyleChanged event (internal)

        #region OnStyleChanged method (internal)

        /// <summary>
        /// Raises the <see cref="StyleChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="StyleEventArgs"/> instance containing the event data.</param>
        internal virtual void OnStyleChanged(StyleEventArgs e)
        {
            // Raises the event only when a handler is attached.
            if (this.StyleChanged != null)
                this.StyleChanged(this, e);
        }

        #endregion OnStyleChanged method (internal)

        #region NotifyChange method (internal)

        /// <summary>
        /// Notify the attached grid that some style changed.
        /// </summary>
        /// <param name="s"></param>
        internal virtual void NotifyChange(BaseStyle s)
        {
            // RemoveStyle and Clear call this with null, so handlers receive args that carry no
            // particular style.
            StyleEventArgs e = new StyleEventArgs(s);
            OnStyleChanged(e);
        }

        #endregion NotifyChange method (internal)
        #endregion events

        #region methods

        #region AddStyle methods (internal)

        #region AddStyle(string, BaseStyle, BaseStyle)
        /// <summary>
		/// Adds a new <see cref="BaseStyle"/> cloned from another <see cref="BaseStyle"/> instance with passed name.
		/// </summary>
		/// <param name="name">The name of new <see cref="BaseStyle"/>.</param>
		/// <param name="src">The <see cref="BaseStyle"/> instance to clone.</param>
		/// <param name="parent">Parent <see cref="BaseStyle"/> instance.</param>
		/// <returns></returns>
		internal BaseStyle AddStyle(string name, BaseStyle src, BaseStyle parent)
		{
			// Registers the new child first, so a null name gets a generated name and a duplicate
			// name throws before anything is cloned.
			BaseStyle s = this.AddStyle(name, parent);

			// Hashtable.Clone is shallow: reference values such as the Border object, the Margins
			// objects and the CellCondition list are shared with src, not copied.
			s.m_Atts = src.m_Atts.Clone() as Hashtable;

			// The mask is copied along with the table, so the new style matches src in both.
			s.m_mask = src.m_mask;

			return s;
		}

        #endregion AddStyle(string, BaseStyle, BaseStyle)

        #region AddStyle(string, BaseStyle)

        /// <summary>
		/// Adds a new <see cref="BaseStyle"/> instance with passed name, characterized by passed <see cref="BaseStyle"/>.
		/// </summary>
		/// <param name="name">The name of the style to add. If <b>null</b>, name is generated automatically.</param>
		/// <param name="parent">Parent <see cref="BaseStyle"/> instance.</param>
		/// <returns>A new <see cref="BaseStyle"/> instance with passed name, characterized by passed <see cref="BaseStyle"/>.</returns>
		internal BaseStyle AddStyle(string name, BaseStyle parent)
		{
			// A null name becomes the first free "StyleN" from CreateUniqueName.
			if (name == null)
				name = CreateUniqueName();
			BaseStyle temp = new BaseStyle(this, name, parent);
			// The style is already constructed when this Add runs, so a duplicate name throws
			// after construction and the style is not registered.
			this.m_Styles.Add(name, temp);
			return temp;
		}

        #endregion AddStyle(string, BaseStyle)
        
        #region AddStyle(string, string)

        /// <summary>
		/// Adds a new <see cref="BaseStyle"/> instance with passed name, characterized by style with passed name.
		/// </summary>
		/// <param name="name">The name of new style to add. If <b>null</b>, name is generated automatically.</param>
		/// <param name="parent">Parent style name.</param>
		/// <returns></returns>
		internal BaseStyle AddStyle(string name, string parent)
		{
			// GetStyle throws ArgumentException when no style has the parent name, so the parent
			// must already be registered.
			return this.AddStyle(name, this.GetStyle(parent));
		}

        #endregion AddStyle(string, string)

        #region AddStyle(string)

        /// <summary>
		/// Adds a new <see cref="BaseStyle"/> instance with passed name.
		/// </summary>
		/// <param name="name">The name of new style to add. If <b>null</b>, name is generated automatically.</param>
		/// <returns></returns>
		internal BaseStyle AddStyle(string name)
		{
			// The cast picks the BaseStyle overload, since a bare null would match both the
			// BaseStyle and the string overloads.
			return this.AddStyle(name, (BaseStyle)null);
		}

        #endregion AddStyle(string)

        #region AddStyle(BaseStyle)

        /// <summary>
        /// Registers an existing style under its current name and makes this context its owner; its
        /// parent and children are left unchanged. A duplicate name throws.
        /// </summary>
        internal void AddStyle(BaseStyle other)
		{
			other.m_Context = this;
			this.m_Styles.Add(other.m_Name, other);
		}

        #endregion AddStyle(BaseStyle)

        #region AddStyle()
        /// <summary>
		/// Adds a new anonymous style.
		/// </summary>
		/// <returns>A new anonymous style.</returns>
		internal BaseStyle AddStyle()
		{
            // An anonymous style gets a generated "StyleN" name and no parent.
            return this.AddStyle(null, (BaseStyle)null);
		}

        #endregion AddStyle()

        #endregion AddStyle method (internal)

        #region RemoveStyle method (internal)

        #region RemoveStyle(string)

        /// <summary>
        /// GetStyle throws for an unknown name, so removing a missing name raises ArgumentException
        /// rather than doing nothing.
        /// </summary>
        internal void RemoveStyle(string name)
		{
			this.RemoveStyle(GetStyle(name));
		}

        #endregion RemoveStyle(string)

        #region RemoveStyle(BaseStyle)

        /// <summary>
        /// Children are moved to the removed style's parent only when that parent exists; a style
        /// with no parent is unregistered without touching its children.
        /// </summary>
        internal void RemoveStyle(BaseStyle s)
		{
			BaseStyle parent = s.GetParent();
			if (parent != null)
			{
				// Children are stored as the dictionary's keys.
				IDictionaryEnumerator it = s._childs.GetEnumerator();
				if (s._childs.Count > 0)
				{
					while (it.MoveNext())
					{
						BaseStyle child = it.Key as BaseStyle;
						if (child != null)
						{
                            child.SetParent(parent);
							// A fresh enumerator restarts the walk from the first remaining entry
							// after each SetParent, so the loop ends only when MoveNext finds no
							// further entry.
							it = s._childs.GetEnumerator();
						}
					}
                    // Whatever entries remain after the reparenting are dropped.
                    s._childs.Clear();
				}
				// Unhooks the removed style from its parent's child collection.
				parent._childs.Remove(s);
			}

			// Unnamed styles have no table key. Hashtable.Remove does nothing when the key is
			// absent.
			if (s.GetName() != null)
				m_Styles.Remove(s.GetName());

			// Null tells listeners that the set of styles changed rather than one style's
			// attributes.
			NotifyChange(null);
		}

        #endregion RemoveStyle(BaseStyle)

        #endregion RemoveStyle method (internal)

        #region RenameStyle method (internal)

        /// <summary>
        /// Fails only when a different style already owns newName. Renaming a style to its own name
        /// succeeds: it is removed and added again under the same key.
        /// </summary>
        internal bool RenameStyle(BaseStyle s, string newName)
		{
			// The Hashtable indexer yields null for a missing key, so an unused newName passes
			// this check.
			BaseStyle s2 = (BaseStyle) m_Styles[newName];
			if (s2 != null && s2 != s)
				return false;

			// Remove runs before the name changes, because the table is keyed by the old name; a
			// style not in the table is simply added under newName.
			this.m_Styles.Remove(s.GetName());
			s.m_Name = newName;
			this.m_Styles.Add(newName, s);

			return true;
		}

        #endregion RenameStyle method (internal)

        #region Clear method (internal)

        /// <summary>
		/// Removes all the styles.
		/// </summary>
		internal void Clear()
		{
			// Only the name table is emptied; the base style and the parent links among styles are
			// not touched.
			this.m_Styles.Clear();
			this.NotifyChange(null);
		}

        #endregion Clear method (internal)

        #region Count method (internal)

        /// <summary>
		/// Returns the number of styles.
		/// </summary>
		/// <returns></returns>
		internal int Count()
		{
			return this.m_Styles.Count;
		}

        #endregion Count method (internal)

        #region GetBaseStyle method (internal)

        /// <summary>
		/// Returns base style.
		/// </summary>
		/// <returns>The base <see cref="BaseStyle"/> instance. All styles are derived from this style.</returns>
		internal BaseStyle GetBaseStyle()
		{
			return this.m_BaseStyle;
		}

        #endregion GetBaseStyle method (internal)

        #region GetStyle method (internal)
        /// <summary>
		/// Returns the style with the passed name.
		/// </summary>
		/// <param name="name">Style name.</param>
		/// <returns>The <see cref="BaseStyle"/> instance with passed name.</returns>
		/// <exception cref="ArgumentException">There is no such style.</exception>
		internal BaseStyle GetStyle(string name)
		{
			// The indexer returns null for a missing name, which turns into an ArgumentException
			// whose message wraps the name in localized text.
			if(this.m_Styles[name] == null)
            {
                throw new ArgumentException(C1Localizer.GetString("Style '") + name + C1Localizer.GetString("' not defined"));
            }
			return (BaseStyle)m_Styles[name];
		}

        #endregion GetStyle method (internal)

        #region HasStyle method (internal)

        /// <summary>
		/// Returns a value indicating whether the style with the passed name exists.
		/// </summary>
		/// <param name="name">Style name.</param>
		/// <returns><b>True</b> if there is style with the given name, <b>false</b> otherwise.</returns>
		internal bool HasStyle(string name)
		{
			// Unlike GetStyle, a missing name yields false instead of throwing.
			return this.m_Styles.Contains(name);
		}

        #endregion HasStyle method (internal)

        #region GetStyles method (internal)

        internal ICollection GetStyles()
		{
			// Live view of the table's values in no defined order. Adding or removing styles while
			// enumerating it makes the enumerator throw.
			return this.m_Styles.Values;
		}

        #endregion GetStyles method (internal)

        #region GetBrush method (internal)

        /// <summary>
        /// GradientModeEnum values other than the three listed, including Horizontal, map to
        /// Horizontal. GetBrush never calls this with None.
        /// </summary>
        System.Drawing.Drawing2D.LinearGradientMode mapGradientMode(GradientModeEnum mode)
        {
            System.Drawing.Drawing2D.LinearGradientMode m = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            switch (mode)
            {
                case GradientModeEnum.BackwardDiagonal:
                    m = LinearGradientMode.BackwardDiagonal;
                    break;
                case GradientModeEnum.ForwardDiagonal:
                    m = LinearGradientMode.ForwardDiagonal;
                    break;
                case GradientModeEnum.Vertical:
                    m = LinearGradientMode.Vertical;
                    break;
            }

            return m;
        }

        /// <summary>
        /// The brush returned may be the style's own stored brush, or a newly created SolidBrush or
        /// LinearGradientBrush. Empty rectangles get a system brush, which also keeps
        /// LinearGradientBrush from being built on a zero-size rectangle, since its constructor
        /// rejects one.
        /// </summary>
        internal Brush GetBrush(BaseStyle s, Rectangle r)
        {
            if (r.Width < 1 || r.Height < 1)
                return SystemBrushes.Control;

            // Despite the variable's name, this is the BackColor brush; the casts below require it
            // to be a SolidBrush.
            Brush foreColorBrush = (Brush)s.GetAttribute(AttributeFlags.BackColor);

            // apply alpha attribute
            int alpha = (int)s.GetAttribute(AttributeFlags.Alpha);

            // Example: BackColor opaque white (A=255) with Alpha 128 gives a new SolidBrush of
            // white at alpha 128. With Alpha 255 the stored brush is returned unchanged.
            if (((SolidBrush)foreColorBrush).Color.A != alpha)
            {
                foreColorBrush = new SolidBrush(Color.FromArgb(alpha, ((SolidBrush)foreColorBrush).Color));
            }
            GradientModeEnum g = (GradientModeEnum)s.GetAttribute(AttributeFlags.GradientMode);
            if (g != GradientModeEnum.None)
            {
                // The second gradient color gets the same alpha treatment as the first.
                SolidBrush br = (SolidBrush)s.GetAttribute(AttributeFlags.BackColor2);
                if (br.Color.A != alpha)
                {
                    br = new SolidBrush(Color.FromArgb(alpha, br.Color));
                }
                // The gradient runs across r from BackColor to BackColor2, with its direction
                // taken from mapGradientMode.
                LinearGradientBrush brush = new LinearGradientBrush(r,
                    ((SolidBrush)foreColorBrush).Color, br.Color, this.mapGradientMode(g));
                brush.GammaCorrection = (bool)s.GetAttribute(AttributeFlags.GammaCorrection);
                return brush;
            }
            else
            {
                return foreColorBrush;
            }
        }

        #endregion GetBrush method (internal)

        #region RenderBorders method (internal)

        /// <summary>
        /// The background fills the whole rectangle before margins are removed, so the margin area
        /// is painted too. The returned rectangle is the border's content area inside the margins;
        /// padding is not removed here.
        /// </summary>
        internal Rectangle RenderBorders(BaseStyle s, Graphics g, Rectangle r, DrawCellFlags flags)
        {
            // Fills only when the Background flag is requested and the style is Opaque.
            if ((flags & DrawCellFlags.Background) != 0 && (bool)s.GetAttribute(AttributeFlags.Opaque))
            {
                Brush brush = GetBrush(s, r);

                g.FillRectangle(brush, r);
            }

            Margins margins = (Margins)s.GetAttribute(AttributeFlags.Margins);

            // Example: r (0,0,100,20) with margins of 2 on every side becomes (2,2,96,16).
            r = StyleContext.InnerRect(r, margins);

            BorderBase b = (BorderBase)s.GetAttribute(AttributeFlags.Border);

            // The border is painted inside the margins. The inset below is applied even when the
            // Border flag is off, so content keeps the same position whether or not the border is
            // drawn.
            if ((flags & DrawCellFlags.Border) != 0)
                b.Paint(g, r);

            r = b.GetContentRectangle(r);

            return r;
        }

        #endregion RenderBorders method (internal)

        #region Render method (internal)

        /// <summary>
        /// Skips background and border completely and lays out content in r as given.
        /// </summary>
        internal virtual void RenderNoBDR(BaseStyle s, Graphics g, Rectangle r, string str)
        {
            this.RenderContent(s, g, r, str);
        }

        internal virtual void Render(BaseStyle s, Graphics g, Rectangle r, string str, DrawCellFlags flags)
		{
            // The inset is always computed, because the content rectangle is needed even when
            // flags exclude background or border.
            r = RenderBorders(s, g, r, flags);

            if ((flags & DrawCellFlags.Content) != 0)
                this.RenderContent(s, g, r, str);
		}


        /// <summary>
        /// Image variant: the image goes to RenderContent with no text, so RenderImage places it by
        /// the AlignImage attribute.
        /// </summary>
        internal virtual void Render(BaseStyle s, Graphics g, Rectangle r, Image img, DrawCellFlags flags)
        {
            r = RenderBorders(s, g, r, flags);

            if ((flags & DrawCellFlags.Content) != 0)
                this.RenderContent(s, g, r, null, img);
        }

        #endregion Render method (internal)
        #region GetTextSize method (internal)
        /// <summary>
        /// The width includes horizontal margins, padding and border margins, while the height is
        /// the text height alone. Example: margins 1+1, padding 2+2, border 1+1 give offset 8, so a
        /// 40x13 text becomes 48x13. An empty string yields (8,0).
        /// </summary>
        internal virtual SizeF GetTextSize(BaseStyle s, Graphics g, SizeF layout, string str, Image img)
        {
            SizeF size = SizeF.Empty;
            int offset = 0;

            Margins margins = (Margins)s.GetAttribute(AttributeFlags.Margins);
            offset += margins.Left + margins.Right;

            margins = s.GetPadding();
            offset += margins.Left + margins.Right;

            margins = ((BorderBase)s.GetAttribute(AttributeFlags.Border)).GetMargins();
            offset += margins.Left + margins.Right;

            if (str != null && str.Length > 0)
            {
                // MeasureString reads the shared format, so it must first reflect this style's
                // wrapping, trimming and alignment.
                UpdateStringFormat(s, str);

                Font font = (Font)s.GetAttribute(AttributeFlags.Font);
                size = MeasureString(str, font, layout, g, m_Format);
            }

            size.Width += offset;
            return size;
        }

        #region MeasureString

        /// <summary>
        /// Takes the larger of the GDI+ and GDI measurements in each dimension, rounding the GDI+
        /// value up. Example: 40.3x15.2 from Graphics and 42x14 from TextRenderer give 42x16.
        /// </summary>
        private Size MeasureString(string s, Font f, Graphics g)
        {
            var sizef = g.MeasureString(s, f);
            Size sizei = TextRenderer.MeasureText(s, f);
            if (sizef.Width > sizei.Width)
                sizei.Width = (int)Math.Ceiling(sizef.Width);
            if (sizef.Height > sizei.Height)
                sizei.Height = (int)Math.Ceiling(sizef.Height);
            return sizei;
        }

        /// <summary>
        /// Measures with the shared format inside a layout box. It uses TextRenderer when the
        /// format converts and compatible rendering is off, and otherwise uses the rounded-up GDI+
        /// size.
        /// </summary>
        private Size MeasureString(string s, Font f, SizeF layout, Graphics g, StringFormat sf)
        {
            SizeF sizef = System.Drawing.SizeF.Empty;

            // GDI+ is asked only for strings shorter than Int16.MaxValue characters. Longer
            // strings leave sizef at 0x0, so the fallback at the end returns 0x0 for them.
            if (s.Length < Int16.MaxValue)
                sizef = g.MeasureString(s, f, layout, sf);

            TextFormatFlags tf = TextFormatFlags.Default;
            // Line count after dropping carriage returns; "a\r\nb" gives 2 rows. More than one row
            // clears SingleLine in the converted flags.
            string[] asSplit = s.Replace("\r", "").Split(new Char[] { '\n' }); ;
            int rows = asSplit.Length;
            if (ConvertStringFormatToTextFormatFlags(sf, out tf, rows > 1)
                && !UseCompatibleTextRendering)
            {
                // Estimated height is one font line per row. Example: 3 rows at font height 13
                // gives 39, which exceeds a layout height of 13 such as the one GetHeight passes,
                // so the tall branch runs.
                int height = rows * f.Height;
                if (height > layout.Height)
                { // the string is too high, more than the layout.Height
                    // Finds the longest line; with equal lengths the first one wins, because the
                    // comparison is strict.
                    string maxStr = string.Empty;

                    for (int i = 0; i < asSplit.Length; i++)
                    {
                        if (maxStr.Length < asSplit[i].Length)
                            maxStr = asSplit[i];
                    }
                    // Measured at the layout width, so a line that wraps reports a taller height.
                    var maxSize = TextRenderer.MeasureText(g, maxStr, f, layout.ToSize(), tf);
                    // A line measuring at least two font lines tall is treated as wrapped.
                    var limitedHeight = f.Height * 2;
                    if (maxSize.Height >= limitedHeight)
                    {
                        // Every copy of the longest line swaps its one-line height for its wrapped
                        // height. Example: font 13, 3 rows gives 39; if the longest line occurs
                        // once and measures 26, the height becomes 39 - 13 + 26 = 52.
                        int maxCount = asSplit.Where(x => x == maxStr).Count();

                        height -= maxCount * f.Height;
                        height += maxSize.Height * maxCount;

                        // Other lines are checked longest first, and the loop stops at the first
                        // line that fits in under two lines, so shorter lines after it are counted
                        // as single lines.
                        foreach (var str in asSplit.Where(x => x != maxStr).OrderByDescending(x => x.Length))
                        {
                            var sSize = TextRenderer.MeasureText(g, str, f, layout.ToSize(), tf);
                            if (sSize.Height < limitedHeight)
                                break;
                            height -= f.Height;
                            height += sSize.Height;
                        }
                    }
                    // The width comes only from the longest line's TextRenderer measure; the GDI+
                    // size is not consulted here.
                    return new Size(maxSize.Width, height);
                }
                else
                {
                    // The whole string fits the estimate, so it is measured in one piece and the
                    // larger width of the two renderers is kept.
                    Size sizeI = TextRenderer.MeasureText(g, s, f, layout.ToSize(), tf);

                    if (sizef.Width > sizeI.Width)
                        sizeI.Width = (int)Math.Ceiling(sizef.Width);
                    // Under SingleLine the GDI+ height is used even when it is smaller than the
                    // TextRenderer height.
                    if (sizef.Height > sizeI.Height || HasFlag(tf, TextFormatFlags.SingleLine))
                        sizeI.Height = (int)Math.Ceiling(sizef.Height);

                    return sizeI;
                }
            }
            // Reached when the format cannot be converted or compatible rendering is on.
            return new Size((int)Math.Ceiling(sizef.Width), (int)Math.Ceiling(sizef.Height));
        }

        #endregion //MeasureString

        #endregion //GetTextSize





        #region GetWidth method (internal)

        /// <summary>
        /// The sum is horizontal margins, padding and border margins, plus the text width, plus the
        /// image's share. The text is measured without the shared format, so its natural width is
        /// used with no wrapping box.
        /// </summary>
        internal virtual int GetWidth(BaseStyle s, Graphics g, string str, Image img)
        {
            int width = 0;
            Margins m = (Margins)s.GetAttribute(AttributeFlags.Margins);
            width += m.Left + m.Right;
            m = s.GetPadding();
            width += m.Left + m.Right;
            m = ((BorderBase)s.GetAttribute(AttributeFlags.Border)).GetMargins();
            width += m.Left + m.Right;

            int strWidth = 0;
            if (str != null && str.Length > 0)
            {
                Font font = (Font)s.GetAttribute(AttributeFlags.Font);
                // The extra pixel pads the measured text width.
                strWidth = MeasureString(str, font, g).Width + 1;
                width += strWidth;
            }

            // With no image passed, the style's ForegroundImage counts only when it sits beside
            // the text. Above or below the text, it adds no width.
            if (img == null)
            {
                img = (Image)s.GetAttribute(AttributeFlags.ForegroundImage);
                if (img == null)
                    return width;
                ForeGroundPicturePositionEnum pos = (ForeGroundPicturePositionEnum)s.GetAttribute(AttributeFlags.ForegroundImagePos);

                if (pos == ForeGroundPicturePositionEnum.TopOfText ||
                    pos == ForeGroundPicturePositionEnum.BottomOfText)
                    return width;

                // Example: insets 4, text 41 (40+1) and a 16-pixel foreground image beside it give
                // 4 + 41 + 17 = 62.
                width += img.Width + 1;
            }
            else if (img != null)
            {
                // A passed image is placed by AlignImage instead. Left and Right add its width
                // plus Spacing; Top, Bottom and Scale add only the part wider than the text.
                // Example: image 30, strWidth 21 adds 9.
                AlignImageEnum flag = (AlignImageEnum)s.GetAttribute(AttributeFlags.AlignImage);
                int spacing = (int)s.GetAttribute(AttributeFlags.Spacing);

                if (flag == AlignImageEnum.Left || flag == AlignImageEnum.Right)
                    width += img.Width + spacing;

                if (flag == AlignImageEnum.Top || flag == AlignImageEnum.Bottom || flag == AlignImageEnum.Scale)
                    if (img.Width > strWidth)
                        width += img.Width - strWidth;
            }
            return width;
        }

        #endregion GetWidth method (internal)

        #region GetHeight method (internal)

        /// <summary>
        /// The sum is vertical margins, padding and border margins, plus the text height, plus the
        /// image's share. The text is measured at width wid as passed, with a layout height of one
        /// font line, so multi-line text goes through MeasureString's tall branch.
        /// </summary>
        internal virtual int GetHeight(BaseStyle s, Graphics g, int wid, string str, Image img)
        {
            int height = 0;
            Margins m = (Margins)s.GetAttribute(AttributeFlags.Margins);
            height += m.Top + m.Bottom;
            m = s.GetPadding();
            height += m.Top + m.Bottom;
            m = ((BorderBase)s.GetAttribute(AttributeFlags.Border)).GetMargins();
            height += m.Top + m.Bottom;

            int strHeight = 0;
            if (str != null && str.Length > 0)
            {
                UpdateStringFormat(s, str);

                Font font = (Font)s.GetAttribute(AttributeFlags.Font);
                strHeight = (int)MeasureString(str, font, new System.Drawing.SizeF(wid, font.Height), g, m_Format).Height;
                height += strHeight;
            }

            // Only a passed image counts; the style's ForegroundImage is not consulted here,
            // unlike in GetWidth.
            if (img != null)
            {
                AlignImageEnum flag = (AlignImageEnum)s.GetAttribute(AttributeFlags.AlignImage);
                int spacing = (int)s.GetAttribute(AttributeFlags.Spacing);

                // Top and Bottom stack the image above or below the text with Spacing. Left, Right
                // and Scale add only the part taller than the text. Example: image 20 high, text
                // 13 adds 7.
                if (flag == AlignImageEnum.Top || flag == AlignImageEnum.Bottom)
                    height += img.Height + spacing;

                if (flag == AlignImageEnum.Left || flag == AlignImageEnum.Right || flag == AlignImageEnum.Scale)
                    if (img.Height > strHeight)
                        height += img.Height - strHeight;
            }
            return height;
        }

        #endregion GetHeight method (internal)

        #region GetContentRectangle method (internal)

        /// <summary>
        /// Removes margins, then padding when asked, then the border's margins. Example: r
        /// (0,0,100,30), margins 1, padding 2 and border 1 on every side give (4,4,92,22).
        /// </summary>
        internal Rectangle GetContentRectangle(BaseStyle s, Rectangle r, bool withPadding)
        {
            Margins m = (Margins)s.GetAttribute(AttributeFlags.Margins);
            r = StyleContext.InnerRect(r, m);
            if (withPadding)
            {
                m = s.GetPadding();
                r = StyleContext.InnerRect(r, m);
            }
            m = ((BorderBase)s.GetAttribute(AttributeFlags.Border)).GetMargins();
            r = StyleContext.InnerRect(r, m);

            return r;
        }

        /// <summary>
        /// Always includes padding.
        /// </summary>
        internal virtual Rectangle GetContentRectangle(BaseStyle s, Rectangle r)
        {
            return GetContentRectangle(s, r, true);
        }


        internal virtual Rectangle GetContentRectangle(BaseStyle s, Graphics g, Rectangle r)
        {
            return GetContentRectangle(s, r);
        }

        #endregion GetContentRectangle method (internal)

        #region ComputeTextBitmapRect method
        /// <summary>
        /// Narrows [min,max] to a span placed Near, Center or Far, and never widens it. Example:
        /// 0..100 with span 30 gives Near 0..30, Center 35..65 (pos = (100-30)/2) and Far 70..100.
        /// When the span exceeds the range, or the option is any other value, the range is
        /// unchanged.
        /// </summary>
        void _alignRect(AlignHorzEnum opt, ref int min, ref int max, int span)
        {
            int minLim = min;
            int maxLim = max;
            int pos = 0;

            switch (opt)
            {
                case AlignHorzEnum.Near:
                    pos = minLim + span;
                    if (pos < maxLim)
                        maxLim = pos;
                    break;

                case AlignHorzEnum.Center:
                    pos = minLim + (maxLim - minLim - span) / 2;
                    if (pos > minLim)
                        minLim = pos;
                    pos = minLim + span;
                    if (pos < maxLim)
                        maxLim = pos;
                    break;

                case AlignHorzEnum.Far:
                    pos = maxLim - span;
                    if (pos > minLim)
                        minLim = pos;
                    break;
            }

            min = minLim;
            max = maxLim;
        }

        /// <summary>
        /// Applies the one-dimensional alignment to the rectangle's X and Width.
        /// </summary>
        void _alignRectHorz(AlignHorzEnum opt, ref Rectangle rect, int span)
        {
            int minLim = rect.Left, maxLim = rect.Right;
            _alignRect(opt, ref minLim, ref maxLim, span);
            rect.X = minLim;
            rect.Width = maxLim - minLim;
        }

        /// <summary>
        /// Top and any unlisted value map to Near, Center to Center, and Bottom to Far, so vertical
        /// alignment can reuse _alignRect.
        /// </summary>
        AlignHorzEnum _mapToHorzAlignment(AlignVertEnum opt)
        {
            AlignHorzEnum align = AlignHorzEnum.Near;
            switch (opt)
            {
                case AlignVertEnum.Center:
                    align = AlignHorzEnum.Center;
                    break;
                case AlignVertEnum.Bottom:
                    align = AlignHorzEnum.Far;
                    break;
            }
            return align;
        }

        /// <summary>
        /// Applies the mapped alignment to the rectangle's Y and Height.
        /// </summary>
        void _alignRectVert(AlignVertEnum opt, ref Rectangle rect, int span)
        {
            int minLim = rect.Top, maxLim = rect.Bottom;
            _alignRect(_mapToHorzAlignment(opt), ref minLim, ref maxLim, span);
            rect.Y = minLim;
            rect.Height = maxLim - minLim;
        }

        /// <summary>
        /// Splits the cell into a text rectangle and an image rectangle. Both start as the full
        /// cell, and General and Justify are laid out as Near. A position matched by no case leaves
        /// both equal to the cell.
        /// </summary>
        internal void ComputeTextBitmapRect(
                BaseStyle s,
                Rectangle cRect,				// cell rectangle
                ForeGroundPicturePositionEnum bitmapPosition,			// bitmap and text position
                Size textsz,			// text measured size
                Size imgsz,			// bitmap size
                out Rectangle tRect,			// text rectangle
                out Rectangle bRect)			// bitmap rectangle
        {
            tRect = cRect;
            bRect = cRect;

            int wd = cRect.Width;
            int ht = cRect.Height;

            AlignHorzEnum horzAlign = (AlignHorzEnum)s.GetAttribute(AttributeFlags.AlignHorz);

            if (horzAlign == AlignHorzEnum.General || horzAlign == AlignHorzEnum.Justify)
                horzAlign = AlignHorzEnum.Near;

            AlignVertEnum vertAlign = (AlignVertEnum)s.GetAttribute(AttributeFlags.AlignVert);

            switch (bitmapPosition)
            {
                // The image sits at the left edge and the text starts one pixel after it. Example:
                // cell (0,0,100,20) with a 16-wide image gives the image X 0, width 16 and the
                // text X 17. An image at least as wide as the cell leaves the text with zero width
                // at the right edge.
                case ForeGroundPicturePositionEnum.Near:
                    if (imgsz.Width < wd)
                    {
                        bRect.Width = imgsz.Width;
                        tRect.X = bRect.Right + 1;
                        tRect.Width -= imgsz.Width;
                        _alignRectHorz(horzAlign, ref tRect, textsz.Width);
                    }
                    else
                    {
                        tRect.X = cRect.Right;
                        tRect.Width = 0;
                    }
                    _alignRectVert(vertAlign, ref bRect, imgsz.Height);
                    _alignRectVert(vertAlign, ref tRect, textsz.Height);
                    break;

                // The image is flush right and the text spans from the cell's left edge to the
                // image.
                case ForeGroundPicturePositionEnum.Far:
                    if (imgsz.Width < wd)
                    {
                        bRect.X = cRect.Right - imgsz.Width;
                        bRect.Width = imgsz.Width;
                        tRect.Width = bRect.Left - tRect.Left;
                        _alignRectHorz(horzAlign, ref tRect, textsz.Width);
                    }
                    else
                    {
                        tRect.X = cRect.Right;
                        tRect.Width = 0;
                    }
                    _alignRectVert(vertAlign, ref bRect, imgsz.Height);
                    _alignRectVert(vertAlign, ref tRect, textsz.Height);
                    break;

                // When image, gap and text fit, they are aligned together as one block. Example:
                // cell 0..100, image 16, text 40, Center gives span 57 and pos 21, so the image
                // gets X 21, width 16 and the text gets X 38, width 41.
                case ForeGroundPicturePositionEnum.LeftOfText:
                    if (imgsz.Width + textsz.Width + 1 < wd)
                    {
                        int left = bRect.Left;
                        int right = tRect.Right;

                        _alignRect(horzAlign, ref left, ref right, imgsz.Width + textsz.Width + 1);
                        bRect.X = left;
                        bRect.Width = imgsz.Width;
                        tRect.X = bRect.Right + 1;
                        tRect.Width = textsz.Width + 1;
                    }
                    else if (imgsz.Width < wd)
                    {
                        bRect.Width = imgsz.Width;
                        tRect.X = bRect.Right + 1;
                        tRect.Width = wd - imgsz.Width - 1;
                        _alignRectHorz(horzAlign, ref tRect, textsz.Width);
                    }
                    else
                    {
                        tRect.X = cRect.Right;
                        tRect.Width = 0;
                    }
                    _alignRectVert(vertAlign, ref bRect, imgsz.Height);
                    _alignRectVert(vertAlign, ref tRect, textsz.Height);
                    break;

                case ForeGroundPicturePositionEnum.RightOfText:
                    // Here the block span has no one-pixel gap. Example: cell 0..100, text 40,
                    // image 16, Far gives span 56 and left 44, so the text gets X 44 and the image
                    // gets X 84.
                    if (imgsz.Width + textsz.Width + 1 < wd)
                    {
                        int left = tRect.Left;
                        int right = bRect.Right;

                        _alignRect(horzAlign, ref left, ref right, imgsz.Width + textsz.Width);
                        tRect.X = left;
                        tRect.Width = textsz.Width;

                        bRect.X = right - imgsz.Width;
                        bRect.Width = imgsz.Width;
                    }
                    else if (imgsz.Width < wd)
                    {
                        bRect.X = cRect.Right - imgsz.Width - 1;
                        bRect.Width = imgsz.Width;
                        tRect.Width = bRect.Left - cRect.Left - 1;
                        _alignRectHorz(horzAlign, ref tRect, textsz.Width);
                    }
                    else
                    {
                        tRect.X = cRect.Right;
                        tRect.Width = 0;
                    }
                    _alignRectVert(vertAlign, ref bRect, imgsz.Height);
                    _alignRectVert(vertAlign, ref tRect, textsz.Height);
                    break;

                // Text and image are aligned horizontally on their own, then stacked as one
                // vertical block with the image on top. Example: cell height 60, image 16, text
                // 13, vertical Center gives top 15 and bottom 44, so the image gets Y 15 and the
                // text gets Y 31. An image reaching the bottom hides the text.
                case ForeGroundPicturePositionEnum.TopOfText:
                    {
                        _alignRectHorz(horzAlign, ref tRect, textsz.Width);
                        _alignRectHorz(horzAlign, ref bRect, imgsz.Width);

                        int top = bRect.Top;
                        int bottom = tRect.Bottom;

                        _alignRect(_mapToHorzAlignment(vertAlign), ref top, ref bottom, imgsz.Height + textsz.Height);
                        bRect.Y = top;
                        if (bRect.Top + imgsz.Height < cRect.Bottom)
                        {
                            bRect.Height = imgsz.Height;
                            tRect.Y = bottom - textsz.Height;
                            tRect.Height = textsz.Height;
                        }
                        else
                        {
                            tRect.Y = cRect.Bottom;
                            tRect.Height = 0;
                        }
                        break;
                    }

                // Text on top and the image one pixel below it. Text reaching the cell bottom
                // hides the image by giving it zero height at the bottom.
                case ForeGroundPicturePositionEnum.BottomOfText:
                    {
                        _alignRectHorz(horzAlign, ref tRect, textsz.Width);
                        _alignRectHorz(horzAlign, ref bRect, imgsz.Width);

                        int top = tRect.Top;
                        int bottom = bRect.Bottom;

                        _alignRect(_mapToHorzAlignment(vertAlign), ref top, ref bottom, imgsz.Height + textsz.Height);
                        tRect.Y = top;
                        if (tRect.Top + textsz.Height < cRect.Bottom)
                        {
                            tRect.Height = textsz.Height;
                            bRect.Y = tRect.Bottom + 1;
                            bRect.Height = imgsz.Height;
                        }
                        else
                        {
                            bRect.Y = cRect.Bottom;
                            bRect.Height = 0;
                        }
                        break;
                    }

                // An empty text rectangle makes RenderString skip drawing.
                case ForeGroundPicturePositionEnum.PictureOnly:
                    _alignRectHorz(horzAlign, ref bRect, imgsz.Width);
                    _alignRectVert(vertAlign, ref bRect, imgsz.Height);
                    tRect = Rectangle.Empty;
                    break;

                case ForeGroundPicturePositionEnum.TextOnly:
                    _alignRectHorz(horzAlign, ref tRect, textsz.Width);
                    _alignRectVert(vertAlign, ref tRect, textsz.Height);
                    bRect = Rectangle.Empty;
                    break;
            }
        }

        #endregion ComputeTextBitmapRect method

        #region RenderContent
        /// <summary>
        /// Draws any background image over r first. Text without a foreground image is drawn into r
        /// directly; anything else goes through content-rectangle layout.
        /// </summary>
        internal virtual void RenderContent(BaseStyle s, Graphics g, Rectangle r, string str)
		{
            if (r.Width <= 0 || r.Height <= 0)
                return;

			Image img = (Image)s.GetAttribute(AttributeFlags.BackgroundImage);
			if (img != null)
                RenderImage(s, g, r, img);

            img = (Image)s.GetAttribute(AttributeFlags.ForegroundImage);
			ForeGroundPicturePositionEnum mapPos = (ForeGroundPicturePositionEnum)s.GetAttribute(AttributeFlags.ForegroundImagePos);

			bool hasStr = str != null && str.Length > 0;

			// Passing r.Size as the text size makes the alignment helpers keep the full rectangle,
			// so alignment is left to the string format. With PictureOnly positioning, the text
			// rectangle becomes empty and nothing is drawn.
			if(hasStr && img == null)
			{
                UpdateStringFormat(s, str);

				Font f = (Font)s.GetAttribute(AttributeFlags.Font);
				Rectangle sRect, dRect;
                ComputeTextBitmapRect(s, r, mapPos, r.Size, Size.Empty, out sRect, out dRect);
                RenderString(s, g, sRect, str);
			}
			else
			{
				// Reached when a foreground image exists or the text is empty. With neither, both
				// sizes stay empty and nothing beyond the background image is drawn.
				Size strSize = Size.Empty;
				Size imgSize = Size.Empty;

				if(img != null)
					imgSize = img.Size;

                Rectangle cRect = GetContentRectangle(s, r);

				Rectangle strRect, imgRect;
				Rectangle layoutRect = cRect;


				strRect = cRect;
				imgRect = cRect;

                // strRect = isolated area for string if no img

				if(mapPos != ForeGroundPicturePositionEnum.TopOfText &&
					mapPos != ForeGroundPicturePositionEnum.BottomOfText)
					strRect.Width -= imgSize.Width;

				if(hasStr)
				{
                    UpdateStringFormat(s, str);

					Font f = (Font)s.GetAttribute(AttributeFlags.Font);
                    SizeF sz = strRect.Size;
                    strSize = MeasureString(str, f, sz, g, m_Format);
				}

                // Overwrites the measuring rectangles with the final text and image placement
                // inside the content rectangle.
                ComputeTextBitmapRect(s, layoutRect, mapPos, strSize, imgSize, out strRect, out imgRect);

				// draw img
				if(img != null && imgRect.Left != imgRect.Right && imgRect.Top != imgRect.Bottom)
				{
					// g.Clip hands back a copy of the clip region, which is restored after drawing
					// and then released by the using block.
					using (Region oldClip = g.Clip)
					{
                        // Clipping to the layout rectangle cuts off an image larger than the
                        // content area.
                        g.SetClip(layoutRect, CombineMode.Intersect);
					    g.DrawImage(img, imgRect);
					    g.Clip = oldClip;
					}
				}

				// draw string
				if(hasStr && (strRect.Left != strRect.Right && strRect.Top != strRect.Bottom))
				{
					// The text rectangle is already placed by ComputeTextBitmapRect, so AlignHorz
					// is forced to Near while drawing, so the format does not shift the text a
					// second time. The style's own value is put back afterward.
					AlignHorzEnum opt = (AlignHorzEnum)s.GetAttribute(AttributeFlags.AlignHorz);
					s.SetAttribute(AttributeFlags.AlignHorz, AlignHorzEnum.Near);
					RenderString(s, g, strRect, str);
					s.SetAttribute(AttributeFlags.AlignHorz, opt);
				}
			}
		}

        /// <summary>
        /// The image is drawn per AlignImage, and then the text goes into whatever area
        /// GetTextRectangle leaves beside it. Returns early when there is neither text nor image.
        /// </summary>
        internal virtual void RenderContent(BaseStyle s, Graphics g, Rectangle r, string str,
            Image img)
        {
            if (r.Width <= 0 || r.Height <= 0)
                return;

            bool hasImg = img != null;
            bool hasStr = str != null && str.Length > 0;
            if (!hasStr && !hasImg)
                return;
            if (hasImg)
                this.RenderImage(s, g, r, img);

            if (hasImg && hasStr)
                r = GetTextRectangle(s, r, img);

            if (hasStr)
                this.RenderString(s, g, r, str);
        }

        /// <summary>
        /// Stretch fills r and distorts the image. Fill keeps the aspect ratio and centers the
        /// image. Scale draws into the fitted rectangle, and the other placements draw the image at
        /// its own size, cropped from its top-left corner.
        /// </summary>
        internal virtual void RenderImage(BaseStyle s, Graphics g,
            Rectangle r, Image img)
        {
            AlignImageEnum align = (AlignImageEnum)s.GetAttribute(AttributeFlags.AlignImage);

            switch (align)
            {
                case AlignImageEnum.Stretch:
                    g.DrawImage(img, r);
                    break;

                case AlignImageEnum.Tile:
                    // The texture is tiled from the brush's origin, not from r's corner.
                    TextureBrush tb = new TextureBrush(img);
                    g.FillRectangle(tb, r);
                    break;

                case AlignImageEnum.Fill:
                    // Example: an image of 40x40 in a 100x50 rectangle is drawn at 50x50, offset
                    // 25 pixels right.
                    g.DrawImage(img, GetImageRectangle(r, img.Size));
                    break;

                case AlignImageEnum.Hide:
                    break;

                default:
                    Rectangle imgRect = this.GetImageRectangle(s, r, img);
                    if (imgRect.Width > 0 && imgRect.Height > 0)
                    {
                        if (align == AlignImageEnum.Scale)
                        {
                            g.DrawImage(img, imgRect);
                        }
                        else
                        {
                            // Example: a 50x50 image centered in a 30x30 rectangle shows only its
                            // top-left 30x30 pixels.
                            Rectangle srcRect =
                                new Rectangle(0, 0, imgRect.Width, imgRect.Height);
                            g.DrawImage(img, imgRect, srcRect, GraphicsUnit.Pixel);
                        }
                    }
                    break;
            }
        }


        /// <summary>
        /// Draws with TextRenderer only when the format converts and ForeColor is a SolidBrush.
        /// Other brushes, such as gradients, fall back to Graphics.DrawString.
        /// </summary>
        internal virtual void RenderString(BaseStyle s, Graphics g,
            Rectangle r, string str)
        {
            if (str.Length == 0 || r.Width <= 0 || r.Height <= 0)
                return;

            Font font = (Font)s.GetAttribute(AttributeFlags.Font);
            Brush brush = (Brush)s.GetAttribute(AttributeFlags.ForeColor);
            this.UpdateStringFormat(s, str);
            string cStr = str;

            if (!UseCompatibleTextRendering)
            {
                TextFormatFlags tf = TextFormatFlags.Default;

                // Counts lines by '\n'; more than one line clears SingleLine, so each line still
                // appears under NoWrap.
                string[] asSplit = cStr.Split(new Char[] { '\n' }); ;
                int rows = asSplit.Length;

                if (ConvertStringFormatToTextFormatFlags(m_Format, out tf, rows > 1)
                    && brush is SolidBrush)
                    TextRenderer.DrawText(g, cStr, font, r, ((SolidBrush)brush).Color, tf);
                else
                    g.DrawString(cStr, font, brush, r, m_Format);
            }
            else
                g.DrawString(cStr, font, brush, r, m_Format);
        }

		/// <summary>
		/// Enum.HasFlag is true when every bit of value is set in variable, so a zero-valued flag
		/// always tests true.
		/// </summary>
		public static bool HasFlag(Enum variable, Enum value)
		{
            return variable.HasFlag(value);
		}

        /// <summary>
        /// Translates the shared StringFormat into TextRenderer flags. It returns false for
        /// vertical text or DisplayFormatControl, which makes callers fall back to GDI+.
        /// </summary>
        private bool ConvertStringFormatToTextFormatFlags(StringFormat sf, out TextFormatFlags tf, bool multiline)
        {
            // These flags make TextRenderer honor the Graphics clip and translation, as DrawString
            // does.
            tf = TextFormatFlags.PreserveGraphicsClipping |
                TextFormatFlags.PreserveGraphicsTranslateTransform;

            if (HasFlag(sf.FormatFlags, StringFormatFlags.DirectionVertical) ||
                HasFlag(sf.FormatFlags, StringFormatFlags.DisplayFormatControl))
            {
                // unsupported flag (NoFontFallback is supported)
                return false;
            }

            // Near adds nothing, because the left and top TextFormatFlags are zero.
            switch (sf.Alignment)
            {
                case StringAlignment.Center:
                    tf |= TextFormatFlags.HorizontalCenter;
                    break;
                case StringAlignment.Far:
                    tf |= TextFormatFlags.Right;
                    break;
            }

            // WordBreak is always on, so only the SingleLine flag from NoWrap keeps text on one
            // line.
            tf |= TextFormatFlags.WordBreak;

            if (HasFlag(sf.FormatFlags, StringFormatFlags.DirectionRightToLeft))
            {
                tf |= TextFormatFlags.RightToLeft;
            }
            if (HasFlag(sf.FormatFlags, StringFormatFlags.FitBlackBox))
            {
                tf |= TextFormatFlags.NoPadding;
            }
            // LineLimit also adds TextBoxControl.
            if (HasFlag(sf.FormatFlags, StringFormatFlags.LineLimit))
            {
                tf |= TextFormatFlags.WordBreak;
                tf |= TextFormatFlags.TextBoxControl;
            }
            if (HasFlag(sf.FormatFlags, StringFormatFlags.NoWrap))
            {
                tf |= TextFormatFlags.SingleLine;
            }

            if (sf.HotkeyPrefix == System.Drawing.Text.HotkeyPrefix.Hide)
            {
                tf |= TextFormatFlags.HidePrefix;
            }
            if (sf.HotkeyPrefix == System.Drawing.Text.HotkeyPrefix.None)
            {
                tf |= TextFormatFlags.NoPrefix;
            }
            if (sf.LineAlignment == StringAlignment.Center)
            {
                tf |= TextFormatFlags.VerticalCenter;
            }
            if (sf.LineAlignment == StringAlignment.Far)
            {
                tf |= TextFormatFlags.Bottom;
            }
            // Character, Word and None trimming add no flag, so those modes do not carry over to
            // TextRenderer.
            if (sf.Trimming == StringTrimming.EllipsisCharacter)
            {
                tf |= TextFormatFlags.EndEllipsis;
            }
            if (sf.Trimming == StringTrimming.EllipsisWord)
            {
                tf |= TextFormatFlags.WordEllipsis;
            }
            if (sf.Trimming == StringTrimming.EllipsisPath)
            {
                tf |= TextFormatFlags.PathEllipsis;
            }

            // Right-to-left also adds Right, alongside whatever horizontal flag the alignment
            // switch chose.
            if (HasFlag(sf.FormatFlags, StringFormatFlags.DirectionRightToLeft))
            {
                tf |= TextFormatFlags.RightToLeft;
                tf |= TextFormatFlags.Right;
            }

            // Multi-line text drops SingleLine so each line break is honored.
            if (multiline) {
                tf &= ~TextFormatFlags.SingleLine;
            }
            return true;
        }	
		#endregion

		#region Miscelleanous methods

		/// <summary>
		/// Creates new unique name.
		/// </summary>
		/// <returns>The new unique name in form StyleN.</returns>
		internal virtual string CreateUniqueName()
		{
            // Tries Style1, Style2 and so on from the stored index. Example: with the index at 1
            // and Style1 and Style2 taken, it returns Style3 and stores 4. Numbers below the
            // stored index are not tried again, even if freed.
            long index = this._uniqueIdx;
            for(; ;)
            {
                string name = "Style" + index;
                if (!this.HasStyle(name))
                {
                    this._uniqueIdx = index + 1;
                    return name;
                }

                ++index;
            }
		}
        #region GetImageRectangle
        /// <summary>
        /// Fits the image inside the box with its aspect ratio kept, then centers it. Example: box
        /// 100x50, image 40x40 gives k1 1.25 and k2 2.5, so the width becomes 50 and the 50x50
        /// result is offset 25 pixels right.
        /// </summary>
        internal static Rectangle GetImageRectangle(Rectangle boards, Size imgSize)
        {
            Rectangle r = boards;

            double k1 = ((double)r.Height) / ((double)imgSize.Height);
            double k2 = ((double)r.Width) / ((double)imgSize.Width);
            if(k1 < k2)
                r.Width = (int)Math.Round(k1 * ((double)imgSize.Width));
            else
                r.Height = (int)Math.Round(k2 * ((double)imgSize.Height));

            int offsetY = boards.Height - r.Height;
            int offsetX = boards.Width - r.Width;
            r.Offset(offsetX / 2, offsetY / 2);
            return r;
        }

        /// <summary>
        /// Hide, Stretch, Tile and Fill use the whole rectangle. Other placements first clip the
        /// image size to r, so the result is never larger than the image. An unmatched value leaves
        /// that box at r's top-left corner.
        /// </summary>
        internal virtual Rectangle GetImageRectangle(BaseStyle s,
				Rectangle r, Image img)
		{
			AlignImageEnum align = (AlignImageEnum)
				s.GetAttribute(AttributeFlags.AlignImage);

			switch (align)
			{
				case AlignImageEnum.Hide:
				case AlignImageEnum.Stretch:
				case AlignImageEnum.Tile:
					return r;
				case AlignImageEnum.Fill:
                    return r;
			}

			Rectangle boards = r;

			Size imageSize = img.Size;

			if( imageSize.Width < r.Width )
				boards.Width = imageSize.Width;
			if( imageSize.Height < r.Height )
				boards.Height = imageSize.Height;

			int ty = r.Height - boards.Height;
			int tx = r.Width - boards.Width;

			switch (align)
			{
				case AlignImageEnum.Left:
					boards.Offset(0, ty / 2);
					break;

				case AlignImageEnum.Top:
					boards.Offset(tx / 2, 0);
					break;

				case AlignImageEnum.Right:
					boards.Offset(tx, ty / 2);
					break;

				case AlignImageEnum.Bottom:
					boards.Offset(tx / 2, ty);
					break;

				case AlignImageEnum.Center:
					boards.Offset(tx / 2, ty / 2);
					break;

				case AlignImageEnum.Scale:
					// Scale shrinks the clipped box to the image's aspect ratio with integer math.
					// Example: r 30x30 and image 60x40 give 30x20, offset 5 pixels down.
					if (boards.Width * imageSize.Height > boards.Height * imageSize.Width)
						boards.Width = boards.Height * imageSize.Width / imageSize.Height;
					else
						boards.Height = boards.Width * imageSize.Height / imageSize.Width;
					ty = r.Height - boards.Height;
					tx = r.Width - boards.Width;
					boards.Offset(tx / 2, ty / 2);
					break;
			}
			return boards;
		}
        #endregion

		/// <summary>
		/// Removes the image width or height plus Spacing from the side the image occupies.
		/// Example: r (0,0,100,20), image 16 wide, Spacing 2 and Left give (18,0,82,20). Center,
		/// Scale and Hide leave r whole.
		/// </summary>
		internal virtual Rectangle GetTextRectangle(BaseStyle s,
				Rectangle r, Image img)
		{
			AlignImageEnum align = (AlignImageEnum)
				s.GetAttribute(AttributeFlags.AlignImage);

			// These placements paint the image across the whole rectangle, so the text keeps all
			// of r.
			if (align == AlignImageEnum.Stretch ||
				align == AlignImageEnum.Tile ||
				align == AlignImageEnum.Fill)
				return r;

			int spacing = (int)s.GetAttribute(AttributeFlags.Spacing);
			int wd = img.Width + spacing;
			int ht = img.Height + spacing;

			switch (align)
			{
				case AlignImageEnum.Left:
					r.X += wd;
					r.Width -= wd;
					break;

				case AlignImageEnum.Top:
					r.Y += ht;
					r.Height -= ht;
					break;

				case AlignImageEnum.Right:
					r.Width -= wd;
					break;

				case AlignImageEnum.Bottom:
					r.Height -= ht;
					break;
			}

			return r;
		}

        /// <summary>
        /// Rewrites the shared format's trimming, wrap flags, direction, alignment and line
        /// alignment from the style's resolved attributes. Other format flags are left as they
        /// were.
        /// </summary>
        internal virtual void UpdateStringFormat(BaseStyle s, string str)
		{
			m_Format.Trimming = (StringTrimming)s.
				GetAttribute(AttributeFlags.Trimming);

			TextWrapping t = (TextWrapping)s.GetAttribute(AttributeFlags.WrapText);
			switch (t)
			{
				// Wrapping with LineLimit lays out only whole lines.
				case TextWrapping.Wrap:
					m_Format.FormatFlags &= ~StringFormatFlags.NoWrap;
					m_Format.FormatFlags |= StringFormatFlags.LineLimit;
					break;

				// Without LineLimit, a partly visible last line may still be drawn.
				case TextWrapping.WrapWithOverflow:
					m_Format.FormatFlags &= ~StringFormatFlags.NoWrap;
					m_Format.FormatFlags &= ~StringFormatFlags.LineLimit;
					break;

				default:
				case TextWrapping.NoWrap:
					m_Format.FormatFlags |= StringFormatFlags.NoWrap;
					m_Format.FormatFlags &= ~StringFormatFlags.LineLimit;
					break;
			}

			bool rtl = (bool)s.GetAttribute(AttributeFlags.RTL);
			if (rtl)
			{
				// Far alignment is set when the style has no AlignHorz of its own. The switch
				// below then assigns Alignment again from the resolved AlignHorz.
				m_Format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
				if (!s.HasAttribute(AttributeFlags.AlignHorz))
					m_Format.Alignment = StringAlignment.Far;
			}
			else
				m_Format.FormatFlags &= ~StringFormatFlags.DirectionRightToLeft;

			AlignHorzEnum opt = (AlignHorzEnum)
				s.GetAttribute(AttributeFlags.AlignHorz);

			switch (opt)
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

				// General right-aligns text that GetGeneralAlignment finds numeric and left-aligns
				// all other text.
				case AlignHorzEnum.General:
					m_Format.Alignment = GetGeneralAlignment(str);
					break;
			}

			AlignVertEnum opt1 = (AlignVertEnum)
				s.GetAttribute(AttributeFlags.AlignVert);

			// An AlignVert value outside these three leaves the previous line alignment in place.
			switch (opt1)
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
		}

        /// <summary>
        /// Far for text that ValueConverter.IsNumericText accepts, Near for everything else.
        /// </summary>
        protected virtual StringAlignment GetGeneralAlignment(string s)
        {
			if(global::App.Drag.ValueConverter.IsNumericText(s))
				return StringAlignment.Far;

            return StringAlignment.Near;
        }

        /// <summary>
        /// Shrinks r by each margin; the result can have negative size when the margins exceed it.
        /// Example: (0,0,10,10) with margins 3 on every side becomes (3,3,4,4).
        /// </summary>
        internal static Rectangle InnerRect(Rectangle r, Margins m)
        {
            r.X += m.Left;
            r.Y += m.Top;
            r.Width -= m.Left + m.Right;
            r.Height -= m.Top + m.Bottom;
            return r;
        }

		#region Dump (for debugging)
		/// <summary>
		/// Writes the style count, then the base style, then each registered style to the console.
		/// </summary>
		internal void Dump()
		{
			Console.WriteLine("=============================================");
			Console.WriteLine("Style Context with {0} styles", this.m_Styles.Count);
			Console.WriteLine("=============================================");
			this.GetBaseStyle().Dump();
			Console.WriteLine("=============================================");
			foreach (BaseStyle sr in this.GetStyles())
				sr.Dump();
			Console.WriteLine("=============================================\n\n");
		}
		#endregion

		#endregion Miscelleanous methods

        #endregion methods







        #endregion //interface
    }
}
