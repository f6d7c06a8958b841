using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace C1.Web.UI
{
	/// <summary>
	/// Defines a Rounded Corner Panel base control. The Rounded Corner Panel contains a html structure UI for 
	/// rounda a bounder, a content control. The subclass of that class can be inherited by 
	/// the base Rounded Corner Panel class to create other Rounded Corner Pannel as xRoundedCornerPanel, xMultiRoundedCornerPanel....
	/// It will provide the right UI structure for each type, the derived class can override it and use the
	/// structure as it want.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class C1RoundedCornerPanelBase : HtmlGenericControl, System.Web.UI.INamingContainer
	{
		private HtmlGenericControl _contentElement;

		public C1RoundedCornerPanelBase()
		{
			// Every part's CSS class starts with ClassPrefix, so changing it renames all classes
			// in the panel.
			this.TagName = "div";
			this.ClassPrefix = "C1Rcpb";
			ContentTagName = "div";
		}
		public C1RoundedCornerPanelBase(string tagName)
			: base(tagName)
		{
			this.ClassPrefix = "C1Rcpb";

			// Set default Panel layout tag
			ContentTagName = "div";
		}
		public string ClassPrefix
		{
			get;
			set;
		}
		public string ContentTagName
		{
			get;
			set;
		}

		/// <summary>
		/// Rebuilds from scratch: whatever was in Controls is discarded, so content must go in
		/// ContentPanel after this runs.
		/// </summary>
		protected override void CreateChildControls()
		{
			// Make sure the base class' CreateChildControls method is called first
			base.CreateChildControls();

			// Empty the controls collection
			this.Controls.Clear();

			// DIV tag for the outer border
			this.Attributes.Add("class", ClassPrefix + "Container");

			// Create base content element
			_contentElement = new HtmlGenericControl(ContentTagName);
			// The content element is added first, so it comes before the eight border parts in the
			// markup.
			_contentElement.Attributes.Add("class", ClassPrefix + "Content");
			Controls.Add(_contentElement);

			// The structure of RoundedCorner Control will be html as bellow:
			//<div class="containerClass">
			//	<div class="contentClass"></div>
			//	<div class="containerClass-e"></div>
			//	<div class="containerClass-n"></div>
			//	<div class="containerClass-ne"></div>
			//	<div class="containerClass-nw"></div>
			//	<div class="containerClass-s"></div>
			//	<div class="containerClass-se"></div>
			//	<div class="containerClass-sw"></div>
			//	<div class="containerClass-w"></div>
			//</div>

			// Create part tag which are borders
			HtmlGenericControl part = new HtmlGenericControl("div");
			// The border parts are named by compass direction and differ only by a suffix on
			// ClassPrefix, for example "C1Rcpb-ne".
			part.Attributes.Add("class", ClassPrefix + "-e");
			Controls.Add(part);
			part = new HtmlGenericControl("div");
			part.Attributes.Add("class", ClassPrefix + "-n");
			Controls.Add(part);

			part = new HtmlGenericControl("div");
			part.Attributes.Add("class", ClassPrefix + "-ne");
			Controls.Add(part);

			part = new HtmlGenericControl("div");
			part.Attributes.Add("class", ClassPrefix + "-nw");
			Controls.Add(part);

			part = new HtmlGenericControl("div");
			part.Attributes.Add("class", ClassPrefix + "-s");
			Controls.Add(part);

			part = new HtmlGenericControl("div");
			part.Attributes.Add("class", ClassPrefix + "-se");
			Controls.Add(part);

			part = new HtmlGenericControl("div");
			part.Attributes.Add("class", ClassPrefix + "-sw");
			Controls.Add(part);

			part = new HtmlGenericControl("div");
			part.Attributes.Add("class", ClassPrefix + "-w");
			Controls.Add(part);
		}

		/// <summary>
		/// Makes sure the structure exists first, so the control lands inside the content element
		/// and is not wiped by a later rebuild.
		/// </summary>
		public virtual void AddChildControls(Control control)
		{
			if (!this.ChildControlsCreated)
			{
				this.EnsureChildControls();
			}

			// Just add controls to content panel
			this.ContentPanel.Controls.Add(control);

		}

		public System.Web.UI.HtmlControls.HtmlGenericControl ContentPanel
		{
			get
			{
				if (!this.ChildControlsCreated)
				{
					this.EnsureChildControls();
				}
				// This fallback element is never added to Controls, so anything put in it is not
				// rendered unless a subclass adds it.
				if (_contentElement == null)
				{
					_contentElement = new System.Web.UI.HtmlControls.HtmlGenericControl(ContentTagName);
					_contentElement.Attributes.Add("class", ClassPrefix + "Content");
				}
				return _contentElement;
			}
		}
	}

}
