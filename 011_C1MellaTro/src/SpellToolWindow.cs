/*
 * Hosts a single static results control in a tool window pane. The constructor creates the
 * control, OnToolWindowCreated hands it to the window frame and sets its owner, and ShowResult
 * pushes a result into it only while it exists and is visible.
 */
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.MellaTro.Properties;

namespace C1.MellaTro
{
	[Guid("4cdce460-924f-48a9-80b8-e62703f258c3")]
	internal class SpellToolWindow : ToolWindowPane
	{
		/// <summary>
		/// Static, so each newly constructed pane replaces the shared control, and ShowResult does
		/// nothing until one has been built.
		/// </summary>
		private static SpellResultsControl control;
		public SpellToolWindow()
			: base(null)
		{
			base.Caption = Resources.ToolWindowTitle;
			base.BitmapResourceID = 300;
			base.BitmapIndex = 5;
			SpellToolWindow.control = new SpellResultsControl();
		}
		public override IWin32Window Window
		{
			get
			{
				return SpellToolWindow.control;
			}
		}

		public static void ShowResult(SpellCheckResult result)
		{
			if (SpellToolWindow.control != null && SpellToolWindow.control.Visible)
			{
				SpellToolWindow.control.SetResult(result);
				SpellToolWindow.control.RefreshView();
			}
		}

		public override void OnToolWindowCreated()
		{
			base.OnToolWindowCreated();
			((IVsWindowFrame)base.Frame).SetProperty(-3011, SpellToolWindow.control);
			SpellToolWindow.control.SetOwner(this);
		}
	}
}
