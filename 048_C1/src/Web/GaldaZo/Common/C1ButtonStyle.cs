/*
 * Holds how an input button looks: its image URL, back and border colours, border style and border
 * width. These are kept in a lazily created StateBag keyed by property name, which takes part in
 * ASP.NET view state through IStateManager. A property counts as set only when its key holds
 * something that C1WebInputDesigner.IsValueEmpty does not report as empty. GetStyleStringForTdTag
 * uses that test to choose between stored values and Constants defaults when it builds an inline
 * CSS string. CopyFrom, ApplyStyle and MergeWith move values between instances, and CreateBackup
 * must run before RestoreFromBackup can reload a snapshot of the bag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using C1.Web.GaldaZo.Design;
using BorderStyle = System.Web.UI.WebControls.BorderStyle;

namespace C1.Web.GaldaZo.Common
{
	/// <summary>
	/// Represents control 'C1ButtonStyle.
	/// </summary>
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	[PersistenceMode(PersistenceMode.InnerProperty)]
	public class C1ButtonStyle : IStateManager
	{
		/// <summary>
		/// owner
		/// </summary>
		object _owner;

		/// <summary>
		/// StateBag member
		/// </summary>
		private StateBag viewState;

		/// <summary>
		/// IsTrackingViewState
		/// </summary>
		private bool isTrackingViewState;		

		public C1ButtonStyle()
		{
			_owner = null;
		}

		public C1ButtonStyle(object owner)
		{
			_owner = owner;
		}

		#region Properties

		/// <summary>
		/// URL of image on the button.
		/// </summary>
		[Category("Style"), 
		NotifyParentProperty(true), 
		DefaultValue(""),  
		Description("URL to image."),
		Editor(typeof(ImageUrlEditor),typeof(UITypeEditor))]
		public string ImageUrl
		{
			get
			{
                object obj = null;
				try
				{
					obj = ViewState["ImageUrl"];
				}catch(Exception e)
				{
                    MessageBox.Show((ViewState == null) ? "null!" : "ok!?" );
					MessageBox.Show("WTF:" + e.Message);
					return string.Empty;
				}
				// A missing key reads as an empty string rather than null.
				if (obj == null)
					return string.Empty;
				else
					return (string)obj;
			}

			set
			{
				ViewState["ImageUrl"] = value;
			}
		}

		/// <summary>
		/// Button background color.
		/// </summary>
		[NotifyParentProperty(true), Category("Style"), DefaultValue(typeof(Color), ""), Description("Background color"),TypeConverter(typeof(WebColorConverter))]
		public Color BackColor
		{
			get
			{
				object obj = ViewState["BackColor"];
				if (obj == null)
					return Color.Empty;
				else
					return(Color)obj;
			}

			set
			{
				ViewState["BackColor"] = value;
			}
		}

		
		/// <summary>
		/// Border color.
		/// </summary>
		[NotifyParentProperty(true),DefaultValue(typeof(Color), ""),Description("Border color")]
		public Color BorderColor
		{
			get
			{
				object obj = ViewState["BorderColor"];
				if (obj == null)
					return Color.Empty;
				else
					return(Color)obj;

			}

			set
			{
				ViewState["BorderColor"] = value;
			}
		}

		/// <summary>
		/// Button border style. NotSet
		/// </summary>
		[NotifyParentProperty(true),DefaultValue(BorderStyle.NotSet),Description("Border style")]
		public BorderStyle BorderStyle
		{
			get
			{
				object obj = ViewState["BorderStyle"];
				if (obj == null)
					return BorderStyle.NotSet;
				else
					return(BorderStyle)obj;
			}

			set
			{
				ViewState["BorderStyle"] = value;
			}
		}

		/// <summary>
		/// Button border width.
		/// </summary>
		[NotifyParentProperty(true),DefaultValue(typeof(Unit), ""), Description("Border width")]
		public Unit BorderWidth
		{
			get
			{
				object obj = ViewState["BorderWidth"];
				if (obj == null)
					return Unit.Empty;
				else
					return(Unit)obj;

			}

			set
			{									
				// Negative widths are clamped, so Unit.Pixel(-2) is stored as 0px; Unit.Empty has
				// Value 0 and is stored unchanged.
				if (value.Value<0)
					value = Unit.Pixel(0);
				ViewState["BorderWidth"] = value;
			}
		}
		#endregion		
		/// <summary>
		/// Shortcut for button state 0, the normal state that is neither hover nor pressed.
		/// </summary>
		internal string GetStyleStringForTdTag()
		{
			return GetStyleStringForTdTag(0);			
		}

		/// <summary>
		/// Returns the stored value when IsSet accepts it and the given default otherwise, so a
		/// stored value that counts as empty also yields the default.
		/// </summary>
		private object getDefPropValue(string propName, object defValue)
		{
			if (IsSet(propName))
				return GetPropValue(propName);
			else
				return defValue;
		}

		/// <summary>
		/// Builds inline CSS for the button cell, shaped as
		/// font-size:1px;line-height:0px;border-width:W;border-style:S;border-color:C;background-color:B;text-align:center;.
		/// An aButtonState of 1 picks the hover back-colour default and 2 the pressed one, while 0
		/// or any other number uses the normal default. Only the back colour depends on the state.
		/// </summary>
		internal string GetStyleStringForTdTag (int aButtonState)
		{
			// source
			string sResult = "";
			string sBorderWidth = getDefPropValue("BorderWidth", Constants.Buttons_BorderWidth_Default).ToString();
			sResult =sResult+"border-width:" + sBorderWidth + ";";
			string sBorderStyle = getDefPropValue("BorderStyle", Constants.Buttons_BorderStyle_Default).ToString();
			sResult =sResult+"border-style:" + sBorderStyle + ";";
			// The cast expects the stored value or the Constants default to be a Color; the colour
			// is then written through C1WebInputDesigner.ToHexColor.
			Color color = (Color)getDefPropValue("BorderColor", Constants.Buttons_BorderColor_Default);			
			sResult =sResult+"border-color:" +C1WebInputDesigner.ToHexColor(color)+ ";";
			Color defColor = Constants.Buttons_BackColor_Default;
			if (aButtonState == 1)
				defColor = Constants.Buttons_BackColor_Hover_Default;
			else if (aButtonState == 2)
				defColor = Constants.Buttons_BackColor_Pressed_Default;
			color = (Color)getDefPropValue("BackColor", defColor);			
			sResult =sResult+"background-color:" + C1WebInputDesigner.ToHexColor(color) +";";
			sResult+="text-align:center;";
			// set attributes		
			return "font-size:1px;line-height:0px;" + sResult;
		}

		#region IStateManager Members

		void IStateManager.LoadViewState(object state)
		{
			// If a cast fails, for example because an index holds the wrong type, the exception is
			// swallowed, and properties assigned before that index keep their new values.
			try
			{
				if (state != null)
				{
					// The layout is the one SaveViewState writes: 0 BackColor, 1 BorderColor, 2
					// BorderStyle, 3 BorderWidth, 4 ImageUrl. The length checks let a shorter
					// array restore only its leading entries, and null entries are skipped.
					object[] states = (object[])state;
					int count = states.Length;
					if (count > 0 && states[0] != null)
						BackColor = (Color)states[0];
					if (count > 1 && states[1] != null)
						BorderColor = (Color)states[1];
					if (count > 2 && states[2] != null)
						BorderStyle = (BorderStyle)states[2];
					// Going through the property setter means a restored negative width is clamped
					// to 0px.
					if (count > 3 && states[3] != null)
						BorderWidth = (Unit)states[3];
					if (count > 4 && states[4] != null)
						ImageUrl = (string)states[4];										
				}
			}
			catch
			{}
		}

		object IStateManager.SaveViewState()
		{
			// Values come from the getters, so an unset property is saved as its default
			// (Color.Empty, NotSet, Unit.Empty or an empty string), and a later LoadViewState
			// writes all five keys.
			object[] states = new object[5];
			states[0] = BackColor;
			states[1] = BorderColor;
			states[2] = BorderStyle;
			states[3] = BorderWidth;
			states[4] = ImageUrl;
			return states;
		}

		void IStateManager.TrackViewState()
		{
			isTrackingViewState = true;
			// If the bag already exists it starts tracking now; otherwise the ViewState getter
			// starts tracking when it creates the bag, so it does not matter whether this call or
			// the first property access comes first.
			if (viewState != null) ((IStateManager)viewState).TrackViewState();
		}

		bool IStateManager.IsTrackingViewState
		{
			get {return this.isTrackingViewState;}
		}

		#endregion		
		/// <summary>
		/// ViewState property.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected StateBag ViewState
		{
			get
			{
				if (this.viewState == null)
				{
					// Passing false makes the bag's keys case-sensitive, so every lookup must use
					// the exact property name.
					this.viewState = new StateBag(false);
					if (this.isTrackingViewState)	((IStateManager)this.viewState).TrackViewState();
				}
				return this.viewState;
			}

		}

		/// <summary>
		/// Reset ViewState 
		/// </summary>
		internal void Reset()
		{
			// Removes every stored key, so each property reads as its default and IsSet returns
			// false for each one.
			this.ViewState.Clear();
		}
		/// <summary>
		/// Copies all properties of the C1ButtonStyle object to the current C1ButtonStyle object.
		/// </summary>
		/// <param name="c1ButtonStyle">C1ButtonStyle which contains the stater properties.</param>
		internal void CopyFrom(C1ButtonStyle c1ButtonStyle)
		{
			// Overwrites all five properties; where the source has nothing set, its getter default
			// is stored here.
			this.BackColor = c1ButtonStyle.BackColor;
			this.BorderColor = c1ButtonStyle.BorderColor;
			this.BorderStyle = c1ButtonStyle.BorderStyle;
			this.BorderWidth = c1ButtonStyle.BorderWidth;
			this.ImageUrl = c1ButtonStyle.ImageUrl;
		}
		
		/// <summary>
		/// Combines a C1ButtonStyle object with the current C1ButtonStyle object.
		/// </summary>
		/// <param name="c1ButtonStyle">C1ButtonStyle.</param>
		internal void MergeWith(C1ButtonStyle c1ButtonStyle)
		{
			// Only properties not set here are taken from the other style, so values already set
			// on this instance win.
			if (!IsSet("BackColor"))
				BackColor = c1ButtonStyle.BackColor;
			if (!IsSet("BorderColor"))
				BorderColor = c1ButtonStyle.BorderColor;
			if (!IsSet("BorderStyle"))
				BorderStyle = c1ButtonStyle.BorderStyle;
			if (!IsSet("BorderWidth"))
				BorderWidth = c1ButtonStyle.BorderWidth;
			if (!IsSet("ImageUrl"))
				ImageUrl = c1ButtonStyle.ImageUrl;
		}
      
		/// <summary>
		/// Returns true if the specified C1ButtonStyle object property is set; otherwise, false.
		/// </summary>
		internal bool IsSet(string propName)
		{
			bool result = false;
			// Looks up the exact key. A null entry counts as unset, and a non-null one counts as
			// set only if C1WebInputDesigner.IsValueEmpty does not report it as empty.
			object o = this.ViewState[propName];
			if (o != null)			
				return !C1WebInputDesigner.IsValueEmpty(o);
			else
				return result;
		}

		/// <summary>
		/// Returns the specified property value of this C1ButtonStyle control.
		/// </summary>
		internal object GetPropValue(string propName)
		{
			// Returns the raw bag entry, which is null for a missing key rather than the
			// property's default.
			return this.ViewState[propName];
		}

		/// <summary>
		/// Returns true if all properties of this C1ButtonStyle object are set to default value; otherwise, false.
		/// </summary>
		/// <returns></returns>
		internal bool IsAllPropertiesHasDefaultValues()
		{
			// Each of the five keys is tested through IsSet, so a key holding an empty value still
			// counts as default.
			if (IsSet("BackColor"))
				return false;
			if (IsSet("BorderColor"))
				return false;
			if (IsSet("BorderStyle"))
				return false;
			if (IsSet("BorderWidth"))
				return false;
			if (IsSet("ImageUrl"))
				return false;
			return true;
		}
		
		public override string ToString()
		{
			// Returns an empty string when nothing is set and the fixed text "has data" otherwise.
			if (this.IsAllPropertiesHasDefaultValues())
				return "";
			else
				return "has data";
		}

		/// <summary>
		/// Applies the formatting from the specified C1ButtonStyle to this C1ButtonStyle
		/// </summary>
		/// <param name="bs">C1ButtonStyle.</param>
		internal void ApplyStyle(C1ButtonStyle bs)
		{
			// Makes the same assignments as CopyFrom: each property is overwritten with the
			// source's value or its getter default.
			this.BackColor = bs.BackColor;
			this.BorderColor = bs.BorderColor;
			this.BorderStyle = bs.BorderStyle;
			this.BorderWidth = bs.BorderWidth;
			this.ImageUrl = bs.ImageUrl;
		}

		private bool backupCreated = false;
		private object backState = null;
		internal void CreateBackup()
		{
			// Snapshots the bag through its own IStateManager.SaveViewState; the snapshot is kept
			// until the next CreateBackup replaces it.
			this.backState = ((IStateManager)this.ViewState).SaveViewState();
			backupCreated = true;
		}

		internal void RestoreFromBackup()
		{
			// Without an earlier CreateBackup, or after ClearBackup, a message box is shown and
			// the bag is left unchanged.
			if (! this.backupCreated)
            {
                MessageBox.Show ("(e) C1ButtonStyle.RestoreFromBackup error.");
                return;
            }
            // The bag is cleared first so that keys added after the snapshot do not survive the
            // reload.
            this.ViewState.Clear();
			((IStateManager) this.ViewState).LoadViewState (this.backState);
		}

		internal void ClearBackup()
		{
			// Only the flag is reset; the snapshot object stays referenced, but RestoreFromBackup
			// no longer uses it.
			this.backupCreated = false;
		}
	}
}
