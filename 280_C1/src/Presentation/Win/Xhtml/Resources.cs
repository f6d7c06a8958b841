using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace Presentation.Win.Xhtml
{
	[DebuggerNonUserCode]
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	internal class Resources
	{
		private static ResourceManager resourceMan;
		private static CultureInfo resourceCulture;

		internal Resources()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
					resourceMan = new ResourceManager("C1.Win.NormeRel.Shared.XHtml.Resources.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}

		internal static string c1_xhtml_strict
		{
			get { return ResourceManager.GetString("c1_xhtml_strict", resourceCulture); }
		}

		internal static string c1_xhtml_transitional
		{
			get { return ResourceManager.GetString("c1_xhtml_transitional", resourceCulture); }
		}
	}
}
