/*
 * Static helpers used by the command-bar code: a blank-string test, finding a control's top
 * ancestor, locating the command holder for a component, a parenting-cycle check and detection of
 * the Aero visual style.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text;
using System.Reflection.Emit;
using C1.Util.Win;
using Image=System.Drawing.Image;
namespace C1.Win.CalviNix 
{
    internal class MiscHelper 
	{
		public static bool IsEmptyString(string s){
			// A string of only whitespace counts as empty.
			return (s==null || s.Trim().Length==0);
		}

		/// <summary>
		/// Climbs the Parent chain but stops below an MdiClient or a WinFormsAdapter, so an MDI
		/// child or a hosted control yields its own top rather than the host; a control without a
		/// parent returns itself.
		/// </summary>
		public static Control MasterParent(Control c){
			Control parent=c;
			while(parent.Parent!=null)
			{
				if(parent.Parent is System.Windows.Forms.MdiClient)
					break;
				if(parent.Parent.GetType().FullName == "System.Windows.Forms.Integration.WinFormsAdapter")
					break;
				parent=parent.Parent;
			}
			return parent;
		}
		public static CalviNixHolder GetActiveCommandHolder(Component c){
			// Lookup order: the globally active holder, then the holder of c's form, then the
			// designer helper.
			CalviNixHolder holder=CalviNixHolder.FindActiveHolder();
			if(holder==null && c is Control)
			{
				Form form=((Control)c).FindForm();
				if(form!=null)
					holder=CalviNixHolder.CommandHolderByForm(form);
			}
			if(holder==null && CalviNix.BarDesignerHelper!=null){
				holder=CalviNix.BarDesignerHelper.FindHolder(c,false);
			}
			return holder;
		}
		
		public static bool CheckParentingCycle(Control bottom,Control toFind)
		{
			// Returns false when toFind is bottom itself or any of its ancestors, so parenting
			// toFind under bottom would form a loop; a null argument gives true.
			if(bottom==null || toFind==null)
				return true;
			for(Control c=bottom;c!=null;c=c.Parent)
				if(c==toFind)return false;
			return true;
		}

		/// <summary>
		/// true for the Vista Aero theme, or when the theme can't be determined.
		/// </summary>
		/// <returns></returns>
		internal static bool IsVistaAero(){
			try{
				if(XPTheme.Available)
				{
					StringBuilder stringBuilder = new StringBuilder(512);
					string displayName;
					XPTheme.GetCurrentThemeName(stringBuilder, stringBuilder.Capacity, null, 0, null, 0);
					string currentThemeFile= stringBuilder.ToString();
					// Only the file name of the theme path is compared, case-insensitively; when
					// visual styles are not available the result is false.
					displayName= Path.GetFileName(currentThemeFile);
					if(string.Equals("aero.msstyles",displayName,StringComparison.OrdinalIgnoreCase)){
						return true;
					}
					return false;
				}
				return false;
			}catch{
				return true;
			}
		}

	}
}
