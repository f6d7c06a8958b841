// The source drawels of the print document's engine (C1.C1PrintDocument.DocEngine.Src): DrawelBase, Drawel,
// DrawelArea, PageFrame, DrawelPageSetting, DrawelRoot, DrawelText, DrawelImage, DrawelMarkup, DrawelOwnerDraw,
// DrawelRichText, DrawelInput, RepeatType, and the shape paths that Src/PageInfos.cs names. No part declares them:
// written from their callers - the page layout (DocEngine/DocDoc.cs) resolves each drawel on the current page
// (ResolveLengths, retried on a new page while it does not fit), the render engine (DocEngine/RenderEngine.cs) reads
// each drawel's layout on a page (faq, CalcAbsX/CalcAbsY), and Src/DrawelBaseText.cs, DrawelNewPage.cs,
// DrawelShape.cs derive from them. Children are stacked top to bottom (or left to right) in their parent's content
// box; a parent with no height grows with them; a text that does not fit is split at a line and continues on the
// next page; a drawel that repeats is laid out again at the top of each next page while its parent goes on.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using C1.Util;
using C1.C1PrintDocument.Util;
using Units = C1.C1PrintDocument.DocEngine.Src.LengthUnit.Units;

namespace C1.C1PrintDocument.DocEngine.Src
{
	public enum RepeatType
	{
		None = 0,
		/// <summary>Laid out again at the top of each page its parent continues on.</summary>
		EveryPage
	}

	public abstract class DrawelBase : C1TreeNode, IDrawel
	{
		public enum LengthTypeEnum
		{
			X,
			Y,
			Width,
			Height
		}

		private readonly string name;
		private RelLength x, y, width, height;
		private bool hasUnits = false;
		private Units units;
		private Names.StackDirection stacking = Names.StackDirection.ttb;
		private C1DSides margins = new C1DSides();
		private C1DSides borders = new C1DSides();
		private C1DSides padding = new C1DSides();
		private C1.C1PrintDocument.Util.Widths borderWidths = null;
		private static long lastId = 0;
		private readonly long id = System.Threading.Interlocked.Increment(ref lastId);
		private readonly Hashtable layouts = new Hashtable();
		private bool resolveComplete = false;

		protected DrawelBase(string name)
		{
			this.name = name;
		}

		public string Name { get { return name; } }

		public RelLength X { get { return x; } set { x = value; } }
		public RelLength Y { get { return y; } set { y = value; } }
		public RelLength Width { get { return width; } set { width = value; } }
		public RelLength Height { get { return height; } set { height = value; } }
		string IDrawel.Width { set { width = value == null ? null : new RelLength(value); } }
		string IDrawel.Height { set { height = value == null ? null : new RelLength(value); } }

		/// <summary>
		/// The units of lengths that name none; a drawel that sets none takes its parent's, the root lpix.
		/// </summary>
		public Units LengthUnits
		{
			get { return GetLengthUnits(); }
			set { units = value; hasUnits = true; }
		}

		public Names.StackDirection Stacking { get { return stacking; } set { stacking = value; } }
		/// <summary>The side widths, in lpix: outside the border, the border, inside the border.</summary>
		public C1DSides Margins { get { return margins; } set { margins = value; } }
		/// <summary>The border's widths; when BorderWidths is set, taken from it.</summary>
		public C1DSides Borders
		{
			get { return borderWidths != null ? ToLpix(borderWidths) : borders; }
			set { borders = value; borderWidths = null; }
		}
		/// <summary>The border's widths in their own units (points when none), as the document's styles give them.</summary>
		public C1.C1PrintDocument.Util.Widths BorderWidths { get { return borderWidths; } set { borderWidths = value; } }
		/// <summary>A number that tells the drawel apart from the others (for lengths that refer to it).</summary>
		public long Id { get { return id; } }

		private static C1DSides ToLpix(C1.C1PrintDocument.Util.Widths w)
		{
			return new C1DSides(Twips(w.Left), Twips(w.Top), Twips(w.Right), Twips(w.Bottom));
		}

		private static float Twips(C1.C1PrintDocument.Util.LengthInUnits l)
		{
			C1.C1PrintDocument.Util.LengthUnit.Units u = l.Units == C1.C1PrintDocument.Util.LengthUnit.Units.None ? C1.C1PrintDocument.Util.LengthUnit.Units.Pt : l.Units;
			return C1.C1PrintDocument.Util.LengthUnit.Convert(l.Length, u, C1.C1PrintDocument.Util.LengthUnit.Units.Tw);
		}
		public C1DSides Padding { get { return padding; } set { padding = value; } }

		public bool ResolveComplete { get { return resolveComplete; } set { resolveComplete = value; } }

		public Units GetLengthUnits()
		{
			if (hasUnits)
				return units;
			DrawelBase parent = Parent as DrawelBase;
			return parent != null ? parent.GetLengthUnits() : Units.twips;
		}

		public RelLength GetLength(LengthTypeEnum lengthType)
		{
			switch (lengthType)
			{
				case LengthTypeEnum.X: return x;
				case LengthTypeEnum.Y: return y;
				case LengthTypeEnum.Width: return width;
				case LengthTypeEnum.Height: return height;
				default: throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// The widths of the margins, borders and paddings together.
		/// </summary>
		public C1DSides GetSideWidths()
		{
			C1DSides b = Borders;
			return new C1DSides(
				margins.Left + b.Left + padding.Left,
				margins.Top + b.Top + padding.Top,
				margins.Right + b.Right + padding.Right,
				margins.Bottom + b.Bottom + padding.Bottom);
		}

		// the layout on a page, or null when the drawel is not on it
		internal PageLayout faq(int pageId)
		{
			return (PageLayout)layouts[pageId];
		}

		internal PageLayout ProvideLayout(int pageId)
		{
			PageLayout l = faq(pageId);
			if (l == null)
			{
				l = new PageLayout(pageId);
				layouts[pageId] = l;
			}
			return l;
		}

		internal void RemoveLayout(int pageId)
		{
			layouts.Remove(pageId);
		}

		internal void ClearLayouts()
		{
			layouts.Clear();
			resolveComplete = false;
		}

		// a resolved value on the page
		public float fas(PageInfo pg, LengthTypeEnum lengthType)
		{
			PageLayout l = faq(pg.PageId);
			return l == null ? 0 : l.GetValueFor(lengthType);
		}

		// moves the drawel on the page
		public void fav(PageInfo pg, float x, float y)
		{
			PageLayout l = ProvideLayout(pg.PageId);
			l.X = x;
			l.Y = y;
		}

		/// <summary>
		/// Forgets the drawel's layout on the page, so it is laid out there again.
		/// </summary>
		protected internal virtual void PrepareForRepeat(PageInfo pi)
		{
			RemoveLayout(pi.PageId);
		}

		// position relative to the origin of the page part (page header: the top of the page area; body and footer:
		// the top of the body)
		internal float CalcRelX(PageInfo pg)
		{
			DrawelBase parent = Parent as DrawelBase;
			float x = faq(pg.PageId).X;
			return parent == null ? x : parent.CalcRelX(pg) + parent.GetSideWidths().Left + x;
		}

		internal float CalcRelY(PageInfo pg)
		{
			DrawelBase parent = Parent as DrawelBase;
			float y = faq(pg.PageId).Y;
			return parent == null ? y : parent.CalcRelY(pg) + parent.GetSideWidths().Top + y;
		}

		public float CalcAbsX(PageInfo pg)
		{
			return pg.CurrPageX + CalcRelX(pg);
		}

		public float CalcAbsY(PageInfo pg)
		{
			float origin = pg.CurrPagePart == PageInfo.PagePart.Head ? pg.CurrPageY - pg.PageHeaderHeight : pg.CurrPageY;
			return origin + CalcRelY(pg);
		}
	}

	public abstract class Drawel : DrawelBase
	{
		private float rotation = 0;
		private int layer = 0;
		private int borderLayerShift = 0;
		private RepeatType repeat = RepeatType.None;
		private bool selfResolved = false;
		private C1.C1PrintDocument.Util.C1DColors borderColors = null;
		private Color backColor = Color.Empty;
		private Image backgroundImage = null;
		private C1.C1PrintDocument.Util.C1DImageAlign backgroundImageAlign = null;

		protected Drawel(string name)
			: base(name)
		{
		}

		public float Rotation { get { return rotation; } set { rotation = value; } }
		public int Layer { get { return layer; } set { layer = value; } }
		/// <summary>When not 0, the border is drawn on the layer this far from the content's.</summary>
		public int BorderLayerShift { get { return borderLayerShift; } set { borderLayerShift = value; } }
		public RepeatType Repeat { get { return repeat; } set { repeat = value; } }
		/// <summary>The colors of the border's sides (black when not set).</summary>
		public C1.C1PrintDocument.Util.C1DColors BorderColors { get { return borderColors; } set { borderColors = value; } }
		/// <summary>The color that fills the drawel inside its border (none when empty or transparent).</summary>
		public Color BackColor { get { return backColor; } set { backColor = value; } }
		public Image BackgroundImage { get { return backgroundImage; } set { backgroundImage = value; } }
		public C1.C1PrintDocument.Util.C1DImageAlign BackgroundImageAlign { get { return backgroundImageAlign; } set { backgroundImageAlign = value; } }
		/// <summary>The font of the drawel's text (none for a drawel without text).</summary>
		public virtual Font Font { get { return null; } set { } }
		/// <summary>The color of the drawel's text or lines.</summary>
		public virtual Color Color { get { return Color.Black; } }
		/// <summary>What an exporter keeps with the drawel while it writes it (the HTML exporter: its style).</summary>
		public object InternalExportData;
		/// <summary>The hyperlinks of the drawel.</summary>
		public System.Collections.ArrayList C1Hyperlinks = new System.Collections.ArrayList();

		/// <summary>
		/// True once all of the drawel's own content is placed.
		/// </summary>
		public bool IsFullyResolved
		{
			get { return selfResolved; }
		}

		/// <summary>
		/// The width the drawel takes when none is set; null fills the parent's content box.
		/// </summary>
		public virtual RelLength GetAutoWidth(PageInfo pi)
		{
			return null;
		}

		/// <summary>
		/// The height of the content (what remains of it on a split drawel) when none is set, in the width that the
		/// drawel has on the page.
		/// </summary>
		public virtual RelLength GetAutoHeight(PageInfo pi)
		{
			return RelativeLength.Zero;
		}

		protected virtual bool HasSelfContent
		{
			get { return false; }
		}

		/// <summary>
		/// Places as much of the content as fits in maxH; returns (the height placed, null when nothing remains),
		/// or null when the drawel can't be split.
		/// </summary>
		protected virtual Pair SplitOrResize(PageInfo pi, float maxW, float maxH)
		{
			return null;
		}

		/// <summary>
		/// Called when the rest of the content is placed on the page.
		/// </summary>
		protected virtual void SetSelfResolved(int pageId)
		{
			selfResolved = true;
		}

		protected virtual void ResetGenerationInfo()
		{
			selfResolved = false;
			ClearLayouts();
		}

		private static readonly NodeProc resetProc = new NodeProc(ResetNode);

		private static void ResetNode(ITreeNode node, object arg)
		{
			((Drawel)node).ResetGenerationInfo();
		}

		internal void ResetGenerationInfoOfSubTree()
		{
			TraverseSubTree(resetProc, null);
		}

		/// <summary>
		/// Draws the drawel's content on the page in the rectangle (in the graphics' page unit).
		/// </summary>
		public virtual void Draw(Graphics graphics, long pageId, int pageNo, int pageCount, RectangleF rect, C1.C1PrintDocument.DocumentDrawMode drawMode)
		{
		}

		// a rectangle in lpix in the graphics' page unit
		internal static RectangleF ToGraphics(Graphics g, RectangleF rect)
		{
			float k;
			switch (g.PageUnit)
			{
				case GraphicsUnit.Point: k = 1f / 20f; break;
				case GraphicsUnit.Inch: k = 1f / 1440f; break;
				case GraphicsUnit.Millimeter: k = 25.4f / 1440f; break;
				case GraphicsUnit.Document: k = 300f / 1440f; break;
				default: k = g.DpiX / 1440f; break;
			}
			return new RectangleF(rect.X * k, rect.Y * k, rect.Width * k, rect.Height * k);
		}

		// the last earlier sibling that is on the page
		private DrawelBase PrevOnPage(int pageId)
		{
			for (C1TreeNode n = PrevSibling; n != null; n = n.PrevSibling)
			{
				DrawelBase d = n as DrawelBase;
				if (d != null && d.faq(pageId) != null)
					return d;
			}
			return null;
		}

		/// <summary>
		/// Lays the drawel out on the page. Returns false when it does not fit there (infoChanged: it could not be
		/// placed at all), true when it, or the part of it that fits, is placed.
		/// </summary>
		public virtual bool ResolveLengths(PageInfo pg, out bool infoChanged)
		{
			infoChanged = false;
			if (faq(pg.PageId) != null)
				return true;

			DrawelBase parent = Parent as DrawelBase;
			PageLayout pl = null;
			if (parent != null)
			{
				pl = parent.faq(pg.PageId);
				if (pl == null && parent is Drawel)
				{
					bool ic;
					((Drawel)parent).ResolveLengths(pg, out ic);
					pl = parent.faq(pg.PageId);
				}
				if (pl == null)
					return false;
			}
			Units u = GetLengthUnits();
			C1DSides psides = parent == null ? new C1DSides() : parent.GetSideWidths();
			float parentW = parent == null ? pg.CurrPageWidth : pl.Width - psides.Left - psides.Right;
			float parentH = parent == null ? pg.CurrPageHeight : pl.Height - psides.Top - psides.Bottom;
			bool ltr = parent != null && parent.Stacking == Names.StackDirection.ltr;

			// position: after the previous sibling on this page
			float x = 0, y = 0;
			DrawelBase prev = parent == null ? null : PrevOnPage(pg.PageId);
			if (prev != null)
			{
				PageLayout prl = prev.faq(pg.PageId);
				if (ltr)
					x = prl.X + prl.Width;
				else
					y = prl.Y + prl.Height;
			}
			if (X != null && !X.IsAlignment)
				x = X.ToLpix(u, parentW, parentH, pg, true);
			if (Y != null && !Y.IsAlignment)
				y = Y.ToLpix(u, parentW, parentH, pg, false);

			PageLayout l = ProvideLayout(pg.PageId);
			l.X = x;
			l.Y = y;
			if (Width != null)
				l.Width = Width.ToLpix(u, parentW, parentH, pg, true);
			else
			{
				RelLength aw = GetAutoWidth(pg);
				C1DSides s0 = GetSideWidths();
				l.Width = aw != null ? aw.ToLpix(u) + s0.Left + s0.Right : Math.Max(0, parentW - x);
			}
			// aligned in the room the parent leaves: horizontally now, vertically (in a parent of a set height) once
			// the height is known
			if (X != null && X.IsAlignment)
				l.X = x + Math.Max(0, parentW - x - l.Width) * X.AlignmentFactor;
			bool alignV = Y != null && Y.IsAlignment && parent != null && parent.Height != null;

			C1DSides sides = GetSideWidths();
			bool body = pg.CurrPagePart == PageInfo.PagePart.Body && !pg.joq;
			// the room left in the body below the drawel's top
			float space = float.MaxValue;
			if (pg.CurrPagePart == PageInfo.PagePart.Body)
			{
				float top = (parent == null ? 0 : parent.CalcRelY(pg) + psides.Top) + y;
				space = pg.CurrPageHeight - top;
			}

			if (Repeat != RepeatType.None && pg.CurrPagePart == PageInfo.PagePart.Body)
			{
				Drawel owner = parent as Drawel;
				if (owner != null && owner.ResolveComplete)
				{
					// the parent has ended: nothing to repeat on this page
					RemoveLayout(pg.PageId);
					return true;
				}
				if (!pg.joo.Contains(this))
					pg.joo.Push(this);
			}

			float h;
			if (!IsLeaf)
			{
				h = Height != null ? Height.ToLpix(u, parentW, parentH, pg, false) : sides.Top + sides.Bottom;
				if (body && (space <= 0 || (Height != null && h > space)))
				{
					RemoveLayout(pg.PageId);
					infoChanged = Height != null && h > space;
					return false;
				}
				l.Height = h;
				if (alignV)
					l.Y = y + Math.Max(0, parentH - y - l.Height) * Y.AlignmentFactor;
				GrowParents(pg);
				return true;
			}

			if (Height != null)
				h = Height.ToLpix(u, parentW, parentH, pg, false);
			else
				h = (HasSelfContent ? GetAutoHeight(pg).ToLpix(u) : 0) + sides.Top + sides.Bottom;

			if (!body || h <= space)
			{
				l.Height = h;
				SetSelfResolved(pg.PageId);
				if (alignV)
					l.Y = y + Math.Max(0, parentH - y - l.Height) * Y.AlignmentFactor;
				GrowParents(pg);
				return true;
			}
			Pair part = Height == null ? SplitOrResize(pg, l.Width - sides.Left - sides.Right, space - sides.Top - sides.Bottom) : null;
			if (part == null || (float)part.First <= 0)
			{
				// does not fit here: tried again on a new page
				RemoveLayout(pg.PageId);
				infoChanged = true;
				return false;
			}
			l.Height = (float)part.First + sides.Top + sides.Bottom;
			if (part.Second == null)
				SetSelfResolved(pg.PageId);
			if (alignV)
				l.Y = y + Math.Max(0, parentH - y - l.Height) * Y.AlignmentFactor;
			GrowParents(pg);
			return true;
		}

		// a parent with no height of its own grows to hold the drawel on the page
		private void GrowParents(PageInfo pg)
		{
			PageLayout cl = faq(pg.PageId);
			DrawelBase parent = Parent as DrawelBase;
			while (parent != null && parent.Height == null)
			{
				PageLayout pl = parent.faq(pg.PageId);
				if (pl == null)
					break;
				C1DSides s = parent.GetSideWidths();
				float need = cl.Y + cl.Height + s.Top + s.Bottom;
				if (pl.Height >= need)
					break;
				pl.Height = need;
				cl = pl;
				parent = parent.Parent as DrawelBase;
			}
		}
	}

	/// <summary>
	/// A box that holds other drawels.
	/// </summary>
	public class DrawelArea : Drawel, IDrawelArea
	{
		public DrawelArea()
			: base("area")
		{
		}

		public DrawelArea(string name)
			: base(name)
		{
		}

		// "block,ttb": the children are blocks stacked in the direction named
		string IDrawelArea.Stack
		{
			set
			{
				foreach (string s in value.Split(','))
					if (Enum.IsDefined(typeof(Names.StackDirection), s.Trim()))
						Stacking = (Names.StackDirection)Enum.Parse(typeof(Names.StackDirection), s.Trim());
			}
		}

		void IDrawelArea.AppendChild(IDrawel child)
		{
			AppendChild(child);
		}
	}

	/// <summary>
	/// A drawel that sets the page (its settings and printable area) and the page numbers from here on.
	/// </summary>
	public abstract class DrawelPageSetting : Drawel
	{
		private PageSettings pageSettings = null;
		private DrawelBase pageSizeDrawel = null;
		private int pageNoBase = int.MinValue;

		protected DrawelPageSetting(string name)
			: base(name)
		{
		}

		public PageSettings PageSettings { get { return pageSettings; } set { pageSettings = value; } }

		/// <summary>
		/// The printable area of the page: X and Y are the left and top margins, Width and Height its size.
		/// </summary>
		public DrawelBase PageSizeDrawel { get { return pageSizeDrawel; } set { pageSizeDrawel = value; } }

		/// <summary>
		/// The number of the next page, or int.MinValue to go on counting.
		/// </summary>
		public int PageNoBase { get { return pageNoBase; } set { pageNoBase = value; } }

		public bool HasPageSettings
		{
			get { return pageSettings != null || pageSizeDrawel != null; }
		}

		/// <summary>
		/// The printable area and the settings of the pages from here on; a letter page with inch margins when none
		/// are set.
		/// </summary>
		public DrawelBase GetPageSizeDrawel(out PageSettings ps)
		{
			ps = pageSettings != null ? pageSettings : new PageSettings();
			if (pageSizeDrawel == null)
			{
				DrawelArea a = new DrawelArea();
				a.LengthUnits = Units.inch;
				a.X = (RelLength)1f;
				a.Y = (RelLength)1f;
				a.Width = (RelLength)6.5f;
				a.Height = (RelLength)9f;
				pageSizeDrawel = a;
			}
			return pageSizeDrawel;
		}
	}

	/// <summary>
	/// A drawel whose page header and footer are laid out on each page opened while its content is laid out (the root
	/// is one: its header is on the first page too).
	/// </summary>
	public class PageFrame : DrawelPageSetting
	{
		private DrawelBase pageHeader = null;
		private DrawelBase pageFooter = null;

		public PageFrame()
			: base("pageFrame")
		{
		}

		public PageFrame(string name)
			: base(name)
		{
		}

		public DrawelBase PageHeader { get { return pageHeader; } set { pageHeader = value; } }
		public DrawelBase PageFooter { get { return pageFooter; } set { pageFooter = value; } }
	}

	/// <summary>
	/// The root of a document's drawels.
	/// </summary>
	public class DrawelRoot : PageFrame, IDrawelRoot
	{
		private bool reflowable = true;

		public DrawelRoot()
			: base("root")
		{
		}

		public DrawelRoot(string name)
			: base(name)
		{
		}

		/// <summary>Whether the document may be laid out anew (false for a document of page images).</summary>
		public bool Reflowable { get { return reflowable; } set { reflowable = value; } }

		/// <summary>
		/// Visits the tree's drawels in document order (a drawel before its children) until the visitor
		/// returns false; false when the walk was stopped.
		/// </summary>
		internal bool fax(mw visitor, object state)
		{
			return Visit(this, visitor, state);
		}

		private static bool Visit(DrawelBase drawel, mw visitor, object state)
		{
			if (!visitor(drawel, state))
				return false;
			if (drawel.Children != null)
				foreach (object child in drawel.Children)
				{
					DrawelBase d = child as DrawelBase;
					if (d != null && !Visit(d, visitor, state))
						return false;
				}
			return true;
		}

		public override bool ResolveLengths(PageInfo pg, out bool infoChanged)
		{
			// the first page of a layout: what an earlier layout left in the body is cleared (the page header and footer
			// are prepared on each page they are laid out on)
			if (pg.PageId == 0 && pg.CurrPagePart == PageInfo.PagePart.Body)
				ResetGenerationInfoOfSubTree();
			return base.ResolveLengths(pg, out infoChanged);
		}
	}

	/// <summary>
	/// A text in one font, split at a line where the page ends.
	/// </summary>
	public class DrawelText : DrawelFlowText, IDrawelText
	{
		public DrawelText()
			: base("text")
		{
		}

		public DrawelText(string text)
			: base("text")
		{
			Text = text;
		}
	}

	/// <summary>
	/// What the text drawels share: the text in one font, measured in the width it gets, split at a line where the
	/// page ends (the render engine tells the kinds apart).
	/// </summary>
	public abstract class DrawelFlowText : DrawelBaseText
	{
		private string text = string.Empty;
		private Font font = SystemFonts.DefaultFont;
		private Color textColor = Color.Black;
		private int offset = 0;
		private readonly Hashtable pageTexts = new Hashtable();

		private static Graphics measureGraphics;

		protected DrawelFlowText(string name)
			: base(name)
		{
		}

		public override string Text { get { return text; } set { text = value; } }
		public override Font Font { get { return font; } set { font = value; } }
		public Color TextColor { get { return textColor; } set { textColor = value; } }
		public override Color Color { get { return textColor; } }

		/// <summary>
		/// The part of the text that is on the page.
		/// </summary>
		public string FetchText(long pageId)
		{
			object o = pageTexts[(int)pageId];
			return o == null ? string.Empty : (string)o;
		}

		private StringFormat MakeFormat()
		{
			StringFormat sf = new StringFormat(StringFormatFlags.LineLimit);
			if (!WordWrap)
				sf.FormatFlags |= StringFormatFlags.NoWrap;
			return sf;
		}

		private static Graphics MeasureGraphics
		{
			get
			{
				if (measureGraphics == null)
				{
					measureGraphics = Graphics.FromImage(new Bitmap(1, 1));
					measureGraphics.PageUnit = GraphicsUnit.Pixel;
				}
				return measureGraphics;
			}
		}

		// lpix in the measuring graphics' pixels
		private static float PixelsPerLpix
		{
			get { return MeasureGraphics.DpiY / 1440f; }
		}

		private string Rest
		{
			get { return text.Substring(Math.Min(offset, text.Length)); }
		}

		public override RelLength GetAutoHeight(PageInfo pi)
		{
			C1DSides s = GetSideWidths();
			float w = faq(pi.PageId).Width - s.Left - s.Right;
			float k = PixelsPerLpix;
			SizeF size = MeasureGraphics.MeasureString(Rest, font, new SizeF(Math.Max(1, w * k), 0), MakeFormat());
			return new RelativeLength(size.Height / k, Units.twips);
		}

		protected override Pair SplitOrResize(PageInfo pi, float maxW, float maxH)
		{
			if (!CanSplit)
				return null;
			int chars, lines;
			string rest = Rest;
			float k = PixelsPerLpix;
			MeasureGraphics.MeasureString(rest, font, new SizeF(Math.Max(1, maxW * k), maxH * k), MakeFormat(), out chars, out lines);
			if (chars <= 0 || lines <= 0)
				return new Pair(0f, rest);
			SizeF placed = MeasureGraphics.MeasureString(rest.Substring(0, chars), font, new SizeF(Math.Max(1, maxW * k), 0), MakeFormat());
			pageTexts[pi.PageId] = rest.Substring(0, chars).TrimEnd();
			offset += chars;
			return new Pair(placed.Height / k, offset < text.Length ? (object)offset : null);
		}

		protected override void SetSelfResolved(int pageId)
		{
			if (pageTexts[pageId] == null || offset < text.Length)
			{
				pageTexts[pageId] = Rest;
				offset = text.Length;
			}
			base.SetSelfResolved(pageId);
		}

		protected internal override void PrepareForRepeat(PageInfo pi)
		{
			base.PrepareForRepeat(pi);
			offset = 0;
			pageTexts.Remove(pi.PageId);
		}

		protected override void ResetGenerationInfo()
		{
			offset = 0;
			pageTexts.Clear();
			base.ResetGenerationInfo();
		}

		public override void Draw(Graphics graphics, long pageId, int pageNo, int pageCount, RectangleF rect, C1.C1PrintDocument.DocumentDrawMode drawMode)
		{
			DrawText(graphics, FetchText(pageId), rect);
		}

		/// <summary>
		/// Draws a text (the page's part, its page tags replaced) in the rectangle (in the graphics' page unit), in the
		/// drawel's font and alignment.
		/// </summary>
		public void DrawText(Graphics graphics, string t, RectangleF rect)
		{
			StringFormat sf = MakeFormat();
			// the page's part of the text was measured on the screen: drawn whole, as a printer's line may be taller
			sf.FormatFlags &= ~StringFormatFlags.LineLimit;
			sf.Alignment = HAlign == Names.HorzTextAlignment.center ? StringAlignment.Center :
				HAlign == Names.HorzTextAlignment.right ? StringAlignment.Far : StringAlignment.Near;
			sf.LineAlignment = VAlign == Names.VertTextAlignment.center ? StringAlignment.Center :
				VAlign == Names.VertTextAlignment.bottom ? StringAlignment.Far : StringAlignment.Near;
			// printed off Win32, libgdiplus draws a font as many points high as a screen draws it pixels: drawn at 72/dpi of its size
			Font f = PrintingOffWin32 ? new Font(font.FontFamily, font.Size * 72f / MeasureGraphics.DpiY, font.Style, font.Unit) : font;
			// a face that prints wider than the screen measured it wraps more lines than the box holds (the last one lost):
			// drawn smaller until it wraps into the screen's lines (the graphics in points, as PrintHelper sets it)
			int lines = f == font ? 0 : Lines(MeasureGraphics, t, font, rect.Width * MeasureGraphics.DpiX / 72f, sf);
			while (f != font && f.Size > 1 && Lines(graphics, t, f, rect.Width, sf) > lines)
			{
				Font smaller = new Font(f.FontFamily, f.Size * 0.98f, f.Style, f.Unit);
				f.Dispose();
				f = smaller;
			}
			using (Brush b = new SolidBrush(textColor))
				graphics.DrawString(t, f, b, rect, sf);
			if (f != font)
				f.Dispose();
		}

		// the lines a text wraps into in the width
		private static int Lines(Graphics graphics, string t, Font f, float width, StringFormat sf)
		{
			int chars, lines;
			graphics.MeasureString(t, f, new SizeF(width, 1e6f), sf, out chars, out lines);
			return lines;
		}

		/// <summary>Set while PrintHelper draws a page on a printer off Win32 (Mono's PostScript graphics).</summary>
		[ThreadStatic]
		internal static bool PrintingOffWin32;
	}

	/// <summary>
	/// A text of the document's markup (a line of a text file, FileUtil.cs), drawn with its tags as they are.
	/// </summary>
	public class DrawelMarkup : DrawelFlowText, IDrawelMarkup
	{
		private float lineSpacing = 1f;

		public DrawelMarkup()
			: base("markup")
		{
		}

		/// <summary>The line spacing, a multiple of the font's line height.</summary>
		public float LineSpacing { get { return lineSpacing; } set { lineSpacing = value; } }

		public bool GetDependsOnTotalPages()
		{
			return TagTotalPages != null && TagTotalPages.Length > 0 && Text.IndexOf(TagTotalPages) >= 0;
		}
	}

	/// <summary>
	/// An image, in its own size (shrunk to the width it is given, keeping its proportions).
	/// </summary>
	public class DrawelImage : Drawel, IDrawelImage, IDrawelGraphPathSet
	{
		private Image image = null;

		public DrawelImage()
			: base("image")
		{
		}

		public DrawelImage(string name)
			: base(name)
		{
		}

		public Image Image { get { return image; } set { image = value; } }
		/// <summary>How the image is aligned and tiled in the drawel.</summary>
		public C1.C1PrintDocument.Util.C1DImageAlign ImageAlign { get { return imageAlign; } set { imageAlign = value; } }
		private C1.C1PrintDocument.Util.C1DImageAlign imageAlign = C1.C1PrintDocument.Util.C1DImageAlign.DefaultImageAlign;

		protected override bool HasSelfContent
		{
			get { return image != null; }
		}

		private float NaturalWidth
		{
			get { return image.Width * 1440f / image.HorizontalResolution; }
		}

		public override RelLength GetAutoWidth(PageInfo pi)
		{
			return image == null ? RelativeLength.Zero : new RelativeLength(NaturalWidth, Units.twips);
		}

		public override RelLength GetAutoHeight(PageInfo pi)
		{
			if (image == null)
				return RelativeLength.Zero;
			C1DSides s = GetSideWidths();
			float w = faq(pi.PageId).Width - s.Left - s.Right;
			float h = image.Height * 1440f / image.VerticalResolution;
			return new RelativeLength(w < NaturalWidth ? h * w / NaturalWidth : h, Units.twips);
		}

		public override void Draw(Graphics graphics, long pageId, int pageNo, int pageCount, RectangleF rect, C1.C1PrintDocument.DocumentDrawMode drawMode)
		{
			if (image != null)
				graphics.DrawImage(image, rect);
		}
	}

	/// <summary>
	/// A drawel that its owner draws through the OwnerDraw event.
	/// </summary>
	public class DrawelOwnerDraw : Drawel, IDrawelOwnerDraw
	{
		private bool dependsOnTotalPages = false;

		public DrawelOwnerDraw()
			: base("ownerDraw")
		{
		}

		public bool DependsOnTotalPages { get { return dependsOnTotalPages; } set { dependsOnTotalPages = value; } }

		public event DrawelOwnerDrawHandler OwnerDraw;

		public override void Draw(Graphics graphics, long pageId, int pageNo, int pageCount, RectangleF rect, C1.C1PrintDocument.DocumentDrawMode drawMode)
		{
			if (OwnerDraw != null)
			{
				DrawelOwnerDrawArgs e = new DrawelOwnerDrawArgs();
				e.Graphics = graphics;
				e.Rect = rect;
				e.PageNo = pageNo;
				e.TotalPages = pageCount;
				OwnerDraw(this, e);
			}
		}
	}

	/// <summary>
	/// A rich text drawel; the render engine only tells it apart (its RTF host, TextHostTypesWrapper, is left out).
	/// </summary>
	public class DrawelRichText : Drawel
	{
		public DrawelRichText()
			: base("richText")
		{
		}
	}

	/// <summary>
	/// The base of the input drawels (Src/XCEngineInputControls.cs, left out with the document's input infos).
	/// </summary>
	/// <summary>
	/// A visitor of the source tree's drawels (<see cref="DrawelRoot.fax"/>): false stops the walk.
	/// </summary>
	internal delegate bool mw(DrawelBase drawel, object state);

	public abstract class DrawelInput : Drawel, C1.C1PrintDocument.IInputInfoOwner
	{
		private C1.C1PrintDocument.InputInfoBase inputInfo;
		private Font font;
		private Color color = Color.Black;
		private System.Windows.Forms.Control control;

		/// <summary>
		/// The preview that shows the drawel's control (set while the control is shown).
		/// </summary>
		protected C1.C1PrintDocument.IRenderInputControlParent jog;

		protected DrawelInput(string name)
			: base(name)
		{
		}

		/// <summary>
		/// The input control's description, a copy taken when the page content was generated; the
		/// drawel owns it (lends it its font and colours and hosts its control).
		/// </summary>
		public C1.C1PrintDocument.InputInfoBase InputInfo
		{
			get { return inputInfo; }
			set
			{
				inputInfo = value;
				if (inputInfo != null)
					inputInfo.OwnerReference = this;
			}
		}

		/// <summary>The font of the control's text.</summary>
		public override Font Font { get { return font; } set { font = value; } }

		/// <summary>Whether the input's control is shown and has the focus.</summary>
		public bool Focused
		{
			get { return control != null && control.ContainsFocus; }
		}

		/// <summary>The input control's text colour.</summary>
		public new Color Color { get { return color; } set { color = value; } }

		/// <summary>
		/// The control that shows the input in the preview, or null while it is not shown.
		/// </summary>
		protected System.Windows.Forms.Control Control
		{
			get { return control; }
		}

		/// <summary>
		/// Shows the input's control in the preview host at the bounds (in the host's pixels): the control
		/// is created from <see cref="InputInfo"/>, takes the input's saved state and is placed.
		/// </summary>
		internal System.Windows.Forms.Control ShowControl(C1.C1PrintDocument.IRenderInputControlParent host, Rectangle bounds)
		{
			jog = host;
			if (control == null)
			{
				control = inputInfo.CreateControl(true);
				RestoreState(control);
			}
			SetControlBounds(bounds);
			return control;
		}

		/// <summary>
		/// Takes the control's state into the input and removes the control.
		/// </summary>
		internal void HideControl()
		{
			if (control == null)
				return;
			SaveState(control);
			control.Dispose();
			control = null;
			jog = null;
		}

		/// <summary>
		/// Draws the input as its control looks (the control's image at the rectangle's size in screen pixels).
		/// </summary>
		public override void Draw(Graphics graphics, long pageId, int pageNo, int pageCount, RectangleF rect, C1.C1PrintDocument.DocumentDrawMode drawMode)
		{
			if (inputInfo == null || rect.Width <= 0 || rect.Height <= 0)
				return;
			// rect is in the graphics' page unit: the control is made at that size in screen pixels
			float unitsPerInch = ToGraphics(graphics, new RectangleF(0, 0, 1440, 1440)).Width;
			float dpi = C1.C1PrintDocument.Util.GraphicsUtil.ScreenDpiX;
			Size px = new Size(Math.Max(1, (int)Math.Round(rect.Width / unitsPerInch * dpi)), Math.Max(1, (int)Math.Round(rect.Height / unitsPerInch * dpi)));
			using (Image image = inputInfo.GetControlImage(null, px))
				graphics.DrawImage(image, rect);
		}

		/// <summary>Places the control.</summary>
		protected virtual void SetControlBounds(Rectangle controlBounds)
		{
			control.Bounds = controlBounds;
		}

		/// <summary>Takes the control's state (its value) into the input.</summary>
		protected virtual void SaveState(System.Windows.Forms.Control control)
		{
		}

		/// <summary>Gives the control the input's saved state.</summary>
		protected virtual void RestoreState(System.Windows.Forms.Control control)
		{
		}

		/// <summary>
		/// Whether the control handles the key itself (true) or leaves it to the preview (the base:
		/// Tab, which moves between the inputs).
		/// </summary>
		public virtual bool HandleKeyEvent(System.Windows.Forms.KeyEventArgs e)
		{
			return e.KeyCode == System.Windows.Forms.Keys.Tab;
		}

		Font C1.C1PrintDocument.IInputInfoOwner.Font { get { return font ?? System.Windows.Forms.Control.DefaultFont; } }
		Color C1.C1PrintDocument.IInputInfoOwner.BackColor { get { return BackColor.IsEmpty ? Color.Transparent : BackColor; } }
		Color C1.C1PrintDocument.IInputInfoOwner.ForeColor { get { return color; } }
		C1.C1PrintDocument.IRenderInputControlParent C1.C1PrintDocument.IInputInfoOwner.Container { get { return jog; } }
		void C1.C1PrintDocument.IInputInfoOwner.OnGetValue(C1.C1PrintDocument.InputInfoBase source, ref object destValue) { }
		void C1.C1PrintDocument.IInputInfoOwner.OnSetValue(C1.C1PrintDocument.InputInfoBase source, ref object destValue) { }
		void C1.C1PrintDocument.IInputInfoOwner.BeforeChangeProperty(C1.C1PrintDocument.InputInfoBase sender, string propertyName, object oldValue, object newValue) { }
		void C1.C1PrintDocument.IInputInfoOwner.AfterChangeProperty(C1.C1PrintDocument.InputInfoBase sender, string propertyName, object oldValue, object newValue) { }
		void C1.C1PrintDocument.IInputInfoOwner.AfterChangeCollectionProperty(C1.C1PrintDocument.InputInfoBase sender, string propertyName, object oldValue, object newValue, C1.C1PrintDocument.CollectionChangedEventArgs e) { }
	}

	/// <summary>
	/// A radio button's drawel: when its button is checked, the other buttons of its group (the same
	/// <see cref="C1.C1PrintDocument.InputInfoRadioButton.GroupIndex"/>) on the drawel's page tree are unchecked.
	/// </summary>
	public class DrawelInputRadioButton : DrawelInput
	{
		public DrawelInputRadioButton()
			: base("radioButton")
		{
		}

		public DrawelInputRadioButton(string name)
			: base(name)
		{
		}

		public new C1.C1PrintDocument.InputInfoRadioButton InputInfo
		{
			get { return (C1.C1PrintDocument.InputInfoRadioButton)base.InputInfo; }
			set { base.InputInfo = value; }
		}

		protected override void SaveState(System.Windows.Forms.Control control)
		{
			InputInfo.RawValue = ((System.Windows.Forms.RadioButton)control).Checked;
		}

		protected override void RestoreState(System.Windows.Forms.Control control)
		{
			if (InputInfo.RawValue != null)
				((System.Windows.Forms.RadioButton)control).Checked = (bool)InputInfo.RawValue;
		}

		/// <summary>
		/// Called when the button's check changed: a checked button of a group unchecks the others of the
		/// group that stand under the same root drawel.
		/// </summary>
		internal void fdn()
		{
			C1.C1PrintDocument.InputInfoRadioButton info = InputInfo;
			if (info == null)
				return;
			// the shown control's check is the button's state
			if (Control != null)
				SaveState(Control);
			if (!info.Checked || info.GroupIndex < 0)
				return;
			C1.Util.ITreeNode root = this;
			while (root.Parent != null)
				root = root.Parent;
			UncheckOthers(root as C1.Util.C1TreeNode, info.GroupIndex);
		}

		private void UncheckOthers(C1.Util.C1TreeNode node, int group)
		{
			if (node == null)
				return;
			DrawelInputRadioButton rb = node as DrawelInputRadioButton;
			if (rb != null && rb != this && rb.InputInfo != null && rb.InputInfo.GroupIndex == group && rb.InputInfo.Checked)
			{
				rb.InputInfo.Checked = false;
				if (rb.Control != null)
					((System.Windows.Forms.RadioButton)rb.Control).Checked = false;
			}
			foreach (C1.Util.C1TreeNode child in node.Children)
				UncheckOthers(child, group);
		}
	}

	/// <summary>
	/// A figure of a shape drawel; only its type is named (Src/PageInfos.cs), no shape in the part fills it.
	/// </summary>
	public sealed class Figure
	{
	}

	/// <summary>
	/// A graphics path of a shape drawel; only its type is named (Src/PageInfos.cs).
	/// </summary>
	public sealed class GraphPath
	{
	}
}
