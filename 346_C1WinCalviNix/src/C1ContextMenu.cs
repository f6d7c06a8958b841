using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Security.Permissions;
using C1.Win.CalviNix.Design;
using C1.Win.Localization;
using System.Drawing.Drawing2D;
//----------------------------------------------------------------------------

namespace C1.Win.CalviNix
{
	[DesignerCategory("Component")]
	[DesignTimeVisible(true)]
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(C1ContextMenu),"C1ContextMenu.png")]
	[C1Description(typeof(CommandStrings), "C1ContextMenu", "Represents a command with a submenu (collection of command links) that can also be used as a context menu.")]
	[LicenseProvider()]
	[Designer("C1.Win.CalviNix.Design.C1ContextMenuDesigner, C1.Win.CalviNix.4.Design, Version=4.0.20211.495, Culture=neutral, PublicKeyToken=e808566f358766d8")]
	public class C1ContextMenu : CalviNixMenu
	{
		static C1ContextMenu()
		{
			// Runs once before the type is first used and registers a provider that wraps the
			// default description provider for every object type, not only this menu.
			TypeDescriptor.AddProvider(new DynamizentaToerProvider(TypeDescriptor.GetProvider(typeof(object))), typeof(object));
		}

		public C1ContextMenu() : base()
		{
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1ContextMenu), this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1ContextMenu(string info) : base()
		{
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1ContextMenu), this, Assembly.GetCallingAssembly(), info);
		}

		/// <summary>
		/// The point is in client coordinates of the control and is converted to screen
		/// coordinates; with a null control the point is used unchanged as a screen position and no
		/// master form is set.
		/// </summary>
		public void ShowContextMenu( Control control, Point pt )
		{
			// A hidden or disabled menu ignores the request entirely, so the source control and
			// context info stay as they were.
			if( !this.Visible || !this.Enabled ) 
				return;
			_contextControl = control;
			if(control is Form)
			{				
				this.m_masterForm = control as Form;
				pt = control.PointToScreen( pt );
                
			}
            else if (control != null)
			{
				this.m_masterForm = MiscHelper.MasterParent(control);
				pt = control.PointToScreen( pt );
			}
			else
			{
				this.m_masterForm = null;
			}

			// A link to this menu with zero-size bounds at the screen point serves as the anchor
			// the popup opens from.
			CalviNixLink cmd = new CalviNixLink(this);
			cmd.SetBounds( new Rectangle(pt, Size.Empty) );

			// Stored before the popup event fires, so handlers can read which control and point
			// opened the menu.
			CalviNixStack.CurrentStack.ContextInfo = new ContextInfo(control,pt);
			
			this.FirePopupEvent();

			// If this menu is already the top of the stack it is closed first, so a second call
			// reopens it at the new point instead of leaving the old one up.
			if( CalviNixStack.CurrentStack.Top == this )
				((IBarInternal)this).PopDown(false);

			((IBarInternal)this).PopUp( null, cmd );

		}

		public void CloseContextMenu()
		{
			// Only an empty stack skips the Closed event; it does not check that this particular
			// menu is the one open.
			if( CalviNixStack.CurrentStack.Count == 0 )
				return;
			
			this.FireClosedEvent();

			((IBarInternal)this).PopDown(false);
		}


		[Browsable( false )]
		public Control  SourceControl 
		{
            get { return _contextControl; }
		}

        /// <summary>
        /// Set on each shown call, possibly to null, and not reset on close, so SourceControl keeps
        /// reporting the last control.
        /// </summary>
        Control _contextControl = null;

        public override System.Windows.Forms.RightToLeft RightToLeft
        {
            get
            {
                // No is treated like Inherit, so only an explicit Yes is kept; e.g. base No with a
                // context control set to Yes gives Yes, and with no context control gives No.
                RightToLeft res = base.RightToLeft;
                if (res == RightToLeft.No)
                    res = RightToLeft.Inherit;

                if (res == RightToLeft.Inherit)
                {
                    if (_contextControl != null)
                    {
                        res = _contextControl.RightToLeft;
                    }
                    else
                    {
                        res = RightToLeft.No;
                    }
                }

                return res;
            }
            set
            {
                base.RightToLeft = value;
            }
        }

		protected override void Dispose( bool disposing )
		{
			// destroy commands context menu
			if( disposing && this.Owner != null )
			{
				for( int i=0;  i<this.Owner.Commands.Count; i++ )
				{
					// Each command whose context menu is this one gets it set to null through its
					// property descriptor, so no command keeps pointing at a disposed menu.
					CalviNix cmd = this.Owner.Commands[i];

                    if (cmd.C1ContextMenu == this)
                    {
                        TypeDescriptor.GetProperties(cmd)["C1ContextMenu"].SetValue(cmd, null);
                    }
    			}
            }

			base.Dispose( disposing );
		}

        internal Control ContextControl
        {
            get { return _contextControl; }
        }

        /// <summary>
        /// Each appearance override runs the base handler first and then refreshes the style
        /// descriptor, so the style reflects the new value.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            UpdateStyleDescriptor();
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            UpdateStyleDescriptor();
        }

        protected override void OnBackHiColorChanged(EventArgs e)
        {
            base.OnBackHiColorChanged(e);
            UpdateStyleDescriptor();
        }

        protected override void OnForeHiColorChanged(EventArgs e)
        {
            base.OnForeHiColorChanged(e);
            UpdateStyleDescriptor();
        }

        protected override void OnBackgroundImageChanged(EventArgs e)
        {
            base.OnBackgroundImageChanged(e);
            UpdateStyleDescriptor();
        }

        /// <summary>
        /// Hidden from the property grid; subscriptions are forwarded to the base event unchanged.
        /// </summary>
        [Browsable(false)]
        public new event EventHandler Select
        {
            add { base.Select += value; }
            remove { base.Select -= value; }
        }
	}
}
