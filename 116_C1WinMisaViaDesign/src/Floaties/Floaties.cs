// Written from their callers (501_C1WinMisaVia/src/Design: BaseDesigner, BaseFloatieForm and the schedule's and
// calendar's designers): the design-time floaties of the scheduler's designers, over the owner contract they
// implement (418_C1's IFloatieOwner: Control, ControlSelected, OwnerForm, InsideOwner, Position, Opacity,
// OnFloatieShowing/OnFloatieHidden). The ribbon's floaties (486_C1) and the command bars' (322_C1) are internal to
// their assemblies and written for other owner contracts. Also this assembly's Win32 declarations for the
// foreground check (303_C1's Floaties/Util.cs). Members are those the callers use.
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.Util.Design.Floaties
{
	/// <summary>
	/// A borderless tool window with a tool strip that shows beside its owner's control while that control is
	/// selected and the mouse is over it, and hides when it is not.
	/// </summary>
	internal class FloatieBase : Form
	{
		private readonly IFloatieOwner _owner;
		private readonly ToolStrip _toolStrip;
		private readonly Timer _timer;
		private IDesignerEventService _des;

		public FloatieBase(IFloatieOwner owner)
		{
			_owner = owner;
			_toolStrip = new ToolStrip();
			_toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			_toolStrip.Dock = DockStyle.Fill;
			Controls.Add(_toolStrip);
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			_timer = new Timer();
			_timer.Interval = 250;
			_timer.Tick += delegate { UpdateVisibility(); };
			if (_owner != null)
			{
				_des = _owner.DesignerEventService;
				if (_des != null)
					_des.ActiveDesignerChanged += ActiveDesignerChanged;
				_timer.Start();
			}
		}

		/// <summary>The owner of the floatie.</summary>
		internal IFloatieOwner FloatieOwner
		{
			get { return _owner; }
		}

		/// <summary>The tool strip that holds the floatie's commands.</summary>
		internal ToolStrip ToolStrip
		{
			get { return _toolStrip; }
		}

		/// <summary>True while a drop-down or form of the floatie is open: the floatie then stays shown.</summary>
		internal bool InOwnerDropDown { get; set; }

		/// <summary>
		/// True while the floatie is shown and in use: one of its drop-downs or forms is open, or the mouse is over it
		/// (the report preview's GlyphManager counts a glyph's popup floatie as its open drop-down then).
		/// </summary>
		internal bool IsTracking
		{
			get { return Visible && (InOwnerDropDown || Bounds.Contains(Cursor.Position)); }
		}

		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}

		/// <summary>Whether the floatie is to be shown now.</summary>
		protected virtual bool WantsToShow
		{
			get { return _owner.ControlSelected && (_owner.InsideOwner || Bounds.Contains(Cursor.Position)); }
		}

		/// <summary>Shows the floatie at the owner's position, or hides it, as the owner's state asks.</summary>
		internal void UpdateVisibility()
		{
			// a floatie whose control no longer stands in a designer host (its design surface closed) follows nothing
			if (_owner == null || _owner.Control == null || _owner.Control.Site == null || IsDisposed
				|| _owner.Control.Site.GetService(typeof(IDesignerHost)) == null)
				return;
			if (InOwnerDropDown)
				return;
			if (WantsToShow)
			{
				if (!Visible)
				{
					Form ownerForm = _owner.OwnerForm;
					if (ownerForm != null && Owner != ownerForm)
						Owner = ownerForm; // the floatie lives as long as the form being designed
					Location = _owner.Position;
					Opacity = _owner.Opacity;
					_owner.OnFloatieShowing();
					Show();
				}
			}
			else if (Visible)
			{
				Hide();
				_owner.OnFloatieHidden();
			}
		}

		private void ActiveDesignerChanged(object sender, ActiveDesignerEventArgs e)
		{
			// another document became active: its floaties only are shown
			if (Visible && !InOwnerDropDown)
				Hide();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_timer.Dispose();
				if (_des != null)
					_des.ActiveDesignerChanged -= ActiveDesignerChanged;
				_des = null;
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// The main floatie of a designer: a small button while closed, its commands with a help line that
	/// describes the command under the mouse while open.
	/// </summary>
	internal class MainFloatie : FloatieBase
	{
		private readonly Label _help;
		private bool _isOpen;
		private bool _showHelp = true;

		public MainFloatie(IFloatieOwner owner) : base(owner)
		{
			_help = new Label();
			_help.Dock = DockStyle.Bottom;
			_help.AutoSize = false;
			_help.Height = 18;
			Controls.Add(_help);
			ToolStrip.ItemAdded += delegate(object sender, ToolStripItemEventArgs e)
			{
				e.Item.MouseEnter += ItemMouseEnter;
				e.Item.Visible = _isOpen;
			};
			ToolStrip.MouseEnter += delegate { IsOpen = true; };
			UpdateHelp();
		}

		/// <summary>The floatie's commands.</summary>
		internal ToolStripItemCollection Items
		{
			get { return ToolStrip.Items; }
		}

		/// <summary>True while the floatie shows its commands.</summary>
		internal bool IsOpen
		{
			get { return _isOpen; }
			set
			{
				if (_isOpen == value)
					return;
				_isOpen = value;
				foreach (ToolStripItem item in Items)
					item.Visible = value;
				UpdateHelp();
			}
		}

		/// <summary>Whether the help line shows under the commands (off while a floatie form is shown).</summary>
		internal bool ShowHelp
		{
			get { return _showHelp; }
			set
			{
				_showHelp = value;
				UpdateHelp();
			}
		}

		/// <summary>The help line's text: the description of the command under the mouse.</summary>
		internal string HelpText
		{
			get { return _help.Text; }
		}

		private void ItemMouseEnter(object sender, EventArgs e)
		{
			ToolStripItem item = (ToolStripItem)sender;
			_help.Text = string.IsNullOrEmpty(item.ToolTipText) ? item.Text : item.ToolTipText;
		}

		private void UpdateHelp()
		{
			_help.Visible = _isOpen && _showHelp;
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (!Visible)
				IsOpen = false; // it opens again when the mouse comes back to it
		}
	}
}
