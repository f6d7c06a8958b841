using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Permissions;

namespace C1.Web.UI.Controls.C1GridView.Controls
{
	/// <summary>
	/// Represents a Button Control set 
	/// </summary>
	internal class C1Button : Button
	{
		private IPostBackContainer _container;
		private C1GridView _owner;
		private bool _useCallback;

		public C1Button(C1GridView owner, IPostBackContainer container)
		{
			this._owner = owner;
			this._container = container;
		}

		public C1Button(C1GridView owner, IPostBackContainer container, bool useCallback) : this(owner, container)
		{
			this._useCallback = useCallback;
		}

		/// <summary>
		/// Value indicating whether button use Submit behavior or PostBack.
		/// </summary>
		public override bool UseSubmitBehavior
		{
			// Submit behavior is always off and assignments are ignored, so the click always goes
			// through script.
			get { return false; }
			set { }
		}

		/// <summary>
		/// Retrieves the PostBackOptions object used by the client to initiate postback.
		/// </summary>
		/// <returns>The PostBackOptions object used by the client to initiate postback.</returns>
		protected override PostBackOptions GetPostBackOptions()
		{
			if (this._container == null)
			{
				return base.GetPostBackOptions();
			}
			else
			{
				return this._container.GetPostBackOptions(this);
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			// The click script is replaced with the owner's callback script. The postback argument
			// is passed as a quoted string, or as an empty string when there are no options.
			if (_useCallback)
			{
				var postBack = string.Empty;
				PostBackOptions postBackOptions = this.GetPostBackOptions();
				if (postBackOptions != null)
					postBack = string.Format("\"{0}\"", postBackOptions.Argument);
				OnClientClick = ((ICallbackContainer)this._owner).GetCallbackScript(this, postBack);
			}

			base.Render(writer);
		}
	}
}
