/*
 * Describes one jump list link by its launch settings (application path, arguments, working
 * directory and show command) and its display settings (title, tooltip and icon). Each string
 * setter turns null into an empty string, and each setter calls the inherited SetDirty only when
 * the stored value actually changes. CloneItem gives a separate link with the same settings,
 * including the inherited custom category.
 */
using System;
using System.ComponentModel;
using C1.Win.C1Win7Pack.Localization;
using System.Drawing.Design;

namespace C1.Win.C1Win7Pack
{
  /// <summary>
  /// Represents a link in a Jump List for Windows 7 taskbar to application tasks.
  /// </summary>
  public class C1JumpLink : C1JumpItem
  {
    #region ** fields

    /// <summary>
    /// Starts at 0, and the setter maps any negative value to -1, so the stored value is always -1
    /// or a non-negative index.
    /// </summary>
    private int _iconIndex;
    /// <summary>
    /// These string fields start empty, and their setters replace null with an empty string, so the
    /// public properties never return null.
    /// </summary>
    private string _applicationPath = string.Empty;
    private ShellLinkShowCommand _showCommand = ShellLinkShowCommand.ShowNormal;
    private string _workingDirectory = string.Empty;
    private string _arguments = string.Empty;
    private string _title = string.Empty;
    private string _tooltip = string.Empty;
    private string _iconPath = string.Empty;

    #endregion ** fields

    #region ** constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="C1JumpLink"/> type.
    /// </summary>
    public C1JumpLink()
      : base()
    {
    }

    #endregion ** constructor

    #region ** object overrides

    /// <summary>
    /// Fills the fields directly in an object initializer rather than through the property setters,
    /// so building the clone never calls SetDirty. Every field is copied, including the inherited
    /// _customCategory. The strings are immutable, so sharing them leaves the two links
    /// independent.
    /// </summary>
    internal override object CloneItem()
    {
      var clone = new C1JumpLink()
      {
        _customCategory = _customCategory,
        _applicationPath = _applicationPath,
        _showCommand = _showCommand,
        _workingDirectory = _workingDirectory,
        _arguments = _arguments,
        _title = _title,
        _tooltip = _tooltip,
        _iconPath = _iconPath,
        _iconIndex = _iconIndex
      };
      return clone;
    }

    #endregion ** object overrides

    #region ** public properties

    /// <summary>
    /// Specifies the path to the application.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("C1JumpLink.ApplicationPath", "Specifies the path to the application.")]
    [DefaultValue("")]
    [Editor("C1.Win.C1Win7Pack.Design.ProgramPathEditor, C1.Win.C1Win7Pack.4.Design, Version=4.0.20211.495", typeof(UITypeEditor))]
    public string ApplicationPath
    {
      get
      {
        return _applicationPath;
      }
      set
      {
        // Turning null into an empty string comes before the comparison, so assigning null to a
        // path that is already empty counts as no change.
        if (value == null)
        {
          value = string.Empty;
        }
        // SetDirty runs only when the value differs, so assigning the same path again, or null
        // over an empty one, leaves the dirty state alone.
        if (_applicationPath != value)
        {
          _applicationPath = value;
          SetDirty();
        }
      }
    }

    /// <summary>
    /// Specifies the show command for a Shell link object.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("C1JumpLink.ShowCommand", "Specifies the show command for a Shell link object.")]
    [DefaultValue(ShellLinkShowCommand.ShowNormal)]
    public ShellLinkShowCommand ShowCommand
    {
      get
      {
        return _showCommand;
      }
      set 
      {
        // This setter has no null step; the value is compared as it is, and SetDirty runs only
        // when it differs.
        if (_showCommand != value)
        {
          _showCommand = value;
          SetDirty();
        }
      }
    }

    /// <summary>
    /// The working directory of the application on startup.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("C1JumpLink.WorkingDirectory", "The working directory of the application on startup.")]
    [DefaultValue("")]
    [Editor("C1.Win.C1Win7Pack.Design.FolderPathEditor, C1.Win.C1Win7Pack.4.Design, Version=4.0.20211.495", typeof(UITypeEditor))]
    public string WorkingDirectory
    {
      get
      {
        return _workingDirectory;
      }
      set
      {
        // Same null handling as ApplicationPath: null is stored as an empty string before it is
        // compared.
        if (value == null)
        {
          value = string.Empty;
        }
        if (_workingDirectory != value)
        {
          _workingDirectory = value;
          SetDirty();
        }
      }
    }

    /// <summary>
    /// Arguments passed to the application on startup.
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
        // Null arguments are stored as an empty string, so reading the property never gives null.
        if (value == null)
        {
          value = string.Empty;
        }
        if (_arguments != value)
        {
          _arguments = value;
          SetDirty();
        }
      }
    }

    /// <summary>
    /// Text displayed for the link in the Jump List.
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
        // Null becomes an empty title before the comparison, so clearing an already empty title
        // does not call SetDirty.
        if (value == null)
        {
          value = string.Empty;
        }
        if (_title != value)
        {
          _title = value;
          SetDirty();
        }
      }
    }

    /// <summary>
    /// A custom tooltip for the link in the Jump List.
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
        // Same rule as Title: a null tooltip is stored as an empty string, and only a real change
        // calls SetDirty.
        if (value == null)
        {
          value = string.Empty;
        }
        if (_tooltip != value)
        {
          _tooltip = value;
          SetDirty();
        }
      }
    }

    /// <summary>
    /// Path to a resource that contains the icon to display in the Jump List.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("C1JumpLink.IconPath", "Path to a resource that contains the icon to display in the Jump List.")]
    [Editor("C1.Win.C1Win7Pack.Design.IconPathEditor, C1.Win.C1Win7Pack.4.Design, Version=4.0.20211.495", typeof(UITypeEditor))]
    [DefaultValue("")]
    public string IconPath
    {
      get {
        return _iconPath;
      }
      set 
      {
        // A null icon path is stored as an empty string, so the field keeps its default and its
        // no-null rule.
        if (value == null)
        {
          value = string.Empty;
        }
        if (_iconPath != value)
        {
          _iconPath = value;
          SetDirty();
        }
      }
    }

    /// <summary>
    /// Zero-based index of an icon embedded in a resource.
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
        // Every negative input becomes -1 before the comparison. For example, setting -5 stores
        // -1, and setting -3 afterwards also gives -1, which equals the stored value, so SetDirty
        // is not called again.
        if (value < 0)
        {
          value = -1;
        }
        // Compares against the value after clamping, so only a real change of the stored index
        // calls SetDirty.
        if (_iconIndex != value)
        {
          _iconIndex = value;
          SetDirty();
        }
      }
    }

    #endregion ** public properties
  }
}
