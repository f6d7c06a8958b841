/*
 * Lets the user pick a UI element with the mouse and attach a dynamic help topic to it, or detach
 * one. Checking the capture button turns on mouse capture. While capture is on, mouse moves
 * resolve the top element under the pointer through the owner's resolver and redraw the ancestor
 * combo and the info labels. A mouse down then fixes the selection. The toolbar buttons edit the
 * owner's topic map, and RefreshControlState enables them from what is shown. _shownControl caches
 * the displayed element, so handlers reset it to null to force a redraw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using C1.Util.Licensing;

namespace C1.Win.C1DynamicHelp
{
	internal partial class ControlCapture : UserControl
	{
		internal ControlCapture()
		{
			InitializeComponent();
			C1.Util.Localization.LocalizedText.LocalizeNamedControl(this, components);

			_ctrlsTree = new List<UIElementInfo>();
		}

		private void ControlCapture_ParentChanged(object sender, EventArgs e)
		{
			// _owner is null whenever the new parent is anything other than a C1DynamicHelp.
			_owner = this.Parent as C1DynamicHelp;
		}

		/// <summary>
		/// Walks up from the element through each resolver-reported Parent, inserting at index 0 so
		/// both lists run root-first. For example, Form &gt; Panel &gt; Button gives items 0 Form,
		/// 1 Panel, 2 Button. The last item, the element itself, ends up selected.
		/// </summary>
		private void FillControlTree(object control)
		{
			if (_shownControl == control)
				return;

			controlTree.Items.Clear();
			_ctrlsTree.Clear();
			object curr = control;
			while (curr != null)
			{
				UIElementInfo info = _owner.Source.Resolver.GetUIElementInfo(curr);
				_ctrlsTree.Insert(0, info);
				controlTree.Items.Insert(0, String.Format("{0} : {1}", info.Name, info.UIElement.GetType().Name));
				curr = info.Parent;
			}
			// Setting SelectedIndex raises controlTree_SelectedIndexChanged, which updates
			// _selectedControl when capture is off.
			controlTree.SelectedIndex = controlTree.Items.Count - 1;
		}

		private void ShowControlInfo(object control)
		{
			if (control == null)
            {
				controlPath.Text = "";
				controlType.Text = "";
				topic.Text = "";
				controlTree.Items.Clear();
			}
			else if (_shownControl != control)
			{
				MapItem item = null;
				_owner.Source.TopicMap.TryGetValue(control, out item);
				// Static entries are ignored, so only a dynamic mapping shows its Url in the topic
				// label.
				if (item != null && item.ItemType == MapItemType.Static)
					item = null;
				
				controlPath.Text = _owner.Source.Resolver.GetUIElementPath(control);
				controlType.Text = control.GetType().ToString();

				if (item != null)
					topic.Text = item.Url;
                else
                    topic.Text = "";
			}
			// Set for null too; RefreshControlState reads topic.Text to decide whether Detach is
			// enabled.
			_shownControl = control;

			RefreshControlState();
		}

		private void ControlCapture_MouseDown(object sender, MouseEventArgs e)
		{
			object child = GetChild(e);
			// A press on the capture button ends capture instead of selecting the button, and the
			// previous selection is kept.
			if (child != capture)
				_selectedControl = child;
			else
				this.Capture = false; //stop capturing on mouse down on the capture button

			// Cleared so FillControlTree and ShowControlInfo do not skip the redraw for an
			// unchanged element.
			_shownControl = null;
			FillControlTree(_selectedControl);
			ShowControlInfo(_selectedControl);
		}

		private void ControlCapture_MouseMove(object sender, MouseEventArgs e)
		{
			if (this.Capture)
			{
				object child = GetChild(e);
				FillControlTree(child);
				ShowControlInfo(child);
			}
		}

		private object GetChild(MouseEventArgs e)
		{
			Point pos = this.PointToScreen(e.Location);
			return _owner.Source.Resolver.GetTopUIElementAtPoint(this.TopLevelControl, pos);
		}

		private void ControlCapture_MouseCaptureChanged(object sender, EventArgs e)
		{
			// Keeps the toggle button in step when capture ends without a click on it.
			if (capture.Checked != this.Capture)
				capture.Checked = this.Capture;

			ShowControlInfo(_selectedControl);
			ChangeCursor();
		}

		private void ChangeCursor()
		{
			if (this.Capture)
				this.Cursor = Cursors.Hand;
			else
				this.Cursor = Cursors.Arrow;
		}

		private void capture_Click(object sender, EventArgs e)
		{
			this.Capture = capture.Checked;
			ChangeCursor();
		}

		private void saveDynamicMap_Click(object sender, EventArgs e)
		{
			_owner.TopicMap.Save();
			RefreshControlState();
		}

		private void detachTopic_Click(object sender, EventArgs e)
		{
			if (_owner.Source != null)
			{
				_owner.Source.TopicMap.Remove(_selectedControl);
				_shownControl = null;
				ShowControlInfo(_selectedControl);
			}
		}

		private void attachTopic_Click(object sender, EventArgs e)
		{
			if (_owner != null && _owner.SelectTopic(_selectedControl, MapItemType.Dynamic))
			{
				_shownControl = null;
				ShowControlInfo(_selectedControl);
			}
		}

		internal void RefreshControlState()
		{
			// Detach needs both a combo selection and a non-empty topic label, and all three
			// buttons stay disabled while capturing.
			bool hasTopic = topic.Text != "";
			if (this.Capture)
			{
				attachTopic.Enabled = false;
				detachTopic.Enabled = false;
				saveDynamicMap.Enabled = false;
			}
			else
			{
				bool hasControl = controlTree.SelectedIndex != -1;
				attachTopic.Enabled = hasControl;
				detachTopic.Enabled = hasControl && hasTopic;
				saveDynamicMap.Enabled = true;
			}
			// The whole panel is disabled while the owner has no Source.
			this.Enabled = _owner.Source != null;
		}

		private void controlTree_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (controlTree.SelectedIndex != -1 && !this.Capture)
			{
				// Indices in _ctrlsTree match the combo items because both are filled by the same
				// index-0 inserts.
				_selectedControl = _ctrlsTree[controlTree.SelectedIndex].UIElement;
				ShowControlInfo(_selectedControl);
			}
		}

		private void ControlCapture_VisibleChanged(object sender, EventArgs e)
		{
			// Fills the list from the top-level parent only the first time the panel becomes
			// visible with a Source; a non-null _parent stops it from repeating.
			if (this.Visible && _parent == null && _owner.Source != null)
			{
				_parent = _owner.Source.Resolver.GetTopLevelParent(this);
				FillControlTree(_parent);
			}
		}
	}
}
