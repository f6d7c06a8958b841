namespace C1.Web.TorveVia.Designer
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Reflection;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Web.UI;
	using System.Web.UI.Design;
	using C1.Win.VeldeRix;
	using C1.Win.VeldeRix.Designer;
	using C1.Win.VeldeRixBase.Designer;
	using C1.Web.MiviToBase;

	using Ch3D = C1.Win.VeldeRix;


	/// <summary>
	/// The TorveViaDesigner class.
	/// </summary>
	public class TorveViaDesigner : C1.Web.MiviToBase.baseChartDesigner
	{
		/// <summary>
		/// The TorveViaDesigner class constructor.
		/// </summary>
		public TorveViaDesigner()
		{
		}
		//---------------------------------------

		#region Private propertes
		private TorveVia _control;
		private WebChartDesignerUI _ui;
		#endregion
		#region Overridden methods
		#region Initialization
		/// <summary>
		/// Initializes the designer.
		/// </summary>
		/// <param name="component"></param>
		public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			_control = component as TorveVia;
			if (_control != null)
			{
				// Loads default data before subscribing to ChartChanged.
				_control._setDefaultData();
				_control.WinChart.ChartChanged += new EventHandler(ChartChanged);
			}
		}
		#endregion
		#region Data Management
		/// <summary>
		/// Gets the filter string used by the open and save file dialogs.
		/// </summary>
		protected override string Filter
		{
			get
			{
				return C1.Util.Localization.LocalizationManager.GetString("Chart3D xml files(*.chart3dxml)|*.chart3dxml|All files (*.*)|*.*");
			}
		}
		/// <summary>
		/// Opens the specified .xml file for viewing or editing.
		/// </summary>
		/// <param name="fn">File name of the file that is being edited.</param>
		/// <param name="withImages"></param>
		protected override void loadFromFile(string fn, bool withImages)
		{
			if (_control != null)
				_control.Chart3D.LoadChartFromFile(fn);
		}
		/// <summary>
		/// Saves data to the specified .xml file.
		/// </summary>
		/// <param name="fn">Filename used for saving the data.</param>
		/// <param name="withImages"></param>
		protected override void saveToFile(string fn, bool withImages)
		{
			if (_control != null)
			{
				_control.Chart3D.SaveChartToFile(fn);
			}
		}
		#endregion
		#region Wizard & Property
		/// <summary>
		/// Shows wizard assigned to type of control that implements this designer.
		/// </summary>
		protected override void showWizard()
		{
			if (_control != null)
				_control.Chart3D.ShowWizard(this);
		}

		/// <summary>
		/// Shows properties assigned to type of control that implements this designer.
		/// </summary>
		protected override void showProperties()
		{
			if (_control != null)
				_control.Chart3D.ShowProperties(this);
		}
		#endregion
		#region Shadow Properties
		/// <summary>
		/// Allows a designer to change or remove items from the set of properties that it exposes through a TypeDescriptor.
		/// </summary>
		/// <param name="properties">A dictionary of properties for the class whose properties you want to filter. The keys are the names of properties. 
		///								The values are the PropertyDescriptor object for each property.</param>
		protected override void PreFilterProperties(IDictionary properties)
		{
			base.PreFilterProperties( properties );

			properties["EnableUI"] = TypeDescriptor.CreateProperty(
				typeof(TorveViaDesigner),
				"EnableUI",
				typeof(bool),
				new Attribute[] { 
									CategoryAttribute.Design, 
									DesignOnlyAttribute.Yes,
									new DefaultValueAttribute(true),
									new DescriptionAttribute(C1.Util.Localization.LocalizationManager.GetString("Enables Smart Designer")) });

		}
		#endregion
		#region ActionLists
		/// <summary>
		/// Creates an instance of the TorveViaDesignerActionList.
		/// </summary>
		/// <returns>The instance of the TorveViaDesignerActionList.</returns>
		protected override System.ComponentModel.Design.DesignerActionList CreateActionList()
		{
			return new TorveViaDesignerActionList(this);
		}
		#endregion
		#region Design area
		#region OnPaint
		/// <summary>
		/// Paints the Designer.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// When the design-area UI is gone, the hooks and UI are released so no stale window
			// handle is kept.
			if (!HasUI)
			{
				RemoveHooks();
				_hwnd = IntPtr.Zero;
				_ui = null;
				return;
			}
			if (_enableUI && _ui != null && WindowHooks.a())
			{
				// The offset comes from the IElementDesignerView bounding rectangle when that path
				// applies, and otherwise from the element's offsetLeft and offsetTop. Any failure
				// resets it to zero.
				if (a((ControlDesigner)this))
				{
					try
					{
						Type elementDesignerViewType = Tag.GetType().GetInterface("Microsoft.Web.Design.IElementDesignerView");
						if (elementDesignerViewType != null)
						{
							PropertyInfo boundingViewRectangle = elementDesignerViewType.GetProperty("BoundingViewRectangle");
							if (boundingViewRectangle != null)
							{
								object v = boundingViewRectangle.GetValue(Tag, null);
								if (v != null)
								{
									Rectangle r = (Rectangle)v;
									offset.X = -r.X;
									offset.Y = -r.Y;
								}
							}
						}
					}
					catch
					{
						offset = Point.Empty;
					}
				}
				else 
				{
					try
					{
						string ol = Tag.GetAttribute("offsetLeft");
						string ot = Tag.GetAttribute("offsetTop");
						offset.X = -int.Parse(ol);
						offset.Y = -int.Parse(ot);
					}
					catch 
					{
						offset = Point.Empty;
					}
				}
				// The offset must be set before painting so adornments and hit tests line up with
				// the chart's client area.
				_ui.ClientOffset = offset;
				_ui.OnPaintChart(e.Graphics);
				_ui.PaintAdornments(e);
			}
		}
		#endregion
		#region OnClick
		/// <summary>
		/// On mouse click event handler
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClick(DesignerRegionMouseEventArgs e)
		{
			base.OnClick (e);
			if (!HasUI)
			{
				return;
			}
			if (_enableUI)
			{
				if (_ui == null)
					_ui = new WebChartDesignerUI(this);
				IntPtr hwnd = WindowHooks.c();
				// The first click in a new window moves the hooks to that handle; only a click in
				// the same window is sent on to the UI.
				if (_hwnd != hwnd)
				{
					RemoveHooks();
					_hwnd = hwnd;
					if (_hwnd != IntPtr.Zero)
					{
						SetHooks();
						f();
						g();
					}
				}
				else
					_ui.OnChartClick();
			}
		}

		#endregion
		#region HasUI
		/// <summary>
		/// Checks for presence of the DesignArea UI.
		/// </summary>
		protected override bool HasUI
		{
			get
			{
				return base.HasUI &&
					(a(this) || this._control.Page == this._control.Parent);
			}
		}
		#endregion
	
		#region MouseHookProc
		/// <summary>
		/// Callback function that processes mouse events for DesignerArea.
		/// </summary>
		/// <param name="nCode">A code the hook procedure uses to determine how to process the message.</param>
		/// <param name="wParam">The identifier of the mouse message.</param>
		/// <param name="lParam">A pointer to a MOUSEHOOKSTRUCT structure.</param>
		/// <returns>The return value is the value returned by the next hook procedure in the chain and must be returned.</returns>
		protected override int MouseHookProc(int nCode, IntPtr wParam, IntPtr lParam) 
		{
		  		
			WindowHooks.MouseHookStruct msg = (WindowHooks.MouseHookStruct)WindowHooks.a(lParam, typeof(WindowHooks.MouseHookStruct));
			// Negative codes must go straight to the next hook without processing.
			if (nCode < 0) 
			{
				return WindowHooks.a(hHook, nCode, wParam, lParam);
			}
			
			if (msg.b == ((IntPtr)this._hwnd).ToInt32()) 
			{
				Point pt = new Point();
				pt.X = msg.a.a;
				pt.Y = msg.a.b;
				pt = b(pt);
				// Adding the paint offset puts the mouse point in the same coordinates as the
				// chart drawing.
				pt.X += offset.X;
				pt.Y += offset.Y;
				if (_enableUI && _ui != null)
				{
					// Hit testing runs only when the cursor has moved.
					if (pt != coord)
					{
						coord = pt;
						_ui.CursorPosition = coord;
						_ui.GetHitTest(coord);
					}
				}
			}
			
			// The next hook in the chain is always called, so other hooks still receive the
			// message.
			return WindowHooks.a(hHook, nCode, wParam, lParam);
		}
		#endregion
		#region Dispose
		/// <summary>
		/// Releases the unmanaged resources allocated for the designer.
		/// </summary>
		/// <param name="Disposing"></param>
		protected override void Dispose(bool Disposing) 
		{
			// Hooks are removed before base disposal so the callback cannot run on a disposed
			// designer.
			RemoveHooks();
			_hwnd = IntPtr.Zero;
			base.Dispose(Disposing);
		}
		#endregion
		#endregion
		#endregion
	}

	#region class TorveViaDesignerActionList
	/// <summary>
	/// The TorveViaDesignerActionList class.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
	public class TorveViaDesignerActionList : DesignerActionList
	{
		TorveViaDesigner designer;
		/// <summary>
		/// Initializes a new instance of the TorveViaDesignerActionList class with the specified component.
		/// </summary>
		/// <param name="designer">The Designer object.</param>
		public TorveViaDesignerActionList(TorveViaDesigner designer) : base(designer.Component)
		{
			this.designer = designer;
			AutoShow = true;
		}

		#region Smart tag properties
		/// <summary>
		/// Gets or sets the chart type.
		/// </summary>
		public Chart3DTypeEnum ChartType
		{
			get
			{
				TorveVia c3d = designer.Component as TorveVia;
				if(c3d != null)
				{
					// Only the first chart group is read and written; this assumes at least one
					// group exists.
					return c3d.ChartGroups[0].ChartType;
				}
				// Bar is shown when the component is not a TorveVia.
				return Chart3DTypeEnum.Bar;
			}
			set
			{
				TorveVia c3d = designer.Component as TorveVia;
				if(c3d != null)
				{
					c3d.ChartGroups[0].ChartType = value;
					designer.h();
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the Smart Designer should be enabled for the chart designer.
		/// </summary>
		public bool EnableUI
		{
			get { return designer.EnableUI; }
			set 
			{
		        designer.EnableUI = value;
			}
		}

		#endregion

		#region Overrides
		/// <summary>
		/// Gets the collection of DesignerActionItem objects contained in the list.
		/// </summary>
		/// <returns></returns>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = new DesignerActionItemCollection();
			items.Add(new DesignerActionPropertyItem("ChartType", 
				C1.Util.Localization.LocalizationManager.GetString("ChartType"), 
				"ChartType"));
			items.Add(new DesignerActionMethodItem(this,
				"DesignerWizard",
				C1.Util.Localization.LocalizationManager.GetString("Wizard..."),
				"Designer"));
			items.Add(new DesignerActionMethodItem(this,
				"DesignerProperties",
				C1.Util.Localization.LocalizationManager.GetString("Properties..."),
				"Designer"));
			items.Add(new DesignerActionPropertyItem("EnableUI",
				C1.Util.Localization.LocalizationManager.GetString("Enable Smart Designer"),
				"Designer"));
			string name = ((System.Reflection.AssemblyProductAttribute)Attribute.GetCustomAttribute(System.Reflection.Assembly.GetAssembly(typeof(C1.Web.MiviToBase.baseWebChart)), typeof(System.Reflection.AssemblyProductAttribute))).Product;
			// The product name is shortened before being used in the About caption.
			name = name.Replace("VelteNor","").Trim();
			items.Add(new DesignerActionMethodItem(this,
				"About",
				string.Format(C1.Util.Localization.LocalizationManager.GetString("About {0}..."), name),
				"About"));
			
			return items;
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// The DesignerWizard method.
		/// </summary>
		public void DesignerWizard()
		{
			designer.f(this, System.EventArgs.Empty);
		}

		/// <summary>
		/// The DesignerProperties method.
		/// </summary>
		public void DesignerProperties()
		{
			designer.e(this, System.EventArgs.Empty);
		}

		/// <summary>
		/// The About method.
		/// </summary>
		public void About()
		{
			C1.Util.Licensing.LicenseService.c( designer.Component );
		}
		#endregion
	}
	#endregion
}
