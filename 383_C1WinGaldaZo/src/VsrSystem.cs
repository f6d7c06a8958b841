/*
 * Base class for the system-style renderers. It reports VisualStyle.System, holds the shared
 * VsdSystem.System descriptor, and gives empty or false defaults that the derived renderers
 * override. IsStyledProperty looks a name up in StyledProperties by exact, case-sensitive
 * comparison and returns false when a renderer supplies no list.
 */
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Security;
using System.Diagnostics.CodeAnalysis;
using C1.Win.GaldaZo;
using C1.Util;
using C1.Util.Win;
using C1.Util.Licensing;

namespace C1.Win.GaldaZo
{
  internal partial class VsrSystem
	{
		internal class Base : IVisualStyleRenderer
		{
			protected VsdSystem Vsd { get; } = VsdSystem.System;

			public bool IsStyledProperty(string propName)
			{
				if (StyledProperties != null)
				{
					foreach (string s in StyledProperties)
					{
						if (s == propName)
							return true;
					}
				}
				return false;
			}
			public VisualStyle VisualStyle
			{
				get	{ return VisualStyle.System; }
			}
			public virtual void UpdateProperties(object target) {}
			public virtual void ResetProperties(object target) {}
			public virtual bool PropertyHasStyleValue(object target, string name, object value) {return false;}

			public virtual string[] StyledProperties
			{
				get {return null;}
			}
			public void ThemeChanged()
			{
			}
		}
	}
}
