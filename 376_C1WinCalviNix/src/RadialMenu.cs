using C1.Win.CalviNix.Win;
using C1.Win.Design;
using C1.Win.Localization;
using C1.Win.Themes;
using C1.Win.Utils;
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters;
using System.Security.Policy;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Provides data for the <see cref="C1RadialMenu"/> ItemClick event.
    /// </summary>
    public class RadialMenuItemClickEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the item instance.
        /// </summary>
        public object Item { get; private set; }

        /// <summary>
        /// Gets the <see cref="RadialMenu"/> item instance.
        /// </summary>
        public RadialMenuItem RadialMenuItem { get { return Item as RadialMenuItem; } }

        /// <summary>
        /// Gets the <see cref="CommandLink"/> instance.
        /// </summary>
        public CalviNixLink CommandLink { get { return Item as CalviNixLink; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:C1.Win.CalviNix.RadialMenuItemClickEventArgs"/> class.
        /// </summary>
        /// <param name="item">The item instance.</param>
        public RadialMenuItemClickEventArgs(object item)
        {
            // Item is kept exactly as passed, including null. RadialMenuItem and CommandLink are
            // derived from it with "as", so a null or unrelated item makes both return null rather
            // than throw.
            Item = item;
        }
    }

    /// <summary>
    /// Provides data for the <see cref="C1RadialMenu"/> Check event.
    /// </summary>
    public class RadialMenuItemCheckEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the item instance.
        /// </summary>
        public object Item { get; private set; }

        /// <summary>
        /// Gets the <see cref="RadialMenuItemBase"/> item instance.
        /// </summary>
        public RadialMenuItemBase BaseItem { get { return Item as RadialMenuItemBase; } }

        /// <summary>
        /// Gets the <see cref="RadialMenu"/> item instance.
        /// </summary>
        public RadialMenuItem RadialMenuItem { get { return Item as RadialMenuItem; } }

        /// <summary>
        /// Gets the <see cref="CommandLink"/> instance.
        /// </summary>
        public CalviNixLink CommandLink { get { return Item as CalviNixLink; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:C1.Win.CalviNix.RadialMenuItemCheckEventArgs"/> class.
        /// </summary>
        /// <param name="item">The item instance.</param>
        public RadialMenuItemCheckEventArgs(object item)
        {
            // Item is stored unchecked and cannot change after construction. BaseItem,
            // RadialMenuItem and CommandLink each cast it with "as" on every read. Each returns
            // null when Item is null or not of its type, so a handler should test the view it uses
            // before reading it.
            Item = item;
        }
    }

    /// <summary>
    /// Provides data for the <see cref="C1RadialMenu"/> Uncheck event.
    /// </summary>
    public class RadialMenuItemUncheckEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the item instance.
        /// </summary>
        public object Item { get; private set; }

        /// <summary>
        /// Gets the <see cref="RadialMenu"/> item instance.
        /// </summary>
        public RadialMenuItem RadialMenuItem { get { return Item as RadialMenuItem; } }

        /// <summary>
        /// Gets the <see cref="CommandLink"/> instance.
        /// </summary>
        public CalviNixLink CommandLink { get { return Item as CalviNixLink; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:C1.Win.CalviNix.RadialMenuItemUncheckEventArgs"/> class. 
        /// </summary>
        /// <param name="item">The item instance.</param>
        public RadialMenuItemUncheckEventArgs(object item)
        {
            // Item has a private setter, so it is fixed here. The typed views always reflect this
            // value, and give null for any other type.
            Item = item;
        }
    }
}
