using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Represents a zoom algorithm for controls
    /// </summary>
    public abstract class ZoomPolicy
    {
        private bool _enabled = true;

        /// <summary>
        /// When overriden in a derived class, gets the type of this zoom policy works for.
        /// </summary>
        [Browsable(false)]
        public abstract Type TargetType { get; }
        /// <summary>
        /// Fallback name match used by IsForType only when TargetType is null; compared against
        /// Type.FullName, so "Control" matches no framework type whose full name is
        /// namespace-qualified.
        /// </summary>
        internal virtual string TargetTypeFullName
        {
            get
            {
                return "Control";
            }
        }

        /// <summary>
        /// Gets or sets value indicating whether enable the zoom function for the related control.
        /// </summary>
        [DefaultValue(true)]
        public bool Enabled
        {
            get
            {
                return this._enabled;
            }
            set
            {
                this._enabled = value;
            }
        }

        /// <summary>
        /// Exact type match only: a policy for Control does not match a Button, so subclasses need
        /// their own lookup.
        /// </summary>
        internal bool IsForType(Type type)
        {
            if (this.TargetType != null)
            {
                return this.TargetType == type;
            }
            return TargetTypeFullName == type.FullName;
        }

        /// <summary>
        /// When overriden in a derived class, gets a value indicating whether this zoom policy
        /// allows zoom for the specified control.
        /// </summary>
        public virtual bool CanZoom(Control control)
        {
            return true;
        }

        /// <summary>
        /// When overriden in a derived class, gets a value indicating whether this zoom policy
        /// allows zoom the child control of the specified control.
        /// </summary>
        public virtual bool CanZoomChildren(Control control)
        {
            return true;
        }

        /// <summary>
        /// When overriden in a derived class, zooms the layout properties of the specified control
        /// using the specified <see cref="ZoomBoundsInfo"/> object that contains the information
        /// of the zoom operation.
        /// </summary>
        public virtual void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            // The target rectangle is computed from CurrentBounds before the size limits change,
            // so the new limits cannot clip it.
            Rectangle targetBounds = infos.Zoom(infos.CurrentBounds);
            // An empty MaximumSize or MinimumSize means no limit and is left unscaled; scaling
            // only set limits keeps SetBounds from being clamped to the old ones.
            if (!control.MaximumSize.IsEmpty)
            {
                control.MaximumSize = infos.Zoom(control.MaximumSize);
            }
            if (!control.MinimumSize.IsEmpty)
            {
                control.MinimumSize = infos.Zoom(control.MinimumSize);
            }
            control.SetBounds(targetBounds.X, targetBounds.Y, targetBounds.Width, targetBounds.Height);
            // Padding is scaled from CurrentFactor to TargetFactor after the bounds are set.
            ZoomSizeHelper.ZoomPadding(control, infos.CurrentFactor, infos.TargetFactor);            
        }

        /// <summary>
        /// When overriden in a derived class, zooms the specified font of the control.
        /// </summary>
        public virtual void ZoomFont(Control control, ZoomFontInfo infos)
        {
            Font source = control.Font;
            // Failures while building or assigning the font are swallowed so one control cannot
            // stop the whole zoom pass.
            try
            {
                Font target = infos.Zoom(source);
                control.Font = target;
            }
            catch { }
        }

        /// <summary>
        /// When overriden in a derived class, preforms the necessary operation to initialize  
        /// the control. This method is invoked before zoom the control layout, and a  
        /// <see cref="Terminate"/> method will be called after it.
        /// </summary>
        /// <param name="control"></param>
        public virtual void Initialize(Control control)
        { }

        /// <summary>
        /// When overriden in a derived class, preforms the necessary operation to uninitialize  
        /// the control. This method is invoked after zoom the control layout, and it will
        /// invoked after call <see cref="Initialize"/> method.
        /// </summary>
        /// <param name="control"></param>
        public virtual void Terminate(Control control)
        { }

        /// <summary>
        /// Determines whether the property changes its value.
        /// </summary>
        /// <param name="obj">The component with the property to be examined for persistence.</param>
        /// <param name="propertyName">The property to be examined for persistence.</param>
        /// <returns>
        /// true if the property should be persisted; otherwise, false.
        /// </returns>
	    public static bool ShouldSerializeValue(object obj, string propertyName)
        {
            // Throws if the property name does not exist on obj, since the indexer then yields
            // null.
            PropertyDescriptor prop = TypeDescriptor.GetProperties(obj)[propertyName];
            return prop.ShouldSerializeValue(obj);
        }

        /// <summary>
        /// Returns a collection of child controls for the specified control.
        /// </summary>
        /// <param name="control">The control to be retrieved its child controls.</param>
        /// <returns>The collection of child controls.</returns>
        public virtual IEnumerable<Control> GetChildren(Control control)
        {
            // Lazily yields the direct children only; callers recurse for deeper levels.
            if (control.Controls != null)
                foreach (Control child in control.Controls)
                {
                        yield return child;
                }
        }    
    }
}
