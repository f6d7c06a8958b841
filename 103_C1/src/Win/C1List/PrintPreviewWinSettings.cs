using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using C1.Win.C1List;
using C1.Util.Localization;
using C1.Util;

namespace C1.Win.C1List
{
	/// <summary>
	/// PrintPreviewWindow.
	/// </summary>
	[TypeConverter(typeof(GenericTypeConverter))]
	[Localizable(true)]
	public class PrintPreviewWinSettings
	{
		private string _previewCaption = string.Empty;
		private DockStyle _NavigationDock = DockStyle.Left;
		private Point _previewPosition = new Point(0, 0);
		private bool _isSizable = true;
		private double _initZoomFactor = 75;
		/// <summary>
		/// With no DefaultValue attribute, Size and Location are always serialized, even at their
		/// zero starting values.
		/// </summary>
		private Size _initSize = new Size(0, 0);
		private bool _toolbars = true;
		private UIStrings _uistrings = new UIStrings();

		/// <summary>
		/// The constructor is internal, so instances are created only inside this assembly.
		/// </summary>
		internal PrintPreviewWinSettings()
		{
			// Overwrites the empty initial caption with the localized text. DefaultValue names the
			// untranslated string, so under other cultures the designer sees the caption as
			// changed and serializes it.
			_previewCaption = C1Localizer.GetString("PrintPreview Window");
		}

		public override string ToString()
		{
			// Returns empty text instead of the type name.
			return "";
		}

		/// <summary>
		/// Sets or retrieves the caption of the preview window.
		/// </summary>
		[C1Description("Sets or retrieves the caption of the preview window.")]
		[Localizable(true)]
		[System.ComponentModel.DefaultValue("PrintPreview Window")]
		public string Caption
		{
			get{return _previewCaption;}
			set{_previewCaption = value;}
		}

		/// <summary>
		/// Specifies the position and manner in which a control is docked in the navigation pane.
		/// </summary>
		[C1Description("Specifies the position and manner in which a control is docked in the navigation pane.")]
		[System.ComponentModel.DefaultValue(DockStyle.Left)]
		public DockStyle NavigationPaneDockingStyle
		{
			get{ return _NavigationDock; }
			set{ _NavigationDock= value; }
		}

		/// <summary>
		/// Sets or retrieves the coordinates of the upper-left corner of the preview window.
		/// </summary>
		[C1Description("Sets or retrieves the coordinates of the upper-left corner of the preview window.")]
		public Point Location
		{
			get{return _previewPosition;}
			set{_previewPosition = value;}
		}

		/// <summary>
		/// Specifies whether the user has the ability to size the preview window.
		/// </summary>
		[C1Description("Specifies whether the user has the ability to size the preview window.")]
		[System.ComponentModel.DefaultValue(true)]
		[Localizable(true)]
		public bool AllowSizing
		{
			get{return _isSizable;}
			set{_isSizable = value;}
		}

		/// <summary>
		/// Sets or retrieves the current zoom level of the page.
		/// </summary>
		[System.ComponentModel.DefaultValue(75)]
		[C1Description("Sets or retrieves the current zoom level of the page.")]
		public double ZoomFactor
		{
			get{return _initZoomFactor;}
			set{_initZoomFactor = value;}
		}

		/// <summary>
		/// Sets or retrieves the size of the form.
		/// </summary>
		[C1Description("Sets or retrieves the size of the form.")]
		public Size Size
		{
			get{return _initSize;}
			set{_initSize = value;}
		}

		/// <summary>
		/// Determines whether the toolbar is visible.
		/// </summary>
		[C1Description("Determines whether the toolbar is visible.")]
		[System.ComponentModel.DefaultValue(true)]
		[Localizable(true)]
		public bool ToolBars
		{
			get{return _toolbars;}
			set{_toolbars = value;}
		}

		#region ** UIStrings
		/// <summary>
		/// Gets the array of user interface strings.
		/// </summary>
		[Browsable(true)]
		[Localizable(true)]
		[System.ComponentModel.Category("Appearance")]
		[C1Description("Gets the array of user interface strings.")]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public UIStrings UIStrings
		{
			// There is no setter, so this single instance lives as long as the settings object.
			// Content serialization writes its members instead of replacing the object.
			get{return _uistrings;}
		}
		/// <summary>
		/// The designer finds ShouldSerializeUIStrings and ResetUIStrings by name through
		/// reflection. Renaming either stops the property from showing as modified and disables its
		/// Reset.
		/// </summary>
		protected bool ShouldSerializeUIStrings()
		{
			return _uistrings.ShouldSerialize();
		}
		protected void ResetUIStrings()
		{
			_uistrings.Reset();
		}
		#endregion
	}
}
