/*
 * Base designer for the library's controls. Initialize adds an About verb and subscribes to the
 * component changing and changed events, through which a themeable control can veto edits to
 * properties it reports as unchangeable. A change to ReadOnly or DropDownStyle sets a flag during
 * the changing event that suspends this veto until that change completes, so edits made in between
 * go through. The class also supplies a cached action list and static helpers that derived
 * designers use to place baseline snap lines from GDI text metrics.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Globalization;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;
using System.Reflection;

using C1.Util.Licensing;
using C1.Util.Localization;
using C1.Win.GaldaZo.Localization;
using static C1.Win.GaldaZo.Util;
using C1.Win.C1Themes.Shared;
using System.Windows.Forms.Design.Behavior;

namespace C1.Win.GaldaZo.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	public class GenericControlDesigner : ControlDesigner
	{
		/// <summary>
		/// True from the ComponentChanging of a ReadOnly or DropDownStyle edit until its
		/// ComponentChanged; while it is set, the theme check is skipped.
		/// </summary>
		private bool _skipRpopertyCheck = false;
		private Control _control;
		private DesignerActionListCollection _actions;
		private void AboutBox(object sender, EventArgs e)
		{
			ProviderInfo.ShowAboutBox(_control);
		}
		private bool NeedSkipPropertyCheck(string property)
		{
			return Array.IndexOf<string>(new string[] { "ReadOnly", "DropDownStyle" }, property) > -1;
		}

		public override void Initialize(IComponent c)
		{
			base.Initialize(c);
			if (!(c is Control))
			{
				throw new ArgumentException();
			}
			_control = (Control)c;
			Verbs.Add(new DesignerVerb(GetAboutVerbCaption(_control.GetType().Name), new EventHandler(AboutBox)));

			IComponentChangeService ccs = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if (ccs != null)
			{
				// Removing each handler before adding it keeps it attached only once if Initialize
				// runs again on this designer.
				ccs.ComponentChanging -= new ComponentChangingEventHandler(ccs_ComponentChanging);
				ccs.ComponentChanging += new ComponentChangingEventHandler(ccs_ComponentChanging);
				ccs.ComponentChanged -= new ComponentChangedEventHandler(ccs_ComponentChanged);
				ccs.ComponentChanged += new ComponentChangedEventHandler(ccs_ComponentChanged);
			}
		}

		void ccs_ComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			if (e.Member != null && NeedSkipPropertyCheck(e.Member.Name))
			{
				_skipRpopertyCheck = false;
			}
		}

		void ccs_ComponentChanging(object sender, ComponentChangingEventArgs e)
		{
			IC1ThemeControlEx themeableControl = e.Component as IC1ThemeControlEx;
			// Events arrive for every component the service tracks, not just this designer's own,
			// and the check applies to any themeable one.
			if (themeableControl != null && e.Member != null)
			{
				if (themeableControl.CanChangeProperty(e.Member.Name) == false && !_skipRpopertyCheck)
				{

					throw new InvalidOperationException(string.Format(DesignStrings.StrThemeableProperty, e.Member.Name));
				}
			}
			// The flag is set after the check, so the ReadOnly or DropDownStyle edit itself is
			// still checked.
			if (e.Member != null && NeedSkipPropertyCheck(e.Member.Name))
			{
				_skipRpopertyCheck = true;
			}
		}

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// Built on first access and reused afterwards.
				if (_actions == null)
				{
					_actions = new DesignerActionListCollection();
					_actions.Add(new InputDesignerActionList(Component));
				}
				return _actions;
			}
		}
		#region AboutVerb
		public static string GetAboutVerbCaption(string name)
		{
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, DesignStrings.StrAboutVerbCaption, name);
		}
		#endregion

		#region ** static API, can be used by derived GenericControlDesigners

		public static readonly System.Drawing.ContentAlignment anyTopAlignment = System.Drawing.ContentAlignment.TopLeft | System.Drawing.ContentAlignment.TopCenter | System.Drawing.ContentAlignment.TopRight;
		public static readonly System.Drawing.ContentAlignment anyMiddleAlignment = System.Drawing.ContentAlignment.MiddleLeft | System.Drawing.ContentAlignment.MiddleCenter | System.Drawing.ContentAlignment.MiddleRight;
		
		public static int GetTextBaseline(Control ctrl, System.Drawing.ContentAlignment alignment, int topmargin, int bottommargin)
		{
			Rectangle clientRect = ctrl.ClientRectangle;
			int asc = 0;  // text ascent
			int ht = 0;   // text height
			using (Graphics g = ctrl.CreateGraphics())
			{
				IntPtr hDC = g.GetHdc();
				IntPtr hFont = ctrl.Font.ToHfont();
				try
				{
					IntPtr hOldFont = Win32.SelectObject(hDC, hFont);

					Win32.TEXTMETRIC TM = new Win32.TEXTMETRIC();

					Win32.GetTextMetrics(hDC, ref TM);

					asc = TM.tmAscent + 1;
					ht = TM.tmHeight;

					// The old font is selected back into the device context before the finally
					// block deletes hFont.
					Win32.SelectObject(hDC, hOldFont);
				}
				finally
				{
					Win32.DeleteObject(hFont);

					g.ReleaseHdc(hDC);
				}
			}
			// For example, a client area 20 pixels tall with text height 13 and asc 11 gives 11 +
			// topmargin for top alignment, 10 - 6 + 11 = 15 for middle alignment (integer halves),
			// and 20 - 13 - bottommargin + 11 for bottom alignment.
			if ((alignment & anyTopAlignment) != 0)
			{
				return clientRect.Top + asc + topmargin;
			}
			if ((alignment & anyMiddleAlignment) != 0)
			{
				return clientRect.Top + clientRect.Height / 2 - ht / 2 + asc;
			}
			return clientRect.Bottom - ht - bottommargin + asc;
		}

		public override System.Windows.Forms.Design.SelectionRules SelectionRules
		{
			get
			{
				if (Control is UserControl && ((UserControl)Control).AutoSize)
				{
					// AutoSize user controls can only be resized from the left edge; other
					// controls get the base rules.
					return base.SelectionRules & ~(SelectionRules.TopSizeable | SelectionRules.BottomSizeable | SelectionRules.RightSizeable);
				}
				else
				{
					return base.SelectionRules;
				}
			}
		}
		#endregion
	}
}
