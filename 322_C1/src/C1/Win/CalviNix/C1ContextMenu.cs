namespace C1.Win.CalviNix
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Reflection;
    using System.Windows.Forms;
    using C1.Win.CalviNix.Design;
    using C1.Win.CalviNix.Localization;

    [DesignTimeVisible(true), DesignerCategory("Component"), ToolboxItem(true), ToolboxBitmap(typeof(C1ContextMenu), "C1ContextMenu.png")]
    [Designer(typeof(C1ContextMenuDesigner))]
    [C1Description("C1ContextMenu", "Represents a command with a submenu (collection of command links) that can also be used as a context menu.")]
    [LicenseProvider()]
    /// <summary>
    /// Represents a command with a submenu (collection of command links) that can also be used as a context menu.
    /// </summary>
    public class C1ContextMenu : CalviNixMenu
    {
        private System.Windows.Forms.Control _contextControl;

        #region Ctors...

        /// <summary>
        /// Constructor
        /// </summary>
        public C1ContextMenu() : base()
        {
            // Licence validation runs on every construction of the menu.
            LicenseGuard.ValidateLicense(typeof(C1ContextMenu), this);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info">System.Runtime.Serialization.SerializationInfo</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1ContextMenu(string info) : base()
        {
            // The calling assembly is taken here, in the public constructor, so licence validation
            // sees the caller's assembly together with the supplied info.
            Assembly assembly = Assembly.GetCallingAssembly();
            LicenseGuard.ValidateLicense(typeof(C1ContextMenu), this, assembly, info);
        }
        #endregion Ctors...

        #region Methods...

        /// <summary>
        /// Display the ContextMenu at the specified point of the given control.
        /// </summary>
        /// <param name="control">The <see cref="C1.Win.CalviNix.C1ContextMenu">C1ContextMenu</see> will be associated with this control.  If the control parameter is <see langword="null"/> the
        /// <see cref="C1.Win.CalviNix.C1ContextMenu">C1ContextMenu</see> is not associated to any control and it's shown in screen coordinates.</param>
        /// <param name="pt">The <see cref="C1.Win.CalviNix.C1ContextMenu">C1ContextMenu</see> is shown at this specified point. The pt parameter is expressed in client coordinates on the associated control.
        /// If the point exceeds the control's client area limits it may be shown exceeding the client area.</param>
        public void ShowContextMenu(Control control, Point pt)
        {
            // An invisible or disabled menu is never shown and the previous context control is
            // kept.
            if( !this.Visible || !this.Enabled )
                return;

			// Stored before showing so SourceControl and RightToLeft reflect the control of the
			// latest call; null means screen coordinates are used unchanged.
			_contextControl = control;
			if(control is Form)
			{
				base.m_masterForm = control as Form;
				// Client coordinates become screen coordinates, e.g. point (10, 20) on a form
				// whose client origin sits at screen (100, 200) gives (110, 220).
				pt = control.PointToScreen(pt);
			}
			else if(control != null)
			{
				// A non-form control uses its master parent form as the master form.
				base.m_masterForm = MiscHelper.MasterParent(control);
				pt = control.PointToScreen(pt);
			}
			else
				base.m_masterForm = null;
			
            // The theme source is the owner's owner when that implements ILicenseInfo, otherwise
            // the owner's MainMenu; with no owner at all, no theme is applied here.
            ILicenseInfo themeHost = (this.Owner?.Owner as ILicenseInfo) ?? this.Owner?.MainMenu;
            if( themeHost != null )
            {
                // When the host has no theme data, ThemeChanged(null) runs so the menu falls back
                // to its own style rather than keeping a stale theme.
                if( themeHost.Reader != null )
                {
                    themeHost.Reader.ApplyThemeToObject(this);
                }
                else
                {
                    ThemeChanged(null);
                }
            }

			// Creating a CalviNixLink for this menu can change ShowVerticalSeparator, so the
			// value is saved beforehand and restored afterwards.
			bool show = this.ShowVerticalSeparator;
			CalviNixLink link = new CalviNixLink(this);
			this.ShowVerticalSeparator = show;
			// A zero-sized rectangle at the screen point serves as the anchor the popup opens
			// from.
			link.SetBounds(new Rectangle(pt, Size.Empty));
            CalviNixStack stack = CalviNixStack.CurrentStack;
            // The stack's context info is set before RaisePopup so Popup handlers can read the
            // control and the screen point.
            stack.ContextInfo = new ContextInfo(control, pt);
            RaisePopup();
            // If this menu is already the top of the open-menu stack, it is closed first so the
            // following PopUp opens it fresh at the new point instead of acting on an already open
            // instance.
            if( CalviNixStack.CurrentStack.Top == this )
            {
                ((IBarInternal)this).PopDown(false);
            }
            ((IBarInternal)this).PopUp(null, link);
        }

        /// <summary>
        /// Closes the ContextMenu displayed.
        /// </summary>
        public void CloseContextMenu()
        {
            // With nothing on the command stack no menu is open, so Closed is not raised.
            if( CalviNixStack.CurrentStack.Count == 0 )
                return;

            RaiseClosed();
            ((IBarInternal)this).PopDown( false );
        }
        #endregion Methods...

        #region Properties...

        /// <summary>
        /// Gets the associated Control to this ContextMenu.
        /// </summary>
		[Browsable(false)]
        public System.Windows.Forms.Control SourceControl
        {
            get
            {
                return _contextControl;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the display text should be drawn right to left.
        /// </summary>
        public override RightToLeft RightToLeft
        {
            get
            {
                // No is treated like Inherit, so an explicit No still follows the context control;
                // only Yes overrides it. Without a context control the result is No.
                RightToLeft rtl = base.RightToLeft;
                if (rtl == RightToLeft.No)
                {
                    rtl = RightToLeft.Inherit;
                }

                if (rtl == RightToLeft.Inherit)
                {
                    if (_contextControl != null)
                    {
                        rtl = _contextControl.RightToLeft;
                    }
                    else
                    {
                        rtl = RightToLeft.No;
                    }
                }
                return rtl;
            }

            set
            {
                base.RightToLeft = value;
            }
        }
        #endregion Properties...

        #region eventos and events raisers...
        /// <summary>
        /// You can specify any handlers to this event to detect when a specific command has been selected.
        /// </summary>
		[Browsable(false)]
        new public event System.EventHandler Select
        {
            add
            {
                base.Select += value;
            }
            remove
            {
                base.Select -= value;
            }
        }
        #endregion eventos and events raisers.


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( this.Owner != null )
                {
					// Every owner command that points at this menu is cleared through its property
					// descriptor before disposal, so no command keeps a reference to a disposed
					// menu and the change goes through the component's property machinery.
					for( int i = 0; i < this.Owner.Commands.Count; i++ )
					{
						CalviNix com = this.Owner.Commands[i];
						if (com.C1ContextMenu == this)
						{
                            TypeDescriptor.GetProperties(com)["C1ContextMenu"].SetValue(com, null);
                        }
                    }
                }
            }
            base.Dispose( disposing );
        }

        internal System.Windows.Forms.Control ContextControl
        {
            get { return _contextControl; }
        }

        #region Overrided protected virtual methodss...
        /// <summary>
        /// This method raises the <see cref="C1ContextMenu.BackColorChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// The event arguments which contains the event data.
        /// </param>
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            // Each colour or image change reapplies the style so the change shows without waiting
            // for a theme update.
            ReapplyStyle();
        }

        /// <summary>
        /// This method raises the <see cref="C1ContextMenu.ForeColorChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// The event arguments which contains the event data.
        /// </param>
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            ReapplyStyle();
        }

        /// <summary>
        /// This method raises the <see cref="C1ContextMenu.BackHiColorChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// The event arguments which contains the event data.
        /// </param>
        protected override void OnBackHiColorChanged(EventArgs e)
        {
            base.OnBackHiColorChanged(e);
            ReapplyStyle();
        }

        /// <summary>
        /// This method raises the <see cref="C1ContextMenu.ForeHiColorChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// The event arguments which contains the event data.
        /// </param>
        protected override void OnForeHiColorChanged(EventArgs e)
        {
            base.OnForeHiColorChanged(e);
            ReapplyStyle();
        }

        /// <summary>
        /// This method raises the <see cref="C1ContextMenu.BackgroundImageChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// The event arguments which contains the event data.
        /// </param>
        protected override void OnBackgroundImageChanged(EventArgs e)
        {
            base.OnBackgroundImageChanged(e);
            ReapplyStyle();
        }
        #endregion Overrided protected virtual methodss.
    }
}
