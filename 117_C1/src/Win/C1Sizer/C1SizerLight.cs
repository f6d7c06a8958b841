namespace C1.Win.C1Sizer
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Collections;
	using C1.Win.C1Sizer.Design;
	using C1.Util.Localization;
	using System.Reflection;

	/// <summary>
	/// <b>C1SizerLight</b> defines an extender provider component that can resize the controls 
	/// on an owned <see cref="Form" /> at run-time. It is lightweight solution for automated form resizing 
	/// without the performance impact of the <see cref="C1Sizer"/> control.
	/// </summary>
	/// <example>
	/// <code>
	/// this.c1SizerLight1.Enabled = false;			//	quickly disable resizing at run-time!
	/// </code>
	/// </example>
	[
	System.Drawing.ToolboxBitmap(typeof(C1.Win.C1Sizer.C1SizerLight)),	
	ProvideProperty("AutoResize", typeof(Form)), 
	Designer(typeof(C1.Win.C1Sizer.Design.SizerLightDesigner)),
	LicenseProvider(typeof(System.ComponentModel.LicenseProvider))
	] 
#if INTERNAL
	internal class C1SizerLight : Component, IExtenderProvider, ISupportInitialize, IAssemblyProvider
#else
	public class C1SizerLight : Component, IExtenderProvider, ISupportInitialize, IAssemblyProvider
#endif
	{
		#region ** fields
		private ControlSnapshot			_bounds;
		private bool					_autoResize = true;
		private bool					_autoResizeFonts = true;

		// Assembly location reporting to detect if this assembly
		// is loaded from the global assembly cache.
		private Assembly	_asmbly = Assembly.GetCallingAssembly();
		#endregion

		#region ** events
		/// <summary>
		/// Fires before the C1SizerLight resizes the font in a control in response to the form being resized.
		/// </summary>
		[
		LocalizedDescription("ResizingFont", "Fires before the C1SizerLight resizes the font in a control in response to the form being resized.")
		]
		public event C1SizerLightEventHandler ResizingFont;

		/// <summary>
		/// Fires before the C1SizerLight resizes a control in response to the form being resized.
		/// </summary>
		[
		LocalizedDescription("ResizingControl", "Fires before the C1SizerLight resizes a control in response to the form being resized.")
		]
		public event C1SizerLightEventHandler ResizingControl;
		#endregion

		#region ** constructors
		/// <summary>
		/// Creates a new <see cref="C1SizerLight"/> with the specified container.
		/// </summary>
		/// <param name="container">A <see cref="IContainer">component container</see>.</param>
		public C1SizerLight(IContainer container)
		{
			ProviderInfo.Validate(typeof(C1SizerLight), this);
			// add the parent's container to the current container
			container.Add(this);
		}

		/// <summary>
		/// Creates a new <see cref="C1SizerLight"/> component.
		/// </summary>
		public C1SizerLight()
		{
			ProviderInfo.Validate(typeof(C1SizerLight), this);
		}
		protected override void Dispose( bool disposing )
		{
			if (_bounds != null && _bounds.Control != null)
			{
				this.SetAutoResize((Form)_bounds.Control, false);
			}
            
			base.Dispose(disposing);
		}
		#endregion
		#region ** Assembly location reporting code
		[
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public Assembly GetCallingAssembly()
		{
			return _asmbly;
		}
		#endregion
		#region ** Public properties
		/// <summary>
		/// Gets or sets whether the controls are sized automatically when the parent form 
		/// is resized at run-time. Default value is <b>true</b>.
		/// </summary>
		[
		LocalizedDescription("Enabled", "Determines whether controls will be automatically resized with the form at run-time."),
		DefaultValue(true)
		]
		public bool Enabled
		{
			get { return _autoResize; }
			set
			{
				_autoResize = value;
				if (_autoResize) SaveBounds(); // save updated sizes
			}
		}

		/// <summary>
		/// Gets or sets whether the fonts are resized automatically when the parent form 
		/// is resized at run-time. Default value is <b>true</b>.
		/// </summary>
		[
		LocalizedDescription("ResizeFonts", "Determines whether fonts will be automatically resized with the form at run-time."),
		DefaultValue(true)
		]
		public bool ResizeFonts
		{
			get { return _autoResizeFonts; }
			set { _autoResizeFonts = value; }
		}

		/// <exclude/>
		bool IExtenderProvider.CanExtend(object extendee)
		{
			return extendee is Form;
		}

		void ISupportInitialize.BeginInit()
		{
		}
		void ISupportInitialize.EndInit()
		{
			SaveBounds();
		}
		#endregion

		/// <summary>
		/// Gets or sets whether the specified form is sized with its child controls.
		/// </summary>
		/// <param name="frm">Form to check.</param>
		/// <returns>Whether the <see cref="Form"/> is resized with its child controls.</returns>
		[
		Category("Layout")
		]
		public bool GetAutoResize(Form frm)
		{
			if (_bounds == null || _bounds.Control != frm)
			{
				SetAutoResize(frm, true);
			}
			bool value = (_bounds != null && _bounds.Control == frm && Enabled);
			return value;
		}

		/// <summary>
		/// Sets whether the specified form is sized with its child controls.
		/// </summary>
		/// <param name="frm">A <see cref="Form"/> to check.</param>
		/// <param name="value">If true forms and its child controls are resized together.</param>
		public void SetAutoResize(Form frm, bool value)
		{
			if (_bounds != null)
			{
				// remove old event handlers
				_bounds.Control.SizeChanged -= new EventHandler(OnParentSizeChanged);
				_bounds.Control.Layout -= new LayoutEventHandler(OnParentLayout);
				_bounds = null;
			}

			// remember current sizes/positions
			_bounds = new ControlSnapshot(frm);
			_bounds.Control.SizeChanged += new EventHandler(OnParentSizeChanged);
			_bounds.Control.Layout += new LayoutEventHandler(OnParentLayout);

			// enable/disable
			Enabled = value;
		}

		/// <summary>
		/// HandleEvent parent layout event.  Guess children have been moved.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnParentLayout(object sender, LayoutEventArgs e)
		{
			// Don't handle if the form itself changed size.
			if (e.AffectedControl == _bounds.Control) return;

			// Don't handle when we'er in the process of doing that same thing.
			if (_bounds_nested) return;

			SaveBounds(); // save updated sizes
		}

		/// <summary>
		/// Handle form resize event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnParentSizeChanged(object sender, EventArgs e)
		{
			if (_autoResize && !this.DesignMode)
			{
				OnParentSizeChanged_Helper(_bounds);
			}
		}
		bool _bounds_nested = false;

		/// <summary>
		/// Save size/position of this form and all child controls.
		/// </summary>
		private void SaveBounds()
		{
			if (_bounds == null || _bounds.Control == null)
			{
				return;
			}
			_bounds = new ControlSnapshot(_bounds.Control);
		}

		/// <summary>
		/// Perform grid save/restore calculations on controls.  Only one nested call of this
		/// function is allowed at any one time.
		/// </summary>
		/// <param name="snapshot"></param>
		private void OnParentSizeChanged_Helper(ControlSnapshot snapshot)
		{
			// Don't handle when we'er in the process of doing that same thing.
			if (_bounds_nested) return;
			_bounds_nested = true;

			// Now its safe too work...
			OnParentSizeChanged_Nested(snapshot);

			// Job's done - stop nested checks.
			_bounds_nested = false;
		}

		/// <summary>
		/// Performs calculations on a child controls and their child controls.
		/// </summary>
		/// <param name="snapshot"></param>
		private void OnParentSizeChanged_Nested(ControlSnapshot snapshot)
		{
			if (snapshot.Children.Count == 0) return;
			Rectangle rpSaved = snapshot.OriginalClientArea;
			Rectangle rpCurrent = ClientAreaHelper.GetClientArea(snapshot.Control);
			double diffWidth = rpSaved.Width > 0 ? ((double)rpCurrent.Width / (double)rpSaved.Width) : 0;
			double diffHeight = rpSaved.Height > 0 ? ((double)rpCurrent.Height / (double)rpSaved.Height) : 0;
			double diffFontSize = Math.Min(diffWidth, diffHeight);
			foreach (Control ctl in snapshot.Children.Keys)
			{
				ControlSnapshot rect = (ControlSnapshot)snapshot.Children[ctl];
				Control ctrlNew = rect.Control;
				Form ctlForm = ctrlNew.TopLevelControl as Form;
				if (ctlForm != null && ctlForm.WindowState == FormWindowState.Minimized) return;
				if (ctrlNew.Dock != DockStyle.None)
				{
					if (ctrlNew.Controls.Count > 0)	OnParentSizeChanged_Nested(rect);
					continue;
				}

				Control ctlParent = ctrlNew.Parent;
				if (ctlParent != null && ctlParent is C1Sizer && ((C1Sizer)ctlParent).AutoSize != AutoSizeEnum.None)
				{
					continue;
				}
				
				if (ctrlNew is VScrollBar && ctlParent != null)
				{
					if (!ctrlNew.Visible || ctrlNew.Width == 0 || ctrlNew.Height == 0) continue;
					int parClientWidth = ctlParent.ClientSize.Width;
					if (parClientWidth == 0) continue;
					if (ctrlNew.Width + 1 >= parClientWidth) continue;
					if (ctrlNew.Right >= parClientWidth) continue;
				}
				if (ctrlNew is HScrollBar && ctlParent != null)
				{
					if (!ctrlNew.Visible || ctrlNew.Width == 0 || ctrlNew.Height == 0) continue;
					int parClientHeight = ctlParent.ClientSize.Height;
					if (parClientHeight == 0) continue;
					if (ctrlNew.Height + 1 >= parClientHeight) continue;
					if (ctrlNew.Bottom >= parClientHeight) continue;
				}
				int cboSelStart = 0;
				int cboSelLen = 0;
				ComboBox cbo = ctrlNew as ComboBox;
				if (cbo != null && cbo.DropDownStyle == ComboBoxStyle.DropDown)
				{
					cboSelStart = cbo.SelectionStart;
					cboSelLen = cbo.SelectionLength;
				}
				C1SizerLightEventArgs e = new C1SizerLightEventArgs(ctrlNew);
				OnResizingControl(e);
		
				if (e.Cancel) continue;
				Rectangle newRect = rect.OriginalBounds;
				newRect.X = (int)(diffWidth * (newRect.X - rpCurrent.X)) + rpCurrent.X;
				newRect.Y = (int)(diffHeight * (newRect.Y - rpCurrent.Y)) + rpCurrent.Y;
				newRect.Width = (int)(diffWidth * newRect.Width);
				newRect.Height = (int)(diffHeight * newRect.Height);
				if (ctrlNew.Bounds != newRect) ctrlNew.Bounds = newRect;

				if (_autoResizeFonts && diffFontSize > 0)
				{
					OnResizingFont(e);
					if (!e.Cancel)
					{
						Font ctrlFont = ctrlNew.Font;
						float newSize = (float)(rect.BaseFontSize*diffFontSize);
						if (newSize < 2) newSize = 2; // fix for auto-size
						if (newSize != ctrlFont.Size) ctrlNew.Font = new Font(ctrlFont.Name, newSize, ctrlFont.Style);
					}
				}
				if (cbo != null && cbo.DropDownStyle == ComboBoxStyle.DropDown)
				{
					cbo.SelectionStart = cboSelStart;
					cbo.SelectionLength = cbo.Focused ? cboSelLen : 0;
				}

				if (ctrlNew.Controls.Count > 0 && !(ctrlNew is PropertyGrid) && !(ctrlNew is DataGrid))
				{
					if (!(ctrlNew is C1Sizer) || ((C1Sizer)ctrlNew).AutoSize == AutoSizeEnum.None)
					{
						OnParentSizeChanged_Nested(rect);
					}
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="E:C1.Win.C1Sizer.C1SizerLight.ResizingFont"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1SizerLightEventArgs"/> that contains the event data.</param>
		protected void OnResizingFont( C1SizerLightEventArgs e)
		{
			if (ResizingFont != null) ResizingFont(this, e);
		}
		/// <summary>
		/// Raises the <see cref="E:C1.Win.C1Sizer.C1SizerLight.ResizingControl"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1SizerLightEventArgs"/> that contains the event data.</param>
		protected void OnResizingControl(C1SizerLightEventArgs e)
		{
			if (ResizingControl != null) ResizingControl(this, e);
		}
	}

	/// <summary>
	/// Used to record the size of a controls font and bounding rectangle.
	/// </summary>
	internal class ControlSnapshot
	{
		internal Control				Control; 
		internal float					BaseFontSize;
		internal Rectangle				OriginalClientArea; 
		internal Rectangle				OriginalBounds;   
		internal Hashtable				Children;

		internal ControlSnapshot(Control ctl)
		{
			Control = ctl;				// reference to control
			BaseFontSize = ctl.Font.Size;	// font point size
			OriginalClientArea = ClientAreaHelper.GetClientArea(ctl);	// client area rect for form
			OriginalBounds   = ctl.Bounds;	// bounding rect for control
			Children      = new Hashtable();
			// remember bounds/font for all children
			ControlSnapshot item;
			foreach (Control child in ctl.Controls)
			{
				item = new C1.Win.C1Sizer.ControlSnapshot(child);
				Children.Add(child, item);
			}
		}
	}

	/// <summary>
	/// Provides data for the C1SizerLight events.
	/// </summary>
	public class C1SizerLightEventArgs: EventArgs
	{
		private Control _ctl;
		private bool _cancel;

		internal C1SizerLightEventArgs(Control ctl)
		{
			_ctl = ctl;
			_cancel = false;
		}
		/// <summary>
		/// Gets the <see cref="Control"/> in the event.
		/// </summary>
		public Control Control
		{
			get { return _ctl; }
		}
		/// <summary>
		/// Gets or sets whether the event will be canceled.
		/// </summary>
		public bool Cancel
		{
			get { return _cancel; }
			set { _cancel = value; }
		}
	}
}
