/*
 * Rescales a container's child controls in proportion to the container's client size.
 * CaptureLayout records the target's client rectangle and each direct child's bounds, then hooks a
 * resize event. ApplyLayout scales each recorded child from those original bounds, so controls
 * added later are not moved. With applyToChildren set, nested containers get their own anchors;
 * these are kept in children and detached along with their parent, and the AnchorLeft, AnchorTop
 * and CenterButtons settings are passed down to them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
namespace C1.Win.DorviRoBase
{
	internal class ControlLayoutAnchor
	{
		private Control target;
		/// <summary>
		/// Original bounds keyed by control: the target's client rectangle, plus each direct
		/// child's location and size at capture time.
		/// </summary>
		private Dictionary<Control, Rectangle> originalBounds;
		private List<ControlLayoutAnchor> children;
		private Control[] excludedControls;
		private bool applyToChildren;
		private bool frozen;
		private bool anchorLeft;
		private bool anchorTop;
		private bool centerButtons;
		public ControlLayoutAnchor()
		{
		}
		public ControlLayoutAnchor(Control target)
		{
			this.target = target;
		}
		/// <summary>
		/// Creates an anchor and captures the layout at once, so it reacts to resizing from then
		/// on.
		/// </summary>
		public static ControlLayoutAnchor Create(Control target, bool applyToChildren, Control[] excludedControls)
		{
			ControlLayoutAnchor anchor = new ControlLayoutAnchor(target);
			anchor.applyToChildren = applyToChildren;
			anchor.excludedControls = excludedControls;
			anchor.CaptureLayout();
			return anchor;
		}
		public static ControlLayoutAnchor Create(Control target, bool applyToChildren)
		{
			ControlLayoutAnchor anchor = new ControlLayoutAnchor(target);
			anchor.applyToChildren = applyToChildren;
			anchor.excludedControls = null;
			anchor.CaptureLayout();
			return anchor;
		}
		public static ControlLayoutAnchor Create(Control target, Control[] excludedControls)
		{
			return ControlLayoutAnchor.Create(target, false, excludedControls);
		}
		public static ControlLayoutAnchor Create(Control target)
		{
			return ControlLayoutAnchor.Create(target, false, (Control[])null);
		}
		public Control Target
		{
			get
			{
				return target;
			}
			// Setting a different target first detaches from the old one, then captures the layout
			// of the new one.
			set
			{
				if (target != null && target != value)
				{
					Detach();
					target = null;
				}
				target = value;
				CaptureLayout();
			}
		}
		public Control[] ExcludedControls
		{
			get
			{
				return excludedControls;
			}
			set
			{
				excludedControls = value;
			}
		}
		public bool ApplyToChildren
		{
			get
			{
				return applyToChildren;
			}
			set
			{
				if (value != applyToChildren)
				{
					if (applyToChildren && children != null && children.Count > 0)
					{
						foreach (ControlLayoutAnchor child in children)
						{
							child.Detach();
						}
						applyToChildren = value;
					}
					else
					{
						applyToChildren = value;
						foreach (Control control in target.Controls)
						{
							AttachChild(control);
						}
					}
				}
			}
		}
		public bool Frozen
		{
			get
			{
				return frozen;
			}
			// Turning frozen off reapplies the layout, which catches up on any resizes skipped
			// while frozen.
			set
			{
				if (frozen != value)
				{
					frozen = !frozen;
					ApplyLayout();
				}
			}
		}
		public bool AnchorLeft
		{
			get
			{
				return anchorLeft;
			}
			set
			{
				if (anchorLeft != value)
				{
					anchorLeft = value;
					if (applyToChildren && children != null)
					{
						foreach (ControlLayoutAnchor child in children)
						{
							child.AnchorLeft = value;
						}
					}
				}
			}
		}
		public bool AnchorTop
		{
			get
			{
				return this.anchorTop;
			}
			set
			{
				if (anchorTop != value)
				{
					anchorTop = value;
					if (applyToChildren && children != null)
					{
						foreach (ControlLayoutAnchor child in children)
						{
							child.AnchorTop = value;
						}
					}
				}
			}
		}
		public bool CenterButtons
		{
			get
			{
				return centerButtons;
			}
			set
			{
				if (centerButtons != value)
				{
					centerButtons = value;
					if (applyToChildren && children != null)
					{
						foreach (ControlLayoutAnchor child in children)
						{
							child.CenterButtons = value;
						}
					}
				}
			}
		}
		private void OnTargetResize(object sender, EventArgs e)
		{
			if (sender == target)
			{
				ApplyLayout();
			}
		}
		/// <summary>
		/// Skips property grids and excluded controls. Any control that has children gets a nested
		/// anchor, and the method recurses into its children; leaf controls get no anchor of their
		/// own.
		/// </summary>
		private void AttachChild(Control control)
		{
			if (control is PropertyGrid)
			{
				return;
			}
			if (excludedControls != null && excludedControls.Length != 0)
			{
				Control[] excluded = excludedControls;
				for (int i = 0; i < excluded.Length; i++)
				{
					Control excludedControl = excluded[i];
					if (control == excludedControl)
					{
						return;
					}
				}
			}
			if (control.Controls != null && control.Controls.Count > 0)
			{
				AddChild(ControlLayoutAnchor.Create(control, applyToChildren, excludedControls));
				foreach (Control child in control.Controls)
				{
					AttachChild(child);
				}
			}
		}
		public void CaptureLayout()
		{
			if (this.originalBounds != null)
			{
				originalBounds.Clear();
				this.originalBounds = null;
			}
			DetachChildren();
			if (target != null)
			{
				// A form that does not anchor its children reacts only when a resize ends; any
				// other target reacts to every Resize. Removing the handler first keeps repeated
				// captures from subscribing twice.
				if (target is Form && !applyToChildren)
				{
					((Form)target).ResizeEnd -= new EventHandler(this.OnTargetResize);
					((Form)target).ResizeEnd += new EventHandler(this.OnTargetResize);
				}
				else
				{
					target.Resize -= new EventHandler(this.OnTargetResize);
					target.Resize += new EventHandler(this.OnTargetResize);
				}
				originalBounds = new Dictionary<Control, Rectangle>();
				originalBounds.Add(target, target.ClientRectangle);
				foreach (Control control in target.Controls)
				{
					originalBounds.Add(control, new Rectangle(control.Location, control.Size));
					if (applyToChildren)
					{
						AttachChild(control);
					}
				}
			}
		}
		/// <summary>
		/// Detaches nested anchors, unsubscribes from the target using the same event choice as
		/// CaptureLayout, and drops the recorded bounds.
		/// </summary>
		public void Detach()
		{
			DetachChildren();
			if (target != null)
			{
				Control control = target;
				target = null;
				if (control is Form && !applyToChildren)
				{
					((Form)control).ResizeEnd -= new EventHandler(this.OnTargetResize);
				}
				else
				{
					control.Resize -= new EventHandler(this.OnTargetResize);
				}
			}
			if (originalBounds != null)
			{
				originalBounds.Clear();
				this.originalBounds = null;
			}
		}
		private void DetachChildren()
		{
			if (children != null)
			{
				// The field is cleared before the children are detached, so the anchor holds no
				// children while they unhook.
				List<ControlLayoutAnchor> list = children;
				children = null;
				foreach (ControlLayoutAnchor child in list)
				{
					child.Detach();
				}
				list.Clear();
			}
		}
		public void AddChild(ControlLayoutAnchor child)
		{
			if (children == null)
			{
				children = new List<ControlLayoutAnchor>();
			}
			children.Add(child);
		}
		public void ApplyLayout()
		{
			if (frozen)
			{
				return;
			}
			if (target != null && originalBounds != null && originalBounds.ContainsKey(target))
			{
				bool layoutSuspended = false;
				try
				{
					Size clientSize = target.ClientSize;
					Size originalSize = originalBounds[target].Size;
					// Scale factors from the original to the current client size; for example,
					// 400x300 grown to 800x600 gives 2 and 2.
					double scaleX = (double)clientSize.Width / (double)originalSize.Width;
					double scaleY = (double)clientSize.Height / (double)originalSize.Height;
					target.SuspendLayout();
					layoutSuspended = true;
					foreach (Control control in target.Controls)
					{
						if (originalBounds.ContainsKey(control))
						{
							control.SuspendLayout();
							Rectangle original = originalBounds[control];
							Rectangle bounds = original;
							int left = original.X;
							int top = original.Y;
							int width = original.Width;
							int height = original.Height;
							// An anchored edge keeps its original coordinate, but the far edge
							// still scales. A control at (10,20) sized 100x30 becomes left 20, top
							// 40, size 200x60; with AnchorLeft it gets left 10 and width
							// round(110*2-10)=210.
							left = (anchorLeft ? original.X : ((int)Math.Round((double)original.X * scaleX)));
							top = (anchorTop ? original.Y : ((int)Math.Round((double)original.Y * scaleY)));
							bounds.Location = new Point(left, top);
							width = (int)Math.Round((double)(original.X + original.Width) * scaleX - (double)left);
							height = (int)Math.Round((double)(original.Y + original.Height) * scaleY - (double)top);
							bounds.Size = new Size(width, height);
							// Single-line text boxes, check boxes, combo boxes, up-down boxes,
							// track bars, and buttons when CenterButtons is off keep their
							// original height and are centred vertically in the scaled slot. In
							// the example above, a single-line text box keeps height 30 at top
							// 40+(60-30)/2=55. A vertical track bar instead keeps its width and is
							// centred horizontally, and buttons also keep their width.
							if (control is TrackBar || control is NumericUpDown || control is CheckBox || (control is Button && !centerButtons) || (control is TextBox && !((TextBox)control).Multiline) || control is ComboBox)
							{
								TrackBar trackBar = control as TrackBar;
								if (trackBar != null && trackBar.Orientation == Orientation.Vertical)
								{
									bounds.Location = new Point(left + (width - original.Width) / 2, top);
									bounds.Width = original.Width;
								}
								else
								{
									bounds.Location = new Point(left, top + (height - original.Height) / 2);
									bounds.Height = original.Height;
									if (control is Button)
									{
										bounds.Width = original.Width;
									}
								}
							}
							control.Location = bounds.Location;
							control.Size = bounds.Size;
							control.ResumeLayout(false);
						}
					}
					target.ResumeLayout(false);
					layoutSuspended = false;
				}
				catch
				{
				}
				finally
				{
					// If an exception stopped the loop early, layout is resumed here with a full
					// layout pass, and the exception itself is swallowed.
					if (layoutSuspended)
					{
						target.ResumeLayout();
						layoutSuspended = false;
					}
				}
			}
		}
	}
}
