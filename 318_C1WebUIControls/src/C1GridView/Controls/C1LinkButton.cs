/*
 * Grid link button that adds the same C1Link and pager CSS classes. It takes its postback options
 * from the container when there is one, and can swap its click script for the owner grid's
 * callback script. When it has no ForeColor of its own, it takes one from an ancestor.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using GridBase = C1.Web.UI.Controls.C1GridView.C1GridView;

namespace C1.Web.UI.Controls.C1GridView.Controls
{
	class C1LinkButton : LinkButton
	{
		private IPostBackContainer _container;
		private GridBase _owner;
		private bool _useCallback;
		
		public C1LinkButton(GridBase owner, IPostBackContainer container)
		{
			this._owner = owner;
			this._container = container;
		}

		public C1LinkButton(GridBase owner, IPostBackContainer container, bool useCallback)
			:this(owner, container)
		{
			this._useCallback = useCallback;
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			// add styles
			var cssClasses = new System.Collections.Generic.List<string>();
			cssClasses.Add("C1Link");
			switch (this.CommandArgument.ToLower())
			{
				case "first":
					cssClasses.Add("C1FirstButton");
					break;
				case "prev":
					cssClasses.Add("C1PreviousButton");
					break;
				case "next":
					cssClasses.Add("C1NextButton");
					break;
				case "last":
					cssClasses.Add("C1LastButton");
					break;
			}
			if (!String.IsNullOrEmpty(this.CssClass))
			{
				cssClasses.Add(this.CssClass);
			}
			this.CssClass = string.Join(" ", cssClasses.ToArray());

			base.AddAttributesToRender(writer);
		}

		/// <summary>
		/// With no container, the standard LinkButton options are used.
		/// </summary>
		protected override PostBackOptions GetPostBackOptions()
		{
			if (this._container == null)
			{
				return base.GetPostBackOptions();
			}
			return this._container.GetPostBackOptions(this);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (this._useCallback)
			{
				string argument = string.Empty;
				PostBackOptions options = this.GetPostBackOptions();
				if (options != null)
				{
					argument = string.Format("\"{0}\"", options.Argument);
				}
				// Set before base.Render so the rendered link runs the callback script; the owner
				// must implement ICallbackContainer, or the cast throws.
				this.OnClientClick = ((ICallbackContainer)this._owner).GetCallbackScript(this, argument);
			}
			this.SetForeColor();
			base.Render(writer);
		}

		private void SetForeColor()
		{
			if (this.ForeColor.IsEmpty)
			{
				Control parent = this;
				bool bContinue = true;
				// Walks up the parents and copies the first non-empty ForeColor found on a
				// WebControl, stopping after it checks the C1GridViewRow; a button that already
				// has a ForeColor skips the walk.
				while (bContinue)
				{
					parent = parent.Parent;
					WebControl container = parent as WebControl;

					if (container != null && !container.ForeColor.IsEmpty)
					{
						this.ForeColor = container.ForeColor;
						break;
					}

					bContinue = !(parent is C1GridViewRow);
				}

			}
		}
	}
}
