/*
 * Renders an img element that acts as a grid command button. AddAttributesToRender builds its CSS
 * classes from CommandArgument and joins any client script, the user's onclick attribute and the
 * postback reference into one onclick attribute. OnPreRender registers the button so LoadPostData
 * runs on the next postback; when its UniqueID is in the posted form, LoadPostData asks the page
 * to call RaisePostBackEvent. That method validates the event and bubbles a CommandEventArgs up to
 * the parent controls. In callback mode, Render first swaps the click script for the owner grid's
 * callback script.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using GridBase = C1.Web.UI.Controls.C1GridView.C1GridView;

namespace C1.Web.UI.Controls.C1GridView.Controls
{
	class C1ImageButton : Image, 
		IPostBackDataHandler, 
		IPostBackEventHandler, 
		IButtonControl
	{
		private GridBase _owner;
		private IPostBackContainer _container;
		/// <summary>
		/// When true, Render casts the owner to ICallbackContainer, so an owner that does not
		/// implement it makes rendering throw.
		/// </summary>
		private bool _useCallback;
		/// <summary>
		/// Only Render assigns this, and only in callback mode; otherwise it stays empty and adds
		/// nothing to onclick.
		/// </summary>
		private string _onClientClick = string.Empty;

		public C1ImageButton(GridBase owner, IPostBackContainer container)
		{
			this._owner = owner;
			this._container = container;
		}

		public C1ImageButton(GridBase owner, IPostBackContainer container, bool useCallback)
			:this(owner, container)
		{
			this._useCallback = useCallback;
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			Page page = this.Page;
			if (page != null)
			{
				page.VerifyRenderingInServerForm(this);
			}

			// add styles
			var cssClasses = new System.Collections.Generic.List<string>();
			cssClasses.Add("C1Link");
			// Matched case-insensitively, so "Next" or "next" adds C1NextButton; any other
			// argument leaves just C1Link.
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

			// merge onclick scripts
			bool controlEnabled = this.IsEnabled;
			string effectiveClientClick = String.Empty;
			// A disabled button writes no onclick at all, because the postback reference below is
			// also skipped while disabled.
			if (controlEnabled)
			{
				effectiveClientClick = EnsureEndSemicolon(this._onClientClick);				
				if (this.HasAttributes)
				{
					string userOnClick = this.Attributes["onclick"];
					if (!String.IsNullOrEmpty(userOnClick))
					{
						effectiveClientClick += EnsureEndSemicolon(userOnClick);
						// Removed so base.AddAttributesToRender does not write a second onclick;
						// its text is already merged above, which is why this must happen before
						// the base call.
						this.Attributes.Remove("onclick");
					}
				}
			}

			// base render
			base.AddAttributesToRender(writer);

			// retrieve PostBackOptions
			PostBackOptions options = this.GetPostBackOptions();

			// create postback script
			if (page != null && options != null)
			{
				// Registered even when disabled, so ValidateEvent in RaisePostBackEvent accepts
				// these options.
				page.ClientScript.RegisterForEventValidation(options);
				if (controlEnabled)
				{
					string javascriptPostBackUrl = page.ClientScript.GetPostBackEventReference(options, false);
					if (!String.IsNullOrEmpty(javascriptPostBackUrl))
					{
						if (!String.IsNullOrEmpty(effectiveClientClick))
						{
							// Client script runs before the postback; e.g. "a()" and an onclick of
							// "b()" give "a();b();" followed by the postback reference.
							effectiveClientClick += javascriptPostBackUrl;
						}
						else
						{
							effectiveClientClick = javascriptPostBackUrl;
						}
					}
				}
			}

			// add onclick attribute
			if (!String.IsNullOrEmpty(effectiveClientClick))
			{				
				writer.AddAttribute(HtmlTextWriterAttribute.Onclick, effectiveClientClick);
			}
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (this.Page != null)
			{
				// Registering makes the page call LoadPostData on the next postback.
				this.Page.RegisterRequiresPostBack(this);
			}
		}		

		protected override void Render(HtmlTextWriter writer)
		{
			if (this._useCallback)
			{
				string argument = String.Empty;
				PostBackOptions options = this.GetPostBackOptions();
				if (options != null)
				{
					// Quoted so the argument reaches the callback script as a string literal, e.g.
					// Argument Next becomes "Next" with its quotes.
					argument = string.Format("\"{0}\"", options.Argument);
				}
				this._onClientClick = ((ICallbackContainer)this._owner).GetCallbackScript(this, argument);
			}
			// base.Render calls AddAttributesToRender, which reads _onClientClick, so the
			// assignment above must come first.
			base.Render(writer);
		}

		#region Protected properties

		// renders as an img element; the button behaviour is implemented here through IButtonControl
		protected override HtmlTextWriterTag TagKey
		{
			get { return HtmlTextWriterTag.Img; }
		}

		#endregion

		#region IPostBackDataHandler Members

		bool IPostBackDataHandler.LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
		{
			Page page = this.Page;
			if (postCollection[this.UniqueID] != null && page != null)
			{
				// Returning false means RaisePostDataChangedEvent, which is empty, is not called.
				page.RegisterRequiresRaiseEvent(this);
			}
			return false;
		}

		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
		}

		#endregion

		#region IPostBackEventHandler Members

		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
		{
			if (this.Page != null)
			{
				this.Page.ClientScript.ValidateEvent(this.UniqueID, eventArgument);
			}

			// bubbles the command up to the parent controls
			this.RaiseBubbleEvent(this, new CommandEventArgs(this.CommandName, this.CommandArgument));			
		}

		#endregion

		#region IButtonControl Members

		/// <summary>
		/// Validation is not supported: this always reads false and the setter ignores its value.
		/// </summary>
		public bool CausesValidation
		{
			get { return false; }
			set { }
		}

		event EventHandler IButtonControl.Click
		{
			// Subscribing throws; commands reach the grid only through RaiseBubbleEvent.
			add { throw new NotSupportedException(); }
			remove { throw new NotSupportedException(); }
		}

		event CommandEventHandler IButtonControl.Command
		{
			add { throw new NotSupportedException(); }
			remove { throw new NotSupportedException(); }
		}

		public string CommandArgument
		{
			// Kept in ViewState so it survives postbacks; a null value reads as empty, so ToLower
			// in AddAttributesToRender never gets null.
			get { return (string)(base.ViewState["CommandArgument"] ?? string.Empty); }
			set { base.ViewState["CommandArgument"] = value; }
		}

		public string CommandName
		{
			get { return (string)(base.ViewState["CommandName"] ?? string.Empty); }
			set { base.ViewState["CommandName"] = value; }
		}

		string IButtonControl.PostBackUrl
		{
			get { return string.Empty; }
			set { throw new NotSupportedException(); }
		}

		string IButtonControl.Text
		{
			// The button's text is its image's alternate text.
			get { return this.AlternateText; }
			set { this.AlternateText = value; }
		}

		public string ValidationGroup
		{
			get { return string.Empty; }
			set { }
		}

		#endregion

		#region Utilities
		
		/// <summary>
		/// "a()" becomes "a();", "a();" is returned unchanged, and null or empty input is returned
		/// as given.
		/// </summary>
		private string EnsureEndSemicolon(string value)
		{
			if (value != null)
			{
				int length = value.Length;
				int lastIndex = length - 1;
				if ((length > 0) && (value[lastIndex] != ';'))
				{
					return (value + ";");
				}
			}
			return value;
		}
		
		private PostBackOptions GetPostBackOptions()
		{
			if (this._container != null)
			{
				return this._container.GetPostBackOptions(this);
			}
			else
			{
				// With no container, the options carry an empty argument and performValidation set
				// to false.
				return new PostBackOptions(this, string.Empty, string.Empty, false, false, false, false, false, string.Empty);
			}
		}

		#endregion
	}
}
