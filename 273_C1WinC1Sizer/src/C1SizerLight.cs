namespace C1.Win.C1Sizer
{
	using Microsoft.Win32;
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Reflection;
	using System.Collections.Generic;

	/// <summary>
	/// 	Represents a non-visual component that resizes all controls on a form
	/// 	proportionally when the form is resized.
	/// </summary>
	/// <remarks>
	/// 	<para>
	/// 		<see cref="C1.Win.C1Sizer.C1SizerLight"/> can resize any <see cref="Container"/>
	/// 		(a <b>Form</b> or <see cref="ContainerControl"/>, for example).
	/// 	</para>
	/// 	<para>
	/// 		The C1SizerLight component adds an <b>AutoResize</b> property to the
	/// 		<b>Form</b> class (and any other windows container class) that can be set
	/// 		at design time or in code at run time.  When <b>AutoResize</b> is set to
	/// 		<b>true</b> the C1SizerLight class automatically resizes all the controls
	/// 		in the form (and on any of the form's panel or groupbox controls) whenever
	/// 		the container control resizes.  The size of each control is adjusted proportionately
	/// 		to the size of the form (or parent).Controls will retain the same scale
	/// 		relative to their old Size or hosting Control.
	/// 	</para>
	/// 	<para>
	/// 		To use C1SizerLight in your WinForms application, you must first create an instance
	/// 		of the C1SizerLight component. Thereafter, set the <b>AutoResize</b> property to
	/// 		<b>true</b> at design time or run time to resize a <b>Form</b> (or child container 
	/// 		on the form<i>, such as panel or groupbox</i>) every time it is resized. The <b>
	/// 		AutoResize</b> property can also be turned on and off at run-time.
	/// 	</para>
	/// 	<para>
	/// 		Although you cannot set <b>AutoResize</b> to <b>false</b> at design-time, you can
	/// 		disable the resizing at run-time.  To disable C1SizerLight on any form that is loaded
	/// 		in your application, set the component's <b>Enabled</b> property to <b>false</b>.
	/// 		This changes <b>AutoResize</b> to <b>false</b> on all child containers.
	/// 	</para>
	/// </remarks>
	[ProvideProperty("AutoResize", typeof(System.Windows.Forms.Form))]
	[Designer(typeof(C1.Win.C1Sizer.Design.SizerLightDesigner))]
	[ToolboxBitmap(typeof(C1SizerLight), "C1SizerLight.png")]
	[LicenseProvider(typeof(LicenseProvider))]
	[C1.Win.Localization.C1Description(typeof(Strings), "C1SizerLight", "Represents a non-visual component that resizes all controls on a form proportionally when the form is resized.")]
	public class C1SizerLight : Component, IExtenderProvider, ISupportInitialize
	{
		private SizerInfo _si;
		private bool _disposed;
		private bool _resizing;
		private bool _enabled = true;
		private bool _resizeFont = true;

		private static List<string> _dontResizeChildren = new List<string> { "C1TrueDBGrid", "C1DbNavigator", "PropertyGrid", "DataGrid" };

		/// <summary>
		/// Constructs a new instance of the <see cref="C1SizerLight"/> class.
		/// </summary>
		/// <param name="container">The container of the new C1SizerLight instance.</param>
		public C1SizerLight(IContainer container)
		{
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1SizerLight), this);
			container.Add(this);
		}

		/// <summary>
		/// Constructs a new instance of the <see cref="C1SizerLight"/> class.
		/// </summary>
		public C1SizerLight()
		{
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1SizerLight), this);
		}

		/// <summary>
		/// Displays a description of the component.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowAboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
		}

		#region component stuff

		/// <summary>
		/// Releases all resources used by this component.
		/// </summary>
		/// <param name="disposing">
		/// <b>True</b> if the object is being disposed (as opposed to finalized).
		/// </param>
		protected override void Dispose(bool disposing)
		{
			// Detach from the form before disposing so no SizeChanged or Layout handler fires into
			// a disposed component.
			if (_si != null && _si._ctl != null)
				SetAutoResize((Form)_si._ctl, false);

			base.Dispose(disposing);
			// _sized checks this flag because events can still arrive after disposal.
			_disposed = true;
		}

		/// <summary>
		/// Occurs before the C1SizerLight resizes the font in a control in response to the form being resized.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "SizerLight.ResizingFont", "Fires before the C1SizerLight resizes the font in a control in response to the form being resized.")]
		public event C1SizerLightEventHandler ResizingFont;

		/// <summary>
		/// Occurs before the C1SizerLight resizes a control in response to the form being resized.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "SizerLight.ResizingControl", "Fires before the C1SizerLight resizes a control in response to the form being resized.")]
		public event C1SizerLightEventHandler ResizingControl;

		#endregion

		#region properties

		/// <summary>
		/// Gets or sets a value indicating whether controls will be automatically resized
		/// with the form at run-time.
		/// </summary>
		[DefaultValue(true)]
		[C1.Win.Localization.C1Description(typeof(Strings), "SizerLight.Enabled", "Determines whether controls will be automatically resized with the form at run-time.")]
		public bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				_enabled = value;
				// Re-enabling takes a fresh snapshot, so the current layout becomes the new 100%
				// and size changes made while disabled are not replayed.
				if (_enabled)
					_updateList();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether fonts will be automatically resized
		/// with the form at run-time.
		/// </summary>
		[DefaultValue(true)]
		[C1.Win.Localization.C1Description(typeof(Strings), "SizerLight.ResizeFonts", "Determines whether fonts will be automatically resized with the form at run-time.")]
		public bool ResizeFonts
		{
			get
			{
				return _resizeFont;
			}
			set
			{
				_resizeFont = value;
			}
		}

		bool IExtenderProvider.CanExtend(object target)
		{
			return target is Form;
		}

		void ISupportInitialize.BeginInit()
		{ }
		void ISupportInitialize.EndInit()
		{
			// The snapshot is taken after designer initialization so the baseline reflects the
			// fully built form.
			_updateList();
		}

		#endregion

		#region AutoResize property

		/// <summary>
		/// Gets a value indicating whether the child controls are resized to an
		/// equal percentage of its original size.
		/// </summary>
		/// <param name="frm"><see cref="Form"/> from which to get the value.</param>
		[Category("Layout")]
		public bool GetAutoResize(Form frm)
		{
			// Reading the extender property attaches this component to the form. Only one form is
			// tracked at a time, so asking about a different form moves the hooks to it.
			if (_si == null || _si._ctl != frm)
				SetAutoResize(frm, true);

			return _si != null && _si._ctl == frm && Enabled;
		}

		/// <summary>
		/// 	Sets a value indicating whether the child controls are resized to an
		/// 	equal percentage of its original size.
		/// </summary>
		/// <param name="frm"><see cref="Form"/> for which to set the value.</param>
		/// <param name="value">New value of the property.</param>
		public void SetAutoResize(Form frm, bool value)
		{
			// Handlers are removed from the old control before new ones are added, so a control is
			// never subscribed twice.
			if (_si != null)
			{
				_si._ctl.SizeChanged -= new EventHandler(_sized);
				_si._ctl.Layout -= new LayoutEventHandler(_layout);
				_si = null;
			}
			// False leaves the component detached. True takes a new snapshot from the current
			// layout, and that becomes the baseline for later scaling.
			if (!value)
				return;
			_si = new SizerInfo(frm);
			_si._ctl.SizeChanged += new EventHandler(_sized);
			_si._ctl.Layout += new LayoutEventHandler(_layout);
		}

		#endregion

		// handle control layout
		private void _layout(object sender, LayoutEventArgs e)
		{
			// actual resizing of the container is handled in _sized
			if (e.AffectedControl == _si._ctl)
				return;

			// ignore size changes that we caused
			if (_resizing ||
				e.AffectedProperty == "PreferredSize" ||
				e.AffectedProperty == "Bounds" ||
				e.AffectedProperty == "Font")
				return;

			// update list
			_updateList();
		}

		// the form has been resized, resize its children
		private void _sized(object sender, EventArgs e)
		{
			if (Enabled && !this.DesignMode && !Minimized && !_disposed)
			{
				ResizeChildren(_si);
			}
		}

		// update list of controls to resize
		private void _updateList()
		{
			// sanity
			if (_si == null || _si._ctl == null)
				return;

			// don't bother if minimized
			if (Minimized)
				return;

			// resize sizer info
			_si = new SizerInfo(_si._ctl);
		}

		private bool Minimized
		{
			get
			{
				if (_si != null && _si._ctl != null)
				{
					Form form = GetParentForm(_si._ctl);
					return form != null && form.WindowState == FormWindowState.Minimized;
				}
				return false;
			}
		}

		// resize children of a given control
		private void ResizeChildren(SizerInfo si)
		{
			// avoid recursive calls
			if (_resizing)
				return;

			// protect against recursive calls
			_resizing = true;
			// The flag is reset without try/finally. If a resize throws, _resizing stays true and
			// later resizes are ignored.
			ResizeChildrenInternal(si);
			_resizing = false;
		}

		private bool IsControlOrBaseEqualsByName(Control control, string controlTypeFullName)
		{
			Type type = control.GetType();
			// Types are compared by full name, so a check needs no reference to the assembly that
			// defines them. The walk stops at System.Object.
			while (type.ToString() != "System.Object")
			{
				if (type.ToString() == controlTypeFullName)
				{
					return true;
				}
				type = type.BaseType;
			}
			return false;
		}

		// resize children of a given control (internal: called recursively)
		private void ResizeChildrenInternal(SizerInfo si)
		{
			// nothing to resize?
			if (si._children.Count == 0)
				return;

			// calculate resize factors
			//
			// Metro app TabPage bug fix #80661ab001: 
			// 1. Orginally when worked quite well for simpe TabControl with TabPages but 
			// in case of in C1DockingTAb with HideTapHeaders and Metro style.
			// TabPage has width and height set to 0 and so layout of controls
			// on this tab page is calculated improperly.
			// 2. The effecting position of the content rectangle of TabPages doesn't work good in case of Metro style TabPage.
			Rectangle old = si._ctlNetClient;

			Rectangle currentClient = Util.GetNetClient(si._ctl);

			// Ratios are taken against the client area minus docked children, both snapshotted and
			// current. A zero width or height in the snapshot gives a ratio of 0 rather than
			// dividing by zero. Example: 400 wide before and 600 now gives wr = 1.5.
			double wr = (old.Width > 0) ? (double)currentClient.Width / (double)old.Width : 0;
			double hr = (old.Height > 0) ? (double)currentClient.Height / (double)old.Height : 0;
			// Fonts scale by the smaller of the two ratios so text never grows past the tighter
			// dimension. Example: wr 1.5 and hr 1.2 gives fr 1.2. If either ratio is 0, fr is 0
			// and fonts are left alone.
			double fr = Math.Min(wr, hr);

			// resize tree
			foreach (Control key in si._children.Keys)
			{
				SizerInfo sc = (SizerInfo)si._children[key];
				Control ctl = sc._ctl;

				// if the parent form is minimized, do not allow resizing to take place
				Form parentForm = GetParentForm(ctl);
				// This returns, rather than continues, so the rest of this level is skipped while
				// minimized.
				if ((parentForm != null) && (parentForm.WindowState == FormWindowState.Minimized))
					return;

				// don't move docked children!
				if (ctl.Dock != DockStyle.None)
				{
					// Docked children keep the position set by docking, but their own children are
					// still scaled.
					if (ctl.Controls.Count > 0)
						ResizeChildrenInternal(sc);
					continue;
				}

				// do not resize the controls in C1OutPage (fix of the issue #97391)
				if (IsControlOrBaseEqualsByName(ctl, "C1.Win.CalviNix.C1OutPage"))
				{
					continue;
				}

				// skip controls that have AutoSize properties in sizer controls
				Control parent = ctl.Parent;
				// Children of a sizer that lays out its children itself are left to that sizer.
				if (parent != null && parent is C1Sizer && ((C1Sizer)parent)._autoSize != AutoSizeEnum.None)
					continue;

				// skip children of scrollbars docked to the bottom or right
				if (ctl is VScrollBar && parent != null)
				{
					// A vertical scrollbar that has a nonzero size and either sits left of the old
					// client's right edge or belongs directly to a form is not moved.
					if (ctl.Width != 0 && ctl.Height != 0 && (sc._ctlBounds.Right < old.Right || parent is Form))
						continue;
				}
				if (ctl is HScrollBar && parent != null)
				{
					if (ctl.Width != 0 && ctl.Height != 0 && (sc._ctlBounds.Bottom < old.Bottom || parent is Form))
						continue;
				}

				// save selection of editable combos, since resizing changes it
				int selStart = 0;
				int selLength = 0;
				ComboBox cb = ctl as ComboBox;
				if (cb != null && cb.DropDownStyle == ComboBoxStyle.DropDown)
				{
					// Resizing an editable combo resets its text selection, so the selection is
					// saved here and restored afterward.
					selStart = cb.SelectionStart;
					selLength = cb.SelectionLength;
				}

				// sink event to enable users to skip resizing this control
				C1SizerLightEventArgs args = new C1SizerLightEventArgs(ctl);
				OnResizingControl(args);
				// Cancelling ResizingControl skips this control entirely, including its font and
				// its children, since the loop continues before recursion. The same args object is
				// reused for ResizingFont, so Cancel is still false there unless a ResizingFont
				// handler sets it.
				if (args.Cancel)
					continue;

				// resize control
				Rectangle rc = sc._ctlBounds;

				// The stored bounds are never updated after resizing, so every pass scales from
				// the original snapshot. This keeps rounding errors from accumulating over
				// repeated resizes.
				int deltaX = 0;
				int deltaY = 0;
				Panel ctlAsPanel = ctl.Parent as Panel;
				if (ctlAsPanel != null)
				{
					deltaX = ctlAsPanel.AutoScrollPosition.X;
					deltaY = ctlAsPanel.AutoScrollPosition.Y;
				}

				// Offsets are scaled relative to the net client origin, so space taken by docked
				// bars is not stretched. The parent panel's AutoScrollPosition (zero or negative)
				// is added back, so scrolled content stays in place. Example: wr 1.5, client X 20,
				// stored X 100 gives 1.5*80+20 = 140.
				rc.X = (int)(wr * (rc.X - currentClient.X)) + currentClient.X + deltaX;
				rc.Y = (int)(hr * (rc.Y - currentClient.Y)) + currentClient.Y + deltaY;
				rc.Width = (int)(wr * rc.Width);
				rc.Height = (int)(hr * rc.Height);
				// Bounds are only assigned on a real change, which avoids raising extra layout and
				// resize events.
				if (ctl.Bounds != rc)
					ctl.Bounds = rc;

				// resize font
				if (_resizeFont)
				{
					if (fr > 0)
					{
						// 112583 follow-up to 105814
						// If this control doesn't support font (ie. returns Control.DefaultFont),
						// neither its contents or its children were font resized.
						// Further the Control.ShouldSerializeFont() method for some controls is private so we need 
						// to get a reference and invoke it dynamically.
						if (!this.IsAmbientFont(ctl))
						{
							// sink event to enable users specify fonts for some controls
							this.OnResizingFont(args);
							if (!args.Cancel)
							{
								Font fo = ctl.Font;
								// Font size comes from the snapshot size times fr, not from the
								// current font, so repeated resizes do not compound. It has a
								// floor of 2 points, so a tiny form still gives a valid font.
								float sz = (float)(sc._ctlFontSize * fr);
								if (sz < 2)
									sz = (float)2;
								// A new Font is only created when the size actually changes, which
								// avoids rebuilding the font on every resize event.
								if (sz != (float)fo.Size)
									ctl.Font = new Font(fo.Name, sz, fo.Style);
							}
						}
					}
				}

				// restore selection
				if (cb != null && cb.DropDownStyle == ComboBoxStyle.DropDown)
				{
					cb.SelectionStart = selStart;
					// The selection length is restored only when the combo has focus; otherwise it
					// collapses to a caret, so unfocused combos do not show highlighted text.
					cb.SelectionLength = (cb.Focused) ? selLength : 0;
				}

				// recursively resize children
				if (ctl.Controls.Count > 0)
				{
					if (!(ctl is C1Sizer) || ((C1Sizer)ctl)._autoSize == AutoSizeEnum.None)
					{
						// The controls in this list manage their own inner layout, so only the
						// outer control is scaled. The match is on the exact type name, not on
						// base types.
						if (!_dontResizeChildren.Contains(ctl.GetType().Name))
						{
							ResizeChildrenInternal(sc);
						}
					}
				}
			}
		}

		private bool IsAmbientFont(Control ctl)
		{
			// Fonts resized in controls that return true on this property.
			MethodInfo method = ctl.GetType().GetMethod("ShouldSerializeFont", BindingFlags.Instance | BindingFlags.NonPublic);
			// ShouldSerializeFont may be non-public on some controls, so it is found by
			// reflection. If it returns true, the control has its own font and must be scaled
			// directly.
			if (method != null && (bool)method.Invoke(ctl, null))
			{
				return false;
			}

			// If this control's parent is the form then the font will not be inherited.
			ctl = ctl.Parent;

			// Direct children of the sized form are always scaled, even when they inherit the
			// font. This is because the form's own font is never changed by this class.
			if (ctl != null && ctl == _si._ctl)
			{
				return false;
			}

			// Any other control inheriting its font from a scaled parent is skipped, since it
			// changes when the parent's font does. Scaling it as well would apply the factor
			// twice.
			return true;
		}

		private Form GetParentForm(Control ctl)
		{
			while (ctl != null)
			{
				Form f = ctl as Form;
				if (f != null)
					return f;
				ctl = ctl.Parent;
			}
			return null;
		}

		/// <summary>
		/// This returns false if any level's child set differs in count or membership from the live
		/// Controls collection.
		/// </summary>
		private bool IsUpToDate(SizerInfo si)
		{
			// check that there's a sizer info for each child control
			if (si._ctl.Controls.Count != si._children.Count)
				return false;

			// and that the list is up to date
			foreach (Control child in si._ctl.Controls)
			{
				if (!si._children.Contains(child))
					return false;

				SizerInfo si2 = (SizerInfo)si._children[child];
				if (!IsUpToDate(si2))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Raises the <see cref="ResizingFont"/> event.
		/// </summary>
		/// <param name="e">An <see cref="C1SizerLightEventArgs"/> that contains the event data.</param>
		protected void OnResizingFont(C1SizerLightEventArgs e)
		{
			if (ResizingFont != null)
				ResizingFont(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ResizingControl"/> event.
		/// </summary>
		/// <param name="e">An <see cref="C1SizerLightEventArgs"/> that contains the event data.</param>
		protected void OnResizingControl(C1SizerLightEventArgs e)
		{
			if (ResizingControl != null)
				ResizingControl(this, e);
		}

		void Dump(SizerInfo si)
		{
			System.Diagnostics.Debug.WriteLine("size info for " + si._ctl.GetType().Name + " (" + si._ctl.Text + ")");
			foreach (SizerInfo child in si._children.Values)
			{
				Control ctl = child._ctl;
				Dump(child);
			}
		}
	}

	internal class SizerInfo
	{
		internal Control _ctl;
		internal float _ctlFontSize;
		internal Rectangle _ctlNetClient, _ctlBounds;
		internal Hashtable _children;

		internal SizerInfo(Control ctl)
		{
			_ctl = ctl;
			_ctlFontSize = ctl.Font.Size;
			_ctlNetClient = Util.GetNetClient(ctl);
			_ctlBounds = ctl.Bounds;
			_children = new Hashtable();
			// Each control is the key for its snapshot, so a control that appears twice would make
			// Add throw.
			foreach (Control child in ctl.Controls)
			{
				SizerInfo si = new SizerInfo(child);
				_children.Add(child, si);
			}
		}
	}

	internal class Util
	{
		// get the client rectangle for drawing
		// (taking docked children into account)
        internal static Rectangle GetNetClient(Control ctl)
		{
			// Docked children shrink the net client rectangle. Top and Left docks also shift its
			// origin, while Bottom and Right docks only reduce its size. Fill docks are ignored.
			Rectangle rc = ctl.ClientRectangle;
			foreach (Control c in ctl.Controls)
			{
				switch (c.Dock)
				{
					case DockStyle.Bottom:
						rc.Height -= c.Height;
						break;
					case DockStyle.Top:
						rc.Height -= c.Height;
						rc.Y += c.Height;
						break;
					case DockStyle.Left:
						rc.Width -= c.Width;
						rc.X += c.Width;
						break;
					case DockStyle.Right:
						rc.Width -= c.Width;
						break;
				}
			}
			return rc;
		}
	}

	/// <summary>
	/// 	Defines size and position for a control.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Gradient
	{
		C1Sizer _sizer;

		internal Gradient(C1Sizer sizer)
		{
			_sizer = sizer;
		}

		/// <summary>
		/// 	Gets or sets the secondary color used to build the background gradient.
		/// </summary>
		/// <remarks>
		/// 	<para>
		/// 		The secondary color is applied to all position beyond the gradient
		/// 		focus point (see <see cref="Gradient.Center"/>).
		/// 	</para>
		/// </remarks>
		[C1.Win.Localization.C1Category(typeof(Strings), "Gradient")]
		[DefaultValue(typeof(Color), "Transparent")]
		[C1.Win.Localization.C1Description(typeof(Strings), "Gradient.BackColor2", "Gets or sets the secondary color used to build the background gradient.")]
		public Color BackColor2
		{
			get
			{ 
				return Style.BackColor2; 
			}
			set
			{
				Style.BackColor2 = value;
				Invalidate();
			}
		}

		/// <summary>
		/// 	Gets or sets the type of gradient used to paint the background.
		/// </summary>
		[C1.Win.Localization.C1Category(typeof(Strings), "Gradient")]
		[DefaultValue(GradientMode.None)]
		[C1.Win.Localization.C1Description(typeof(Strings), "Gradient.Mode", "Gets or sets the type of gradient used to paint the background.")]
		public GradientMode Mode
		{
			get
			{ 
				return Style.GradientMode; 
			}
			set
			{
				Style.GradientMode = value;
				Invalidate();
			}
		}

		/// <summary>
		/// 	Gets or sets whether to apply gamma correction to the background gradient.
		/// </summary>
		/// <remarks>
		/// 	<para>
		/// 		This communicates to the system that the gamma value of the color
		/// 		should be adjusted.
		/// 	</para>
		/// </remarks>
		[C1.Win.Localization.C1Category(typeof(Strings), "Gradient")]
		[DefaultValue(true)]
		[C1.Win.Localization.C1Description(typeof(Strings), "Gradient.GammaCorrection", "Gets or sets whether to apply gamma correction to the background gradient.")]
		public bool GammaCorrection
		{
			get
			{
				return Style.GammaCorrection;
			}
			set
			{
				Style.GammaCorrection = value;
				Invalidate();
			}
		}

		/// <summary>
		/// 	Gets or sets the <see cref="Color"/> that represents the relative 
		/// 	intensity of the starting and ending colors of a gradient used to
		/// 	paint the background.
		/// </summary>
		[C1.Win.Localization.C1Category(typeof(Strings), "Gradient")]
		[DefaultValue((String)null)]
		[C1.Win.Localization.C1Description(typeof(Strings), "Gradient.Blend", "Gets or sets the Blend object used to paint the background gradient.")]
		[TypeConverter(typeof(BlendConverter))]
		public System.Drawing.Drawing2D.Blend Blend
		{
			get
			{
				return Style.GradientBlend;
			}
			set
			{
				Style.GradientBlend = value;
				Invalidate();
			}
		}

		/// <summary>
		/// 	Gets or sets the <see cref="Point"/> that represents the center of a
		/// 	radial gradient background in percentage units.
		/// </summary>
		/// <remarks>
		/// 	<para>
		/// 		This is the program view of the effect: to the user, it appears that
		/// 		the area in only partially covered by a horizontal rectangle of the
		/// 		focus color.  The gradient starts with the focus color, and because
		/// 		it is radial, blends all colors in one step across to the ending color.
		/// 	</para>
		/// </remarks>
		[C1.Win.Localization.C1Category(typeof(Strings), "Gradient")]
		[DefaultValue(typeof(System.Drawing.Point), "50,50")]
		[C1.Win.Localization.C1Description(typeof(Strings), "Gradient.Center", "Gets or sets the Point that represents the center of a radial gradient background in percentage units.")]
		[TypeConverter(typeof(System.Drawing.PointConverter))]
		public System.Drawing.Point Center
		{
			get
			{
				return Style.GradientCenter;
			}
			set
			{
				Style.GradientCenter = value;
				Invalidate();
			}
		}

		/// <summary>
		/// All gradient settings are stored on the sizer's Style. Every setter calls Invalidate so
		/// the change is repainted.
		/// </summary>
		Style Style
		{
			get
			{
				return _sizer.Style;
			}
		}

		void Invalidate()
		{
			_sizer.Invalidate();
		}
	}


}
