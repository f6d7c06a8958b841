/*
 * Static helpers for control trees and command holders: finding a control's topmost parent,
 * finding the active command holder, and detecting whether reparenting would create a cycle.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;


namespace C1.Win.CalviNix
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class MiscHelper
	{
		public MiscHelper(){}

        public static bool IsEmptyString(string s)
		{
			return (s == null || s.Trim().Length == 0);
		}

		/// <summary>
		/// Climbs parents but stops below an MdiClient or a WinFormsAdapter. A control without a
		/// parent returns itself.
		/// </summary>
		public static Control MasterParent(Control c)
		{
			Control loc = c;
			while (loc.Parent != null &&
				!(loc.Parent is MdiClient) &&
                loc.Parent.GetType().FullName != "System.Windows.Forms.Integration.WinFormsAdapter")
			{
				loc = loc.Parent;
			}
			return loc;
		}

		/// <summary>
		/// Same climb, but also stops at the first Form reached.
		/// </summary>
		public static Control MasterFormOrParent(Control c)
		{
			Control loc = c;
			while (!(loc is Form) && loc.Parent != null &&
				!(loc.Parent is MdiClient) &&
                loc.Parent.GetType().FullName != "System.Windows.Forms.Integration.WinFormsAdapter")
			{
				loc = loc.Parent;
			}
			return loc;	
        }

        /// <summary>
        /// Tries the focused holder first, then the holder of c's form, then the designer helper.
        /// </summary>
        public static CalviNixHolder GetActiveCommandHolder(Component c)
        {
            CalviNixHolder chd = CalviNixHolder.GetFocusedHolder();
            if (chd == null && c is Control)
            {
                // look up the form in tree
                Form blr = ((Control)c).FindForm();
                if (blr != null)
                {
                    chd = CalviNixHolder.CommandHolderByForm(blr);
                }
            }

            if (chd == null && CalviNix.BarDesignerHelper != null)
            {
                chd = CalviNix.BarDesignerHelper.GetCommandHolder(c, false);
            }

            return chd;
        }

		/// <summary>
		/// Returns false when toFind is bottom itself or any of its ancestors. A null argument
		/// gives true.
		/// </summary>
		public static bool CheckParentingCycle(Control bottom, Control toFind)
		{
			if(bottom == null || toFind == null)
				return true;

			Control cur = bottom;
			while(cur != null)
			{
				if(cur == toFind)
					return false;
				
				cur = cur.Parent;
			}
			return true;
		}
	}
}
