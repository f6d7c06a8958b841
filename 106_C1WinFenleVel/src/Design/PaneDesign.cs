// Written from their callers (plan106.md P5: 106's src/Design and 418's FenleVelPartDesignerBase, FenleVelPaneDesigner,
// ToolBarItemBaseForm): the preview's design-time bases, which stand in no part. FenleVelDesignerBase is the designer
// of the preview control and its parts: it owns the glyph manager (the adorner of the glyphs), the main floatie shown
// beside the selected control (418's floatie owner contract), the change service's notifications its subclasses
// handle, and the change sections that make an edit undoable. ToolFormBase is the form a glyph drops down;
// DropDownFormBase the property form that edits the designed control; ChangeComponentSection one undoable change.
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using C1.Util.Design.Floaties;

namespace C1.Win.FenleVel.Design
{
	/// <summary>
	/// One undoable change of a component: a designer transaction with the change service's Changing/Changed pair around
	/// it (the whole component, or one of its properties). Disposing it ends the change and commits the transaction.
	/// </summary>
	internal class ChangeComponentSection : IDisposable
	{
		private readonly IComponentChangeService _ccs;
		private readonly object _component;
		private readonly MemberDescriptor _member;
		private readonly object _oldValue;
		private readonly object _newValue;
		private DesignerTransaction _transaction;

		internal ChangeComponentSection(IDesignerHost host, IComponentChangeService ccs, object component, string propName, object newValue, string description)
		{
			_ccs = ccs;
			_component = component;
			_newValue = newValue;
			if (component != null && !string.IsNullOrEmpty(propName))
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(component)[propName];
				_member = pd;
				if (pd != null)
					_oldValue = pd.GetValue(component);
			}
			if (host != null)
				_transaction = host.CreateTransaction(description ?? propName ?? string.Empty);
			if (_ccs != null && _component != null)
				_ccs.OnComponentChanging(_component, _member);
		}

		public void Dispose()
		{
			if (_ccs != null && _component != null)
			{
				object newValue = _newValue;
				PropertyDescriptor pd = _member as PropertyDescriptor;
				if (newValue == null && pd != null)
					newValue = pd.GetValue(_component);
				_ccs.OnComponentChanged(_component, _member, _oldValue, newValue);
			}
			if (_transaction != null)
			{
				_transaction.Commit();
				_transaction = null;
			}
		}
	}

	/// <summary>
	/// The designer of the preview control and its parts: glyphs, main floatie, change notifications, undoable changes.
	/// </summary>
	internal abstract partial class FenleVelDesignerBase : ParentControlDesigner, IFloatieOwner, IC1WmComponentChangedDesigner
	{
		internal static readonly Image s_imagePreviewPaneAppearance = MakeImage("A");
		internal static readonly Image s_imagePreviewPaneBehavior = MakeImage("B");
		internal static readonly Image s_imagePreviewPaneExport = MakeImage("E");
		internal static readonly Image s_imagePreviewPaneLayout = MakeImage("L");
		internal static readonly Image s_imagePreviewPanePrinting = MakeImage("Pr");
		internal static readonly Image s_imagePreviewPaneTooltip = MakeImage("Tt");
		internal static readonly Image s_imagePreviewPaneRulers = MakeImage("R");
		internal static readonly Image s_imagePreviewPaneMargins = MakeImage("M");
		internal static readonly Image s_imageColor = MakeImage("C");
		internal static readonly Image s_imageImages = MakeImage("I");
		internal static readonly Image s_imageItemVisibility = MakeImage("V");
		internal static readonly Image s_imageLayout = MakeImage("L");
		internal static readonly Image s_imageNoImage = new Bitmap(16, 16);
		internal static readonly Image s_imageProps = MakeImage("P");
		internal static readonly Image s_imageSetImage = MakeImage("S");
		internal static readonly Image s_imageText = MakeImage("T");
		internal static readonly Image s_imageToolbars = MakeImage("T");
		internal static readonly Image s_imageLocalize = MakeImage("Lo");

		private GlyphManager _manager;
		private MainFloatie _mainFloatie;
		private IComponentChangeService _ccs;
		private ISelectionService _selectionService;
		private IDesignerHost _host;
		private bool _enableUI = true;

		// the message the glyph manager posted to the designed control, which its window procedure hands back through
		// the control's assembly (106's DesignMessages)
		void IC1WmComponentChangedDesigner.Handle_C1WM_COMPONENTCHANGED(object srvIDesignerHost, IComponent component)
		{
			GlyphManager.Handle_C1WM_COMPONENTCHANGED(srvIDesignerHost, component);
		}

		// a floatie button's picture: its letter on a framed square
		private static Image MakeImage(string letter)
		{
			Bitmap bmp = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(bmp))
			using (Font font = new Font(FontFamily.GenericSansSerif, letter.Length > 1 ? 5.5f : 7f, FontStyle.Bold))
			{
				g.Clear(Color.Transparent);
				g.DrawRectangle(SystemPens.ControlDark, 0, 0, 15, 15);
				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				g.DrawString(letter, font, SystemBrushes.ControlText, new RectangleF(0, 0, 16, 16), sf);
			}
			return bmp;
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			_host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			_ccs = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			_selectionService = GetService(typeof(ISelectionService)) as ISelectionService;
			if (_ccs != null)
			{
				_ccs.ComponentAdded += ComponentChangeServiceComponentAdded;
				_ccs.ComponentRemoving += ComponentChangeServiceComponentRemoving;
				_ccs.ComponentRemoved += ComponentChangeServiceComponentRemoved;
				_ccs.ComponentChanged += ComponentChangeServiceComponentChanged;
			}
			if (_host != null)
				_host.LoadComplete += DesignerHostLoadComplete;
			if (BehaviorService != null)
				_manager = CreateGlyphManager();
			_mainFloatie = MakeMainFloatie();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_ccs != null)
				{
					_ccs.ComponentAdded -= ComponentChangeServiceComponentAdded;
					_ccs.ComponentRemoving -= ComponentChangeServiceComponentRemoving;
					_ccs.ComponentRemoved -= ComponentChangeServiceComponentRemoved;
					_ccs.ComponentChanged -= ComponentChangeServiceComponentChanged;
				}
				if (_host != null)
					_host.LoadComplete -= DesignerHostLoadComplete;
				if (_mainFloatie != null)
				{
					_mainFloatie.Dispose();
					_mainFloatie = null;
				}
				if (_manager != null)
				{
					_manager.Dispose();
					_manager = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>The glyph manager of this designer (null when a part uses its preview control's).</summary>
		internal GlyphManager Manager
		{
			get { return _manager; }
		}

		internal virtual GlyphManager CreateGlyphManager()
		{
			return new GlyphManager(this);
		}

		/// <summary>The floatie shown beside the selected control (null when the designer has none).</summary>
		internal MainFloatie MainFloatie
		{
			get { return _mainFloatie; }
		}

		protected virtual MainFloatie MakeMainFloatie()
		{
			return null;
		}

		/// <summary>Whether the designer's glyphs and floaties are shown.</summary>
		public virtual bool EnableUI
		{
			get { return _enableUI; }
			set { _enableUI = value; }
		}

		/// <summary>Whether a glyph answers the mouse: by default while the designed control is selected.</summary>
		internal virtual bool AllowHitTest(GlyphBase glyph)
		{
			return PrimarySelection == Component;
		}

		/// <summary>Whether the control itself handles the mouse at that client point (then no glyph does).</summary>
		internal virtual bool ControlIsHandlingMouse(Point clientPoint)
		{
			return false;
		}

		// Mono's ControlDesigner has no behavior service (its getter throws NotImplementedException): then no glyphs
		internal new BehaviorService BehaviorService
		{
			get
			{
				try
				{
					return base.BehaviorService;
				}
				catch (NotImplementedException)
				{
					return null;
				}
			}
		}

		internal IComponentChangeService ComponentChangeService
		{
			get { return _ccs; }
		}

		internal ISelectionService SelectionService
		{
			get { return _selectionService; }
		}

		internal object PrimarySelection
		{
			get { return _selectionService != null ? _selectionService.PrimarySelection : null; }
		}

		internal ChangeComponentSection CreateChangeComponentSection(object component, string description)
		{
			return new ChangeComponentSection(_host, _ccs, component, null, null, description);
		}

		internal ChangeComponentSection CreateChangePropertySection(object component, string propName)
		{
			return new ChangeComponentSection(_host, _ccs, component, propName, null, null);
		}

		internal ChangeComponentSection CreateChangePropertySection(object component, string propName, object newValue)
		{
			return new ChangeComponentSection(_host, _ccs, component, propName, newValue, null);
		}

		/// <summary>Sets a property of a component as one undoable change.</summary>
		internal void SetValue(object component, string propName, object value)
		{
			PropertyDescriptor pd = TypeDescriptor.GetProperties(component)[propName];
			if (pd == null)
				throw new ArgumentException(propName);
			using (CreateChangePropertySection(component, propName, value))
				pd.SetValue(component, value);
		}

		/// <summary>Sets a property of the designed component as one undoable change.</summary>
		internal void SetValue(string propName, object value)
		{
			SetValue(Component, propName, value);
		}

		protected virtual void DesignerHostLoadComplete(object sender, EventArgs e)
		{
			if (_manager != null)
				_manager.UpdateGlyphsPositions();
		}

		protected virtual void ComponentChangeServiceComponentAdded(object sender, ComponentEventArgs e)
		{
			if (_manager != null)
				_manager.OnComponentAdded(sender, e);
		}

		protected virtual void ComponentChangeServiceComponentRemoving(object sender, ComponentEventArgs e)
		{
		}

		protected virtual void ComponentChangeServiceComponentRemoved(object sender, ComponentEventArgs e)
		{
			if (_manager != null)
				_manager.OnComponentRemoved(sender, e);
		}

		protected virtual void ComponentChangeServiceComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			if (_manager != null)
				_manager.OnComponentChanged(sender, e);
		}

		#region IFloatieOwner (418's owner contract: the main floatie floats at the control's top right corner)
		Control IFloatieOwner.Control
		{
			get { return Control; }
		}

		bool IFloatieOwner.ControlSelected
		{
			get { return EnableUI && PrimarySelection == Component; }
		}

		Form IFloatieOwner.OwnerForm
		{
			get { return Control != null ? Control.TopLevelControl as Form : null; }
		}

		IDesignerEventService IFloatieOwner.DesignerEventService
		{
			get { return GetService(typeof(IDesignerEventService)) as IDesignerEventService; }
		}

		bool IFloatieOwner.InsideOwner
		{
			get { return Control != null && Control.IsHandleCreated && Control.RectangleToScreen(Control.ClientRectangle).Contains(Cursor.Position); }
		}

		Point IFloatieOwner.Position
		{
			get
			{
				Rectangle r = Control.RectangleToScreen(Control.ClientRectangle);
				int width = _mainFloatie != null ? _mainFloatie.Width : 0;
				return new Point(r.Right - width, r.Top);
			}
		}

		double IFloatieOwner.Opacity
		{
			get { return ((IFloatieOwner)this).InsideOwner ? 1.0 : 0.6; }
		}

		void IFloatieOwner.OnFloatieShowing()
		{
		}

		void IFloatieOwner.OnFloatieHidden()
		{
			if (_mainFloatie != null)
				_mainFloatie.IsOpen = false;
		}
		#endregion
	}

	/// <summary>
	/// A form a glyph drops down: it edits the control of its glyph's designer, each change undoable.
	/// </summary>
	internal class ToolFormBase : Form
	{
		private GlyphBase _glyph;

		public ToolFormBase()
		{
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			KeyPreview = true;
		}

		/// <summary>The glyph the form was dropped down from.</summary>
		public virtual GlyphBase Glyph
		{
			get { return _glyph; }
			set { _glyph = value; }
		}

		public FenleVelDesignerBase Designer
		{
			get { return _glyph != null ? _glyph.Designer : null; }
		}

		public new virtual Control Control
		{
			get { return _glyph != null ? _glyph.Control : null; }
		}

		protected object GetValue(string propName)
		{
			Control c = Control;
			if (c == null || string.IsNullOrEmpty(propName))
				return null;
			PropertyDescriptor pd = TypeDescriptor.GetProperties(c)[propName];
			return pd != null ? pd.GetValue(c) : null;
		}

		protected void SetValue(string propName, object value)
		{
			Designer.SetValue(Control, propName, value);
		}

		// Escape closes the form without a change
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (!e.Handled && e.KeyCode == Keys.Escape)
			{
				e.Handled = true;
				Close();
			}
		}
	}

	/// <summary>
	/// A property form dropped down from a glyph: its controls show the control's values (RefreshControlsValues) and
	/// which of them apply (RefreshControlsState) when it loads.
	/// </summary>
	internal partial class DropDownFormBase : ToolFormBase
	{
		// the caption strip (the form's picture and caption) over the content panel the derived forms fill
		protected Panel m_pnlCaption;
		protected Panel m_pnlContent;
		protected PictureBox m_pbxImage;
		protected Label m_lblFormCaption;
		protected Button m_btnClose;
		private int _updateLock;

		public DropDownFormBase()
		{
			m_pnlCaption = new Panel();
			m_pnlContent = new Panel();
			m_pbxImage = new PictureBox();
			m_lblFormCaption = new Label();
			m_pnlCaption.Dock = DockStyle.Top;
			m_pnlCaption.Height = 23;
			m_pbxImage.Location = new Point(3, 3);
			m_pbxImage.Size = new Size(16, 16);
			m_lblFormCaption.Location = new Point(24, 3);
			m_lblFormCaption.AutoSize = false;
			m_lblFormCaption.Font = new Font(Font, FontStyle.Bold);
			// the caption's close button: the form closes as Escape closes it
			m_btnClose = new Button();
			m_btnClose.FlatStyle = FlatStyle.Flat;
			m_btnClose.Size = new Size(18, 18);
			m_btnClose.Text = "x";
			m_btnClose.Location = new Point(m_pnlCaption.Width - 21, 3);
			m_btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			m_btnClose.Click += delegate { Close(); };
			m_pnlCaption.Controls.Add(m_pbxImage);
			m_pnlCaption.Controls.Add(m_lblFormCaption);
			m_pnlCaption.Controls.Add(m_btnClose);
			m_pnlContent.Dock = DockStyle.Fill;
			Controls.Add(m_pnlContent);
			Controls.Add(m_pnlCaption);
		}

		/// <summary>True while the controls are being filled from the control's values (their events change nothing).</summary>
		protected bool UpdateLocked
		{
			get { return _updateLock > 0; }
		}

		protected void BeginUpdate()
		{
			_updateLock++;
		}

		protected void EndUpdate()
		{
			if (_updateLock > 0)
				_updateLock--;
		}

		/// <summary>Shows the control's values again and which controls apply.</summary>
		protected void FullRefresh()
		{
			BeginUpdate();
			try
			{
				RefreshControlsValues();
				RefreshControlsState();
			}
			finally
			{
				EndUpdate();
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			FullRefresh();
		}

		protected virtual void RefreshControlsValues()
		{
		}

		protected virtual void RefreshControlsState()
		{
		}

		/// <summary>
		/// Fills a combo box with an enumeration's values and selects the value of the component's property.
		/// </summary>
		public static void EnumValue_ComboInit(object component, ComboBox combo, Type enumType, string propName)
		{
			combo.BeginUpdate();
			try
			{
				combo.Items.Clear();
				foreach (object v in Enum.GetValues(enumType))
					combo.Items.Add(v);
				PropertyDescriptor pd = component != null ? TypeDescriptor.GetProperties(component)[propName] : null;
				combo.SelectedItem = pd != null ? pd.GetValue(component) : null;
			}
			finally
			{
				combo.EndUpdate();
			}
		}
	}
}

namespace C1.Util.Design.Floaties
{
	/// <summary>
	/// The floatie of a glyph: a main floatie whose items stay shown (it opens with the glyph under the mouse).
	/// </summary>
	internal class PopupFloatie : MainFloatie
	{
		public PopupFloatie(IFloatieOwner owner) : base(owner)
		{
			IsOpen = true;
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
				IsOpen = true;
		}
	}
}
