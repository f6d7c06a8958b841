/*
 * A tab page is a content panel that is shown only while its position in the owning tab control's
 * page collection equals that control's SelectedIndex. Its text, value, CSS class and image URL
 * settings live in view state and fall back to defaults when unset. The page collection accepts
 * only tab pages, plus the tab strip and multipage controls, and gives each added page its owner.
 * It also shifts the owner's SelectedIndex on insert, remove and clear, so that the same page
 * stays selected where it can.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.C1TabControl
{
    /// <summary>
    /// Represents a control in a MultiPage control.
    /// </summary>
	[PersistChildren(true)]
	[ParseChildren(false)]
	[ToolboxItem(false)]
	public class C1TabPage : ContentPanel
	{
		/// <summary>
		/// Set by EnsureTabPage when the page is added through the collection; until then it is
		/// null, and reading Index or Selected throws.
		/// </summary>
		private C1TabControl _owner;
		
		#region ** constructor
		public C1TabPage()
		{
			// Scroll bars start at None, and the outer, inner and content elements get tab-page
			// class names instead of the panel's own.
			ScrollBars = System.Web.UI.WebControls.ScrollBars.None;
			base.OuterElementClassName = "C1pvOuter";
			base.InnerElementClassName = "C1pvInner";
			base.ContentElementClassName = "C1pvContent";
		}
		#endregion
		
		#region ** object model

		internal C1TabControl Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		internal int Index
		{
			// Returns -1 when the page is not in its owner's collection.
			get { return _owner.TabPages.IndexOf(this); }
		}

		internal bool Selected
		{
			get
			{
				// After Clear sets SelectedIndex to -1, no page in the collection matches, so
				// every page renders hidden.
				return (Index == _owner.SelectedIndex);
			}
		}

		/// <summary>
		/// Gets or sets the text displayed in a C1TabControl control's tab. 
		/// </summary>
		[DefaultValue("")]
		[Localizable(true)]
		[C1Description("C1TabPage.Text")]
		public string Text
		{
			get
			{
				// An unset entry reads as an empty string rather than null; the same holds for
				// Value.
				string tabText = (string)ViewState["Text"];
				if (tabText == null)
				{
					return String.Empty;
				}
				else
				{
					return tabText;
				}
			}
			set
			{
				ViewState["Text"] = value;
			}
		}

		/// <summary>
		/// The value of the C1TabPage. This property is also available as a <see cref="T:System.String"/> object.
		/// </summary>
		[C1Description("C1TabPage.Value")]
		[Localizable(true)]
		[DefaultValue("")]
		public string Value
		{
			get
			{
				string tabValue = (string)ViewState["Value"];
				if (tabValue == null)
				{
					return String.Empty;
				}
				else
				{
					return tabValue;
				}
			}
			set
			{
				ViewState["Value"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the cascading style sheet (CSS) class rendered by the Web server control on the client.
		/// </summary>

		[C1Category("Category.Appearance")]
		[C1Description("C1TabPage.SelectedCssClass")]
		[DefaultValue("selected")]
		public string SelectedCssClass
		{
			get
			{
				// Returns "selected" until it is set; assigning null brings the default back.
				if (ViewState["SelectedCssClass"] == null)
				{
					return "selected";
				}
				else
				{
					return (string)ViewState["SelectedCssClass"];
				}
			}
			set
			{
				ViewState["SelectedCssClass"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the cascading style sheet (CSS) class rendered by the Web server control on the client.
		/// </summary>

		[C1Description("C1TabPage.DisabledCssClass")]
		[C1Category("Category.Appearance")]
		[DefaultValue("disabled")]
		public string DisabledCssClass
		{
			get
			{
				if (ViewState["DisabledCssClass"] == null)
				{
					return "disabled";
				}
				else
				{
					return (string)ViewState["DisabledCssClass"];
				}
			}
			set
			{
				ViewState["DisabledCssClass"] = value;
			}
		}

		/// <summary>
		/// Indicates the URL of the image that a C1TabPage control is identifying.
		/// </summary>

		[UrlProperty]
		[C1Description("C1TabPage.ImageUrl")]
		[C1Category("Category.Appearance")]
		[DefaultValue("")]
		[System.ComponentModel.Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string ImageUrl
		{
			get
			{
				if (ViewState["ImageUrl"] == null)
					return "";
				else
					return (string)ViewState["ImageUrl"];
			}
			set
			{
				ViewState["ImageUrl"] = value;
			}
		}

		/// <summary>
		/// Indicates the URL of the image that a C1TabPage control is identifying.
		/// </summary>

		[UrlProperty]
		[C1Category("Category.Appearance")]
		[DefaultValue("")]
		[C1Description("C1TabPage.DisabledImageUrl")]
		[System.ComponentModel.Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string DisabledImageUrl
		{
			get
			{
				if (ViewState["DisabledImageUrl"] == null)
					return "";
				else
					return (string)ViewState["DisabledImageUrl"];
			}
			set
			{
				ViewState["DisabledImageUrl"] = value;
			}
		}

		[UrlProperty]
		[C1Category("Category.Appearance")]
		[DefaultValue("")]
		[System.ComponentModel.Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[C1Description("C1TabPage.SelectedImageUrl")]
		public string SelectedImageUrl
		{
			get
			{
				if (ViewState["SelectedImageUrl"] == null)
					return "";
				else
					return (string)ViewState["SelectedImageUrl"];
			}
			set
			{
				ViewState["SelectedImageUrl"] = value;
			}
		}

		[C1Category("Category.Appearance")]
		[DefaultValue(false)]
		[C1Description("C1TabPage.ForceNewLine")]
		public bool ForceNewLine
		{
			get
			{
				// View state holds a boxed bool, and a missing entry means false.
				if (ViewState["ForceNewLine"] == null)
					return false;
				else
					return (bool)ViewState["ForceNewLine"];
			}
			set
			{
				ViewState["ForceNewLine"] = value;
			}
		}
	    #endregion
        
        /// <summary>
        /// Hidden from the designer and IntelliSense only; the value still passes straight through
        /// to the base panel.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Web.UI.WebControls.Unit Width
		{
			get
			{
				return base.Width;
			}
			set
			{
				base.Width = value;
			}
		}
        
		[EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
		public override System.Web.UI.WebControls.Unit Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				base.Height = value;
			}
		}
        
		[EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
		public override bool EnableTheming
		{
			get
			{
				return base.EnableTheming;
			}
			set
			{
				base.EnableTheming = value;
			}
		}

		protected override void Render(System.Web.UI.HtmlTextWriter writer)
		{
			// With no ID set, the ClientID is written out as the id attribute so the element can
			// still be found on the client.
			if (ID == null)
				Attributes["id"] = ClientID;

			// ScrollBars is switched to None while the base attributes are written, so no overflow
			// style is emitted. It is then set back so the stored setting does not change.
			System.Web.UI.WebControls.ScrollBars sb = this.ScrollBars;
			this.ScrollBars = System.Web.UI.WebControls.ScrollBars.None;
			this.AddAttributesToRender(writer);

			this.ScrollBars = sb;
			
			// The page always fills its container, whatever Width or Height holds.
			writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Width, "100%");
			writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, "100%");
			// Unselected pages still render their contents, hidden with display:none.
			if (!Selected)
			{
				writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Display, "none");
			}
			RenderBeginTag(writer);
			RenderContents(writer);
			RenderEndTag(writer);
		}
	}

    /// <summary>
    /// TabPageCollection
    /// </summary>
	[Editor("System.Windows.Forms.Design.CollectionEditor, System.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
	public class C1TabPageCollection : System.Web.UI.ControlCollection
	{
		public C1TabPageCollection(C1TabControl owner):base(owner)
		{
		}

		public override void Add(System.Web.UI.Control child)
		{
			EnsureTabPage(child);
			base.Add(child);
		}

		public override void AddAt(int index, System.Web.UI.Control child)
		{
			EnsureTabPage(child);
			base.AddAt(index, child);
			// Inserting at or before the selected page moves the selection along with it; with
			// selection 2, inserting at 1 gives 3. With no selection (-1), a valid index never
			// matches.
			int sel = TabControl.SelectedIndex;
			if (index <= sel)
			{
				TabControl.SelectedIndex = sel + 1;
			}
		}

		public override void Clear()
		{
			base.Clear();
			TabControl.SelectedIndex = -1;
		}

		public override void Remove(System.Web.UI.Control value)
		{
			// The index is read before removal, because afterwards IndexOf would no longer find
			// the control.
			int index = this.IndexOf(value);
			base.Remove(value);
			AjustIndex(index);
		}

		public override void RemoveAt(int index)
		{
			base.RemoveAt(index);
			AjustIndex(index);
		}

		private void AjustIndex(int index)
		{
			C1TabControl owner = TabControl;
			// -1, from a control that was not in the collection, returns without changing the
			// selection.
			if (index < 0 || index > this.Count)
				return;
			int si = owner.SelectedIndex;
			if (si >= 0)
			{
				// Removing a page before the selected one shifts the selection back; with
				// selection 3, removing page 1 gives 2. Removing the selected page itself leaves
				// the index alone, so the next page becomes selected. If that was the last page (3
				// pages, selection 2, remove 2, count 2), the selection moves to 1.
				if (index < si)
				{
					owner.SelectedIndex = si - 1;
				}
				else if (index == si && this.Count <= si)
				{
					owner.SelectedIndex = this.Count - 1;
				}
			}
		}

		internal C1TabControl TabControl
		{
			get
			{
				// Owner is the tab control passed to the constructor.
				return (C1TabControl)Owner;
			}
		}

		#region Check Child Type

		/// <summary>
		/// Need C1TabPage children for C1TabPageCollection.
		/// </summary>
		/// <param name="child"></param>
		internal void EnsureTabPage(System.Web.UI.Control child)
		{
			// The strip and multipage controls are allowed through without getting an owner.
			if (child is C1.Web.UI.Controls.C1TabStrip.C1TabStrip || child is C1.Web.UI.Controls.C1MultiPage.C1MultiPage) return;
			if (!(child is C1TabPage))
			{
				// Any other control type is rejected before it reaches the base collection.
				throw new Exception(C1Localizer.GetString("Child can only be a C1TabPage control."));
			}
			((C1TabPage)child).Owner = TabControl;
		}
		#endregion
	}
}
