// Written from their callers (the glyphs and designers of the bars, docking tabs, outlook bar, nav bar and topic bar):
// the floating tool windows that a designer shows beside the selected component.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Util.Design.Floaties
{
	/// <summary>
	/// A borderless tool window that floats beside its host and does not take the focus.
	/// </summary>
	internal class FloatieBase : Form
	{
		private readonly IFloatieHost _host;
		private readonly ToolStrip _toolStrip;

		public FloatieBase(IFloatieHost host)
		{
			_host = host;
			_toolStrip = new ToolStrip();
			_toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			_toolStrip.Dock = DockStyle.Fill;
			Controls.Add(_toolStrip);
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
		}

		/// <summary>
		/// Gets the host the floatie belongs to.
		/// </summary>
		internal IFloatieHost Host
		{
			get { return _host; }
		}

		/// <summary>
		/// Gets the host the floatie belongs to (a glyph, or the designer of the component).
		/// </summary>
		internal object FloatieOwner
		{
			get { return _host; }
		}

		/// <summary>
		/// Gets the tool strip that holds the floatie's commands.
		/// </summary>
		internal ToolStrip ToolStrip
		{
			get { return _toolStrip; }
		}

		/// <summary>
		/// Gets or sets whether a drop-down of the floatie is open.
		/// </summary>
		internal bool InOwnerDropDown { get; set; }

		/// <summary>
		/// Gets whether the floatie follows the mouse: while it is shown or one of its drop-downs is open.
		/// </summary>
		internal bool IsTracking
		{
			get { return Visible || InOwnerDropDown; }
		}

		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}
	}

	/// <summary>
	/// A floatie that holds a tool strip of commands.
	/// </summary>
	internal class PopupFloatie : FloatieBase
	{
		public PopupFloatie(IFloatieHost host) : base(host)
		{
		}

		/// <summary>
		/// Gets the commands of the floatie.
		/// </summary>
		internal ToolStripItemCollection Items
		{
			get { return ToolStrip.Items; }
		}

		/// <summary>
		/// Gets or sets whether the floatie shows a help button.
		/// </summary>
		internal bool ShowHelp { get; set; }
	}

	/// <summary>
	/// The main floatie of a component, which opens to show its commands.
	/// </summary>
	internal class MainFloatie : PopupFloatie
	{
		public MainFloatie(IFloatieHost host) : base(host)
		{
		}

		/// <summary>
		/// Gets or sets whether the floatie shows its commands.
		/// </summary>
		internal bool IsOpen { get; set; }
	}
}
