// Written from their callers (XTabContentArea.cs, XTitleBarElements.cs, r436.c1Ribbon.cs, RibbonWindowButtons.cs, the
// design services): the ribbon's element layer stood in no part. The view elements of a tab (its header, and the
// content area that holds its groups) and of a group (its items over its caption), the ribbon's set of named dynamic
// styles over its RibbonStyle, and the accessibility contract of its elements with the accessible object over it.
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Ribbon
{
	/// <summary>
	/// The ribbon's named styles: each is owned by the set, so that an element styled with it is asked to fill it in
	/// (UpdateStyle) from the set's <see cref="RibbonStyle"/>.
	/// </summary>
	internal class XStyleSet
	{
		private readonly RibbonStyle _ribbonStyle;
		private readonly Dictionary<string, Style> _styles = new Dictionary<string, Style>();

		internal XStyleSet(RibbonStyle ribbonStyle)
		{
			_ribbonStyle = ribbonStyle;
		}

		/// <summary>The colours, brushes, constants, fonts and glyphs the styles are made from.</summary>
		internal RibbonStyle RibbonStyle
		{
			get { return _ribbonStyle; }
		}

		/// <summary>The style of the given name, made on first use.</summary>
		internal Style this[string name]
		{
			get
			{
				Style s;
				if (!_styles.TryGetValue(name, out s))
				{
					s = new Style(this);
					s.Name = name;
					_styles.Add(name, s);
				}
				return s;
			}
		}

		/// <summary>The style named by one of the ribbon's style enumerations (XMenuStyles, XRibbonStyles, ...).</summary>
		internal Style this[System.Enum key]
		{
			get
			{
				string name = key.GetType().Name + "." + key;
				_keys[name] = key;
				return this[name];
			}
		}

		private readonly Dictionary<string, System.Enum> _keys = new Dictionary<string, System.Enum>();

		/// <summary>What a dynamic style of this set is named by: its enumeration value, or its name.</summary>
		internal static object KeyOf(DynamicStyle ds)
		{
			XStyleSet set = ds.Owner as XStyleSet;
			System.Enum key;
			return set != null && ds.Name != null && set._keys.TryGetValue(ds.Name, out key) ? key : (object)ds.Name;
		}
	}

	/// <summary>What the accessibility tools ask of a ribbon element.</summary>
	internal interface IRibbonAccessibleElement
	{
		Element Element { get; }
		AccessibleObject AccessibleObject { get; }
		AccessibleRole Role { get; }
		string Name { get; }
		string Value { get; set; }
		AccessibleStates State { get; }
		ArrayList Children { get; }
		string DefaultAction { get; }
		void DoDefaultAction();
		void Focus();
	}

	/// <summary>The accessible object of a ribbon element: it answers from the element's <see cref="IRibbonAccessibleElement"/>.</summary>
	internal class ElementAccessibleObject : AccessibleObject
	{
		private readonly IRibbonAccessibleElement _element;

		internal ElementAccessibleObject(IRibbonAccessibleElement element)
		{
			_element = element;
		}

		public override string Name
		{
			get { return _element.Name; }
		}

		public override AccessibleRole Role
		{
			get { return _element.Role; }
		}

		public override AccessibleStates State
		{
			get { return _element.State; }
		}

		public override string Value
		{
			get { return _element.Value; }
			set { _element.Value = value; }
		}

		public override string DefaultAction
		{
			get { return _element.DefaultAction; }
		}

		public override void DoDefaultAction()
		{
			_element.DoDefaultAction();
		}

		public override int GetChildCount()
		{
			return _element.Children.Count;
		}

		public override AccessibleObject GetChild(int index)
		{
			IRibbonAccessibleElement child = _element.Children[index] as IRibbonAccessibleElement;
			return child == null ? null : child.AccessibleObject;
		}

		public override void Select(AccessibleSelection flags)
		{
			if ((flags & AccessibleSelection.TakeFocus) != 0)
				_element.Focus();
		}
	}

	/// <summary>
	/// The header of a tab, and the content area that holds the tab's groups while the tab is selected.
	/// </summary>
	internal class XRibbonTab : XRibbonElement, IRibbonAccessibleElement
	{
		private readonly Element _textElement = new Element();
		private XTabContentArea _contentArea;
		private ElementAccessibleObject _accObject;

		internal XRibbonTab(RibbonTab tab) : base(tab)
		{
			Children.Add(_textElement);
		}

		/// <summary>The header's text: it fills the header.</summary>
		internal Element TextElement
		{
			get { return _textElement; }
		}

		/// <summary>The scrolling area whose content page holds the tab's group elements.</summary>
		internal XTabContentArea ContentArea
		{
			get
			{
				if (_contentArea == null)
					_contentArea = new XTabContentArea(this);
				return _contentArea;
			}
		}

		protected override void OnBoundsChanged(Rectangle oldValue, Rectangle newValue)
		{
			base.OnBoundsChanged(oldValue, newValue);
			_textElement.Bounds = new Rectangle(Point.Empty, newValue.Size);
		}

		Element IRibbonAccessibleElement.Element
		{
			get { return this; }
		}

		AccessibleObject IRibbonAccessibleElement.AccessibleObject
		{
			get
			{
				if (_accObject == null)
					_accObject = new ElementAccessibleObject(this);
				return _accObject;
			}
		}

		AccessibleRole IRibbonAccessibleElement.Role
		{
			get { return AccessibleRole.PageTab; }
		}

		string IRibbonAccessibleElement.Name
		{
			get { return Item.Text; }
		}

		string IRibbonAccessibleElement.Value
		{
			get { return string.Empty; }
			set { }
		}

		AccessibleStates IRibbonAccessibleElement.State
		{
			get { return ((RibbonTab)Item).Selected ? AccessibleStates.Selected : AccessibleStates.Selectable; }
		}

		ArrayList IRibbonAccessibleElement.Children
		{
			get
			{
				ArrayList list = new ArrayList();
				if (_contentArea != null)
					list.Add(_contentArea.ContentPanel);
				return list;
			}
		}

		string IRibbonAccessibleElement.DefaultAction
		{
			get { return "Switch"; }
		}

		void IRibbonAccessibleElement.DoDefaultAction()
		{
			((RibbonTab)Item).Selected = true;
		}

		void IRibbonAccessibleElement.Focus()
		{
			Focus();
		}
	}

	/// <summary>A group: its items in columns that wrap at the group's height, its caption below them.</summary>
	internal class XRibbonGroup : XRibbonElement
	{
		private readonly Element _labelElement = new Element();
		private readonly Element _contentElement = new Element();

		internal XRibbonGroup(RibbonGroup group) : base(group, false)
		{
			Children.Add(_contentElement);
			Children.Add(_labelElement);
		}

		/// <summary>The height of the items' column, the caption's height and the items' font: the ribbon's.</summary>
		internal int ItemsHeight = 76;
		internal int CaptionHeight = 16;
		internal Font ItemFont = Control.DefaultFont;

		/// <summary>The group's caption.</summary>
		internal Element LabelElement
		{
			get { return _labelElement; }
		}

		/// <summary>The area of the group's items, above its caption (behind the items).</summary>
		internal Element ContentElement
		{
			get { return _contentElement; }
		}

		/// <summary>Places the group's visible items in columns (bounds within the group) and sizes the group to them.</summary>
		public override void Layout(Graphics g)
		{
			Children.Clear();
			Children.Add(_contentElement);
			int x = 2, y = 2, colWidth = 0, right = 2;
			foreach (RibbonItem item in ((RibbonGroup)Item).Items)
			{
				XRibbonElement el = item.XRibbonElement;
				if (!item.Visible)
				{
					el.Bounds = Rectangle.Empty;
					continue;
				}
				Size s = el.Measure(g, ItemFont);
				if (y + s.Height > ItemsHeight && y > 2)
				{
					x += colWidth + 2;
					y = 2;
					colWidth = 0;
				}
				Children.Add(el);
				el.Bounds = new Rectangle(x, y, s.Width, s.Height);
				y += s.Height;
				colWidth = System.Math.Max(colWidth, s.Width);
				right = System.Math.Max(right, x + s.Width);
			}
			int width = System.Math.Max(right, TextRenderer.MeasureText(g, Item.Text, ItemFont).Width + 8) + 4;
			Children.Add(_labelElement);
			_labelElement.Bounds = new Rectangle(0, ItemsHeight, width, CaptionHeight);
			_contentElement.Bounds = new Rectangle(0, 0, width, ItemsHeight);
			Size = new Size(width, ItemsHeight + CaptionHeight);
			SetDirty(false);
		}
	}
}
