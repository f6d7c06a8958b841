using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.C1ToolBar
{
	/// <summary>
	/// Provides a means to group C1ToolBarItem objects in a different form.
	/// </summary>
	public class C1ToolBarGroup: C1ToolBarItemBase
	{
		HtmlGenericControl nestedItems;
		HtmlGenericControl _bottomPadding;

		/// <summary>
		/// Gets or sets the value indicating whether the control is enabled.
		/// </summary>
		[C1Description("C1ToolBarGroup.Enabled")]
		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
			}
		}

		/// <summary>
		/// Gets the collection of items within the C1ToolBarGroup.
		/// </summary>
		[Layout(LayoutType.Sizes)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[MergableProperty(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[RefreshProperties(RefreshProperties.All)]
		[C1Category("Category.Appearance")]
		[C1Description("C1ToolBarGroup.Items")]
		[Browsable(false)]
		[Json(true)]
		public C1ToolBarItemCollection Items
		{
			get { return base.InnerItems; }
		}

		/// <summary>
		/// This property is not used by a group, use "Items" property instead.
		/// </summary>
		[Layout(LayoutType.Sizes)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue("")]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		/// <summary>
		/// This property is hidden in C1ToolBarGroup class.
		/// </summary>
		[Layout(LayoutType.Appearance)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(true)]
		[C1Category("Category.Appearance")]
		[C1Description("C1ToolBarGroup.ShowRoundedCorner")]
		internal override bool ShowRoundedCorner
		{
			get
			{
				return base.ShowRoundedCorner;
			}
			set
			{
				base.ShowRoundedCorner = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the item selection behavior.
		/// </summary>
		[C1Description("C1ToolBarGroup.SelectionMode")]
		[Layout(LayoutType.Sizes)]
		[Json(true, true, SelectionMode.AllowUnselectItem)]
		public SelectionMode SelectionMode
		{
			get 
			{
				// With nothing stored in view state the group reports AllowUnselectItem, which
				// matches the default declared in the Json attribute.
				SelectionMode selectionIns = SelectionMode.AllowUnselectItem;
				if (ViewState["SelectionMode"] != null)
				{
					selectionIns = (SelectionMode)ViewState["SelectionMode"];
				}
				return selectionIns;
			}
			set 
			{
				// Switching to None or One clears every current selection first, so the new mode
				// never starts with more items selected than it allows. The bitwise test means any
				// combined value that carries either flag also clears.
				if ((value & SelectionMode.None) == SelectionMode.None || (value & SelectionMode.One) == SelectionMode.One)
				{
					UnselectedAllItems();
				}
				ViewState["SelectionMode"] = value;
			}
		}


		/// <summary>
		/// Counts only the items that are currently selected. It returns zero for an empty group
		/// and walks the whole collection on every read.
		/// </summary>
		internal int SelectedItemsCount 
		{
			get
			{
				int cont = 0;
				foreach (C1ToolBarItem item in Items)
				{
					if (item.Selected)
					{
						cont++;
					}
				}
				return cont;
			}
		}
	
		/// <summary>
		/// The group counts as enabled only when both it and an owning C1ToolBar are enabled. With
		/// any other owner, or no owner, only the group's own flag is used.
		/// </summary>
		internal bool GlobeEnabled
		{
			get
			{
				bool enabled = Enabled;
				if (Owner is C1ToolBar) 
				{				
					enabled = enabled && ((C1ToolBar)Owner).Enabled;				
				}
				return enabled;
			}
		}

		/// <summary>
		/// Gets the client-side type name of the group.
		/// </summary>
		public override string ClientType
		{
			get
			{
				return "C1ToolBarGroup";
			}
		}

		/// <summary>
		/// Creates a new instance of C1ToolBarGroup.
		/// </summary>
		public C1ToolBarGroup(): base()
		{
		}

		internal void UnselectedAllItems()
		{
			foreach (C1ToolBarItem item in Items)
			{
				// Only items that are already selected are touched, so items that are already
				// unselected get no redundant SetSelected call.
				if (item.Selected) item.SetSelected(false, true);
			}
		}

		/// <summary>
		/// This property has been overridden so that the attribute is to be rendered on the li tag.
		/// </summary>
		protected override HtmlTextWriterTag TagKey
		{
			get
			{
				return HtmlTextWriterTag.Li;
			}     
		}

		/// <summary>
		/// This method has been overridden to add attributes to the item's main tag.
		/// </summary>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			C1ToolBarConstant.CSS.CSSGroup ccl = new C1ToolBarConstant.CSS.CSSGroup();
			ccl.Add("C1tbGroup");
			if (!Enabled)
			{
				ccl.Add("C1tbDisabled");
			}
			if (!ShowRoundedCorner)
			{
				ccl.Add("C1tbNoRoundedCorner");
			}
			// The group classes go in front of whatever CssClass already holds for this render
			// only; the stored CssClass is restored afterwards. For example, "x" renders as
			// "C1tbGroup x" and stays "x".
			string cssClass = CssClass;
			CssClass = String.Format("{0} {1}", ccl.ToString(),CssClass);
			base.AddAttributesToRender(writer);
			CssClass = cssClass;
			// Child controls are made sure to exist once the tag attributes are added, so the
			// nested list is present before the contents are rendered.
			EnsureChildControls();
		}

		/// <summary>
		/// This method has been overridden to support a collection of multiple items.
		/// </summary>
		protected override void CreateChildControls()
		{
			base.CreateChildControls();

			//create nested items
			nestedItems = new HtmlGenericControl("ul");
			nestedItems.ID = "gn";
			nestedItems.Attributes.Add("class", "C1tbNestedList");
			foreach (C1ToolBarItem item in Items)
			{
				nestedItems.Controls.Add(item);
			}

			//add nested items to current toolbar item
			BottomPadding.Controls.Add(nestedItems);
			Controls.Add(BottomPadding);
		}

		/// <summary>
		/// This method has been overridden to support a collection of multiple items.
		/// </summary>
		protected override void items_OnCollectionChanged(object sender, EventArgs e)
		{
			base.items_OnCollectionChanged(sender, e);
			// This is a direct cast, so event args of another type throw here instead of becoming
			// null. The null check below only guards against null args being passed.
			C1ToolBarItemCollectionChangedEventArgs cie = (C1ToolBarItemCollectionChangedEventArgs)e;
			if (cie != null)
			{
				// Before the child controls exist there is no nested list to update.
				// CreateChildControls will pick up the current items later.
				if (!ChildControlsCreated)
					return;

				Control childControl = cie.Item as Control;				
				if (childControl == null)					
					return;
				
				if (cie.Status == ChangeStatus.ItemAdd)
				{
					//render inserted item
					nestedItems.Controls.AddAt(cie.Item.Index, childControl);
					
				}
				else if(cie.Status == ChangeStatus.ItemRemove)
				{
					//remove removed item
					nestedItems.Controls.Remove(childControl);
				}
			}
		}

		/// <summary>
		/// The span is created on first access and reused afterwards, so CreateChildControls and
		/// callers share one instance.
		/// </summary>
		internal HtmlGenericControl BottomPadding
		{
			get
			{
				if (_bottomPadding == null)
				{
					_bottomPadding = new HtmlGenericControl("span");
				}
				return _bottomPadding;
			}
		}

		/// <summary>
		/// Returns true when any tracked property differs from the posted value. StaticKey is
		/// assigned whenever it is present but never counts as a change.
		/// </summary>
		internal virtual bool LoadPropertiesFromJsonData(Hashtable jsonItem, List<C1ToolBarItemPropertyChangedEventArgs> propertyChanged)
		{
			bool changed = false;

			if (jsonItem["StaticKey"] != null)
			{
				StaticKey = (string)jsonItem["StaticKey"];
			}

			//SelectionMode
			var newSelectionMode = SelectionMode.AllowUnselectItem;
			if (jsonItem["SelectionMode"] != null)
			{
				// The posted value is unboxed directly, so the hashtable must hold a boxed
				// SelectionMode; a different boxed type throws InvalidCastException.
				newSelectionMode = (SelectionMode)jsonItem["SelectionMode"];
			}
			if (SelectionMode != newSelectionMode)
			{
				// The setter may clear every selection here, so a mode change coming back from the
				// client also drops the selected state on the server.
				SelectionMode = newSelectionMode;
				changed = true;
			}
			
			//enable
			bool newEnable = true;
			if (jsonItem["Enabled"] != null)
			{
				// These values are cast straight to bool, so a posted value that is not a boxed
				// bool throws.
				newEnable = (bool)jsonItem["Enabled"];
			}
			if (Enabled != newEnable)
			{
				Enabled = newEnable;
				changed = true;
			}

			//visible
			bool newVisible = true;
			if (jsonItem["Visible"] != null)
			{
				newVisible = (bool)jsonItem["Visible"];
			}
			if (Visible != newVisible)
			{
				Visible = newVisible;
				changed = true;
			}

			//roundedCorner
			bool newRoundedCorner = true;
			if (jsonItem["ShowRoundedCorner"] != null)
			{
				newRoundedCorner = (bool)jsonItem["ShowRoundedCorner"];
			}
			if (ShowRoundedCorner != newRoundedCorner)
			{
				ShowRoundedCorner = newRoundedCorner;
				changed = true;
			}

			string newCSS = "";
			if (jsonItem["CssClass"] != null)
			{
				newCSS = (string)jsonItem["CssClass"];
			}
			// This compares the stored CssClass against the posted one. AddAttributesToRender
			// prefixes the group classes only while rendering, so the stored value keeps the
			// class alone.
			if (CssClass != newCSS)
			{
				CssClass = newCSS;
				changed = true;
			}

			return changed;
		}
	}
}
