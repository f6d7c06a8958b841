/*
 * Static helpers for command bars: a blank-string test, climbing to a root control, finding the
 * command holder for a component, a parent-chain ancestor test and Aero theme detection.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using C1.Util.Win;
using System.IO;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Helper methods for controls, command holders and themes.
	/// </summary>
	/// <exclude/>	
	internal class ControlHelper
	{
		public static bool IsNullOrBlank(string text)
		{
			return text == null || text.Trim().Length == 0;
		}

		public static Control GetRootControl(Control start)
		{
			Control control = start;
			// The climb stops below an MdiClient or a WinFormsAdapter host, so an MDI child or a
			// hosted control counts as the root.
			while(control.Parent != null && (!(control.Parent is MdiClient))
					&& control.Parent.GetType().FullName != "System.Windows.Forms.Integration.WinFormsAdapter")
			{
				control = control.Parent;
			}
			return control;
		}

		/// <summary>
		/// Lookup order is CalviNixHolder.e(), then the holder of the control's form, then
		/// BarDesignerHelper.a.
		/// </summary>
		public static CalviNixHolder GetHolderForComponent(Component component)
		{
			CalviNixHolder holder = CalviNixHolder.e();
			if (holder == null && component is Control) 
			{
				Form form = ((Control)component).FindForm();
				if (form != null) 
				{
					holder = CalviNixHolder.CommandHolderByForm(form);
				}
			}
			if (holder == null && CalviNix.BarDesignerHelper != null)
			{
				holder = CalviNix.BarDesignerHelper.a(component, false);
			}
			return holder;
		}

		/// <summary>
		/// Returns true if either argument is null; a control counts as its own ancestor.
		/// </summary>
		public static bool IsNotAncestor(Control control, Control ancestor)
		{
			if(control == null || ancestor == null)
			{
				return true;
			}

			Control ctl = control;
			while(ctl != null)
			{
				if(ctl == ancestor)
				{
					return false;
				}
				ctl = ctl.Parent;
			}
			return true;
		}

		#region Windows Aero Check
		internal static bool IsAeroThemeActive()
		{
			try
			{
				if (ThemeRenderer.IsThemeEnabled())
				{
					StringBuilder Z = new StringBuilder(512);

					ThemeRenderer.GetCurrentThemeName(Z, Z.Capacity, null, 0, null, 0);
					string str = Path.GetFileName(Z.ToString());

					if (string.Equals("aero.msstyles", str, StringComparison.OrdinalIgnoreCase))
					{
						return true;
					}
					return false;
				}
				else
				{
					return false;
				}
			}	
			catch
			{
				// Any failure during the check is treated as Aero being active.
				return true;
			}
		}
		#endregion
	}
}
