/*
 * Backs a drop-down grid of nine push-style radio buttons that picks an image alignment. The
 * owning editor calls SetValue, which checks the button whose Tag equals the value and then hooks
 * the check and key handlers. GetValue returns the Tag of the last checked button. A click stores
 * the new value and closes the drop-down through the editor, while arrow keys only move the
 * selection. The _initializing flag makes the check handler ignore selections made by code or
 * while the control is being shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.Design.Client.Editors.InputPanel
{
	/// <summary>
	/// Provides a user interface for editing image alignment.
	/// </summary>
	internal partial class ImageAlignmentEditorUI : ContainerControl
	{
		private ImageAlignmentEditor _editor;
		private List<Control> _radioButtons;
		private bool _initializing;
		/// <summary>
		/// Tag of the selected button, an int from 0 to 8; a null value passed to SetValue becomes
		/// 0.
		/// </summary>
		private object _value;

		/// <summary>
		/// Initializes a new instance of the <see cref="ImageAlignmentEditorUI"/>.
		/// </summary>
		public ImageAlignmentEditorUI()
		{
			// Stays true until SetValue finishes, so no check change before then counts as a user
			// choice.
			_initializing = true;
			this.InitializeComponent();
			this._radioButtons = this.Controls.OfType<RadioButton>().Cast<Control>().ToList();
			SetButtonsNavigationNeighbors();
		}

		/// <summary>
		/// Sets the value of the editor.
		/// </summary>
		/// <param name="editor">The editor.</param>
		/// <param name="value">The value.</param>
		internal void SetValue(ImageAlignmentEditor editor, object value)
		{
			_initializing = true;
			this._editor = editor;
			if (value == null)
			{
				this._value = 0;
			}
			else
			{
				this._value = value;
			}

			// A value that matches no button's Tag leaves every button unchecked; a value of 5
			// checks MiddleRight and focuses it.
			foreach (RadioButton control in this._radioButtons)
			{
				if (control.Tag.Equals(this._value))
				{
					control.Checked = true;
					ActiveControl = control;
					break;
				}
			}

			// Handlers are hooked only after the initial check, so checking the button above
			// cannot close the drop-down.
			Subscribe();
			_initializing = false;
		}

		/// <summary>
		/// Gets the editor value.
		/// </summary>
		internal object GetValue() => this._value;

		internal bool ProcessKeyboardNavigation { get; set; }

		/// <inheritdoc/>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (this.Visible)
			{
				// Any check change raised while the base class handles the control being shown is
				// ignored by SelectedAlignChanged.
				_initializing = true;
			}
			base.OnVisibleChanged(e);
			if (this.Visible)
			{
				_initializing = false;
			}
			ProcessKeyboardNavigation = false;
		}

		private void Alignment_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			ProcessKeyboardNavigation = false;
			if (e.KeyCode == Keys.Escape)
			{
				this._editor.SetCancel();
			}
			else if (e.KeyCode == Keys.Enter)
			{
				EditorCloseDropDown();
			}
			else if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
			{
				// Marks the next check change as navigation, so it updates the value but keeps the
				// drop-down open.
				ProcessKeyboardNavigation = true;
			}
		}

		private void SelectedAlignChanged(object sender, EventArgs e)
		{
			if (!this._initializing)
			{
				var radioButton = sender as RadioButton;
				// The button being unchecked also raises CheckedChanged; only the newly checked
				// one sets the value.
				if (radioButton != null && radioButton.Checked)
				{
					this._value = radioButton.Tag;
					if (!ProcessKeyboardNavigation)
					{
						EditorCloseDropDown();
					}
					ProcessKeyboardNavigation = false;
				}
			}
		}

		private void EditorCloseDropDown()
		{
			// Keeps processing pending messages for about 0.3 seconds before closing, so the UI
			// stays responsive during the pause.
			DateTime now = DateTime.UtcNow.AddSeconds(0.3);
			do
			{
				Application.DoEvents();
			} while (DateTime.UtcNow < now);
			// Unhooks the handlers so later check changes cannot close the drop-down again;
			// SetValue hooks them anew.
			Unsubscribe();
			ProcessKeyboardNavigation = false;
			this._editor.CloseDropDown();
		}

		private void Subscribe()
		{
			foreach (RadioButton control in this._radioButtons)
			{
				control.CheckedChanged += SelectedAlignChanged;
				control.PreviewKeyDown += Alignment_PreviewKeyDown;
			}
		}

		private void Unsubscribe()
		{
			foreach (RadioButton control in this._radioButtons)
			{
				control.CheckedChanged -= SelectedAlignChanged;
				control.PreviewKeyDown -= Alignment_PreviewKeyDown;
			}
		}

		/// <summary>
		/// Sets each button's neighbour for each arrow key; an edge button points to itself, so
		/// Left on TopLeft stays on TopLeft.
		/// </summary>
		private void SetButtonsNavigationNeighbors()
		{
			//Top
			TopLeft.LeftButton = TopLeft;
			TopLeft.UpperButton = TopLeft;
			TopLeft.RightButton = TopCenter;
			TopLeft.LowerButton = MiddleLeft;
			TopCenter.LeftButton = TopLeft;
			TopCenter.UpperButton = TopCenter;
			TopCenter.RightButton = TopRight;
			TopCenter.LowerButton = MiddleCenter;
			TopRight.LeftButton = TopCenter;
			TopRight.UpperButton = TopRight;
			TopRight.RightButton = TopRight;
			TopRight.LowerButton = MiddleRight;

			//Middle
			MiddleLeft.LeftButton = MiddleLeft;
			MiddleLeft.UpperButton = TopLeft;
			MiddleLeft.RightButton = MiddleCenter;
			MiddleLeft.LowerButton = BottomLeft;
			MiddleCenter.LeftButton = MiddleLeft;
			MiddleCenter.UpperButton = TopCenter;
			MiddleCenter.RightButton = MiddleRight;
			MiddleCenter.LowerButton = BottomCenter;
			MiddleRight.LeftButton = MiddleCenter;
			MiddleRight.UpperButton = TopRight;
			MiddleRight.RightButton = MiddleRight;
			MiddleRight.LowerButton = BottomRight;

			//Bottom
			BottomLeft.LeftButton = BottomLeft;
			BottomLeft.UpperButton = MiddleLeft;
			BottomLeft.RightButton = BottomCenter;
			BottomLeft.LowerButton = BottomLeft;
			BottomCenter.LeftButton = BottomLeft;
			BottomCenter.UpperButton = MiddleCenter;
			BottomCenter.RightButton = BottomRight;
			BottomCenter.LowerButton = BottomCenter;
			BottomRight.LeftButton = BottomCenter;
			BottomRight.UpperButton = MiddleRight;
			BottomRight.RightButton = BottomRight;
			BottomRight.LowerButton = BottomRight;
		}
	}
}
