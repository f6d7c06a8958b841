using System.Xml.Serialization;
using System.Windows.Forms;

namespace C1.FenleVelClient
{
	#region PreviewBreak
	internal class ControlBreakBase
	{
		/// <summary>
		/// Kept public and parameterless so XmlSerializer can create break objects when reading
		/// report XML.
		/// </summary>
		public ControlBreakBase()
		{ 	}
	}
	#endregion

	/// Implements NewPage tag
	internal class NewPageBreak : ControlBreakBase
	{
		private PageLayout newPageLayout;
		/// <summary>
		/// Not set by either constructor, so new breaks and XML without a NewPageType attribute get
		/// Default.
		/// </summary>
		private NewPageTypeEnum newPageType;

		/// Default ctor for serialization
		public NewPageBreak()
		{ 	}

		/// Convenient ctor (for runtime use)
		public NewPageBreak(PageLayout layout)
		{
			// Runtime breaks get an explicit layout; the parameterless constructor leaves it null.
			newPageLayout = layout;
		}

		/// Page's new page breaking layout
		public PageLayout NewPageLayout
		{
			get { return newPageLayout; }
			set { newPageLayout = value; }
		}

		/// Page's new page breaking type
		[XmlAttribute("NewPageType")]
		public NewPageTypeEnum NewPageType
		{
			get { return newPageType; }
			set { newPageType = value; }
		}
	}
}
