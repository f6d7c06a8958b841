// Written from its callers: what the ribbon's design-time floaties (FloatieBase.cs, MainFloatie.cs) ask of their
// owner and of the popup floatie they build on, which stood in no part of this assembly. The owner contract has the
// members FloatieBase calls; PopupFloatie is the floatie with a tool strip of commands and a help line that shows
// the command under the mouse, as MainFloatie and the floatie owners use it.
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Util.Design.Floaties
{
	/// <summary>The designer object a floatie belongs to: where it shows, over what, and when.</summary>
	internal interface IFloatieOwner
	{
		/// <summary>The form whose lifetime the floatie follows, or null.</summary>
		Form Ribbon { get; }

		/// <summary>The control the floatie stands beside.</summary>
		Control Control { get; }

		/// <summary>Where (in screen coordinates) the floatie shows.</summary>
		Point PopupLocation { get; }

		/// <summary>True while the mouse is over the part of the control the floatie is for.</summary>
		bool CursorInside { get; }

		/// <summary>The floatie's opacity when it shows.</summary>
		double FloatieOpacity { get; }

		/// <summary>The designer event service that tells when another designer becomes active, or null.</summary>
		IDesignerEventService DesignerEventService { get; }

		/// <summary>Called as the floatie shows: the owner keeps it up.</summary>
		void KeepShowing();

		/// <summary>Called when the floatie hides: the owner may take the focus back.</summary>
		void AllowFocus();
	}

	/// <summary>What an owner that places its floatie over another component tells of it.</summary>
	internal interface IFloatieOwnerExtension
	{
		/// <summary>The component the floatie is shown for, looked up among the active designer's components.</summary>
		object FloatieContainer { get; }

		/// <summary>The control the floatie's mouse tracking runs against.</summary>
		Control FloatieContainerControl { get; }
	}

	/// <summary>
	/// A floatie that holds a tool strip of commands above a help line; while help is on, the line shows the
	/// description of the command under the mouse.
	/// </summary>
	internal class PopupFloatie : FloatieBase
	{
		protected ToolStripPanel m_toolStripPanel;
		protected NonActivatingToolStrip m_toolStrip;
		protected Label m_help;
		private bool _showHelp;
		private bool _helpVisible;
		private TimeSpan _autoPopupDelay = TimeSpan.FromMilliseconds(500);

		/// <summary>Occurs when the help line shows or hides.</summary>
		public event EventHandler HelpVisibleChanged;

		public PopupFloatie(IFloatieOwner owner) : this(owner, typeof(PopupFloatie))
		{
		}

		/// <summary>
		/// Builds the tool strip and the help line; <paramref name="floatieType"/> is the class whose constructor
		/// finishes the floatie (a derived one calls FloatieConstructed itself once its commands are in place).
		/// </summary>
		public PopupFloatie(IFloatieOwner owner, Type floatieType) : base(owner)
		{
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;

			m_toolStripPanel = new ToolStripPanel();
			m_toolStripPanel.Dock = DockStyle.Top;
			m_toolStrip = new NonActivatingToolStrip();
			m_toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			m_toolStripPanel.Controls.Add(m_toolStrip);
			m_help = new Label();
			m_help.AutoSize = true;
			m_help.Dock = DockStyle.Top;
			m_help.Visible = false;
			Controls.Add(m_help);
			Controls.Add(m_toolStripPanel);

			if (floatieType == typeof(PopupFloatie))
				FloatieConstructed();
		}

		public override NonActivatingToolStrip ToolStrip
		{
			get { return m_toolStrip; }
		}

		/// <summary>Gets or sets whether help is on; turned off, the help line hides.</summary>
		public bool ShowHelp
		{
			get { return _showHelp; }
			set
			{
				_showHelp = value;
				if (!value)
					SetHelpVisible(false);
			}
		}

		/// <summary>Gets whether the help line shows.</summary>
		public bool HelpVisible
		{
			get { return _helpVisible; }
		}

		/// <summary>Gets or sets how long the mouse rests over the owner before the floatie shows (zero: not on hover).</summary>
		public TimeSpan AutoPopupDelay
		{
			get { return _autoPopupDelay; }
			set { _autoPopupDelay = value; }
		}

		/// <summary>Shows the help line with the description of the selected command, or hides it.</summary>
		protected void HandleHelpOnTimerTick(bool show)
		{
			if (show)
				foreach (ToolStripItem item in m_toolStrip.Items)
					if (item.Selected)
					{
						string text = string.IsNullOrEmpty(item.ToolTipText) ? item.Text : item.ToolTipText;
						if (!string.IsNullOrEmpty(text))
							m_help.Text = text;
					}
			SetHelpVisible(show && m_help.Text.Length > 0);
		}

		private void SetHelpVisible(bool value)
		{
			if (_helpVisible == value)
				return;
			_helpVisible = value;
			m_help.Visible = value;
			EventHandler h = HelpVisibleChanged;
			if (h != null)
				h(this, EventArgs.Empty);
		}

		/// <summary>Shows the floatie while it may show, hides it otherwise, and keeps the help line up to date.</summary>
		protected override void OnTimerTick()
		{
			bool shouldBeVisible = CanShow();
			if (shouldBeVisible != Visible)
			{
				if (shouldBeVisible)
				{
					Show();
					DrawShadow();
				}
				else
					Hide();
			}
			HandleHelpOnTimerTick(Visible && ShowHelp);
		}
	}
}
