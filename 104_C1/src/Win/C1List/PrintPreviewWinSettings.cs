namespace C1.Win.C1List
{
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using C1.Win.C1List.Localization;

	/// <summary>
	/// Settings to use for printing using the PreviewWindow
	/// </summary>
	[TypeConverter(typeof(GenericTypeConverter))]
	[Localizable(true)]
	public class PrintPreviewWinSettings
	{
		/// <summary>
		/// Starts empty; the constructor replaces it, so the initial caption comes from the
		/// localization resources.
		/// </summary>
		private string _text = string.Empty;
		private DockStyle _navDockInfo = DockStyle.Left;
		private Point _location = new Point(0, 0);
		private bool _allowSizing = true;
		/// <summary>
		/// Zoom is kept as a percentage; the preview divides it by 100, so 75 shows pages at a
		/// factor of 0.75.
		/// </summary>
		private double _zoomFactor = 75;
		private Size _size = new Size(0, 0);
		/// <summary>
		/// When false, the preview hides its File, Navigation, Page, Text and Zoom toolbars.
		/// </summary>
		private bool _toolBars = true;
		
		/// <summary>
		/// Internal, so only the library creates these settings. The caption is read from the
		/// localization resources at construction time.
		/// </summary>
		internal PrintPreviewWinSettings()
		{
			//set from localization resource
			_text = C1.Win.C1List.Localization.Strings.PrintPreviewWindow;
		}

		///designer uses this function to determine whether to fill the list by serializing this
		///object itself or whether it should add elements recursively in the designer file
		public override string ToString()
		{
			return "";
		}

		/// <summary>
		/// The text of the window's title bar.
		/// </summary>
		[C1Description("PrintPreviewWinSettings.Caption", "Sets or retrieves the caption of the preview window.")]
		[Localizable(true)]
		[DefaultValue("PrintPreview Window")]
		public string Caption
		{
			get 
			{
				return _text;
			}
			set 
			{
				_text = value;				
			}
		}
		
		#region NavigationPaneDockingStyle
		///<summary>
		///Specifies the position and manner in which a control is docked in the navigation pane.
		///</summary>
		[C1Description("PrintPreviewWinSettings.NavigationPaneDockingStyle", "Specifies the position and manner in which a control is docked in the navigation pane."),
		DefaultValue(DockStyle.Left)]
		public DockStyle NavigationPaneDockingStyle
		{
			get { return _navDockInfo; }
			set { _navDockInfo = value; } 
		}
		#endregion

		#region Location
		///<summary>
		///The upper-left corner of the preview window.
		///</summary>
		[C1Description("PrintPreviewWinSettings.Location", "Sets or retrieves the coordinates of the upper-left corner of the preview window.")]
		public Point Location
		{
			get 
			{
				return _location;
			}
			set 
			{
				_location = value;				
			}
		}
		#endregion

		#region AllowSizing
		///<summary>
		///When true, the user has the ability to size the preview window.
		///</summary>
		[C1Description("PrintPreviewWinSettings.AllowSizing", "Specifies whether the user has the ability to size the preview window."),
		Localizable(true),
		DefaultValue(true)]
		public bool AllowSizing
		{
			get 
			{
				return _allowSizing;
			}
			set 
			{
				_allowSizing = value;				
			}
		}
		#endregion

		#region ZoomFactor
		///<summary>
		///Gets or sets the current zoom level of the page.
		///</summary>
		[C1Description("PrintPreviewWinSettings.ZoomFactor", "Sets or retrieves the current zoom level of the page."),
		DefaultValue(75)]
		public double ZoomFactor
		{
			get
			{
				return _zoomFactor;
			}
			set
			{
				_zoomFactor = value;
			}
		}
		#endregion

		#region Size
		/// <summary>
		/// Gets or sets the size of the form
		/// </summary>
		[C1Description("PrintPreviewWinSettings.Size", "Sets or retrieves the size of the form.")]
		public Size Size
		{
			get { return _size;}
			set { _size = value;}
		}
		#endregion

		#region FenleVel ToolBars flag
		///<summary>
		///Determines whether the toolbar is visible or not.
		///</summary>
		[C1Description("PrintPreviewWinSettings.ToolBars", "Determines whether the toolbar is visible."),
		Localizable(true),
		DefaultValue(true)]
		public bool ToolBars
		{
			get 
			{
				return _toolBars;
			}
			set 
			{
				_toolBars = value;
			}
		}
		#endregion

	}
}
