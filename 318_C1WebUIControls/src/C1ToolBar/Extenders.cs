/*
 * Defines the toolbar item kinds for a web toolbar control: a plain button, a check button, an
 * abstract drop-down base and a drop-down list, plus the class-name and child-ID constants they
 * render with. Each setting is kept in ViewState, and its getter falls back to a fixed default
 * when the key is absent. LoadPropertiesFromJsonData runs up the inheritance chain with the base
 * first. For each key it compares the incoming JSON value with the current one, assigns it when
 * they differ and appends a C1ToolBarItemPropertyChangedEventArgs to the caller's list. During
 * rendering, AddAttributesToRender briefly prepends state classes to CssClass, and
 * CreateChildControls builds the extra child markup. Once those children exist, the drop-down base
 * keeps its nested list in step with changes to its item collection.
 */
#region Using Directives


using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using C1.Web.UI.Localization;
using C1.Web.UI.Controls;
using C1.Web.UI.Controls.C1ToolBar;
using System.Drawing.Imaging;


#endregion


namespace C1.Web.UI.Controls.C1ToolBar
{
	/// <summary>
	/// A C1ToolBarButton class defines the buttons in the C1ToolBar.
	/// </summary>
	public class C1ToolBarButton : C1ToolBarItem
	{
		#region ** public constructor

		/// <summary>
		/// Initializes a new instance of C1ToolBarButton.
		/// </summary>
		public C1ToolBarButton()
		{
		}

		#endregion

		#region ** public properties

		/// <summary>
		/// Gets the type name of the Widget.
		/// </summary>
		public override string ClientType
		{
			get
			{
				// The literal matches C1ToolBarConstant.ClientType.CONST_C1TOOLBARBUTTON but is
				// written out here rather than taken from that constant.
				return "C1ToolBarButton";
			}
		}

		#endregion
	}
}

namespace C1.Web.UI.Controls.C1ToolBar
{
	/// <summary>
	/// A C1ToolBarCheckButton class defines the check button in the C1ToolBar.
	/// </summary>
	public class C1ToolBarCheckButton : C1ToolBarItem
	{
		#region ** public constructor

		/// <summary>
		/// Initializes a new instance of C1ToolBarCheckButton.
		/// </summary>
		public C1ToolBarCheckButton()
		{
		}

		#endregion

		#region ** public properties


		/// <summary>
		/// Gets or sets a value that indicates whether this item is checked.
		/// </summary>
		[C1Description("C1ToolBarCheckButton.Checked")]
		[DefaultValue(false)]
		[Json(true)]
		public bool Checked
		{
			get
			{
				// A missing ViewState entry reads as false, which agrees with the
				// DefaultValue(false) attribute, so a button that was never set reports unchecked.
				bool result = false;
				if (this.ViewState["Checked"] != null)
				{
					result = (bool)this.ViewState["Checked"];
				}
				return result;
			}
			set
			{
				// Setting Checked also rewrites CheckState: true gives Checked and false gives
				// Unchecked. There is no link the other way, so assigning CheckState =
				// Indeterminate afterwards leaves Checked at its last stored value.
				this.ViewState["Checked"] = value;
				if (value)
				{
					this.CheckState = CheckState.Checked;
				}
				else
				{
					this.CheckState = CheckState.Unchecked;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether state of this item will be toggles when click.
		/// </summary>
		[C1Description("C1ToolBarCheckButton.CheckOnClick")]
		[DefaultValue(false)]
		[Json(true)]
		public bool CheckOnClick
		{
			get
			{
				// Reads as false when the key was never set; the setter only stores the value and
				// nothing in this class reads it back.
				bool result = false;
				if (this.ViewState["CheckOnClick"] != null)
				{
					result = (bool)this.ViewState["CheckOnClick"];
				}
				return result;
			}
			set
			{
				this.ViewState["CheckOnClick"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the check state of a check button item.
		/// </summary>
		[C1Description("C1ToolBarCheckButton.CheckState")]
		[DefaultValue(CheckState.Unchecked)]
		[Json(true)]
		public CheckState CheckState
		{
			get
			{
				// Reads as Unchecked when never set. Indeterminate can only come from assigning
				// this property, because the Checked setter only ever writes Checked or Unchecked.
				CheckState result = CheckState.Unchecked;
				if (this.ViewState["CheckState"] != null)
				{
					result = (CheckState)this.ViewState["CheckState"];
				}
				return result;
			}
			set
			{
				// Writes only the CheckState key; the Checked key keeps whatever it held before.
				this.ViewState["CheckState"] = value;
			}
		}

		#endregion

		#region ** public properties
		/// <summary>
		/// Gets the type name of the Widget.
		/// </summary>
		public override string ClientType
		{
			get
			{
				// Same text as C1ToolBarConstant.ClientType.CONST_C1TOOLBARCHECKBUTTON, written as
				// a separate literal.
				return "C1ToolBarCheckButton";
			}
		}

		#endregion

		#region ** protected methods

		/// <summary>
		/// Overrides AddAttributesToRender.
		/// </summary>
		/// <param name="writer"></param>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			// The class list is built in a fixed order: the check-button class first, then at most
			// one state class. Unchecked adds nothing, Checked adds C1tbChecked and Indeterminate
			// adds C1tbIndeterminate.
			C1ToolBarConstant.CSS.CSSGroup cssGroup = new C1ToolBarConstant.CSS.CSSGroup();
			cssGroup.Add(C1ToolBarConstant.CSS.CONST_C1CHECKBUTTON);
			if (this.CheckState == CheckState.Checked)
			{
				cssGroup.Add(C1ToolBarConstant.CSS.CONST_C1CHECKED);
			}
			else if (this.CheckState == CheckState.Indeterminate)
			{
				cssGroup.Add(C1ToolBarConstant.CSS.CONST_C1INDETERMINATE);
			}

			// The state classes go before any user classes. For example, a checked button with
			// CssClass "my" renders "C1tbCheckButton C1tbChecked my". The original CssClass is
			// restored after the attributes are written.
			string cssClass = this.CssClass;
			this.CssClass = string.Format("{0} {1}", cssGroup.ToString(), this.CssClass);

			base.AddAttributesToRender(writer);
			// Without this restore, each later render would prepend the group again on top of the
			// previous one, e.g. "C1tbCheckButton C1tbCheckButton my" on the second pass.
			this.CssClass = cssClass;
		}

		/// <summary>
		/// Overrides CreateChildControls.
		/// </summary>
		protected override void CreateChildControls()
		{
			// The base children are built first because the steps below clear TextContainer and
			// re-add ImageContainer, which come from the base item.
			base.CreateChildControls();

			// This span gets a fixed ID and the check-image class, and carries the item's Text; it
			// takes the place of whatever the base had put into TextContainer.
			HtmlGenericControl checkButtonImageContainer = new HtmlGenericControl("span");
			checkButtonImageContainer.ID = C1ToolBarConstant.C1ToolBarCheckButton.CONST_ITEM_CHECKBUTTONIMAGE_ID;
			checkButtonImageContainer.Attributes.Add("class", C1ToolBarConstant.CSS.CONST_C1CHECKBUTTONIMAGE);

			// After clearing, TextContainer holds only what is re-added below: at most the image
			// container and this span.
			this.TextContainer.Controls.Clear();

			checkButtonImageContainer.InnerText = this.Text;

			// The image container is re-added only when ImageUrl is non-empty, so a text-only
			// check button holds just the span.
			if (!string.IsNullOrEmpty(this.ImageUrl))
			{
				this.TextContainer.Controls.Add(this.ImageContainer);
			}

			// For TextBeforeImage and ImageBeforeText the span goes to index 0, ahead of any
			// image; for any other relation it is appended after it. For example, with ImageUrl
			// set, ImageBeforeText gives [span, image], while any other relation gives [image,
			// span].
			if (this.TextImageRelation == TextImageRelation.TextBeforeImage ||
				this.TextImageRelation == TextImageRelation.ImageBeforeText)
			{
				this.TextContainer.Controls.AddAt(0, checkButtonImageContainer);
			}
			else
			{
				this.TextContainer.Controls.Add(checkButtonImageContainer);
			}
		}
		#endregion

		#region LoadFromJsonData
		internal override bool LoadPropertiesFromJsonData(Hashtable jsonItem, List<C1ToolBarItemPropertyChangedEventArgs> propertyChanged)
		{
			// The base applies its own keys first. This override adds the three check keys and
			// keeps the base's updated flag when that flag is already true.
			bool updated = base.LoadPropertiesFromJsonData(jsonItem, propertyChanged);

			// A key that is absent or null resolves to false. A JSON item lacking Checked
			// therefore unchecks a checked button rather than leaving it as it is.
			bool _checked = false;
			if (jsonItem["Checked"] != null)
			{
				_checked = (bool)jsonItem["Checked"];
			}
			// Only a real change is assigned and reported, so loading the same data twice adds no
			// events the second time.
			if (this.Checked != _checked)
			{
				// This assignment also sets CheckState through the Checked setter, which is why
				// CheckState is compared further down, after this step.
				this.Checked = _checked;
				updated = true;

				propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "Checked", _checked));
			}

			// Absent or null means false, the same rule as for Checked.
			bool checkOnClick = false;
			if (jsonItem["CheckOnClick"] != null)
			{
				checkOnClick = (bool)jsonItem["CheckOnClick"];
			}
			if (this.CheckOnClick != checkOnClick)
			{
				this.CheckOnClick = checkOnClick;
				updated = true;
				propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "CheckOnClick", checkOnClick));
			}

			// CheckState is compared after Checked, so the JSON CheckState is applied last. E.g.
			// Checked true with CheckState Indeterminate: the Checked setter first makes it
			// Checked, then this step sets Indeterminate and records its own event.
			CheckState checkState = CheckState.Unchecked;
			if (jsonItem["CheckState"] != null)
			{
				checkState = (CheckState)jsonItem["CheckState"];
			}
			if (this.CheckState != checkState)
			{
				this.CheckState = checkState;
				updated = true;
				propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "CheckState", checkState));
			}

			// True when the base or any of the three keys changed; the caller gets each individual
			// change through propertyChanged.
			return updated;
		}
		#endregion
	}
}

namespace C1.Web.UI.Controls.C1ToolBar
{
	/// <summary>
	/// Constants for the C1ToolBar.
	/// </summary>
	internal sealed class C1ToolBarConstant
	{
		public C1ToolBarConstant() { }
		/// <summary>
		/// Widget full name for 
		/// C1ToolBar, C1ToolBarItem, C1ToolBarButton, C1ToolBarCheckButton,
		/// C1ToolBarDropDownList, C1ToolBarGroup, C1ToolBarSeparator and C1ToolBarSplitButton
		/// </summary>
		public sealed class ClientType
		{
			/// <summary>
			/// Widget type names. The button, check-button and drop-down-list values equal the
			/// ClientType literals returned by those classes.
			/// </summary>
			public const string CONST_C1TOOLBAR = "C1ToolBar";
			public const string CONST_C1TOOLBARITEM = "C1ToolBarItem";
			public const string CONST_C1TOOLBARBUTTON = "C1ToolBarButton";
			public const string CONST_C1TOOLBARCHECKBUTTON = "C1ToolBarCheckButton";
			public const string CONST_C1TOOLBARDROPDOWNLIST = "C1ToolBarDropDownList";
			public const string CONST_C1TOOLBARGROUP = "C1ToolBarGroup";
			public const string CONST_C1TOOLBARSEPARATOR = "C1ToolBarSeparator";
			public const string CONST_C1TOOLBARSPLITBUTTON = "C1ToolBarSplitButton";
		}

		/// <summary>
		/// Cascading Style Sheet relative 
		/// </summary>
		public sealed class CSS
		{
			/// <summary>
			/// Class names written into class attributes. The check-button, checked, indeterminate,
			/// check-button-image and nested-list-container names, and the drop-down-list set, are
			/// applied by the classes shown here.
			/// </summary>
			public const string CONST_C1NOROUNDEDCORNER = "C1tbNoRoundedCorner";
			public const string CONST_C1NOROUNDEDCORNER_C1FOCUS = "C1tbNoRoundedCorner-Focus";
			public const string CONST_C1LISTITEM_C1NOROUNDEDCORNER_C1SELECTED = "C1tbListItem-NoRoundedCorner-Selected";
			public const string CONST_C1TOOLBAR = "C1ToolBar";
			public const string CONST_C1FLOATER = "C1tbFloater";
			public const string CONST_C1CONTAINER = "C1tbContainer";
			public const string CONST_C1OUTER = "C1tbOuter";
			public const string CONST_C1INNER = "C1tbInner";
			public const string CONST_C1CONTENT = "C1tbContent";
			public const string CONST_C1LIST = "C1tbList";
			public const string CONST_C1LISTITEM = "C1tbListItem";
			public const string CONST_C1LISTITEM_C1NOROUNDEDCORNER = "C1tbListItem-NoRoundedCorner";
			public const string CONST_C1FIRSTITEM = "C1tbFirstItem";
			public const string CONST_C1LASTITEM = "C1tbLastItem";
			public const string CONST_C1ALTERNATINGITEMS = "C1tbAlternatingItems";
			public const string CONST_C1FIRSTITEM_C1SELECTED = "C1tbFirstItem-Selected";
			public const string CONST_C1LASTITEM_C1SELECTED = "C1tbLastItem-Selected";
			public const string CONST_C1ALTERNATINGITEMS_C1SELECTED = "C1tbAlternatingItems-Selected";
			public const string CONST_C1FIRSTITEM_C1LASTITEM = "C1tbFirstItem-LastItem";
			public const string CONST_C1FIRSTITEM_C1LASTITEM_C1SELECTED = "C1tbFirstItem-LastItem-Selected";

			public const string CONST_C1LINK = "C1tbLink";
			public const string CONST_C1HEADING = "C1tbHeading";
			public const string CONST_C1TEXTNODE = "C1tbTextNode";
			public const string CONST_C1IMAGENODE = "C1tbImageNode";
			public const string CONST_C1CHECKBUTTONIMAGE = "C1tbCheckButtonImage";

			public const string CONST_C1HOVER = "C1tbHover";
			public const string CONST_C1FOCUS = "C1tbFocus";
			public const string CONST_C1LISTITEM_C1FOCUS = "C1tbListItem-Focus";
			public const string CONST_C1ACTIVE = "C1tbActive";
			public const string CONST_C1SELECTED = "C1tbSelected";
			public const string CONST_C1LISTITEM_C1SELECTED = "C1tbListItem-Selected";
			public const string CONST_C1SELECTED_C1DISABLED = "C1tbSelected-Disabled";
			public const string CONST_C1OPENED = "C1tbOpened";
			public const string CONST_C1CLOSED = "C1tbClosed";
			public const string CONST_C1DISABLED = "C1tbDisabled";
			public const string CONST_C1CHECKED = "C1tbChecked";
			public const string CONST_C1INDETERMINATE = "C1tbIndeterminate";

			public const string CONST_C1CHECKBUTTON = "C1tbCheckButton";
			public const string CONST_C1CHECKBUTTONCONTIANER = "C1tbCheckButtonContainer";
			public const string CONST_C1DROPDOWNLIST = "C1tbDropDownList";
			public const string CONST_C1DROPDOWNLIST_C1NoRoundedCorner = "C1tbDropDownList-NoRoundedCorner";
			public const string CONST_C1GROUP = "C1tbGroup";
			public const string CONST_C1TOPPADDINGGROUP = "C1tbTopPaddingGroup";
			public const string CONST_C1BOTTOMPADDINGGROUP = "C1tbBottomPaddingGroup";
			public const string CONST_C1SEPARATOR = "C1tbSeparator";
			public const string CONST_C1SPLITBUTTON = "C1tbSplitButton";
			public const string CONST_C1SPLITBUTTON_C1NOROUNDEDCORNER = "C1tbSplitButton-NoRoundedCorner";
			public const string CONST_C1SPLITBUTTON_C1SELECTED = "C1tbSplitButton-Selected";
			public const string CONST_C1SPLITBUTTON_C1NOROUNDEDCORNER_C1SELECTED = "C1tbSplitButton-NoRoundedCorner-Selected";
			public const string CONST_C1DROPDOWNLIST_C1SELECTED = "C1tbDropDownList-Selected";
			public const string CONST_C1DROPDOWNLIST_C1NOROUNDEDCORNER_C1SELECTED = "C1tbDropDownList-NoRoundedCorner-Selected";
			public const string CONST_C1NESTEDLISTCONTAINER = "C1tbNestedListContainer";
			public const string CONST_C1NESTEDLIST = "C1tbNestedList";
			public const string CONST_C1DROPDOWN_C1NESTEDLIST = "C1tbDropDown-NestedList";

			/// <summary>
			/// The two suffix constants hold only the ending part of a name, while the constants
			/// next to them hold complete class names.
			/// </summary>
			public const string CONST_C1HORIZONTAL_SUFFIX = "-Horizontal";
			public const string CONST_C1HORIZONTAL = "C1ToolBar-Horizontal";
			public const string CONST_C1VERTICAL_SUFFIX = "-Vertical";
			public const string CONST_C1VERTICAL = "C1ToolBar-Vertical";
			public const string CONST_C1TOOLBARITEMARROW = "C1tbToolBarItemArrow";
			public const string CONST_C1DROPDOWNCONTAINER = "C1tbDropDownContainer";
			public const string CONST_C1DROPDOWNLIST_NO_ARROW = "C1tbDropDownListNoArrow";
			public const string CONST_C1IMAGEBEFORETEXT = "C1tbImageBeforeText";
			public const string CONST_C1TEXTBEFOREIMAGE = "C1tbTextBeforeImage";
			public const string CONST_C1IMAGEABOVETEXT = "C1tbImageAboveText";
			public const string CONST_C1TEXTABOVEIMAGE = "C1tbTextAboveImage";
			public const string CONST_C1SCROLLCONTAINER = "C1tbScrollContainer";

			public const string CONST_C1IMAGETEXTBLANK = "C1tbImageTextBlank";
			/// <summary>
			/// CSS Class List
			/// </summary>
			public sealed class CSSGroup : List<string>
			{
				/// <summary>
				/// Returns the classes separated by spaces.
				/// </summary>
				/// <returns>String</returns>
				public override string ToString()
				{
					// Joins the entries with one space and no leading or trailing space. E.g.
					// ["C1tbCheckButton", "C1tbChecked"] gives "C1tbCheckButton C1tbChecked", and
					// an empty group gives an empty string; duplicates are kept in the order they
					// were added.
					StringBuilder group = new StringBuilder();

					for (int i = 0; i < this.Count; i++)
					{
						if (i > 0)
						{
							group.Append(" ");
						}
						group.Append(this[i]);
					}

					return (group.ToString());
				}
			}
		}
		/// <summary>
		/// The C1ToolBar DOM Element ID.
		/// </summary>
		public sealed class C1ToolBar
		{
			/// <summary>
			/// Short ID values assigned to child controls; unlike the CSS constants, they are not
			/// class names.
			/// </summary>
			public const string CONST_SCROLLPANEL_ID = "ts";
			public const string CONST_FLOATER_ID = "tf";
			public const string CONST_NOROUNDEDCORNER_ID = "tn";
			public const string CONST_CONTAINER_ID = "tcr";
			public const string CONST_OUTER_ID = "to";
			public const string CONST_INNER_ID = "ti";
			public const string CONST_CONTENT_ID = "tct";
		}
		/// <summary>
		/// The C1ToolBarGroup DOM Element ID.
		/// </summary>
		public sealed class C1ToolBarGroup
		{
			public const string CONST_CONTAINER_ID = "gcr";
			public const string CONST_OUNTER_ID = "go";
			public const string CONST_INNER_ID = "gi";
			public const string CONST_CONTENT_ID = "gct";
			public const string CONST_NESTEDITEMS_ID = "gn";
		}

		/// <summary>
		/// The C1ToolBarScrollPanel DOM Element ID.
		/// </summary>
		public sealed class C1ToolBarScrollPanel
		{
			public const string CONST_FLOWPANEL_ID = "sf";
		}
		/// <summary>
		/// The C1ToolBarCheckButton DOM Element ID.
		/// </summary>
		public sealed class C1ToolBarCheckButton
		{
			/// <summary>
			/// The ID given to the text span that C1ToolBarCheckButton.CreateChildControls builds.
			/// </summary>
			public const string CONST_ITEM_CHECKBUTTONIMAGE_ID = "cbi";
		}

		/// <summary>
		/// The C1ToolBarItem DOM Element ID.
		/// </summary>
		public sealed class C1ToolBarItem
		{
			public const string CONST_TEXTNODE_ID = "it";
			public const string CONST_IMAGENODE_ID = "iim";
			public const string CONST_CONTENTELEMENT_ID = "ict";
			public const string CONST_CONTAINERELEMENT_ID = "icr";
			public const string CONST_OUTERELEMENT_ID = "io";
			public const string CONST_INNERELEMENT_ID = "ii";
		}

		/// <summary>
		/// The C1ToolBarDropDownBase DOM Element ID.
		/// </summary>
		public sealed class C1ToolBarDropDownBase
		{
			/// <summary>
			/// Among these, the list-container and item-list-container values are assigned in
			/// C1ToolBarDropDownBase.CreateChildControls to the wrapper div and the nested item
			/// list.
			/// </summary>
			public const string CONST_ARROW_ID = "da";
			public const string CONST_DROPDOWN_CONTAINER_ID = "dc";
			public const string CONST_LIST_CONTAINER_ID = "lc";
			public const string CONST_ITEM_LIST_CONTAINER_ID = "dlc";
			public const string CONST_ITEMS_CONTAINER_ID = "dic";
		}
	}
}

namespace C1.Web.UI.Controls.C1ToolBar
{
	/// <summary>
	/// Abstract base class for drop-down items, used as base type for C1ToolBarDropDownList.
	/// </summary>
	public abstract class C1ToolBarDropDownBase : C1ToolBarItem
	{
		#region ** fields
		/// <summary>
		/// The nested item list created in CreateChildControls. It stays null until then, which is
		/// why items_OnCollectionChanged returns early before child controls exist.
		/// </summary>
		private C1ToolBarItemList itemListContainer = null;
		#endregion ** fields
		#region ** constructor

		/// <summary>
		/// Initializes a new instance of C1ToolBarDropDownBase.
		/// </summary>
		public C1ToolBarDropDownBase()
		{
		}
		#endregion ** constructor
		#region ** properties
		#region public properties

		/// <summary>
		/// Gets a collection of C1ToolBarItem objects in the C1ToolBarDropDownBase.
		/// </summary>
		[Json(true)]
		[LayoutAttribute(LayoutType.Behavior)]
		[C1CategoryAttribute("Category.Appearance")]
		[C1Description("C1ToolBarDropDownBase.Items")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[RefreshProperties(RefreshProperties.All)]
		[MergableProperty(false)]
		[NotifyParentProperty(true)]
		public C1ToolBarItemCollection Items
		{
			get
			{
				// Returns InnerItems from the base item directly, so Items and InnerItems are the
				// same collection object.
				return this.InnerItems;
			}
		}

		#region options
		/// <summary>
		///  Gets or sets the animation to use when showing element on C1ToolBarDropDownBase expanded.
		/// </summary>
		[C1Description("C1ToolBarDropDownBase.ExpandAnimation")]
		[C1CategoryAttribute("Category.Behavior")]
		[DefaultValue(AnimationEffect.None)]
		[Json(true, false, AnimationEffect.None)]
		[LayoutAttribute(LayoutType.Behavior)]
		[NotifyParentProperty(true)]
		public AnimationEffect ExpandAnimation
		{
			get
			{
				object obj = this.ViewState["ExpandAnimation"];
				// A missing entry reads as AnimationEffect.None, matching the DefaultValue and
				// Json defaults.
				return (obj == null) ? AnimationEffect.None: (AnimationEffect)this.ViewState["ExpandAnimation"];
			}
			set
			{
				this.ViewState["ExpandAnimation"] = value;
			}
		}

		/// <summary>
		///  Gets or sets the animation duration in milliseconds when showing element on C1ToolBarDropDownBase expanded.
		/// </summary>
		[C1Description("C1ToolBarDropDownBase.ExpandDuration")]
		[C1CategoryAttribute("Category.Behavior")]
		[DefaultValue(500)]
		[Json(true, false, 500)]
		[LayoutAttribute(LayoutType.Behavior)]
		[NotifyParentProperty(true)]
		public int ExpandDuration
		{
			get
			{
				object obj = this.ViewState["ExpandDuration"];
				// Reads as 500 milliseconds when never set.
				return (obj == null) ? 500 : (int)this.ViewState["ExpandDuration"];
			}
			set
			{
				// Values below 1 are dropped without error and the previous or default duration
				// stays; e.g. assigning 0 on a fresh item still reads back 500.
				if (value < 1)
				{
					return;
				}

				this.ViewState["ExpandDuration"] = value;
			}
		}

		/// <summary>
		///  Gets or sets the time, in milliseconds, to delay before an expanding event occurs.
		/// </summary>
		[C1Description("C1ToolBarDropDownBase.ExpandDelay")]
		[C1CategoryAttribute("Category.Behavior")]
		[DefaultValue(100)]
		[Json(true, true, 100)]
		[LayoutAttribute(LayoutType.Behavior)]
		[NotifyParentProperty(true)]
		public int ExpandDelay
		{
			get
			{
				return (this.ViewState["ExpandDelay"] != null) ? (int)this.ViewState["ExpandDelay"] : 100;
			}
			set
			{
				// Negative values are dropped, but 0 is stored, so a zero delay is allowed where a
				// zero duration is not.
				if (value < 0)
				{
					return;
				}
				this.ViewState["ExpandDelay"] = value;
			}
		}

		/// <summary>
		///  Gets or sets the animation to use when hiding element on C1ToolBarDropDownBase collapsed.
		/// </summary>
		[C1Description("C1ToolBarDropDownBase.CollapseAnimation")]
		[C1CategoryAttribute("Category.Behavior")]
		[DefaultValue(AnimationEffect.None)]
		[Json(true, false, AnimationEffect.None)]
		[LayoutAttribute(LayoutType.Behavior)]
		[NotifyParentProperty(true)]
		public AnimationEffect CollapseAnimation
		{
			get
			{
				object obj = this.ViewState["CollapseAnimation"];
				// A missing entry reads as AnimationEffect.None.
				return (obj == null) ? AnimationEffect.None : (AnimationEffect)this.ViewState["CollapseAnimation"];
			}
			set
			{
				this.ViewState["CollapseAnimation"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the animation duration in milliseconds when hiding element on C1ToolBarDropDownBase collapsed.
		/// </summary>
		[C1Description("C1ToolBarDropDownBase.CollapseDuration")]
		[C1CategoryAttribute("Category.Behavior")]
		[DefaultValue(500)]
		[Json(true, false, 500)]
		[LayoutAttribute(LayoutType.Behavior)]
		[NotifyParentProperty(true)]
		public int CollapseDuration
		{
			get
			{
				object obj = this.ViewState["CollapseDuration"];
				return (obj == null) ? 500 : (int)this.ViewState["CollapseDuration"];
			}
			set
			{
				// Same lower bound as ExpandDuration: anything under 1 is dropped and the old
				// value is kept.
				if (value < 1)
				{
					return;
				}
				this.ViewState["CollapseDuration"] = value;
			}
		}

		/// <summary>
		///  Gets or sets the time, in milliseconds, to delay before an collapsed event occurs.
		/// </summary>
		[C1Description("C1ToolBarDropDownBase.CollapseDelay")]
		[C1CategoryAttribute("Category.Behavior")]
		[DefaultValue(100)]
		[Json(true, true, 100)]
		[LayoutAttribute(LayoutType.Behavior)]
		[NotifyParentProperty(true)]
		public int CollapseDelay
		{
			get
			{
				return (this.ViewState["CollapseDelay"] != null) ? (int)this.ViewState["CollapseDelay"] : 100;
			}
			set
			{
				// Same rule as ExpandDelay: negatives are dropped and 0 is stored.
				if (value < 0)
				{
					return;
				}
				this.ViewState["CollapseDelay"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the easing function to use when hiding element on C1ToolBarDropDownBase collapsed.
		/// </summary>
		[C1Description("C1ToolBarDropDownBase.CollapseEasing")]
		[C1CategoryAttribute("Category.Behavior")]
		[DefaultValue(Easing.Linear)]
		[Json(true, true, Easing.Linear)]
		[LayoutAttribute(LayoutType.Behavior)]
		[NotifyParentProperty(true)]
		public Easing CollapseEasing
		{
			get
			{
				// Easing values have no range check; a missing entry reads as Easing.Linear.
				return (this.ViewState["CollapseEasing"] != null) ? (Easing)this.ViewState["CollapseEasing"] : Easing.Linear;
			}
			set
			{
				this.ViewState["CollapseEasing"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the easing function to use when showing element on C1ToolBarDropDownBase expanded.
		/// </summary>
		[C1Description("C1ToolBarDropDownBase.ExpandEasing")]
		[C1CategoryAttribute("Category.Behavior")]
		[DefaultValue(Easing.Linear)]
		[Json(true, true, Easing.Linear)]
		[LayoutAttribute(LayoutType.Behavior)]
		[NotifyParentProperty(true)]
		public Easing ExpandEasing
		{
			get
			{
				return (this.ViewState["ExpandEasing"] != null) ? (Easing)this.ViewState["ExpandEasing"] : Easing.Linear;
			}
			set
			{
				this.ViewState["ExpandEasing"] = value;
			}
		}
		#endregion
		#endregion
		#endregion ** properties

		#region handler
		/// <summary>
		/// OnCollectionChangedHander
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void items_OnCollectionChanged(object sender, EventArgs e)
		{
			// The base handler runs first. The mirroring below only applies when the event args
			// are C1ToolBarItemCollectionChangedEventArgs; any other args fall through untouched.
			base.items_OnCollectionChanged(sender, e);
			C1ToolBarItemCollectionChangedEventArgs coll = e as C1ToolBarItemCollectionChangedEventArgs;
			if (coll != null)
			{
				// Before CreateChildControls, itemListContainer is null and the nested list does
				// not exist yet; it is later constructed with the Items collection itself.
				if (!this.ChildControlsCreated)
				{
					return;
				}
				// An added item is inserted at its own Index, so the nested list keeps the same
				// order as Items; e.g. an item added at Index 2 lands third in both.
				if (coll.Status == ChangeStatus.ItemAdd)
				{
					itemListContainer._items.Insert(coll.Item.Index, coll.Item);
					return;
				}
				if (coll.Status == ChangeStatus.ItemRemove)
				{
					// Removal is by item reference, not by index; other status values change
					// nothing here.
					itemListContainer._items.Remove(coll.Item);
				}
			}
		}
		#endregion

		#region methods
		/// <summary>
		/// Overrides CreateChildControls.
		/// </summary>

		protected override void CreateChildControls()
		{
			// The base children come first. Then the nested list is built around the same Items
			// collection and wrapped in a div with a fixed ID and the nested-list-container class.
			base.CreateChildControls();
			itemListContainer = new C1ToolBarItemList(this, this.Items);
			itemListContainer.ID = C1ToolBarConstant.C1ToolBarDropDownBase.CONST_ITEM_LIST_CONTAINER_ID;
			HtmlGenericControl cont = new HtmlGenericControl("div");
			cont.Attributes.Add("class", C1ToolBarConstant.CSS.CONST_C1NESTEDLISTCONTAINER);
			cont.ID = C1ToolBarConstant.C1ToolBarDropDownBase.CONST_LIST_CONTAINER_ID;
			cont.Controls.Add(itemListContainer);
			// The wrapper is given display:none, so the nested items are rendered hidden.
			cont.Style.Add("display", "none");
			// In design mode the wrapper is not added to Controls, so the list is not rendered.
			// itemListContainer is still assigned, though, so collection changes keep being
			// mirrored into it.
			if (!this.DesignMode)
			{
				this.Controls.Add(cont);
			}
		}
		#endregion
		#region LoadFromJsonData
		internal override bool LoadPropertiesFromJsonData(Hashtable jsonItem, List<C1ToolBarItemPropertyChangedEventArgs> propertyChanged)
		{
			// Applies the six animation keys after the base keys, each in the same pattern: a
			// missing key becomes its default, a differing value is assigned, updated is set and
			// one event is recorded.
			bool updated = base.LoadPropertiesFromJsonData(jsonItem, propertyChanged);

			AnimationEffect collapseAnimation = AnimationEffect.None;
			if (jsonItem["CollapseAnimation"] != null)
			{
				collapseAnimation = (AnimationEffect)jsonItem["CollapseAnimation"];
			}
			if (this.CollapseAnimation != collapseAnimation)
			{
				this.CollapseAnimation = collapseAnimation;
				updated = true;

				propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "CollapseAnimation", collapseAnimation));
			}

			// The fallbacks of 100 and 500 below match the getters' defaults, so a missing key
			// restores the default rather than keeping the current value.
			int collapseDelay = 100;
			if (jsonItem["CollapseDelay"] != null)
			{
				collapseDelay = (int)jsonItem["CollapseDelay"];
			}
			if (this.CollapseDelay != collapseDelay)
			{
				this.CollapseDelay = collapseDelay;
				updated = true;

				propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "CollapseDelay", collapseDelay));
			}

			int collapseDuration = 500;
			if (jsonItem["CollapseDuration"] != null)
			{
				collapseDuration = (int)jsonItem["CollapseDuration"];
			}
			if (this.CollapseDuration != collapseDuration)
			{
				this.CollapseDuration = collapseDuration;
				updated = true;

				propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "CollapseDuration", collapseDuration));
			}

			// A missing easing key falls back to Linear, the same value the getter reports when
			// unset.
			Easing collapseEasing = Easing.Linear;
			if (jsonItem["CollapseEasing"] != null)
			{
				collapseEasing = (Easing)jsonItem["CollapseEasing"];
			}
			if (this.CollapseEasing != collapseEasing)
			{
				this.CollapseEasing = collapseEasing;
				updated = true;

				propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "CollapseEasing", collapseEasing));
			}

			// The expand keys follow the collapse keys in the same order: animation, delay,
			// duration and then easing.
			AnimationEffect expandAnimation = AnimationEffect.None;
			if (jsonItem["ExpandAnimation"] != null)
			{
				expandAnimation = (AnimationEffect)jsonItem["ExpandAnimation"];
			}
			if (this.ExpandAnimation != expandAnimation)
			{
				this.ExpandAnimation = expandAnimation;
				updated = true;

				propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "ExpandAnimation", expandAnimation));
			}

			int expandDelay = 100;
			if (jsonItem["ExpandDelay"] != null)
			{
				expandDelay = (int)jsonItem["ExpandDelay"];
			}
			if (this.ExpandDelay != expandDelay)
			{
				this.ExpandDelay = expandDelay;
				updated = true;

				propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "ExpandDelay", expandDelay));
			}

			int expandDuration = 500;
			if (jsonItem["ExpandDuration"] != null)
			{
				expandDuration = (int)jsonItem["ExpandDuration"];
			}
			if (this.ExpandDuration != expandDuration)
			{
				this.ExpandDuration = expandDuration;
				updated = true;

				propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "ExpandDuration", expandDuration));
			}

			// The last of the drop-down keys; its event, if any, is appended after all earlier
			// ones in propertyChanged.
			Easing exapndEasing = Easing.Linear;
			if (jsonItem["ExpandEasing"] != null)
			{
				exapndEasing = (Easing)jsonItem["ExpandEasing"];
			}
			if (this.ExpandEasing != exapndEasing)
			{
				this.ExpandEasing = exapndEasing;
				updated = true;

				propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "ExpandEasing", exapndEasing));
			}
			return updated;
		}
		#endregion
	}
}

namespace C1.Web.UI.Controls.C1ToolBar
{
	#region ** C1ToolBarDropDownList
	/// <summary>
	/// A C1ToolBarDropDownList class defines the drop down menu in the C1ToolBar.
	/// </summary>
	public class C1ToolBarDropDownList : C1ToolBarDropDownBase
	{

		#region ** public constructor

		/// <summary>
		/// Initializes a new instance of the C1ToolBarDropDownList.
		/// </summary>
		public C1ToolBarDropDownList()
		{
		}

		#endregion

		#region ** properties

		/// <summary>
		/// Gets or sets a whether show or hide drop down arrow.
		/// </summary>
		[DefaultValue(true)]
		[Json(true)]
		[C1Description("C1ToolBarDropDownList.ShowDropDownArrow")]
		[Layout(LayoutType.Behavior)]
		public bool ShowDropDownArrow
		{
			get
			{
				// True by default, so the arrow is shown unless it is turned off.
				bool result = true;
				if (this.ViewState["ShowDropDownArrow"] != null)
				{
					result = (bool)this.ViewState["ShowDropDownArrow"];
				}
				return result;
			}
			set
			{
				this.ViewState["ShowDropDownArrow"] = value;
			}
		}
		#endregion ** properties

		#region ** public properties
		/// <summary>
		/// Gets the type name of the Widget..
		/// </summary>
		public override string ClientType
		{
			get
			{
				// Same text as C1ToolBarConstant.ClientType.CONST_C1TOOLBARDROPDOWNLIST, written
				// as a separate literal.
				return "C1ToolBarDropDownList";
			}
		}

		#endregion

		#region ** protected methods

		/// <summary>
		/// Overrides AddAttributesToRender.
		/// </summary>
		/// <param name="writer"></param>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			// Classes are added in this order: base class, no-arrow, selected, selected without
			// rounded corners, then no rounded corners. E.g. Selected, ShowRoundedCorner false and
			// the arrow shown give "C1tbDropDownList C1tbDropDownList-Selected
			// C1tbDropDownList-NoRoundedCorner-Selected C1tbDropDownList-NoRoundedCorner".
			C1ToolBarConstant.CSS.CSSGroup cssGroup = new C1ToolBarConstant.CSS.CSSGroup();
			cssGroup.Add(C1ToolBarConstant.CSS.CONST_C1DROPDOWNLIST);

			if (!this.ShowDropDownArrow)
			{
				cssGroup.Add(C1ToolBarConstant.CSS.CONST_C1DROPDOWNLIST_NO_ARROW);
			}
			if (this.Selected)
			{
				cssGroup.Add(C1ToolBarConstant.CSS.CONST_C1DROPDOWNLIST_C1SELECTED);
				// The selected no-rounded-corner class is only added together with the selected
				// class. The plain no-rounded-corner class at the next check is added whether or
				// not the item is selected.
				if (!this.ShowRoundedCorner)
				{
					cssGroup.Add(C1ToolBarConstant.CSS.CONST_C1DROPDOWNLIST_C1NOROUNDEDCORNER_C1SELECTED);
				}
			}
			if (!this.ShowRoundedCorner)
			{
				cssGroup.Add(C1ToolBarConstant.CSS.CONST_C1DROPDOWNLIST_C1NoRoundedCorner);
			}

			// Prepends the built classes to CssClass for rendering, then restores the original
			// CssClass.
			string cssClass = this.CssClass;
			// With an empty CssClass the result ends in a space, e.g. "C1tbDropDownList " for an
			// unselected item that shows its arrow and rounded corners.
			this.CssClass = string.Format("{0} {1}", cssGroup.ToString(), this.CssClass);

			base.AddAttributesToRender(writer);
			// Restoring keeps the prepended group from being added again on every later render.
			this.CssClass = cssClass;
		}

		#endregion
		#region LoadFromJsonData
		internal override bool LoadPropertiesFromJsonData(Hashtable jsonItem, List<C1ToolBarItemPropertyChangedEventArgs> propertyChanged)
		{
			bool updated = base.LoadPropertiesFromJsonData(jsonItem, propertyChanged);

			// A missing key falls back to true, so a JSON item without ShowDropDownArrow shows the
			// arrow again when it was hidden.
			bool showDropDownArrow = true;
			if (jsonItem["ShowDropDownArrow"] != null)
			{
				showDropDownArrow = (bool)jsonItem["ShowDropDownArrow"];
			}
			if (this.ShowDropDownArrow != showDropDownArrow)
			{
				this.ShowDropDownArrow = showDropDownArrow;
				updated = true;
				propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "ShowDropDownArrow", showDropDownArrow));
			}

			// True when the base or the arrow key changed; the arrow change, if any, is the last
			// event appended.
			return updated;
		}
		#endregion
	}
	#endregion
}
