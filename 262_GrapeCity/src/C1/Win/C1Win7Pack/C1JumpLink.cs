using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.C1Win7Pack.Localization;

namespace C1.Win.C1Win7Pack
{
	/// <summary>
	/// Represents a Jump List link.
	/// </summary>
	public class C1JumpLink : C1JumpItem
	{
		/// <summary>
		/// String fields start as empty and setters turn null into empty, so getters never return
		/// null.
		/// </summary>
		private string appPath = string.Empty;
		private ShellLinkShowCommand showCmd = ShellLinkShowCommand.ShowNormal;
		private string workingDir = string.Empty;
		private string arguments = string.Empty;
		private string title = string.Empty;
		private string tooltip = string.Empty;
		private string iconPath = string.Empty;
		private int iconIndex;

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="C1JumpLink"/> class.
		/// </summary>
		public C1JumpLink()
		{
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Creates a new item that is a copy of the current instance.
		/// </summary>
		/// <returns>
		/// A new object that is a copy of this item.
		/// </returns>
		internal override object CloneItem()
		{
			// Copies every field straight to the new item, bypassing the setters, so the clone
			// raises no OnItemChanged.
			var item = new C1JumpLink();
			item.Separator = this.Separator;
			item.appPath = this.appPath;
			item.showCmd = this.showCmd;
			item.workingDir = this.workingDir;
			item.arguments = this.arguments;
			item.title = this.title;
			item.tooltip = this.tooltip;
			item.iconPath = this.iconPath;
			item.iconIndex = this.iconIndex;
			return item;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the path to the application.
		/// </summary>
		[DefaultValue("")]
		[C1Category("Behavior")]
		[C1Description("C1JumpLink.ApplicationPath", "Specifies the path to the application.")]
		[Editor(typeof(C1.Win.C1Win7Pack.Design.ProgramPathEditor), typeof(UITypeEditor))]
		public string ApplicationPath
		{
			get { return this.appPath; }
			set
			{
				// Null is stored as empty, so setting null on an empty value raises no change.
				if (value == null) value = string.Empty;
				// OnItemChanged fires only when the stored value actually changes. The same holds
				// for every property of this class.
				if (this.appPath != value)
				{
					this.appPath = value;
					OnItemChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the show command for a Shell link object.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1JumpLink.ShowCommand", "Specifies the show command for a Shell link object.")]
		[DefaultValue(ShellLinkShowCommand.ShowNormal)]
		public ShellLinkShowCommand ShowCommand
		{
			get { return this.showCmd; }
			set
			{
				if (this.showCmd != value)
				{
					this.showCmd = value;
					OnItemChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the working directory of the application on startup.
		/// </summary>
		[C1Category("Behavior")]
		[DefaultValue("")]
		[C1Description("C1JumpLink.WorkingDirectory", "The working directory of the application on startup.")]
		[Editor(typeof(C1.Win.C1Win7Pack.Design.FolderPathEditor), typeof(UITypeEditor))]
		public string WorkingDirectory
		{
			get { return this.workingDir; }
			set
			{
				if (value == null) value = string.Empty;
				if (this.workingDir != value)
				{
					this.workingDir = value;
					OnItemChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets arguments passed to the application on startup.
		/// </summary>
		[DefaultValue("")]
		[C1Description("C1JumpLink.Arguments", "Arguments passed to the application on startup.")]
		[C1Category("Behavior")]
		public string Arguments
		{
			get { return this.arguments; }
			set
			{
				if (value == null) value = string.Empty;
				if (this.arguments != value)
				{
					this.arguments = value;
					OnItemChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the text displayed for the link in the Jump List.
		/// </summary>
		[Localizable(true)]
		[C1Category("Appearance")]
		[C1Description("C1JumpLink.Title", "Text displayed for the link in the Jump List.")]
		[DefaultValue("")]
		public string Title
		{
			get { return this.title; }
			set
			{
				if (value == null) value = string.Empty;
				if (this.title != value)
				{
					this.title = value;
					OnItemChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets a custom tooltip for the link in the Jump List.
		/// </summary>
		[Localizable(true)]
		[C1Category("Appearance")]
		[C1Description("C1JumpLink.Tooltip", "A custom tooltip for the link in the Jump List.")]
		[DefaultValue("")]
		public string Tooltip
		{
			get { return this.tooltip; }
			set
			{
				if (value == null) value = string.Empty;
				if (this.tooltip != value)
				{
					this.tooltip = value;
					OnItemChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the path to a resource that contains the icon to display in the Jump List.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1JumpLink.IconPath", "Path to a resource that contains the icon to display in the Jump List.")]
		[DefaultValue("")]
		[Editor(typeof(C1.Win.C1Win7Pack.Design.IconPathEditor), typeof(UITypeEditor))]
		public string IconPath
		{
			get { return this.iconPath; }
			set
			{
				if (value == null) value = string.Empty;
				if (this.iconPath != value)
				{
					this.iconPath = value;
					OnItemChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the zero-based index of an icon embedded in a resource.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1JumpLink.IconIndex", "Zero-based index of an icon embedded in a resource.")]
		[DefaultValue(0)]
		public int IconIndex
		{
			get { return this.iconIndex; }
			set
			{
				// Any negative index is stored as -1. For example, setting -5 stores -1, and
				// setting -1 again raises no change.
				if (value < 0) value = -1;
				if (this.iconIndex != value)
				{
					this.iconIndex = value;
					OnItemChanged();
				}
			}
		}
		#endregion
	}
}
