using System;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.C1Win7Pack.Design;
using C1.Win.C1Win7Pack.Localization;

namespace C1.Win.C1Win7Pack
{
	#region JumpItems
	/// <summary>
	/// Serves as the abstract base class for classes representing a Jump List link to an application.
	/// </summary>
	public abstract class C1JumpItem : ICloneable
	{
        /// <summary>
        /// Set by AttachToList; while null, property changes raise no jump list update.
        /// </summary>
        internal C1JumpList jumpList;
        /// <summary>
        /// Never null: the CustomCategory setter turns null into an empty string.
        /// </summary>
        internal string customCategory = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1JumpItem"/> class.
        /// </summary>
        protected C1JumpItem()
		{
		}

		/// <summary>
		/// Each derived item returns a copy of its own fields. The copy gets no owner list, so
		/// editing it never updates this item's list.
		/// </summary>
		internal abstract object CloneItem();

		/// <summary>
		/// Explicit so that cloning goes through the internal CloneItem and derived classes don't
		/// have to expose a public Clone.
		/// </summary>
		object ICloneable.Clone()
		{
			return CloneItem();
		}

		#region Object Model
		/// <summary>
		/// Gets a reference to the component containing the <see cref="C1JumpItem"/>.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1JumpList Owner
		{
			get
			{
				return jumpList;
			}
		}

		/// <summary>
		/// Gets or sets a grouping category that the JumpLink is grouped with in the Jump List.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1JumpItem.CustomCategory", "Name of the category the C1JumpItem is grouped with in the Jump List.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string CustomCategory
		{
			get
			{
				return customCategory;
			}
			set
			{
				// Null is stored as an empty string, so a reset value and an empty value compare
				// equal and raise no update.
				if (value == null)
					value = "";

				// Only a real change marks the list modified, so assigning the same category again
				// costs nothing.
				if (customCategory != value)
				{
					customCategory = value;
					NotifyListChanged();
				}
			}
		}

		#endregion

		/// <summary>
		/// Replaces the owner with no notification. The caller must refresh the list if the new
		/// owner should reflect this item.
		/// </summary>
		internal void AttachToList(C1JumpList list)
		{
			if (jumpList != list)
				jumpList = list;
		}

		/// <summary>
		/// Every setter funnels through here, so each changed property marks the owning jump list
		/// modified once; Apply pushes it to the shell.
		/// </summary>
		internal void NotifyListChanged()
		{
			if (jumpList != null)
				jumpList.MarkModified();
		}
	}

	/// <summary>
	/// Represents a Jump List link to an application.
	/// </summary>
	public class C1JumpLink : C1JumpItem
    {
        private string _applicationPath = string.Empty;
        private ShellLinkShowCommand _showCmd = ShellLinkShowCommand.ShowNormal;
        private string _workingDir = string.Empty;
        private string _arguments = string.Empty;
        private string _title = string.Empty;
        private string _tooltip = string.Empty;
        private string _iconPath = string.Empty;
        private int _iconIndex = 0;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1JumpLink"/> class.
        /// </summary>
        public C1JumpLink()
		{
		}

		/// <summary>
		/// Returns a new <see cref="C1JumpLink"/> with the property values of this instance.
		/// </summary>
		internal override object CloneItem()
		{
			// The new link has no owner (jumpList stays null). Fields are set directly, so
			// building the copy raises no list updates.
			C1JumpLink link = new C1JumpLink()
			{
                customCategory = customCategory,
                _applicationPath = _applicationPath,
                _showCmd = _showCmd,
                _workingDir = _workingDir,
                _arguments = _arguments,
                _title = _title,
                _tooltip = _tooltip,
                _iconPath = _iconPath,
                _iconIndex = _iconIndex
            };
			return link;
		}

		#region Object Model
		/// <summary>
		/// Gets or sets the path to the application.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1JumpLink.ApplicationPath", "Specifies the path to the application.")]
		[Editor(typeof(ProgramPathEditor), typeof(UITypeEditor))]
		[DefaultValue("")]
		public string ApplicationPath
		{
			get
			{
				return _applicationPath;
			}
			set
			{
				// As with every string property here, null becomes an empty string, which is also
				// the designer default.
				if (value == null)
					value = "";

				// The list is marked modified only when the path actually changes.
				if (_applicationPath != value)
				{
					_applicationPath = value;
					base.NotifyListChanged();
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
			get
			{
				return _showCmd;
			}
			set
			{
				// Enum values are stored as given. The list is marked modified only on a change.
				if (_showCmd != value)
				{
					_showCmd = value;
					base.NotifyListChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the working directory of the application on startup.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1JumpLink.WorkingDirectory", "The working directory of the application on startup.")]
		[Editor(typeof(FolderPathEditor), typeof(UITypeEditor))]
		[DefaultValue("")]
		public string WorkingDirectory
		{
			get
			{
				return _workingDir;
			}
			set
			{
				if (value == null)
					value = "";

				if (_workingDir != value)
				{
					_workingDir = value;
					base.NotifyListChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the arguments passed to the application on startup.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1JumpLink.Arguments", "Arguments passed to the application on startup.")]
		[DefaultValue("")]
		public string Arguments
		{
			get
			{
				return _arguments;
			}
			set
			{
				if (value == null)
					value = "";

				if (_arguments != value)
				{
					_arguments = value;
					base.NotifyListChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the text displayed for the link in the Jump List.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1JumpLink.Title", "Text displayed for the link in the Jump List.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Title
		{
			get
			{
				return _title;
			}
			set
			{
				if (value == null)
					value = "";

				if (_title != value)
				{
					_title = value;
					base.NotifyListChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a custom tooltip for the link in the Jump List.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1JumpLink.Tooltip", "A custom tooltip for the link in the Jump List.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Tooltip
		{
			get
			{
				return _tooltip;
			}
			set
			{
				if (value == null)
					value = "";

				if (_tooltip != value)
				{
					_tooltip = value;
					base.NotifyListChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the path to a resource that contains the icon to display in the Jump List.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1JumpLink.IconPath", "Path to a resource that contains the icon to display in the Jump List.")]
		[Editor(typeof(IconPathEditor), typeof(UITypeEditor))]
		[DefaultValue("")]
		public string IconPath
		{
			get
			{
				return _iconPath;
			}
			set
			{
				if (value == null)
					value = "";

				if (_iconPath != value)
				{
					_iconPath = value;
					base.NotifyListChanged();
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
			get
			{
				return _iconIndex;
			}
			set
			{
				// Any negative index collapses to -1. For example, -5 and -1 both store -1, so
				// setting -5 after -1 raises no update.
				if (value < 0)
					value = -1;

				if (_iconIndex != value)
				{
					_iconIndex = value;
					base.NotifyListChanged();
				}
			}
		}
		#endregion
	}
	#endregion
}
