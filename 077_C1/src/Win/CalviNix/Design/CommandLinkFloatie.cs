/*
 * A design-time glyph sits over one command link in a command bar or context menu. It reports the
 * link's on-screen area, passes mouse presses through to the bar, and opens a drop-down of
 * buttons. The buttons insert a new link, delete this one, edit the link or its command, or switch
 * the linked command. The constructor caches the link's bar and subscribes to CommandChanged, so
 * the enabled state of the edit-command button follows the link's command. When the glyph closes,
 * it first closes the main floatie of the menu popup or root bar designer, then removes the link
 * from the bar's holder, then reselects the link if needed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.CalviNix.Design.Design;
using C1.Win.CalviNix.Localization.Design.Properties;
using C1.Util;
using C1.Util.Design.Floaties;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel.Design;

namespace C1.Win.CalviNix.Design
{
	#region CommandLinkEditService
	/// <summary>
	/// One instance is bound to a single link for its lifetime; the link, its bar and the menu flag
	/// are fixed in the constructor.
	/// </summary>
	internal class CommandLinkFloatie : ToolGlyph, IFloatieOwner
	{
		/// <summary>
		/// Captured once from _link.Bar at construction, while Bounds reads _link.Bar afresh on
		/// each call.
		/// </summary>
		private ICommandBarHost _parent;
		private CalviNixLink _link;
		/// <summary>
		/// Chooses which main floatie OnClosing closes: the menu popup's for a CalviNixMenu,
		/// otherwise the root bar designer's.
		/// </summary>
		private bool _isContextMenu;

		public CommandLinkFloatie(CalviNixLink link, DesignHost activator, GlyphContext site)
			: base(activator, site)
		{
			_link = link;
			_parent = _link.Bar;
			_isContextMenu = _parent is CalviNixMenu;
			// Keeps the edit-command button and the glyph's drawing current whenever the link's
			// command is replaced.
			_link.CommandChanged += new EventHandler(OnCommandChanged);
		}

		#region IFloatieOwner implementation
		/// <summary>
		/// Toolbars and main menus are controls themselves, so the root bar is returned; any other
		/// bar falls back to its holder's Owner.
		/// </summary>
		Control IFloatieOwner.GetOwnerControl()
		{
			ICommandBarHost root = _parent.RootBar;
			if (root is C1ToolBar || root is C1MainMenu)
				return root as Control;
			return _parent.Holder.Owner;
		}

		IComponent IFloatieOwner.GetOwnerComponent()
		{
			return _parent as IComponent;
		}
		#endregion

		public CalviNixLink GetCommandLink()
		{
			return _link;
		}

		#region Override methods and properties
		protected override System.Drawing.Rectangle[] ComputeRects()
		{
			return new Rectangle[] { Bounds };
		}

		/// <summary>
		/// Link bounds are relative to the bar. When a repeater core exists, a copy is shifted by
		/// the core's Left/Top and tested against the core parent's client area; for example, a
		/// link at (10,5,40,20) with the core at Left 3, Top 2 is tested as (13,7,40,20). A partly
		/// clipped link yields Rectangle.Empty, so no glyph appears. The unshifted rectangle is
		/// what gets converted to adorner space.
		/// </summary>
		public override Rectangle Bounds
		{
			get
			{
				if (_link != null)
				{
					Rectangle lr = _link.Bounds;
					Rectangle rr = lr;

					Control ctrl = null;
					if (_link.Bar != null && _link.Bar._GetRepeaterCore() != null)
					{
						ctrl = _link.Bar._GetRepeaterCore().Parent;
						rr.X += _link.Bar._GetRepeaterCore().Left;
						rr.Y += _link.Bar._GetRepeaterCore().Top;
					}
					else if (_link.Bar != null && _link.Bar.GetCurrentHwnd() != null)
					{
						ctrl = _link.Bar.GetCurrentHwnd();
					}

					if (ctrl != null)
					{
						if (ctrl.ClientRectangle.Contains(rr))
							return ControlToAdorner(lr);
					}

				}
				return Rectangle.Empty;
			}
		}

		protected override Point GetAnchorPoint()
		{
			Point result = base.GetAnchorPoint();
			// Moves the anchor down by the link's height so the drop-down opens below the link; an
			// empty anchor is left as is.
			if (!result.IsEmpty)
				result.Offset(0, _link.Bounds.Height);
			return result;
		}

		public override string GetTitle()
		{
			// A sited link shows as "Name - TypeName"; an unsited one shows only its type name.
			if (_link.Site != null)
				return _link.Site.Name + " - " + _link.GetType().Name;
			return _link.GetType().Name;
		}

		public override void SetTitle(string value)
		{
			// Nothing to do, the name is not changed from here
		}

		public override bool HandleMouseDown(MouseButtons button, Point eventLocation)
		{
			// Converts the point from adorner to screen to bar-client coordinates and replays it
			// to the bar as one click, so the bar handles the press itself; true marks the event
			// as handled.
			if (Control != null)
			{
				Point p = AdornerToScreen(eventLocation);
				p = Control.PointToClient(p);
				BarDesignHelper.DoMouseEvent(_parent, new MouseEventArgs(button, 1, p.X, p.Y, 0));
				return true;
			}
			return base.HandleMouseDown(button, eventLocation);
		}

		protected override void OnClosing()
		{
			// delete link not delete command part 135167
			if (_isContextMenu)
			{
				MenuPopupDesign popup = _parent.GetHolder().Owner as MenuPopupDesign;
				if (popup != null && popup.MainFloatie != null)
					popup.MainFloatie.IsOpen = false;
			}
			else
			{
				RootBarDesigner designer = RootBarDesigner.GetBarDesigner(_parent);
				if (designer != null && designer.MainFloatie != null)
					designer.MainFloatie.IsOpen = false;
			}
			// Runs only after the main floatie has been closed above.
			_parent.Holder.Remove(_link);
			//using the selection service.						
			if (_parent.Site != null)
			{
				ICommandBarHost bar;
				// If the site lookup finds a different link on this same bar, selection is moved
				// back to this glyph's link.
				CalviNixLink link = BarDesignHelper.FindCommandLink(_parent.Site, out bar);
				if (_parent == bar && link != _link)
					_parent.Selection.Select(_link);
			}
			base.OnClosing();
		}

		protected override void OnOpening()
		{
			base.OnOpening();
		}

		/// <summary>
		/// Creates the Tooltip content from the Component.
		/// </summary>
		/// <returns>PopupFloatie for the Tooltip.</returns>
		protected override PopupFloatie CreateDropDown()
		{
			// Initialize Tooltip
			PopupFloatie result = new PopupFloatie(this);
			//Create Design DropDownMenu buttons
			System.Windows.Forms.ToolStripButton add_btn = new ToolStripButton();
			add_btn.Image = CommandImages.CommandLink;
			add_btn.Click += new EventHandler(OnInsertCommandLinkClick);
			add_btn.ToolTipText = CommandStrings.Design.InsertCmdLinkTip;
			result.Items.Add(add_btn);

			IDesigner linkDesigner = BarDesignHelper.GetDesigner(_link);
			// The delete button is offered only when the link's designer reports the link as not
			// inherited.
			if (linkDesigner is IInheritanceInfo && ((IInheritanceInfo)linkDesigner).InheritanceAttribute == InheritanceAttribute.NotInherited)
			{
				System.Windows.Forms.ToolStripButton delete_btn = new ToolStripButton();
				delete_btn.Image = CommandImages.CommandLinkDelete;
				delete_btn.ToolTipText = CommandStrings.Design.DeleteCmdLinkTip;
				delete_btn.Click += new EventHandler(OnDeleteCommandLinkClick);
				result.Items.Add(delete_btn);
			}

			System.Windows.Forms.ToolStripButton edit_btn = new ToolStripButton();
			edit_btn.Image = CommandImages.CommandLinkEdit;
			edit_btn.Click += new EventHandler(OnEditCommandLinkDesignerClick);
			edit_btn.ToolTipText = CommandStrings.Design.EditCmdLinkPropsTip;
			result.Items.Add(edit_btn);

			ToolStripButton editcmd_btn = new ToolStripButton();
			// OnCommandChanged finds this button in Tip.Items by this name.
			editcmd_btn.Name = "btnEditCommandProps";
			editcmd_btn.Image = CommandImages.CommandEdit;
			editcmd_btn.Click += new EventHandler(OnEditCommandPropsClick);
			editcmd_btn.ToolTipText = CommandStrings.Design.EditCmdPropsTip;
			// Enabled only for a real command: one that is neither null nor CalviNix.Empty.
			editcmd_btn.Enabled = _link.Command != null && _link.Command != CalviNix.Empty;
			result.Items.Add(editcmd_btn);

			ToolStripButton changelink_btn = new ToolStripButton();
			changelink_btn.Image = CommandImages.CommandLinkSwitch;
			changelink_btn.Click += new EventHandler(OnChangeCmdLinkedCmd);
			changelink_btn.ToolTipText = CommandStrings.Design.ChangeLinkedCmdTip;
			result.Items.Add(changelink_btn);

			return result;
		}

		void OnCommandChanged(object sender, EventArgs e)
		{
			// update edit command button state
			if (Tip != null)
			{
				ToolStripItem editcmd_btn = Tip.Items["btnEditCommandProps"];
				if (editcmd_btn  != null)
					editcmd_btn.Enabled = _link.Command != null && _link.Command != CalviNix.Empty;
			}

			if (GetContext() != null)
				GetContext().Invalidate();
		}

		#endregion

		#region Event Handling
		void OnInsertCommandLinkClick(object sender, EventArgs e)
		{
			// Closes the drop-down and hides the tip before the item is created, so the insert
			// runs with no floatie UI open.
			GetContext().CloseDropDown();
			Tip.Hide();
			// Insert command link (not create command)
			if (_link != null)
			{
				BarDesignHelper.CreateItem(_link.Bar, _link, true, null, null, null, CommandStrings.Strings.DsgnVerbInsert, null);
			}
		}

		void OnDeleteCommandLinkClick(object sender, EventArgs e)
		{
			GetContext().CloseDropDown();
			Tip.Hide();
			if (_link != null)
			{
				BarDesignHelper.RemoveItem(_link.Bar, _link, CommandStrings.Strings.DsgnVerbRemoveLink);
			}
		}

		void OnEditCommandLinkDesignerClick(object s, EventArgs e)
		{
			// Shows the link properties form as a nested drop-down anchored at the clicked button,
			// keeping the tip in place.
			GetContext().ShowDropDownFromReason(this, Tip, s as ToolStripItem, new CommandLinkPropsForm(_link));
		}

		void OnEditCommandPropsClick(object s, EventArgs e)
		{
			GetContext().ShowDropDownFromReason(this, Tip, s as ToolStripItem, new CommandPropsForm(_link));
		}

		void OnChangeCmdLinkedCmd(object sender, EventArgs e)
		{
			GetContext().CloseDropDown();
			if (Tip != null)
				Tip.Hide();
			// Closes the floatie UI first, then lets the helper switch which command the link
			// refers to.
			BarDesignHelper.EditLinkedCommand(_link);
		}
		#endregion
	}
	#endregion
}
