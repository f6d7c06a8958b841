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

		public FloatieBase(IFloatieHost host)
		{
			_host = host;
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
		private readonly ToolStrip _toolStrip;

		public PopupFloatie(IFloatieHost host) : base(host)
		{
			_toolStrip = new ToolStrip();
			_toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			_toolStrip.Dock = DockStyle.Fill;
			Controls.Add(_toolStrip);
		}

		/// <summary>
		/// Gets the commands of the floatie.
		/// </summary>
		internal ToolStripItemCollection Items
		{
			get { return _toolStrip.Items; }
		}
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
