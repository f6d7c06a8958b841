using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.C1MultiPage
{
	/// <summary>
	/// Represents a C1PageView.
	/// </summary>
	[ParseChildren(false)]
	[PersistChildren(true)]
	[ToolboxItem(false)]
	public class C1PageView : ContentPanel
	{
		/// <summary>
		/// Set by the owning collection on add; Index and Selected dereference it, so both fail on
		/// a view that was never added.
		/// </summary>
		private C1MultiPage _owner;
		/// <summary>
		/// When set, Render outputs this control instead of the view's own markup, except in design
		/// mode.
		/// </summary>
		internal WebControl _content;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1PageView" /> class.
		/// </summary>
		public C1PageView()
		{
			ScrollBars = ScrollBars.None;
			this.OuterElementClassName = "C1pvOuter";
			this.InnerElementClassName = "C1pvInner";
			this.ContentElementClassName = "C1pvContent";
		}

		/// <summary>
		/// Gets or sets the owner control to which a <see cref="C1PageView"/> has been added. Null if there is none. 
		/// </summary>
		protected internal C1MultiPage Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		internal int Index
		{
			// Linear search, so the cost grows with the number of page views.
			get { return _owner.PageViews.IndexOf(this); }
		}

		internal bool Selected
		{
			get 
			{
				// A hidden view is never reported as selected, even when its index matches
				// SelectedIndex.
				if (!Visible)
					return false;
				return Index == _owner.SelectedIndex;
			}
		}

		/// <summary>
		/// The width of the pane as a <see cref="Unit"/>, always 100%.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override Unit Width
		{
			get { return base.Width; }
			set { base.Width = value; }
		}

		/// <summary>
		/// The height of pane as a <see cref="Unit"/>, always 100%.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override Unit Height
		{
			get { return base.Height; }
			set { base.Height = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control should accept client themes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override bool EnableTheming
		{
			get { return base.EnableTheming; }
			set { base.EnableTheming = value; }
		}

		/// <summary>
		/// Gets or sets the group title.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override string GroupingText
		{
			get { return base.GroupingText; }
			set { base.GroupingText = value; }
		}

		/// <summary>
		/// Gets or sets the text of the page that is shown in header.
		/// </summary>
		[DefaultValue("")]
		[Localizable(true)]
		[C1Description("C1PageView.Text")]
		[Json(true, true, "")]
		public string Text
		{
			// An unset or null Text reads back as an empty string, never null.
			get
			{
				object obj = this.ViewState["Text"];
				return ((obj == null) ? string.Empty : (string)obj);
			}
			set
			{
				this.ViewState["Text"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the key which identify the page.
		/// </summary>
		[DefaultValue("")]
		[Localizable(true)]
		[C1Description("C1PageView.Value")]
		[Json(true, true, "")]
		public string Value
		{
			// Like Text, an unset Value reads back as an empty string.
			get
			{
				object obj = this.ViewState["Value"];
				return ((obj == null) ? string.Empty : (string)obj);
			}
			set
			{
				this.ViewState["Value"] = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether page is visible.
		/// </summary>
		[Json(true, true, true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool InternalVisible
		{
			// Read-only mirror of Visible, serialized so the client knows which views are hidden.
			get { return Visible; }
		}

		#region Methods

		/// <summary>
		/// Renders the page view to the specified writer.
		/// </summary>
		/// <param name="writer">The writer that receives the rendered content.</param>
		protected override void Render(HtmlTextWriter writer)
		{
			if (_content != null && !this.DesignMode)
			{
				_content.RenderControl(writer);
				return;
			}

			// Non-selected views are still rendered but hidden with display:none, so exactly one
			// view shows. The designer shows all of them.
			if (!this.DesignMode && !this.Selected)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
			}
			
			// Size is always written as 100% here, whatever Width and Height hold.
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "100%");

			this.RenderBeginTag(writer);
			this.RenderContents(writer);
			this.RenderEndTag(writer);
		}

		internal void LoadClientData(Hashtable data)
		{
		}
		#endregion
	}
}
