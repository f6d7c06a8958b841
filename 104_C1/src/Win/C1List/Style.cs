/*
 * Wraps a BaseStyle that lives in a StyleContext and exposes its attributes (colors, font,
 * alignment, images, gradient, padding, borders) as typed properties. Setters write through
 * SetAttribute and then raise StyleChanged with the changed flag, unless the style is a clone.
 * Merge helpers build an attribute mask from a style's parent chain and copy the flagged values
 * into this style. Cell conditions live as an ArrayList under the CellCondition attribute and are
 * matched by status and text, walking up the parent chain. Drawing either renders a themed header
 * or hands off to BaseStyle, and serialized name, parent and image indices are resolved later by
 * Attach once an owner exists.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Xml.Serialization;

using C1.Win.C1List.Styles;
using C1.Win.C1List.Localization;
using C1.Win.C1List.Util;


namespace C1.Win.C1List
{
	/// <summary>
	/// <para>The <see cref="C1.Win.C1List.Style"/> object represents the style context in a <see cref="C1.Win.C1List.C1List"/> 
	/// control. You can change the settings of default styles by getting the style 
	/// from the <see cref="C1.Win.C1List.C1DisplayColumn.Style"/> and then changing its formatting attributes or by creating a new <c>Style</c>
	/// and assigning it to the <see cref="C1.Win.C1List.C1List.Images"/>. 
	/// You can also create your own style objects to provide existing or new
	/// elements with distinct formatting.</para>
	/// </summary>
	/// <seealso cref="C1.Win.C1List.C1List.Styles"/>
	[TypeConverter(typeof(GenericTypeConverter))]
	[Editor("C1.Win.C1List.Design.StyleUITypeEditor", typeof(UITypeEditor))]
	public class Style : System.IDisposable
	{
		/// <summary>
		/// Builds a standalone BaseStyle that is not taken from any owner's StyleContext and wraps
		/// it in a CellBorders view. No BorderChanged handler is attached here, so border edits on
		/// this style never reach _raiseEvent.
		/// </summary>
		public Style()
		{
			// NOTE: this creates control isolated style
			_baseStyle = new BaseStyle();
			sk = new CellBorders(_baseStyle);
		}
		internal Style(ListBase.View v)
		{
		}
		/// <summary>
		/// Sets only the owner. _baseStyle and sk stay unset until Attach assigns them by looking
		/// up m_name in the owner's context.
		/// </summary>
		internal Style(ListBase.Frame owner)
		{
			_owner = owner;
		}
		/// <summary>
		/// Wraps an existing BaseStyle of the owner and hooks BorderChanged, so border edits
		/// surface as StyleChanged with the Border flag.
		/// </summary>
		internal Style(BaseStyle style, ListBase.Frame owner)
		{
			_owner = owner;
			_baseStyle = style;
			sk = new CellBorders(style);
			sk.BorderChanged += new GridBorderEventHandler(_borderChanged);
		}
		/// <summary>
		/// Registers a new style in the same StyleContext by passing a null name, the source
		/// BaseStyle and its parent to AddStyle. The Border attribute is then copied explicitly,
		/// but only when HasAttribute reports it on the source. Fresh borders are bound to the new
		/// BaseStyle and wired for change events.
		/// </summary>
		internal Style(Style style)
		{
			_owner = style._owner;
			BaseStyle bs = style._baseStyle;
			StyleContext sc = bs.StyleContext;
			_baseStyle = sc.AddStyle(null, bs, bs.GetParent());
			if (bs.HasAttribute(AttributeFlags.Border))
				_baseStyle.SetAttribute(AttributeFlags.Border, bs.GetAttribute(AttributeFlags.Border));
			sk = new CellBorders(_baseStyle);
			sk.BorderChanged += new GridBorderEventHandler(_borderChanged);
		}
		
		#region ** Disposable

		/// <summary>
		/// Forwards with disposing set to true. The class declares no finalizer, so the false
		/// branch runs only if a caller passes false itself.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// The disposed flag turns repeated calls into no-ops. With disposing true, the BaseStyle
		/// is removed from its context and the border handler is detached. A freshly created
		/// delegate can unhook the one added earlier because delegate equality compares target and
		/// method.
		/// </summary>
		public virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					// unbind events here
					BaseStyle.StyleContext.RemoveStyle(BaseStyle);
					sk.BorderChanged -= new GridBorderEventHandler(_borderChanged);
				}
				disposed = true;
			}
		}
		#endregion

		/// <summary>
		/// Produces an independent copy. The Style() constructor first creates a throwaway
		/// BaseStyle and borders; both are replaced at once by a cloned BaseStyle and borders
		/// cloned against it. With _saveChanges false and no BorderChanged handler, edits to the
		/// copy raise no StyleChanged.
		/// </summary>
		internal Style Clone()
		{
			Style sty = new Style();
			sty._owner = _owner;
			sty._baseStyle = BaseStyle.Clone();
			sty.sk = sk.Clone(sty._baseStyle);
			// we don't need to copy notification because attributes are now isolated
			sty._saveChanges = false;
			return sty;
		}
		/// <summary>
		/// Creates a named style in the parent's StyleContext, derived from the parent's BaseStyle
		/// and sharing the parent's owner. Border change events are wired through the two-argument
		/// constructor.
		/// </summary>
		internal static Style AddStyle(string s, Style parent)
		{
			BaseStyle bs = parent._baseStyle;
			return new Style(bs.StyleContext.AddStyle(s, bs), parent._owner);
		}
		/// <summary>
		/// Unlike AddStyle, which makes the given style the parent, this passes style.Parent, so
		/// the new style and the given one share one parent.
		/// </summary>
		internal static Style AddSibling(string s, Style style)
		{
			// add the style with the same parent (who may by null so that the new style has no parent)
			return new Style(style._baseStyle.StyleContext.AddStyle(s, style.Parent), style._owner);
		}
		/// <summary>
		/// Always returns an empty string, whatever attributes are set.
		/// </summary>
		public override string ToString()
		{
			return "";
		}

		internal BaseStyle BaseStyle
		{
			get
			{
				return _baseStyle;
			}
		}
		/// <summary>
		/// Reads and relinks the parent of the wrapped BaseStyle. This changes which ancestors
		/// Mask, trueMask, the merge helpers and condition matching walk through.
		/// </summary>
		internal BaseStyle Parent
		{
			get { return _baseStyle.GetParent(); }
			set { _baseStyle.SetParent(value); }
		}
		/// <summary>
		/// ORs the local mask of every level from this style up to and including the root. Example:
		/// own mask BackColor, parent Font, root all flags gives all flags here, while trueMask
		/// gives only BackColor|Font.
		/// </summary>
		private AttributeFlags Mask
		{
			get
			{
				AttributeFlags mask = 0;
				for (BaseStyle s = BaseStyle; s != null; s = s.GetParent())
					mask |= s.Mask;
				return mask;
			}
		}
		internal System.Drawing.SizeF GetTextSize(System.Drawing.Graphics g, string str, System.Drawing.SizeF sz)
		{
			return BaseStyle.GetTextSize(g, str, sz);
		}

		/// <summary>
		/// Returns the CellBorders bound to the current _baseStyle. It is hidden from designer
		/// serialization.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CellBorders Borders
		{
			get { return sk; }
		}
		
		/// <summary>
		/// Walks from this style toward the root and ORs each level's mask except the last level,
		/// whose parent is null. Attributes supplied only by the root are therefore not counted.
		/// </summary>
		private AttributeFlags trueMask()
		{
			AttributeFlags mask = (AttributeFlags)0;
			for (BaseStyle s = _baseStyle; s != null; s = s.GetParent())
			{
				BaseStyle par = s.GetParent();
				// skip the base style
				if (par != null)
					mask |= s.Mask;
			}
			return mask;
		}
		
		/// <summary>
		/// Copies only what other sets at its own level (other's Mask, not its chain). Because
		/// _consumeAttrs only writes and never removes, images missing from that mask are cleared
		/// here explicitly. After the call, this style's image attributes equal other's local ones.
		/// </summary>
		internal void CopyFrom(Style other)
		{
			AttributeFlags mask = other._baseStyle.Mask;
			_consumeAttrs(other, mask);
			// cannot copy Bitmap to constructed styles, that's why we need following additional steps
			if ((AttributeFlags.BackgroundImage & mask) == 0)
				this.BackgroundImage = null;
			if ((AttributeFlags.ForegroundImage & mask) == 0)
				this.ForegroundImage = null;
		}
		/// <summary>
		/// For each flag in mask, reads the value through other's BaseStyle and stores it in this
		/// style's BaseStyle. When the mask was gathered from other's ancestors, those values are
		/// pinned locally here. The writes bypass the property setters, so no StyleChanged fires.
		/// Only the flags listed below are copied; any other bit in mask is ignored.
		/// </summary>
		internal void _consumeAttrs(Style other, AttributeFlags mask)
		{
			BaseStyle bs = other._baseStyle;
			if ((mask & AttributeFlags.BackColor) != 0) _baseStyle.SetAttribute(AttributeFlags.BackColor, bs.GetAttribute(AttributeFlags.BackColor));
			if ((mask & AttributeFlags.ForeColor) != 0) _baseStyle.SetAttribute(AttributeFlags.ForeColor, bs.GetAttribute(AttributeFlags.ForeColor));
			if ((mask & AttributeFlags.Opaque) != 0) _baseStyle.SetAttribute(AttributeFlags.Opaque, bs.GetAttribute(AttributeFlags.Opaque));
			if ((mask & AttributeFlags.Font) != 0) _baseStyle.SetAttribute(AttributeFlags.Font, bs.GetAttribute(AttributeFlags.Font));
			if ((mask & AttributeFlags.Trimming) != 0) _baseStyle.SetAttribute(AttributeFlags.Trimming, bs.GetAttribute(AttributeFlags.Trimming));
			if ((mask & AttributeFlags.Wrap) != 0) _baseStyle.SetAttribute(AttributeFlags.Wrap, bs.GetAttribute(AttributeFlags.Wrap));
			if ((mask & AttributeFlags.Margins) != 0) _baseStyle.SetAttribute(AttributeFlags.Margins, bs.GetAttribute(AttributeFlags.Margins));
			if ((mask & AttributeFlags.Padding) != 0) _baseStyle.SetAttribute(AttributeFlags.Padding, bs.GetAttribute(AttributeFlags.Padding));
			if ((mask & AttributeFlags.Border) != 0) _baseStyle.SetAttribute(AttributeFlags.Border, bs.GetAttribute(AttributeFlags.Border));
			if ((mask & AttributeFlags.AlignHorz) != 0) _baseStyle.SetAttribute(AttributeFlags.AlignHorz, bs.GetAttribute(AttributeFlags.AlignHorz));
			if ((mask & AttributeFlags.AlignVert) != 0) _baseStyle.SetAttribute(AttributeFlags.AlignVert, bs.GetAttribute(AttributeFlags.AlignVert));
			if ((mask & AttributeFlags.AlignImage) != 0) _baseStyle.SetAttribute(AttributeFlags.AlignImage, bs.GetAttribute(AttributeFlags.AlignImage));
			if ((mask & AttributeFlags.Spacing) != 0) _baseStyle.SetAttribute(AttributeFlags.Spacing, bs.GetAttribute(AttributeFlags.Spacing));
			if ((mask & AttributeFlags.BackgroundImage) != 0) _baseStyle.SetAttribute(AttributeFlags.BackgroundImage, bs.GetAttribute(AttributeFlags.BackgroundImage));
			if ((mask & AttributeFlags.ForegroundImage) != 0) _baseStyle.SetAttribute(AttributeFlags.ForegroundImage, bs.GetAttribute(AttributeFlags.ForegroundImage));
			if ((mask & AttributeFlags.ForegroundImagePos) != 0) _baseStyle.SetAttribute(AttributeFlags.ForegroundImagePos, bs.GetAttribute(AttributeFlags.ForegroundImagePos));
			if ((mask & AttributeFlags.Locked) != 0) _baseStyle.SetAttribute(AttributeFlags.Locked, bs.GetAttribute(AttributeFlags.Locked));
			if ((mask & AttributeFlags.CellCondition) != 0) _baseStyle.SetAttribute(AttributeFlags.CellCondition, bs.GetAttribute(AttributeFlags.CellCondition));
			if ((mask & AttributeFlags.Alpha) != 0) _baseStyle.SetAttribute(AttributeFlags.Alpha, bs.GetAttribute(AttributeFlags.Alpha));
			if ((mask & AttributeFlags.GammaCorrection) != 0) _baseStyle.SetAttribute(AttributeFlags.GammaCorrection, bs.GetAttribute(AttributeFlags.GammaCorrection));
			if ((mask & AttributeFlags.GradientMode) != 0) _baseStyle.SetAttribute(AttributeFlags.GradientMode, bs.GetAttribute(AttributeFlags.GradientMode));
			if ((mask & AttributeFlags.BackColor2) != 0) _baseStyle.SetAttribute(AttributeFlags.BackColor2, bs.GetAttribute(AttributeFlags.BackColor2));
		}

		internal bool hasAttribute(AttributeFlags a)
		{
			return BaseStyle.HasAttribute(a);
		}
		
		/// <summary>
		/// Does the same copy as CopyFrom but takes the mask from the _mask field rather than the
		/// Mask property. It also does not clear images absent from that mask.
		/// </summary>
		internal void setAttributes(Style other)
		{
			AttributeFlags msk = other.BaseStyle._mask;
			_consumeAttrs(other, msk);
		}

		/// <summary>
		/// Collects which attributes of other to copy, then copies them with _consumeAttrs. With
		/// current false, the mask of every non-root level in other's chain is added. For each such
		/// level, the trueMask of the owner's named style with that level's name is added too. With
		/// current true, only other's own mask and the trueMask of the named style matching other's
		/// name count. Example: a chain Selected, Normal, root with current false gathers
		/// Selected's and Normal's masks plus the named styles' trueMasks. Requires _owner to be
		/// set.
		/// </summary>
		internal void _mergeWithNameStyle(Style other, bool current)
		{
			AttributeFlags mask;
			mask = other._baseStyle.Mask;
			// add properties from base style (may cause infinite
			// recursion if we are in the customize and the
			// parent script refers back to this style).
			BaseStyle bs = other._baseStyle;
			if (!current)
			{
				for (; bs != null; bs = bs.GetParent())
				{
					BaseStyle par = bs.GetParent();
					// skip the base style
					if (par != null)
					{
						mask |= bs.Mask;
						// add properties from class style for every base style
						Style _class_style = (Style)_owner.m_namedStyles[bs.Name];
						if (_class_style != null)
						{
							mask |= _class_style.trueMask();
						}
					}
				}
			}
			// merge CurrentSellaRex also for MarqueeRowCell & SelectedRowcell & evenROW & oddROW
			else if ((bs.Name != null) && (_owner.m_namedStyles[bs.Name] != null))
			{
				mask |= ((Style)_owner.m_namedStyles[bs.Name]).trueMask();
			}
			// and at last merge our own attributes
			_consumeAttrs(other, mask);
		}

		/// <summary>
		/// The mask is other's own mask plus every non-root level of its chain; other's own level
		/// is counted twice, which has no effect. With withparents true, flags this style already
		/// sets locally are removed, so only gaps are filled. Example: this sets ForeColor and
		/// other's chain yields ForeColor|Font, so only Font is copied.
		/// </summary>
		internal void _mergeSpecialized(Style other, bool withparents)
		{
			AttributeFlags mask;
			mask = other.BaseStyle.Mask;
			// add properties from parents
			for (BaseStyle s = other._baseStyle; s != null; s = s.GetParent())
			{
				BaseStyle par = s.GetParent();
				// skip the base style
				if (par != null)
					mask |= s.Mask;
			}
			// if mode is WithParents, then don't overwrite what exist (Calendar constructor)
			if (withparents)
				mask &= ~BaseStyle.Mask;
			_consumeAttrs(other, mask);
		}

		/// <summary>
		/// Both rectangle helpers call GetContentRectangle. innerRectNOBDR passes false as the
		/// second argument; this one uses the single-argument form.
		/// </summary>
		internal Rectangle ContentRect(Rectangle r)
		{
			return BaseStyle.GetContentRectangle(r);
		}
		internal Rectangle innerRectNOBDR(Rectangle r)
		{
			return BaseStyle.GetContentRectangle(r, false);
		}
		/// <summary>
		/// Maps the two alignment enums to one ContentAlignment. Any horizontal value other than
		/// Center or Far falls into the left column. A vertical value other than Top, Center or
		/// Bottom leaves the initial TopLeft in every column. Example: Far with Bottom gives
		/// BottomRight.
		/// </summary>
		internal ContentAlignment contentAlignment
		{
			get
			{
				ContentAlignment ca = ContentAlignment.TopLeft;
				switch (HorizontalAlignment)
				{
					case AlignHorzEnum.Center:
						switch (VerticalAlignment)
						{
							case AlignVertEnum.Top:
								ca = ContentAlignment.TopCenter; break;
							case AlignVertEnum.Center:
								ca = ContentAlignment.MiddleCenter; break;
							case AlignVertEnum.Bottom:
								ca = ContentAlignment.BottomCenter; break;
						}
						break;
					case AlignHorzEnum.Far:
						switch (VerticalAlignment)
						{
							case AlignVertEnum.Top:
								ca = ContentAlignment.TopRight; break;
							case AlignVertEnum.Center:
								ca = ContentAlignment.MiddleRight; break;
							case AlignVertEnum.Bottom:
								ca = ContentAlignment.BottomRight; break;
						}
						break;
					default:
						switch (VerticalAlignment)
						{
							case AlignVertEnum.Top:
								ca = ContentAlignment.TopLeft; break;
							case AlignVertEnum.Center:
								ca = ContentAlignment.MiddleLeft; break;
							case AlignVertEnum.Bottom:
								ca = ContentAlignment.BottomLeft; break;
						}
						break;
				}
				return ca;
			}
		}

		/// <summary>
		/// Fires only when _saveChanges is true (every constructed style, but not clones) and at
		/// least one handler is attached.
		/// </summary>
		private void _raiseEvent(AttributeFlags flags)
		{
			if (_saveChanges && StyleChanged != null)
				StyleChanged(this, new StyleEventArgs(flags));
		}
		/// <summary>
		/// Turns any border edit into a StyleChanged carrying just the Border flag.
		/// </summary>
		private void _borderChanged(object sender, EventArgs e)
		{
			_raiseEvent(AttributeFlags.Border);
		}
		// index of the condition with the same id
		private int indexOfCond(cellCond c)
		{
			// Scans the list linearly with cellCond.isEqual and returns the first matching index.
			// Returns -1 when the attribute is null or nothing matches.
			ArrayList array = (ArrayList)BaseStyle.GetAttribute(AttributeFlags.CellCondition);

			if (array != null)
			{
				int cnt = array.Count;

				for (int i = 0; i < cnt; i++)
				{
					cellCond cd = (cellCond)array[i];

					if (cd.isEqual(c))
						return i;
				}
			}
			return -1;
		}
		// add condition. if there is condition with the same id, replace it.
		private void addCond(cellCond c)
		{
			// Ensures a list exists: when HasAttribute is false, a new empty ArrayList is stored
			// before the search. A match is replaced in place, so it keeps its position. A new
			// AllCells condition is inserted at the front and any other is appended. Because the
			// list matcher stops at the first hit, AllCells entries are tried before the rest.
			int idx;
			ArrayList array = null;

			if (BaseStyle.HasAttribute(AttributeFlags.CellCondition))
				array = (ArrayList)BaseStyle.GetAttribute(AttributeFlags.CellCondition);
			else
			{
				array = new ArrayList();
				BaseStyle.SetAttribute(AttributeFlags.CellCondition, array);
			}

			idx = indexOfCond(c);

			if (idx != -1)
				array[idx] = c;
			else
			{
				if (c.status == SellaRexFlag.AllCells)
					array.Insert(0, c);
				else
					array.Add(c);
			}
		}
		// add condition with status
		internal void addStatusCondition(SellaRexFlag status, Style style)
		{
			// Wraps the status and its style in a cellCond, then adds it or replaces the entry
			// that isEqual matches.
			cellCond c = new cellCond(status, style);

			addCond(c);
		}

		// add condition with regular expression
		internal void addRegexCondition(SellaRexFlag status, string regExpr, Style style)
		{
			// Builds a regex condition carrying status, style and expression text; addCond treats
			// it like any cellCond.
			cellCondRegex c = new cellCondRegex(status, style, regExpr);

			addCond(c);
		}

		/// <summary>
		/// Find the condition which corresponds to status and text.
		/// Apply this condition to style parameter if there is condition.
		/// Condition may be regular expression.
		/// </summary>
		/// <returns>bool true if there is matching condition</returns>
		/// <param name='result'> result of match</param>
		/// <param name='status'> status of matching cell</param>
		/// <param name='text'> string of matching cell</param>
		private bool match(out Style result, ArrayList a, SellaRexFlag status, string text)
		{
			// Tries conditions in list order and stops at the first whose own match succeeds;
			// result then holds what that condition produced. result is cleared first because an
			// out parameter must be assigned on every path.
			result = null;

			for (int i = 0, cnt = a.Count; i < cnt; i++)
				if (((cellCond)a[i]).match(out result, status, text))
					return true;

			return false;
		}

		// get attributes from DataColumn.Style.
		private bool match(out Style result, BaseStyle basestyle, SellaRexFlag status, string text)
		{
			// At each level, the list is tried with Normal only when status is exactly Normal.
			// Then the CurrentCell, MarqueeRow and SelectedRow bits present in status are tried
			// one at a time, in that order. If nothing matches, the search recurses to the parent,
			// so a condition on a nearer style wins over an ancestor's. Example:
			// CurrentCell|SelectedRow tries CurrentCell first, then SelectedRow, then moves to the
			// parent.
			result = null;

			if (basestyle.GetAttribute(AttributeFlags.CellCondition) != null)
			{
				ArrayList a = (ArrayList)basestyle.GetAttribute(AttributeFlags.CellCondition);

				if (status == SellaRexFlag.Normal)
				{
					if (match(out result, a, status, text))
						return true;
				}

				if ((status & SellaRexFlag.CurrentCell) != 0)
					if (match(out result, a, SellaRexFlag.CurrentCell, text))
						return true;

				if ((status & SellaRexFlag.MarqueeRow) != 0)
					if (match(out result, a, SellaRexFlag.MarqueeRow, text))
						return true;

				if ((status & SellaRexFlag.SelectedRow) != 0)
					if (match(out result, a, SellaRexFlag.SelectedRow, text))
						return true;
			}

			if (basestyle.GetParent() != null)
				return match(out result, basestyle.GetParent(), status, text);
			
			return false;
		}
		/// <summary>
		/// Starts the condition search at this style's own BaseStyle.
		/// </summary>
		internal bool match(out Style result, SellaRexFlag status, string text)
		{
			return match(out result, BaseStyle, status, text);
		}

		// remove conditiion with the specified type
		private bool clearCond(CellCondEnum t)
		{
			// Removes every entry whose getType equals t and reports whether any was removed. Once
			// the list is empty, the CellCondition attribute is dropped, so HasAttribute is false
			// again and addCond will create a fresh list.
			bool removeFlag = false;

			ArrayList array = null;

			if (BaseStyle.GetAttribute(AttributeFlags.CellCondition) != null)
				array = (ArrayList)BaseStyle.GetAttribute(AttributeFlags.CellCondition);

			if (array == null)
				return false;

			// Runs backwards so RemoveAt never shifts entries not yet visited. The test i-- != 0
			// checks then decrements, so the body sees Count-1 down to 0.
			for (int i = array.Count; i-- != 0; )
			{
				cellCond cd = (cellCond)array[i];

				if (t == cd.getType())
				{
					array.RemoveAt(i);
					removeFlag = true;
				}
			}

			if (array.Count == 0)
				BaseStyle.RemoveAttribute(AttributeFlags.CellCondition);

			return removeFlag;
		}

		// remove condition with specified status and return true.
		// if there is not condition with specified status, return false.
		internal bool clearStatusCondition(SellaRexFlag status)
		{
			// AllCells removes every status-type condition at once. Any other status builds a
			// probe cellCond bound to this style and removes the one entry isEqual matches.
			// Returns true only when something was removed.
			if (status == SellaRexFlag.AllCells)
			{
				return clearCond(CellCondEnum.CCOND_STATUS);
			}
			else
			{
				cellCond ccond = new cellCond(status, this);
				int idx = indexOfCond(ccond);

				if (idx != -1)
				{
					ArrayList array = null;

					if (BaseStyle.GetAttribute(AttributeFlags.CellCondition) != null)
						array = (ArrayList)BaseStyle.GetAttribute(AttributeFlags.CellCondition);

					array.RemoveAt(idx);

					return true;
				}
			}

			return false;
		}

		// remove condition with specified status and regExpr and return true.
		// if there is not condition with specified status and regExpr, return false.
		internal bool clearRegexCondition(SellaRexFlag status, string regExpr)
		{
			// Handles four cases. AllCells with an empty expression removes every regex condition.
			// AllCells with an expression removes regex entries whose non-empty text equals it
			// ignoring case under the invariant culture, whatever their status. Another status
			// with an empty expression removes every entry of that status, plain and regex alike.
			// Another status with an expression removes the single entry isEqual matches. regExpr
			// is read via Length, so it must not be null.
			ArrayList array = null;

			if (BaseStyle.GetAttribute(AttributeFlags.CellCondition) != null)
				array = (ArrayList)BaseStyle.GetAttribute(AttributeFlags.CellCondition);

			if (array == null)
				return false;

			bool removeFlag = false;

			if (status == SellaRexFlag.AllCells)
			{
				if (regExpr.Length == 0)
				{
					return clearCond(CellCondEnum.CCOND_REGEX);
				}
				else
				{
					// Backward iteration keeps indices valid while removing; the as-cast skips
					// plain status conditions.
					for (int i = array.Count; i-- != 0; )
					{
						cellCondRegex cregex = array[i] as cellCondRegex;

						if (cregex != null && cregex.expr_text.Length > 0 && 
							string.Compare(regExpr, cregex.expr_text, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
						{
							array.RemoveAt(i);
							removeFlag = true;
						}
					}
					return removeFlag;
				}
			}
			else
			{
				if (regExpr.Length == 0)
				{
					for (int i = array.Count; i-- != 0; )
						if (((cellCond)array[i]).status == status)
						{
							array.RemoveAt(i);
							removeFlag = true;
						}
					return removeFlag;
				}
				else
				{
					cellCondRegex cregex = new cellCondRegex(status, this, regExpr);
					int i = indexOfCond(cregex);
					if (i != -1)
					{
						array.RemoveAt(i);
						return true;
					}
				}
			}

			return false;
		}

		// check base style has pattern. if style is not base style, check sub style.
		private bool hasStyleCond(BaseStyle basestyle)
		{
			// Returns true when this level or any ancestor holds a CellCondition attribute.
			// Recursion depth equals the length of the parent chain.
			if (basestyle.HasAttribute(AttributeFlags.CellCondition))
				return true;

			if (basestyle.GetParent() != null)
				return hasStyleCond(basestyle.GetParent());

			return false;
		}

		// check Base Style has Cell Condition
		internal bool hasCellCondition()
		{
			return hasStyleCond(BaseStyle);
		}

		// get & set attributes
		internal ArrayList CellCond
		{
			get
			{
				// Returns a shallow ArrayList copy, so callers can add or remove entries without
				// touching the stored list, though the cellCond objects are shared. A
				// CellCondition list must be present before reading. The setter stores the given
				// list itself.
				return (ArrayList)(((ArrayList)BaseStyle.GetAttribute(AttributeFlags.CellCondition)).Clone());
			}
			set
			{
				BaseStyle.SetAttribute(AttributeFlags.CellCondition, value);
			}
		}

		// measurement interface
		internal int computeWidth(System.Drawing.Graphics g, string text)
		{
			return BaseStyle.GetWidth(g, text, null);
		}

		// drawing interface
		internal void Draw(System.Drawing.Graphics g, Rectangle r, string s, bool selected, bool pressed)
		{
			// These overloads fill in an empty clip rectangle, meaning no clipping in the full
			// overload, and DrawCellFlags.All when no flags are given.
			Draw(g, r, s, selected, pressed, new Rectangle(), DrawCellFlags.All);
		}
		
		internal void Draw(System.Drawing.Graphics g, Rectangle r, string s, bool selected, bool pressed, DrawCellFlags flags)
		{
			Draw(g, r, s, selected, pressed, new Rectangle(), flags);
		}

		internal void Draw(System.Drawing.Graphics g, Rectangle r, string s, bool selected, bool pressed, Rectangle clip)
		{
			Draw(g, r, s, selected, pressed, clip, DrawCellFlags.All);
		}

		/// <summary>
		/// The themed path needs every one of these: the owner's flat mode is System, XP themes are
		/// available, the back color is a SolidBrush, no background image is set, and the owner has
		/// a theme. The header is drawn with Pressed taking priority over Hot over Normal and
		/// clipped when clip is non-empty. r is then inset by Padding and only content is rendered.
		/// In every other case BaseStyle.Render draws the cell.
		/// </summary>
		internal void Draw(System.Drawing.Graphics g, Rectangle r, string s, bool selected, bool pressed, Rectangle clip, DrawCellFlags flags)
		{
			if ((_owner.m_flatMode == FlatModeEnum.System) && C1XpTheme.Available)
			{
				Brush b = (Brush)_baseStyle.GetAttribute(AttributeFlags.BackColor);
				Image img = (Image)_baseStyle.GetAttribute(AttributeFlags.BackgroundImage);

				if ((b is System.Drawing.SolidBrush) && (img == null) && (_owner._theme != null))
				{
					Color c = ((System.Drawing.SolidBrush)b).Color;
					// IsSystemColor and IsNamedColor separate the known system color Control from
					// a plain color with the same ARGB value; only the named system color triggers
					// theming.
					if (c.IsSystemColor && c.IsNamedColor && (c.Name == "Control"))
					{
						ThemeStateEnum state = ThemeStateEnum.Normal;
						if (pressed) state = ThemeStateEnum.Pressed;
						else if (selected) state = ThemeStateEnum.Hot;

						if ((flags & DrawCellFlags.Background) != 0)
						{
							if (clip.IsEmpty)
								_owner._theme.DrawHeader(g, r, state);
							else
								_owner._theme.DrawHeader(g, Rectangle.Intersect(r, clip), state);
						}

						Margins m = (Margins)_baseStyle.GetAttribute(AttributeFlags.Padding);
						// Padding is applied after the header, so the themed background fills the
						// full cell while only the content is inset.
						r = StyleContext.InnerRect(r, m);

						if ((flags & DrawCellFlags.Content) != 0)
							_baseStyle._context.RenderContent(_baseStyle, g, r, s);

						return;
					}
				}
			}

			_baseStyle.Render(g, r, s, flags);
		}

		internal void Draw(System.Drawing.Graphics g, Rectangle r, Image img, bool selected, bool pressed)
		{
			Draw(g, r, img, selected, pressed, new Rectangle(), DrawCellFlags.All);
		}
		
		internal void Draw(System.Drawing.Graphics g, Rectangle r, Image img, bool selected, bool pressed, DrawCellFlags flags)
		{
			Draw(g, r, img, selected, pressed, new Rectangle(), flags);
		}

		/// <summary>
		/// Uses the same theming rule as the string overload. Here the content step renders the
		/// image, passing null for the text.
		/// </summary>
		internal void Draw(System.Drawing.Graphics g, Rectangle r, Image img, bool selected, bool pressed, Rectangle clip, DrawCellFlags flags)
		{
			if ((_owner.m_flatMode == FlatModeEnum.System) && C1XpTheme.Available)
			{
				Brush b = (Brush)_baseStyle.GetAttribute(AttributeFlags.BackColor);
				Image backImg = (Image)_baseStyle.GetAttribute(AttributeFlags.BackgroundImage);

				if ((b is System.Drawing.SolidBrush) && (backImg == null) && (_owner._theme != null))
				{
					Color c = ((System.Drawing.SolidBrush)b).Color;
					if (c.IsSystemColor && c.IsNamedColor && (c.Name == "Control"))
					{
						ThemeStateEnum state = ThemeStateEnum.Normal;
						if (pressed) state = ThemeStateEnum.Pressed;
						else if (selected) state = ThemeStateEnum.Hot;

						// Example: Borders.Right of 0 and r.Width of 100 draws the header at width
						// 102, then restores 100 before padding and content.
						int off = (this.Borders.Right == 0) ? 2 : 0;
						r.Width += off;

						if ((flags & DrawCellFlags.Background) != 0)
						{
							if (clip.IsEmpty)
								_owner._theme.DrawHeader(g, r, state);
							else
								_owner._theme.DrawHeader(g, Rectangle.Intersect(r, clip), state);
						}
						
						r.Width -= off;

						Margins m = (Margins)BaseStyle.GetAttribute(AttributeFlags.Padding);
						r = StyleContext.InnerRect(r, m);

						if ((flags & DrawCellFlags.Content) != 0)
							_baseStyle._context.RenderContent(BaseStyle, g, r, null, img);

						return;
					}
				}
			}

			_baseStyle.Render(g, r, img, flags);
		}

		// drawing interface
		internal void Draw(System.Drawing.Graphics g, Rectangle r, string s, DrawCellFlags flags)
		{
			// These shorter overloads draw as neither selected nor pressed.
			Draw(g, r, s, false, false, flags);
		}
		internal void Draw(System.Drawing.Graphics g, Rectangle r, string s)
		{
			Draw(g, r, s, false, false, DrawCellFlags.All);
		}
		/// <summary>
		/// Skips the theming check and calls BaseStyle.RenderNoBDR directly.
		/// </summary>
		internal void DrawNoBDR(System.Drawing.Graphics g, Rectangle r, string s)
		{
			_baseStyle.RenderNoBDR(g, r, s);
		}

		// drawing interface
		internal void Draw(System.Drawing.Graphics g, Rectangle r, Image img)
		{
			Draw(g, r, img, false, false, DrawCellFlags.All);
		}
		internal void Draw(System.Drawing.Graphics g, Rectangle r, Image img, DrawCellFlags flags)
		{
			Draw(g, r, img, false, false, flags);
		}

		/// <summary>
		/// Resets the BackColor property to its default value.
		/// </summary>
		public void ResetBackColor()
		{
			// Removes only a locally set value. StyleChanged fires only when something was
			// actually removed, so a reset on an unset attribute is silent.
			if (BaseStyle.HasAttribute(AttributeFlags.BackColor))
			{
				BaseStyle.RemoveAttribute(AttributeFlags.BackColor);
				_raiseEvent(AttributeFlags.BackColor);
			}
		}

		// public attribute accessors
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Style.BackColor", "Sets or retrieves the background color associated with a style.")]
		public System.Drawing.Color BackColor 
		{
			// Colors are stored as SolidBrush objects, the form the themed Draw checks for. The
			// getter assumes the stored brush is a SolidBrush, and each set allocates a new brush.
			get { return ((System.Drawing.SolidBrush)BaseStyle.GetAttribute(AttributeFlags.BackColor)).Color; }
			set 
			{
				BaseStyle.SetAttribute(AttributeFlags.BackColor, new System.Drawing.SolidBrush(value));
				_raiseEvent(AttributeFlags.BackColor);
			}
		}

		[C1Description("Style.BackColor2", "Sets or retrieves the background color that represents the ending color of a linear gradient.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color BackColor2
		{
			get
			{
				// Stored and read as a SolidBrush, like BackColor.
				return ((SolidBrush)_baseStyle.GetAttribute(AttributeFlags.BackColor2)).Color;
			}
			set
			{
				_baseStyle.SetAttribute(AttributeFlags.BackColor2, new SolidBrush(value));
				_raiseEvent(AttributeFlags.BackColor2);
			}
		}

		[C1Description("Style.GammaCorrection", "Gets or sets a value indicating whether gamma correction is enabled when a linear gradient style is rendered.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(false)]
		public bool GammaCorrection
		{
			get
			{
				// The getter unboxes the stored value as bool.
				return (bool)_baseStyle.GetAttribute(AttributeFlags.GammaCorrection);
			}
			set
			{
				_baseStyle.SetAttribute(AttributeFlags.GammaCorrection, value);
				_raiseEvent(AttributeFlags.GammaCorrection);
			}
		}

		[C1Description("Style.GradientMode", "Specifies the direction of a linear gradient.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(GradientModeEnum.None)]
		public GradientModeEnum GradientMode
		{
			get
			{
				// The stored value is unboxed as GradientModeEnum.
				return (GradientModeEnum)_baseStyle.GetAttribute(AttributeFlags.GradientMode);
			}
			set
			{
				_baseStyle.SetAttribute(AttributeFlags.GradientMode, value);
				_raiseEvent(AttributeFlags.GradientMode);
			}
		}

		[C1Description("Style.Alpha", "Gets or sets the alpha component when the style is rendered.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(255)]
		public int Alpha
		{
			get
			{
				return (int)_baseStyle.GetAttribute(AttributeFlags.Alpha);
			}
			set
			{
				// Out-of-range values are clamped rather than rejected: -5 becomes 0 and 300
				// becomes 255, and the event still fires.
				if (value < 0)
					value = 0;
				if (value > 255)
					value = 255;
				_baseStyle.SetAttribute(AttributeFlags.Alpha, value);
				_raiseEvent(AttributeFlags.Alpha);
			}
		}

		/// <summary>
		/// Resets the ForeColor property to its default value.
		/// </summary>
		public void ResetForeColor() 
		{
			// Follows the same rule as ResetBackColor: the event fires only when a local value was
			// removed.
			if (BaseStyle.HasAttribute(AttributeFlags.ForeColor))
			{
				BaseStyle.RemoveAttribute(AttributeFlags.ForeColor);
				_raiseEvent(AttributeFlags.ForeColor);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Style.ForeColor", "Sets or retrieves the foreground color associated with a style.")]
		public System.Drawing.Color ForeColor
		{
			// Also stored as a SolidBrush; the getter unwraps its Color.
			get { return ((System.Drawing.SolidBrush)BaseStyle.GetAttribute(AttributeFlags.ForeColor)).Color; }
			set 
			{
				BaseStyle.SetAttribute(AttributeFlags.ForeColor, new System.Drawing.SolidBrush(value));
				_raiseEvent(AttributeFlags.ForeColor);
			}
		}
		/// <summary>
		/// Resets the Font property to its default value.
		/// </summary>
		public void ResetFont()
		{
			if (BaseStyle.HasAttribute(AttributeFlags.Font))
			{
				BaseStyle.RemoveAttribute(AttributeFlags.Font);
				_raiseEvent(AttributeFlags.Font);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Style.Font", "Sets or retrieves the font associated with a style.")]
		public System.Drawing.Font Font
		{
			get { return (System.Drawing.Font)BaseStyle.GetAttribute(AttributeFlags.Font); }
			set 
			{
				BaseStyle.SetAttribute(AttributeFlags.Font, value);
				_raiseEvent(AttributeFlags.Font);
			}
		}
		/// <summary>
		/// Resets the HorizontalAlignment property to its default value.
		/// </summary>
		public void ResetHorizontalAlignment() 
		{
			if (BaseStyle.HasAttribute(AttributeFlags.AlignHorz))
			{
				BaseStyle.RemoveAttribute(AttributeFlags.AlignHorz);
				_raiseEvent(AttributeFlags.AlignHorz);
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Style.HorizontalAlignment", "Sets or retrieves the horizontal text alignment.")]
		public AlignHorzEnum HorizontalAlignment
		{
			// Read by contentAlignment together with VerticalAlignment.
			get { return (AlignHorzEnum)BaseStyle.GetAttribute(AttributeFlags.AlignHorz); }
			set 
			{
				BaseStyle.SetAttribute(AttributeFlags.AlignHorz, value);
				_raiseEvent(AttributeFlags.AlignHorz);
			}
		}
		/// <summary>
		/// Resets the VerticalAlignment property to its default value.
		/// </summary>
		public void ResetVerticalAlignment() 
		{
			if (BaseStyle.HasAttribute(AttributeFlags.AlignVert))
			{
				BaseStyle.RemoveAttribute(AttributeFlags.AlignVert);
				_raiseEvent(AttributeFlags.AlignVert);
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Style.VerticalAlignment", "Sets or retrieves the vertical text alignment.")]
		public AlignVertEnum VerticalAlignment
		{
			get { return (AlignVertEnum)BaseStyle.GetAttribute(AttributeFlags.AlignVert); }
			set 
			{
				BaseStyle.SetAttribute(AttributeFlags.AlignVert, value);
				_raiseEvent(AttributeFlags.AlignVert);
			}
		}

		/// <summary>
		/// Resets the BackgroundPictureDrawMode property to its default value.
		/// </summary>
		public void ResetBackgroundPictureDrawMode() 
		{
			if (BaseStyle.HasAttribute(AttributeFlags.AlignImage))
			{
				BaseStyle.RemoveAttribute(AttributeFlags.AlignImage);
				_raiseEvent(AttributeFlags.AlignImage);
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Style.BackgroundPictureDrawMode", "Sets or retrieves the background picture draw mode associated with a style.")]
		public BackgroundPictureDrawModeEnum BackgroundPictureDrawMode
		{
			get { return (BackgroundPictureDrawModeEnum)BaseStyle.GetAttribute(AttributeFlags.AlignImage); }
			set 
			{
				// The public enum is cast to AlignImageEnum on the way in and back on the way out,
				// so the two enums' numeric values must line up.
				BaseStyle.SetAttribute(AttributeFlags.AlignImage, (C1.Win.C1List.Styles.AlignImageEnum)value);
				_raiseEvent(AttributeFlags.AlignImage);
			}
		}
		/// <summary>
		/// Resets the BackgroundImage property to its default value.
		/// </summary>
		public void ResetBackgroundImage()
		{
			// Goes through the BackgroundImage setter, so StyleChanged fires. It then marks the
			// owner's control dirty when an owner exists.
			if (BaseStyle.HasAttribute(AttributeFlags.BackgroundImage))
			{
				BackgroundImage = null;
				if (_owner != null)
					_owner.setControlDirty();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Editor("System.Drawing.Design.ImageEditor, System.Drawing.Design", typeof(UITypeEditor))]
		[C1Description("Style.BackgroundImage", "Sets or retrieves the background image associated with a style.")]
		[RefreshProperties(RefreshProperties.All)]
		public System.Drawing.Image BackgroundImage
		{
			get { return (System.Drawing.Image)BaseStyle.GetAttribute(AttributeFlags.BackgroundImage); }
			set 
			{
				// Null removes the local attribute rather than storing null. StyleChanged fires in
				// every case, even when nothing was set before.
				if (value == null)
				{
					if (BaseStyle.HasAttribute(AttributeFlags.BackgroundImage))
						BaseStyle.RemoveAttribute(AttributeFlags.BackgroundImage);
				}
				else
					BaseStyle.SetAttribute(AttributeFlags.BackgroundImage, value);
				_raiseEvent(AttributeFlags.BackgroundImage);
			}
		}

		/// <summary>
		/// Resets the ForeGroundPicturePosition property to its default value.
		/// </summary>
		public void ResetForeGroundPicturePosition() 
		{
			if (BaseStyle.HasAttribute(AttributeFlags.ForegroundImagePos))
			{
				BaseStyle.RemoveAttribute(AttributeFlags.ForegroundImagePos);
				_raiseEvent(AttributeFlags.ForegroundImagePos);
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Style.ForeGroundPicturePosition", "Sets or retrieves the foreground image position associated with a style.")]
		public ForeGroundPicturePositionEnum ForeGroundPicturePosition
		{
			get { return (ForeGroundPicturePositionEnum)BaseStyle.GetAttribute(AttributeFlags.ForegroundImagePos); }
			set 
			{
				BaseStyle.SetAttribute(AttributeFlags.ForegroundImagePos, value);
				_raiseEvent(AttributeFlags.ForegroundImagePos);
			}
		}
		/// <summary>
		/// Resets the ForegroundImage property to its default value.
		/// </summary>
		public void ResetForegroundImage()
		{
			// Removes the attribute directly and raises the event itself, then marks the owner's
			// control dirty like ResetBackgroundImage.
			if (BaseStyle.HasAttribute(AttributeFlags.ForegroundImage))
			{
				BaseStyle.RemoveAttribute(AttributeFlags.ForegroundImage);
				_raiseEvent(AttributeFlags.ForegroundImage);
				if (_owner != null)
					_owner.setControlDirty();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Editor("System.Drawing.Design.ImageEditor, System.Drawing.Design", typeof(UITypeEditor))]
		[C1Description("Style.ForegroundImage", "Sets or retrieves the foreground image associated with a style.")]
		public System.Drawing.Image ForegroundImage
		{
			get { return (System.Drawing.Image)BaseStyle.GetAttribute(AttributeFlags.ForegroundImage); }
			set 
			{
				// Same null rule as BackgroundImage: null removes the attribute, and the event
				// always fires.
				if (value == null)
				{
					if (BaseStyle.HasAttribute(AttributeFlags.ForegroundImage))
						BaseStyle.RemoveAttribute(AttributeFlags.ForegroundImage);
				}
				else
					BaseStyle.SetAttribute(AttributeFlags.ForegroundImage, value);
				_raiseEvent(AttributeFlags.ForegroundImage);
			}
		}

		/// <summary>
		/// Resets the Locked property to its default value.
		/// </summary>
		public void ResetLocked() 
		{
			if (BaseStyle.HasAttribute(AttributeFlags.Locked))
			{
				BaseStyle.RemoveAttribute(AttributeFlags.Locked);
				_raiseEvent(AttributeFlags.Locked);
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Style.Locked", "Sets or retrieves whether data entry is permitted for the associated object.")]
		internal bool Locked
		{
			// The setter writes without calling _raiseEvent.
			get { return (bool)BaseStyle.GetAttribute(AttributeFlags.Locked); }
			set { BaseStyle.SetAttribute(AttributeFlags.Locked, value); }
		}		
		/// <summary>
		/// Resets the WrapText property to its default value.
		/// </summary>
		public void ResetWrapText() 
		{
			if (BaseStyle.HasAttribute(AttributeFlags.Wrap))
			{
				BaseStyle.RemoveAttribute(AttributeFlags.Wrap);
				_raiseEvent(AttributeFlags.Wrap);
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Style.WrapText", "Sets or retrieves whether text is word-wrapped in the associated object.")]
		public bool WrapText
		{
			get { return (bool)BaseStyle.GetAttribute(AttributeFlags.Wrap); }
			set
			{
				BaseStyle.SetAttribute(AttributeFlags.Wrap, value);
				_raiseEvent(AttributeFlags.Wrap);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Style.Name", "Sets or retrieves the name of the style.")]
		public string Name
		{
			get { return BaseStyle.Name; }
			set
			{
				// Built-in styles cannot be renamed. For other styles BaseStyle.SetName decides,
				// and a false result becomes an ArgumentException.
				if (_isBuiltIn) throw new ArgumentException("Can not renamed Built in Style");
				if (!BaseStyle.SetName(value)) throw new ArgumentException("Invalid or Duplicate name");
			}
		}

		/// <summary>
		/// Resets the Trimming property to its default value.
		/// </summary>
		public void ResetTrimming() 
		{
			if (BaseStyle.HasAttribute(AttributeFlags.Trimming))
			{
				BaseStyle.RemoveAttribute(AttributeFlags.Trimming);
				_raiseEvent(AttributeFlags.Trimming);
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Style.Trimming", "Sets or retrieves how to trim characters from a string that does not completely fit into a layout shape.")]
		public StringTrimming Trimming
		{
			get { return (StringTrimming)BaseStyle.GetAttribute(AttributeFlags.Trimming); }
			set 
			{
				BaseStyle.SetAttribute(AttributeFlags.Trimming, (System.Drawing.StringTrimming)value);
				_raiseEvent(AttributeFlags.Trimming);
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Style.Padding", "Gets or sets the spacing between cell content and its edges, in pixels.")] 
		public Margins Padding
		{
			// Read by both themed Draw paths to inset content. The setter calls no _raiseEvent.
			get { return (Margins)_baseStyle.GetAttribute(AttributeFlags.Padding); }
			set { _baseStyle.SetAttribute(AttributeFlags.Padding, value); }
		}

		public void Reset()
		{
			// Clears every local attribute at once but reports only the Font flag to listeners.
			BaseStyle.ClearAttributes();
			// we don't call ResetFont here because style may be of different type
			_raiseEvent(AttributeFlags.Font);
		}

		[Browsable(false)]
		[XmlAttribute]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		protected string parent
		{
			// Serialized as an XML attribute. The getter reports the live parent's name, or empty
			// when there is none. The setter only stores into m_parent for Attach to resolve, so
			// reading right after a set does not return the set value until Attach runs.
			get { return BaseStyle.GetParent() != null ? BaseStyle.GetParent().Name : ""; }
			set { m_parent = value; }
		}
		[Browsable(false)]
		[XmlAttribute]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		protected string me
		{
			// Same split as parent: the getter reports the live name, and the setter fills m_name
			// for Attach.
			get { return BaseStyle.Name; }
			set { m_name = value; }
		}
		[Browsable(false)]
		[XmlAttribute]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(0)]
		protected int backimgIdx
		{
			get
			{
				// Serialized as the position of the background image in the owner's m_propImages,
				// or 0 when no image is set; IndexOf gives -1 when the image is absent. The getter
				// overwrites e_backimgIdx on each read and needs _owner whenever an image is set.
				// Attach applies only values above 0 and below the list count.
				e_backimgIdx = 0;
				if (BaseStyle.HasAttribute(AttributeFlags.BackgroundImage))
				{
					System.Drawing.Image bm = (System.Drawing.Image)BaseStyle.GetAttribute(AttributeFlags.BackgroundImage);
					e_backimgIdx = _owner.m_propImages.IndexOf(bm);
				}
				return e_backimgIdx;
			}
			set { e_backimgIdx = value; }
		}
		
		[Browsable(false)]
		[XmlAttribute]
		[DefaultValue(0)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		protected int foreimgIdx
		{
			get
			{
				// Same scheme as backimgIdx, for the foreground image.
				e_foreimgIdx = 0;
				if (BaseStyle.HasAttribute(AttributeFlags.ForegroundImage))
				{
					System.Drawing.Image bm = (System.Drawing.Image)BaseStyle.GetAttribute(AttributeFlags.ForegroundImage);
					e_foreimgIdx = _owner.m_propImages.IndexOf(bm);
				}
				return e_foreimgIdx;
			}
			set { e_foreimgIdx = value; }
		}
		
		/// <summary>
		/// Finishes loading after the serialized setters filled m_name, m_parent and the image
		/// indices. It binds the owner and looks up the BaseStyle by m_name. It relinks the parent
		/// only when m_parent is non-empty and the style was found. Borders are rebuilt with the
		/// change handler, then images are restored by index. The image setters run after borders
		/// are hooked and raise StyleChanged as usual.
		/// </summary>
		internal void Attach(ListBase.Frame owner)
		{
			_owner = owner;
			//
			// BaseStyle needs separate attach
			//
			_baseStyle = owner._styleContext.GetStyle(m_name);

			if ((m_parent.Length > 0) && (_baseStyle != null))
				_baseStyle.SetParent(owner._styleContext.GetStyle(m_parent), false);
			sk = new CellBorders(this.BaseStyle);
			sk.BorderChanged += new GridBorderEventHandler(_borderChanged);
			if ((e_foreimgIdx > 0) && (_owner.m_propImages != null) && (e_foreimgIdx < _owner.m_propImages.Count))
				this.ForegroundImage = (System.Drawing.Image)_owner.m_propImages[e_foreimgIdx];
			if ((e_backimgIdx > 0) && (_owner.m_propImages != null) && (e_backimgIdx < _owner.m_propImages.Count))
				this.BackgroundImage = (System.Drawing.Image)_owner.m_propImages[e_backimgIdx];
		}

		#region IDisposable Members

		/// <summary>
		/// Set once by Dispose(bool) so later calls do nothing.
		/// </summary>
		private bool disposed;

		#endregion

		// event support
		internal event StyleEventHandler StyleChanged;
		/// <summary>
		/// True for every constructed style and false for clones made by Clone; it gates every
		/// StyleChanged raise.
		/// </summary>
		private bool _saveChanges = true;

		/// <summary>
		/// Read by Draw, the named-style merge, the image index getters and the Reset image
		/// methods; set by constructors, Clone, AddStyle and Attach.
		/// </summary>
		internal ListBase.Frame _owner;			// owner of the style
		/// <summary>
		/// Checked here only by the Name setter, which refuses renames when it is set.
		/// </summary>
		internal bool _isBuiltIn;				// flag that specifies built-in style
		// these properties are for serialization/deserialization only
		internal string m_parent = "";
		/// <summary>
		/// Filled by the me setter; Attach looks the BaseStyle up by this name.
		/// </summary>
		internal string m_name = "";
		
		/// <summary>
		/// The wrapped style holding every attribute; every property getter and setter reads or
		/// writes through it.
		/// </summary>
		internal BaseStyle _baseStyle;

		/// <summary>
		/// Border view over _baseStyle. It is rebuilt whenever _baseStyle is replaced: in the
		/// constructors, Clone and Attach.
		/// </summary>
		private CellBorders sk = null;

		/// <summary>
		/// Indices stored by the backimgIdx and foreimgIdx setters and consumed by Attach to
		/// restore images from the owner's list.
		/// </summary>
		private int e_backimgIdx = 0;
		private int e_foreimgIdx = 0;
	}
}
