using System;
using System.Linq;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// Panel element that is hosted by a control.
    /// </summary>
    /// <seealso cref="BasePanel" />
    /// <seealso cref="System.ComponentModel.ISite" />
    /// <seealso cref="System.IServiceProvider" />
    public class HostedElement : BasePanel, System.ComponentModel.ISite, System.IServiceProvider
    {
        /// <summary>
        /// Reported as the site's component; must be non-null, since the site's container is read
        /// from it.
        /// </summary>
        private readonly Control hostControl;

        /// <summary>
        /// Initializes an instance of the HostedElement class.
        /// </summary>
        /// <param name="host">The host of the control.</param>
        public HostedElement(Control host)
        {
            hostControl = host;
        }

        /// <summary>
        /// Gets or sets the <see cref="C1.Framework.Element"/>.
        /// </summary>
        /// <value>
        /// The <see cref="C1.Framework.Element"/>.
        /// </value>
        public Element Element
        {
            get
            {
                // The element is the first child, or null when there are no children.
                if (!HasChildren)
                {
                    return null;
                }
                return Children[0];
            }
            set
            {
                // Assigning the current element does nothing. Any other value clears every child,
                // so at most one child remains.
                if (value != Element)
                {
                    Children.Clear();
                    if (value != null)
                    {
                        Children.Add(value);
                    }
                }
            }
        }

        /// <summary>
        /// Scales the control and all of its children by the scaling factors obtained from old and new values of <see cref="Control.DeviceDpi" />.
        /// </summary>
        /// <param name="deviceDpiOld">Old value of <see cref="Control.DeviceDpi" />.</param>
        /// <param name="deviceDpiNew">New value of <see cref="Control.DeviceDpi" />.</param>
        public void RescaleForDpi(int deviceDpiOld, int deviceDpiNew)
        {
            RescaleConstantsForDpi(deviceDpiOld, deviceDpiNew);
        }

        #region ISite

        /// <summary>
        /// The site's component is the host control, not this element.
        /// </summary>
        System.ComponentModel.IComponent System.ComponentModel.ISite.Component
        {
            get
            {
                return hostControl;
            }
        }

        System.ComponentModel.IContainer System.ComponentModel.ISite.Container
        {
            get
            {
                return hostControl.Container;
            }
        }

        /// <summary>
        /// Always false, even when the host is in a designer.
        /// </summary>
        bool System.ComponentModel.ISite.DesignMode
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The name is always null, and any assigned name is dropped.
        /// </summary>
        string System.ComponentModel.ISite.Name
        {
            get
            {
                return null;
            }
            set
            {
                
            }
        }

        #endregion ISite

        #region IServiceProvider Members

        /// <summary>
        /// This provides no services: every request returns null.
        /// </summary>
        object System.IServiceProvider.GetService(Type serviceType)
        {
            return null;
        }

        #endregion IServiceProvider Members
    }
}
