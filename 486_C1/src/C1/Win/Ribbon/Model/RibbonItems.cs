// Written from their callers (compiled by 486_C1 and, under C1RIBBON, by the older ribbon 111_C1WinC1Ribbon): the ribbon's item kinds (tabs, groups, buttons, toggle and split buttons, menus,
// galleries, tool bars, the application menu, the quick access toolbar, ...) stood in no part. Each has the
// members the ribbon's files call and its own behaviour: a toggle button flips on click and, in a toggle group,
// releases the others; a check box flips; a track bar keeps its value in range; each saves itself to XML.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using C1.Framework;

#if C1RIBBON
namespace C1.Win.C1Ribbon
#else
namespace C1.Win.Ribbon
#endif
{
	/// <summary>A tab of the ribbon: a page of groups.</summary>
	[Designer(typeof(Design.RibbonTabDesigner))]
	public class RibbonTab : RibbonItem
	{
		private RibbonGroupCollection _groups;
		private IconSet _iconSet;

		public RibbonTab()
		{
		}

		public RibbonTab(string text)
		{
			Text = text;
		}

#if !C1RIBBON
		internal override void CreateElement()
		{
			XRibbonElement = new XRibbonTab(this);
		}
#endif

		/// <summary>Gets the tab's groups.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonGroupCollection Groups
		{
			get
			{
				if (_groups == null)
					_groups = new RibbonGroupCollection(this);
				return _groups;
			}
		}

		/// <summary>Gets the icons of the tab.</summary>
#if !C1RIBBON
		[Editor(typeof(Design.RibbonIconSetEditor), typeof(System.Drawing.Design.UITypeEditor))]
#endif
		public IconSet IconSet
		{
			get
			{
				if (_iconSet == null)
					_iconSet = new IconSet();
				return _iconSet;
			}
		}

		/// <summary>Gets or sets whether this is the ribbon's selected tab.</summary>
		[Browsable(false)]
		public bool Selected
		{
			get { return Ribbon != null && Ribbon.SelectedTab == this; }
			set
			{
				if (value && Ribbon != null)
					Ribbon.SelectedTab = this;
			}
		}

		internal override RibbonItemCollectionBase GetItems(ItemListType listType)
		{
			return listType == ItemListType.Items ? Groups : null;
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.Tab;
		}

		internal override void Load(XmlNode node, ISupportDeserialization rc)
		{
			base.Load(node, rc);
			Groups.Clear();
			foreach (XmlNode child in node.ChildNodes)
			{
				RibbonGroup group = RibbonItemCollectionBase.CreateItem(child, rc) as RibbonGroup;
				if (group != null)
					Groups.Add(group);
			}
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("tab");
			base.Save(writer);
			foreach (RibbonGroup group in Groups)
				group.Save(writer);
			writer.WriteEndElement();
		}
	}

	/// <summary>A group of items on a tab, under a caption.</summary>
	[Designer(typeof(Design.RibbonGroupDesigner))]
	public partial class RibbonGroup : RibbonItemContainer
	{
		private IconSet _iconSet;

		public RibbonGroup()
		{
		}

		public RibbonGroup(string text)
		{
			Text = text;
		}

#if !C1RIBBON
		internal override void CreateElement()
		{
			XRibbonElement = new XRibbonGroup(this);
		}
#endif

		/// <summary>Gets the icons the group shows when it is collapsed.</summary>
#if !C1RIBBON
		[Editor(typeof(Design.RibbonIconSetEditor), typeof(System.Drawing.Design.UITypeEditor))]
#endif
		public IconSet IconSet
		{
			get
			{
				if (_iconSet == null)
					_iconSet = new IconSet();
				return _iconSet;
			}
		}

		/// <summary>Gets or sets whether the group shows a dialog launcher button beside its caption.</summary>
		[DefaultValue(false)]
		public bool HasLauncherButton { get; set; }

		/// <summary>Gets the tab that holds the group.</summary>
		[Browsable(false)]
		public RibbonTab Tab
		{
			get { return Owner as RibbonTab; }
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.Group;
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("group");
			base.Save(writer);
			writer.WriteEndElement();
		}
	}

	/// <summary>A set of tabs that the ribbon shows only in a given context, under a coloured header.</summary>
	[Designer(typeof(Design.RibbonTabGroupDesigner))]
	public class RibbonContextualTabGroup : RibbonItem
	{
		private RibbonTabCollection _tabs;
		private Color _color = Color.Empty;

		/// <summary>Gets the group's tabs.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonTabCollection Tabs
		{
			get
			{
				if (_tabs == null)
					_tabs = new RibbonTabCollection(this);
				return _tabs;
			}
		}

		/// <summary>Gets or sets the colour of the group's header.</summary>
		public Color Color
		{
			get { return _color; }
			set
			{
				_color = value;
				Refresh(false);
			}
		}

#if !C1RIBBON
		internal override void CreateElement()
		{
			XRibbonElement = new XRibbonContextualTabGroup(this);
		}

		/// <summary>The group's header element.</summary>
		internal XRibbonContextualTabGroup XTabGroup
		{
			get { return (XRibbonContextualTabGroup)XRibbonElement; }
		}
#endif

		internal override RibbonItemCollectionBase GetItems(ItemListType listType)
		{
			return listType == ItemListType.Items ? Tabs : null;
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.ContextualTabGroup;
		}

		internal override void Load(XmlNode node, ISupportDeserialization rc)
		{
			base.Load(node, rc);
			Tabs.Clear();
			foreach (XmlNode child in node.ChildNodes)
			{
				RibbonTab tab = RibbonItemCollectionBase.CreateItem(child, rc) as RibbonTab;
				if (tab != null)
					Tabs.Add(tab);
			}
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("contextualTabGroup");
			base.Save(writer);
			foreach (RibbonTab tab in Tabs)
				tab.Save(writer);
			writer.WriteEndElement();
		}
	}

	/// <summary>An item that shows an icon beside (or above) its text.</summary>
	public abstract class RibbonIconItem : RibbonItem
	{
		private IconSet _iconSet;

		/// <summary>Gets the item's icons, in the sizes it is shown in.</summary>
#if !C1RIBBON
		[Editor(typeof(Design.RibbonIconSetEditor), typeof(System.Drawing.Design.UITypeEditor))]
#endif
		public IconSet IconSet
		{
			get
			{
				if (_iconSet == null)
					_iconSet = new IconSet();
				return _iconSet;
			}
		}
	}

	/// <summary>A button.</summary>
	public partial class RibbonButton : RibbonIconItem
	{
		public RibbonButton()
		{
		}

		public RibbonButton(string text)
		{
			Text = text;
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.Button;
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("button");
			base.Save(writer);
			writer.WriteEndElement();
		}
	}

	/// <summary>A button that stays pressed until it is clicked again (or, in a toggle group, until another is).</summary>
	public class RibbonToggleButton : RibbonButton
	{
		private bool _pressed;

		/// <summary>Occurs when <see cref="Pressed"/> changes.</summary>
		public event EventHandler PressedChanged;

		public RibbonToggleButton()
		{
		}

		public RibbonToggleButton(string text) : base(text)
		{
		}

		/// <summary>Gets or sets whether the button is pressed.</summary>
		[DefaultValue(false)]
		public bool Pressed
		{
			get { return _pressed; }
			set
			{
				if (_pressed == value)
					return;
				_pressed = value;
				// In a toggle group one button at most is pressed.
				RibbonToggleGroup group = Owner as RibbonToggleGroup;
				if (value && group != null)
					foreach (RibbonItem item in group.Items)
					{
						RibbonToggleButton other = item as RibbonToggleButton;
						if (other != null && other != this)
							other.Pressed = false;
					}
				else if (value && !string.IsNullOrEmpty(ToggleGroupName) && Owner != null && Owner.GetItems(ItemListType.Items) != null)
					foreach (RibbonItem item in Owner.GetItems(ItemListType.Items))
					{
						RibbonToggleButton other = item as RibbonToggleButton;
						if (other != null && other != this && other.ToggleGroupName == ToggleGroupName)
							other.Pressed = false;
					}
				Refresh(false);
				EventHandler h = PressedChanged;
				if (h != null)
					h(this, EventArgs.Empty);
			}
		}

		/// <summary>Gets or sets whether a click flips the button (false: the button keeps its state).</summary>
		[DefaultValue(true)]
		public bool CanDepress { get; set; } = true;

		/// <summary>
		/// Gets or sets the name of the buttons' group: of the buttons beside it with the same name, one at most is
		/// pressed. A button in a toggle group belongs to that group instead.
		/// </summary>
		[DefaultValue("")]
		public string ToggleGroupName { get; set; } = "";

		/// <summary>Gets whether the button stands in a <see cref="RibbonToggleGroup"/>.</summary>
		[Browsable(false)]
		public bool HostedInToggleGroup
		{
			get { return Owner is RibbonToggleGroup; }
		}

		/// <summary>A click flips the button, then raises Click.</summary>
		protected override void OnClick(EventArgs e)
		{
			RibbonToggleGroup group = Owner as RibbonToggleGroup;
			// In a toggle group that does not allow none, the pressed button stays pressed.
			if ((CanDepress || group != null) && !(Pressed && group != null && !group.AllowNoneSelected))
				Pressed = !Pressed;
			base.OnClick(e);
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.ToggleButton;
		}

		internal override void Load(XmlNode node, ISupportDeserialization rc)
		{
			base.Load(node, rc);
			_pressed = XmlUtil.Read(node, "pressed", false);
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("toggleButton");
			SaveBase(writer);
			XmlUtil.Write(writer, "pressed", Pressed, false);
			writer.WriteEndElement();
		}
	}

	/// <summary>Toggle buttons of which one at most is pressed.</summary>
	public class RibbonToggleGroup : RibbonItemContainer
	{
		private bool _allowNoneSelected = true;

		/// <summary>Gets or sets whether the pressed button can be released, leaving none pressed.</summary>
		[DefaultValue(true)]
		public bool AllowNoneSelected
		{
			get { return _allowNoneSelected; }
			set { _allowNoneSelected = value; }
		}

		/// <summary>Gets the pressed button, or null.</summary>
		[Browsable(false)]
		public RibbonToggleButton PressedButton
		{
			get
			{
				foreach (RibbonItem item in Items)
				{
					RibbonToggleButton b = item as RibbonToggleButton;
					if (b != null && b.Pressed)
						return b;
				}
				return null;
			}
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.ToggleGroup;
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("toggleGroup");
			base.Save(writer);
			writer.WriteEndElement();
		}
	}

#if !C1RIBBON
	/// <summary>The base of the items that drop down a list of further items (split button, menu, combo box).</summary>
	public abstract class RibbonDropDownBase : RibbonItemContainer
	{
	}

	/// <summary>An entry of a drop-down list that holds items of its own (a row of the list).</summary>
	public class RibbonListItem : RibbonItemContainer
	{
	}

	/// <summary>A colour of a colour picker's palette.</summary>
	public class RibbonColorPickerItem : RibbonItem
	{
	}

#endif
	/// <summary>A button with a drop-down list of further items.</summary>
#if C1RIBBON
	public partial class RibbonSplitButton : RibbonItemContainer
#else
	public partial class RibbonSplitButton : RibbonDropDownBase
#endif
	{
		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.SplitButton;
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("splitButton");
			base.Save(writer);
			writer.WriteEndElement();
		}
	}

	/// <summary>A button that drops down a menu of items.</summary>
#if C1RIBBON
	public class RibbonMenu : RibbonItemContainer
#else
	public class RibbonMenu : RibbonDropDownBase
#endif
	{
		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.Menu;
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("menu");
			base.Save(writer);
			writer.WriteEndElement();
		}
	}

	/// <summary>A line between items.</summary>
	public class RibbonSeparator : RibbonItem
	{
		internal override void CreateElement()
		{
			XRibbonElement = new XRibbonElement(this, false);
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.Separator;
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("separator");
			base.Save(writer);
			writer.WriteEndElement();
		}
	}

	/// <summary>A text that the user does not click.</summary>
	public class RibbonLabel : RibbonItem
	{
		internal override void CreateElement()
		{
			XRibbonElement = new XRibbonElement(this, false);
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.Label;
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("label");
			base.Save(writer);
			writer.WriteEndElement();
		}
	}

	/// <summary>A check box.</summary>
	public class RibbonCheckBox : RibbonItem
	{
		private bool _checked;

		/// <summary>Occurs when <see cref="Checked"/> changes.</summary>
		public event EventHandler CheckedChanged;

		/// <summary>Gets or sets whether the box is checked.</summary>
		[DefaultValue(false)]
		public bool Checked
		{
			get { return _checked; }
			set
			{
				if (_checked == value)
					return;
				_checked = value;
				Refresh(false);
				EventHandler h = CheckedChanged;
				if (h != null)
					h(this, EventArgs.Empty);
			}
		}

		/// <summary>A click flips the box, then raises Click.</summary>
		protected override void OnClick(EventArgs e)
		{
			Checked = !Checked;
			base.OnClick(e);
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.CheckBox;
		}

		internal override void Load(XmlNode node, ISupportDeserialization rc)
		{
			base.Load(node, rc);
			_checked = XmlUtil.Read(node, "checked", false);
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("checkBox");
			SaveBase(writer);
			XmlUtil.Write(writer, "checked", Checked, false);
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// A radio button: a click presses it and releases the other radio buttons of its list with the same toggle group
	/// name (in a toggle group, the others of that group).
	/// </summary>
	public class RibbonRadioButton : RibbonItem
	{
		private bool _pressed;

		/// <summary>Occurs when <see cref="Pressed"/> changes.</summary>
		public event EventHandler PressedChanged;

		/// <summary>Gets or sets whether the button is pressed.</summary>
		[DefaultValue(false)]
		public bool Pressed
		{
			get { return _pressed; }
			set
			{
				if (_pressed == value)
					return;
				_pressed = value;
				RibbonItemContainer c = Owner as RibbonItemContainer;
				if (value && c != null)
					foreach (RibbonItem item in c.Items)
					{
						RibbonRadioButton other = item as RibbonRadioButton;
						if (other != null && other != this && (HostedInToggleGroup || other.ToggleGroupName == ToggleGroupName))
							other.Pressed = false;
					}
				Refresh(false);
				EventHandler h = PressedChanged;
				if (h != null)
					h(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the name of the buttons' group: of the radio buttons beside it with the same name, one at most
		/// is pressed. A button in a toggle group belongs to that group instead.
		/// </summary>
		[DefaultValue("")]
		public string ToggleGroupName { get; set; } = "";

		/// <summary>Gets whether the button stands in a <see cref="RibbonToggleGroup"/>.</summary>
		[Browsable(false)]
		public bool HostedInToggleGroup
		{
			get { return Owner is RibbonToggleGroup; }
		}

		protected override void OnClick(EventArgs e)
		{
			Pressed = true;
			base.OnClick(e);
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.RadioButton;
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("radioButton");
			SaveBase(writer);
			XmlUtil.Write(writer, "pressed", Pressed, false);
			XmlUtil.Write(writer, "toggleGroupName", ToggleGroupName, "");
			writer.WriteEndElement();
		}

		internal override void Load(XmlNode node, ISupportDeserialization rc)
		{
			base.Load(node, rc);
			_pressed = XmlUtil.Read(node, "pressed", false);
			ToggleGroupName = XmlUtil.Read(node, "toggleGroupName", "");
		}
	}

	/// <summary>A text box.</summary>
	public partial class RibbonTextBox : RibbonItem
	{
		/// <summary>Gets or sets the width of the text area, in pixels.</summary>
		[DefaultValue(80)]
		public int TextAreaWidth { get; set; } = 80;

		/// <summary>Gets or sets how the text is aligned in its area.</summary>
		[DefaultValue(HorizontalAlignment.Left)]
		public HorizontalAlignment TextAlign { get; set; } = HorizontalAlignment.Left;

		/// <summary>Gets or sets the greatest number of characters the text takes.</summary>
		[DefaultValue(32767)]
		public int MaxLength { get; set; } = 32767;

		/// <summary>Gets or sets the label shown before the text box.</summary>
		[DefaultValue("")]
		public string Label { get; set; } = "";

		/// <summary>Gets or sets the hint the empty text box shows.</summary>
		[DefaultValue("")]
		public string CueBanner { get; set; } = "";

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.TextBox;
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("textBox");
			base.Save(writer);
			writer.WriteEndElement();
		}
	}

	/// <summary>A combo box: a text with a drop-down list of items.</summary>
#if C1RIBBON
	public class RibbonComboBox : RibbonItemContainer
#else
	public class RibbonComboBox : RibbonDropDownBase
#endif
	{
		/// <summary>Gets or sets the width of the text area, in pixels.</summary>
		[DefaultValue(80)]
		public int TextAreaWidth { get; set; } = 80;

		/// <summary>Gets or sets how the text is aligned in its area.</summary>
		[DefaultValue(HorizontalAlignment.Left)]
		public HorizontalAlignment TextAlign { get; set; } = HorizontalAlignment.Left;

		/// <summary>Gets or sets the greatest number of characters the text takes.</summary>
		[DefaultValue(32767)]
		public int MaxLength { get; set; } = 32767;

		/// <summary>Gets or sets whether the text can be typed (DropDown) or only picked from the list (DropDownList).</summary>
		[DefaultValue(RibbonComboBoxStyle.DropDown)]
		public RibbonComboBoxStyle DropDownStyle { get; set; } = RibbonComboBoxStyle.DropDown;

		/// <summary>Gets or sets the label shown before the combo box.</summary>
		[DefaultValue("")]
		public string Label { get; set; } = "";

		/// <summary>Gets or sets the hint the empty combo box shows.</summary>
		[DefaultValue("")]
		public string CueBanner { get; set; } = "";

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.ComboBox;
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("comboBox");
			base.Save(writer);
			writer.WriteEndElement();
		}
	}

	/// <summary>A combo box that lists the installed fonts.</summary>
	public class RibbonFontComboBox : RibbonComboBox
	{
	}

	/// <summary>A gallery of items shown as a grid, with more in its drop-down.</summary>
	public class RibbonGallery : RibbonItemContainer
	{
		private RibbonGalleryItemCollection _galleryItems;

		/// <summary>Gets the gallery's items.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RibbonGalleryItemCollection Items
		{
			get
			{
				if (_galleryItems == null)
					_galleryItems = new RibbonGalleryItemCollection(this);
				return _galleryItems;
			}
		}

		internal override RibbonItemCollectionBase GetItems(ItemListType listType)
		{
			return listType == ItemListType.Items ? Items : null;
		}

		/// <summary>The gallery's editor offers gallery items only.</summary>
		internal override Type[] GetEditorNewItemTypes(ItemListType listType)
		{
			return listType == ItemListType.Items ? new Type[] { typeof(RibbonGalleryItem) } : null;
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.Gallery;
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("gallery");
			base.Save(writer);
			writer.WriteEndElement();
		}
	}

	/// <summary>A row of small items in a group.</summary>
	public class RibbonToolBar : RibbonItemContainer
	{
		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.ToolBar;
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("toolBar");
			base.Save(writer);
			writer.WriteEndElement();
		}
	}

	/// <summary>A track bar: a value between a minimum and a maximum.</summary>
	public class RibbonTrackBar : RibbonItem
	{
		private int _minimum, _maximum = 100, _value;

		/// <summary>Gets or sets how far the value moves at a step (a press of an arrow button).</summary>
		[DefaultValue(1)]
		public int StepFrequency { get; set; } = 1;

		/// <summary>Gets or sets the distance, in values, between the ticks.</summary>
		[DefaultValue(1)]
		public int TickFrequency { get; set; } = 1;

		/// <summary>Gets or sets the track bar's width, in pixels.</summary>
		[DefaultValue(100)]
		public int Width { get; set; } = 100;

		/// <summary>Gets or sets how long an arrow button is held before it repeats, in milliseconds.</summary>
		[DefaultValue(500)]
		public int ButtonPressDelay { get; set; } = 500;

		/// <summary>Gets or sets the interval between the repeats of a held arrow button, in milliseconds.</summary>
		[DefaultValue(150)]
		public int ButtonPressInterval { get; set; } = 150;

		/// <summary>Occurs when <see cref="Value"/> changes.</summary>
		public event EventHandler ValueChanged;

		/// <summary>Gets or sets the least value.</summary>
		[DefaultValue(0)]
		public int Minimum
		{
			get { return _minimum; }
			set
			{
				_minimum = value;
				if (_maximum < value)
					_maximum = value;
				Value = _value;
			}
		}

		/// <summary>Gets or sets the greatest value.</summary>
		[DefaultValue(100)]
		public int Maximum
		{
			get { return _maximum; }
			set
			{
				_maximum = value;
				if (_minimum > value)
					_minimum = value;
				Value = _value;
			}
		}

		/// <summary>Gets or sets the value, kept between the minimum and the maximum.</summary>
		[DefaultValue(0)]
		public int Value
		{
			get { return _value; }
			set
			{
				value = Math.Max(_minimum, Math.Min(_maximum, value));
				if (_value == value)
					return;
				_value = value;
				Refresh(false);
				EventHandler h = ValueChanged;
				if (h != null)
					h(this, EventArgs.Empty);
			}
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.TrackBar;
		}

		internal override void Load(XmlNode node, ISupportDeserialization rc)
		{
			base.Load(node, rc);
			_minimum = XmlUtil.Read(node, "minimum", 0);
			_maximum = XmlUtil.Read(node, "maximum", 100);
			Value = XmlUtil.Read(node, "value", 0);
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("trackBar");
			SaveBase(writer);
			XmlUtil.Write(writer, "minimum", Minimum, 0);
			XmlUtil.Write(writer, "maximum", Maximum, 100);
			XmlUtil.Write(writer, "value", Value, 0);
			writer.WriteEndElement();
		}
	}

	/// <summary>A progress bar.</summary>
	public class RibbonProgressBar : RibbonItem
	{
		internal override void CreateElement()
		{
			XRibbonElement = new XRibbonElement(this, false);
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.ProgressBar;
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("progressBar");
			base.Save(writer);
			writer.WriteEndElement();
		}
	}

	/// <summary>A colour picker: a split button with a drop-down palette.</summary>
	public class RibbonColorPicker : RibbonButton
	{
		private Color _color = Color.Empty;

		/// <summary>Gets or sets the picked colour.</summary>
		public Color Color
		{
			get { return _color; }
			set
			{
				_color = value;
				Refresh(false);
			}
		}
	}

	/// <summary>A date picker.</summary>
	public class RibbonDatePicker : RibbonItem
	{
		/// <summary>Gets or sets the label shown before the date picker.</summary>
		[DefaultValue("")]
		public string Label { get; set; } = "";

		/// <summary>Gets or sets the hint the empty date picker shows.</summary>
		[DefaultValue("")]
		public string CueBanner { get; set; } = "";

		/// <summary>Gets or sets the picked date.</summary>
		public DateTime Value { get; set; } = DateTime.Today;
	}

	/// <summary>A time picker.</summary>
	public class RibbonTimePicker : RibbonItem
	{
		/// <summary>Gets or sets the label shown before the time picker.</summary>
		[DefaultValue("")]
		public string Label { get; set; } = "";

		/// <summary>Gets or sets the hint the empty time picker shows.</summary>
		[DefaultValue("")]
		public string CueBanner { get; set; } = "";

		/// <summary>Gets or sets the picked time.</summary>
		public TimeSpan Value { get; set; }
	}

	/// <summary>A numeric edit box.</summary>
	public class RibbonNumericBox : RibbonItem
	{
		/// <summary>Gets or sets the label shown before the numeric box.</summary>
		[DefaultValue("")]
		public string Label { get; set; } = "";

		/// <summary>Gets or sets the hint the empty numeric box shows.</summary>
		[DefaultValue("")]
		public string CueBanner { get; set; } = "";

		/// <summary>Gets or sets the number.</summary>
		public decimal Value { get; set; }
	}

	/// <summary>Hosts a Windows Forms control among the ribbon's items.</summary>
	public class RibbonControlHost : RibbonItem
	{
		private Control _control;

		public RibbonControlHost()
		{
		}

		public RibbonControlHost(Control control)
		{
			_control = control;
		}

		/// <summary>Gets or sets the hosted control.</summary>
		public Control Control
		{
			get { return _control; }
			set
			{
				_control = value;
				Refresh(true);
			}
		}

		internal override void CreateElement()
		{
			XRibbonElement = new XRibbonElement(this, false);
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.ControlHost;
		}
	}

	/// <summary>The application menu: the button left of the tabs and the items it drops down.</summary>
	public class RibbonApplicationMenu : RibbonItemContainer
	{
		private RibbonItemCollection _rightPaneItems;

		/// <summary>Gets the items of the menu's right pane.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonItemCollection RightPaneItems
		{
			get
			{
				if (_rightPaneItems == null)
					_rightPaneItems = new RibbonItemCollection(this, ItemListType.RightPaneItems);
				return _rightPaneItems;
			}
		}

		internal override RibbonItemCollectionBase GetItems(ItemListType listType)
		{
			return listType == ItemListType.RightPaneItems ? RightPaneItems : base.GetItems(listType);
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.ApplicationMenu;
		}

		internal override void Load(XmlNode node, ISupportDeserialization rc)
		{
			base.Load(node, rc);
			RightPaneItems.Clear();
			XmlNode right = node.SelectSingleNode("rightPane");
			if (right != null)
				foreach (XmlNode child in right.ChildNodes)
				{
					RibbonItem item = RibbonItemCollectionBase.CreateItem(child, rc);
					if (item != null)
						RightPaneItems.Add(item);
				}
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("applicationMenu");
			base.Save(writer);
			if (RightPaneItems.Count > 0)
			{
				writer.WriteStartElement("rightPane");
				foreach (RibbonItem item in RightPaneItems)
					item.Save(writer);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// The quick access toolbar: the items it shows (references to items of the ribbon) and those its
	/// drop-down menu offers to show.
	/// </summary>
	public partial class RibbonQat : RibbonItem
	{
		private RibbonQatItemCollection _items, _menuItems;
		private readonly IRibbonControl _ownerControl;

		internal RibbonQat(IRibbonControl ownerControl)
		{
			_ownerControl = ownerControl;
			_owner = ownerControl as IRibbonItem;
		}

		/// <summary>Gets the items the toolbar shows.</summary>
#if !C1RIBBON
		[Editor(typeof(Design.QatItemsUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
#endif
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonQatItemCollection Items
		{
			get
			{
				if (_items == null)
					_items = new RibbonQatItemCollection(this, ItemListType.Items);
				return _items;
			}
		}

		/// <summary>Gets the items the toolbar's menu offers.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonQatItemCollection MenuItems
		{
			get
			{
				if (_menuItems == null)
					_menuItems = new RibbonQatItemCollection(this, ItemListType.ExtraItems);
				return _menuItems;
			}
		}

		/// <summary>The control that shows the toolbar.</summary>
		internal Control OwnerControl
		{
			get { return _ownerControl as Control; }
		}

		/// <summary>Shows an item of the menu on the toolbar, or takes it off.</summary>
		internal void ToggleMenuItem(RibbonItem item)
		{
			if (!MenuItems.Contains(item))
				throw new ArgumentException("The item is not in the toolbar's menu.", "item");
			int index = Items.IndexOf(item);
			if (index >= 0)
				RemoveEntry(Items, index);
			else
				Items.Add(item);
		}

		/// <summary>Takes the entries that stand for an item, or for an item it holds, off both lists.</summary>
		internal void RemoveCopiesOf(RibbonItem item)
		{
			foreach (RibbonQatItemCollection list in new[] { Items, MenuItems })
				for (int i = list.Count - 1; i >= 0; i--)
					if (StandsForPartOf(list[i], item))
						RemoveEntry(list, i);
		}

		private static bool StandsForPartOf(RibbonItem entry, RibbonItem item)
		{
			if (RibbonQatItemCollection.StandsFor(entry, item))
				return true;
			RibbonItemCollectionBase children = item.GetItems(ItemListType.Items);
			if (children != null && children.OwnsItems)
				foreach (RibbonItem child in children)
					if (StandsForPartOf(entry, child))
						return true;
			return false;
		}

		private static void RemoveEntry(RibbonQatItemCollection list, int index)
		{
			RibbonItem entry = list[index];
			list.RemoveAt(index);
			if (entry._original != null || entry is RibbonQatGroupButton)
				entry.Dispose();
		}

		/// <summary>Shows each copy as its item is shown; true if any copy changed.</summary>
		internal bool UpdateQatItemsVisibility(bool layout)
		{
			bool changed = false;
			foreach (RibbonItem entry in Items)
			{
				RibbonItem item = entry._original ?? (entry is RibbonQatGroupButton ? ((RibbonQatGroupButton)entry).InnerGroup : null);
				if (item != null && entry.Visible != item.Visible)
				{
					entry.Visible = item.Visible;
					changed = true;
				}
			}
			if (changed && layout && Ribbon != null)
				Ribbon.UpdateState(true, true);
			return changed;
		}

		internal override RibbonItemCollectionBase GetItems(ItemListType listType)
		{
			return listType == ItemListType.Items ? Items : listType == ItemListType.ExtraItems ? MenuItems : null;
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.Qat;
		}

		/// <summary>Reads the items by reference: each names an item already loaded.</summary>
		internal override void Load(XmlNode node, ISupportDeserialization rc)
		{
			Items.Clear();
			MenuItems.Clear();
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.NodeType != XmlNodeType.Element)
					continue;
				RibbonItem item = rc.FindItem(XmlUtil.Read(child, "idref", string.Empty));
				if (item == null)
					continue;
				if (child.Name == "groupRef" && item is RibbonGroup)
				{
					Items.Add(item);
					continue;
				}
				if (child.Name == "item")
					Items.Add(item);
				else if (child.Name == "menuItem")
					MenuItems.Add(item);
			}
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("qat");
			foreach (RibbonItem item in Items)
			{
				RibbonQatGroupButton button = item as RibbonQatGroupButton;
				writer.WriteStartElement(button != null ? "groupRef" : "item");
				writer.WriteAttributeString("idref", button != null ? button.InnerGroup.Name : (item._original ?? item).Name);
				writer.WriteEndElement();
			}
			foreach (RibbonItem item in MenuItems)
			{
				writer.WriteStartElement("menuItem");
				writer.WriteAttributeString("idref", (item._original ?? item).Name);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
	}

	/// <summary>The tool bar right of the tab headers.</summary>
	public class RibbonTopToolBar : RibbonItemContainer
	{
		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.TopToolBar;
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("topToolBar");
			base.Save(writer);
			writer.WriteEndElement();
		}
	}

	/// <summary>The tool bar at the bottom of the application menu.</summary>
	public class RibbonBottomToolBar : RibbonItemContainer
	{
		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.BottomToolBar;
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("bottomToolBar");
			base.Save(writer);
			writer.WriteEndElement();
		}
	}

	/// <summary>A button of the quick access toolbar that stands for a whole group and drops it down.</summary>
	public class RibbonQatGroupButton : RibbonItem
	{
		private readonly RibbonGroup _innerGroup;

		internal RibbonQatGroupButton(RibbonGroup innerGroup)
		{
			_innerGroup = innerGroup;
		}

		/// <summary>The group the button stands for.</summary>
		internal RibbonGroup InnerGroup
		{
			get { return _innerGroup; }
		}

		/// <summary>The button shows the group's text.</summary>
		public override string Text
		{
			get { return _innerGroup.Text; }
			set { _innerGroup.Text = value; }
		}
	}

	/// <summary>An item of a gallery.</summary>
	public class RibbonGalleryItem : RibbonIconItem
	{
		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("galleryItem");
			base.Save(writer);
			writer.WriteEndElement();
		}
	}

	/// <summary>The items of a gallery.</summary>
#if !C1RIBBON
	[Editor(typeof(Design.RibbonGalleryItemCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
#endif
	public class RibbonGalleryItemCollection : RibbonItemCollectionBase
	{
		internal RibbonGalleryItemCollection(IRibbonItem owner) : base(owner, ItemListType.Items)
		{
		}

		internal override Type ItemType
		{
			get { return typeof(RibbonGalleryItem); }
		}

		/// <summary>Gets the gallery item at the given index.</summary>
		public new RibbonGalleryItem this[int index]
		{
			get { return (RibbonGalleryItem)InnerList[index]; }
		}
	}
#if !C1RIBBON
	/// <summary>Whether a combo box's text can be typed (DropDown) or only picked from its list (DropDownList).</summary>
	public enum RibbonComboBoxStyle
	{
		DropDown,
		DropDownList
	}
#endif
}
