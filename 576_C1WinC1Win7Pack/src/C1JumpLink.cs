using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.C1Win7Pack.Design;
using C1.Win.C1Win7Pack.Localization;

namespace C1.Win.C1Win7Pack
{
	/// <summary>
	/// C1JumpLink is a type of category item in JumpList.
	/// </summary>
	public class C1JumpLink : C1JumpItem
	{
		/// <summary>
		/// These initial values must stay equal to the DefaultValue attributes below. Otherwise the
		/// designer would treat fresh items as modified.
		/// </summary>
		private string _applicationPath = string.Empty;
		private ShellLinkShowCommand _showCommand = ShellLinkShowCommand.ShowNormal;
		private string _workingDirectory = string.Empty;
		private string _arguments = string.Empty;
		private string _title = string.Empty;
		private string _tooltip = string.Empty;
		private string _iconPath = string.Empty;
		private int _iconIndex = 0;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1JumpLink"/> class.
		/// </summary>
		public C1JumpLink()
			: base()
		{
		}

		/// <summary>
		/// Produces an independent copy with the same settings. The fields are copied directly so
		/// the setters are bypassed, and the new item raises no change notifications while it is
		/// being filled.
		/// </summary>
		internal override object CloneItem()
		{
			C1JumpLink aCloned = new C1JumpLink();

			// Visible is copied through its property because it belongs to the base item. The
			// other values are this class's own fields.
			aCloned.Visible = Visible;
			// Strings are immutable, so sharing them between the original and the copy cannot let
			// one change the other.
			aCloned._applicationPath = _applicationPath;
			aCloned._showCommand = _showCommand;
			aCloned._workingDirectory = _workingDirectory;
			aCloned._arguments = _arguments;
			aCloned._title = _title;
			aCloned._tooltip = _tooltip;
			aCloned._iconPath = _iconPath;
			aCloned._iconIndex = _iconIndex;

			return aCloned;
		}

		/// <summary>
		/// Specifies the Path to the application.
		/// </summary>
		[C1Description("C1JumpLink.ApplicationPath", "Specifies the path to the application.")]
		[Editor(typeof(ProgramPathEditor), typeof(UITypeEditor))]
		[DefaultValue("")]
		[C1Category("Behavior")]
		public string ApplicationPath
		{
			get { return _applicationPath; }
			set
			{
				// Null is normalized to empty, so the getter never returns null and the stored
				// value matches the DefaultValue of "".
				if (value == null)
				{
					value = string.Empty;
				}
				// OnChanged fires only on a real change. Assigning the same text, or null while
				// the value is already empty, notifies nothing.
				if (_applicationPath != value)
				{
					_applicationPath = value;

					OnChanged();
				}
			}
		}

		/// <summary>
		/// Specifies shell link object show command.
		/// </summary>
		[C1Description("C1JumpLink.ShowCommand", "Specifies the show command for a Shell link object.")]
		[DefaultValue(ShellLinkShowCommand.ShowNormal)]
		[C1Category("Behavior")]
		public ShellLinkShowCommand ShowCommand
		{
			get { return _showCommand; }
			set
			{
				// Any ShellLinkShowCommand value is accepted as is. Only an actual difference
				// raises OnChanged.
				if (_showCommand != value)
				{
					_showCommand = value;

					OnChanged();
				}
			}
		}

		/// <summary>
		/// Specifies working directory of the application on startup.
		/// </summary>
		[C1Description("C1JumpLink.WorkingDirectory", "The working directory of the application on startup.")]
		[Editor(typeof(FolderPathEditor), typeof(UITypeEditor))]
		[DefaultValue("")]
		[C1Category("Behavior")]
		public string WorkingDirectory
		{
			get { return _workingDirectory; }
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}
				if (_workingDirectory != value)
				{
					_workingDirectory = value;

					OnChanged();
				}
			}
		}

		/// <summary>
		/// Specifies arguments passed to the application on startup.
		/// </summary>
		[C1Description("C1JumpLink.Arguments", "Arguments passed to the application on startup.")]
		[DefaultValue("")]
		[C1Category("Behavior")]
		public string Arguments
		{
			get { return _arguments; }
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}
				if (_arguments != value)
				{
					_arguments = value;

					OnChanged();
				}
			}
		}

		/// <summary>
		/// Specifies text for the link.
		/// </summary>
		[C1Description("C1JumpLink.Title", "Text displayed for the link in the Jump List.")]
		[Localizable(true)]
		[DefaultValue("")]
		[C1Category("Appearance")]
		public string Title
		{
			get { return _title; }
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}
				if (_title != value)
				{
					_title = value;

					OnChanged();
				}
			}
		}

		/// <summary>
		/// Specifies a custom tooltip for the link.
		/// </summary>
		[C1Description("C1JumpLink.Tooltip", "A custom tooltip for the link in the Jump List.")]
		[Localizable(true)]
		[DefaultValue("")]
		[C1Category("Appearance")]
		public string Tooltip
		{
			get { return _tooltip; }
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}
				if (_tooltip != value)
				{
					_tooltip = value;

					OnChanged();
				}
			}
		}

		/// <summary>
		/// Specifies path to a resource that contains the icon to display.
		/// </summary>
		[C1Description("C1JumpLink.IconPath", "Path to a resource that contains the icon to display in the Jump List.")]
		[Editor(typeof(IconPathEditor), typeof(UITypeEditor))]
		[DefaultValue("")]
		[C1Category("Appearance")]
		public string IconPath
		{
			get { return _iconPath; }
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}
				if (_iconPath != value)
				{
					_iconPath = value;

					OnChanged();
				}
			}
		}

		/// <summary>
		/// Specifies zero-based index of an icon embedded in a resource.
		/// </summary>
		[C1Description("C1JumpLink.IconIndex", "Zero-based index of an icon embedded in a resource.")]
		[DefaultValue(0)]
		[C1Category("Appearance")]
		public int IconIndex
		{
			get { return _iconIndex; }
			set
			{
				// Any negative index collapses to -1 rather than 0, so -5 is stored as -1. Zero
				// and positive values are kept as given.
				if (value < 0)
				{
					value = -1;
				}

				// The comparison runs after clamping, so changing from -3 to -7 raises no change
				// notification, because both are stored as -1.
				if (_iconIndex != value)
				{
					_iconIndex = value;

					OnChanged();
				}
			}
		}
	}
}
