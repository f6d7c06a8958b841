/*
 * Base class for named, reusable gauge settings. Subclasses supply XML Load and Save, a factory
 * (CreateInstance) and a field copy (CopySettingsFrom). ICloneable.Clone combines the factory and
 * the field copy to make a copy of the same concrete type. Changes are reported to an optional
 * IGaugeNode owner through NotifyOwner, which does nothing while no owner is set.
 */
using System;
using System.Resources;
using System.Xml;
using C1.Win.C1Gauge.Localization;
using System.ComponentModel;

namespace C1.Win.C1Gauge
{
    /// <include file='C1.Win.C1Gauge.doc.xml' path='Doc/Types[@name="CommonItem"]'/>
    public abstract class CommonItem : ICloneable, IDisposable
    {
        string _name = string.Empty;
        /// <summary>
        /// Set only through OwnerInner, and exposed publicly as a plain object through Owner.
        /// </summary>
        private IGaugeNode owner;

        #region Constructor

        /// <summary>
        /// Creates new instance of <see cref="CommonItem"/> class.
        /// </summary>
        protected CommonItem()
        {
        }

        #endregion

        #region Persistence

        internal abstract void Load(XmlNode node);

        internal abstract void Save(XmlWriter writer);

        #endregion

        internal abstract CommonItem CreateInstance();

        internal abstract void CopySettingsFrom(CommonItem cbi);

        #region Public Properties

        /// <summary>
        /// Name associated with the common item.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue("")]
        [C1Description("CommonItem.Name", "Name associated with the common item.")]
        public string Name
        {
            get { return _name; }
            set
            {
                // Null is stored as an empty string, so Name never returns null.
                if (value == null)
                    value = string.Empty;
                if (_name != value)
                {
                    _name = value;
                    NotifyOwner();
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Owner
        {
            get
            {
                return owner;
            }
        }

        internal IGaugeNode OwnerInner
        {
            get
            {
                return this.owner;
            }
            set
            {
                this.owner = value;
            }
        }

        /// <summary>
        /// Calls to recalculate rendering.
        /// </summary>
        internal void NotifyOwner()
        {
            // Always asks the owner to refresh with true; with no owner, the change is only
            // stored.
            if (this.owner != null)
                this.owner.SetVisible(true);
        }
        #endregion

        internal virtual void Dispose()
        { }

        #region ICloneable Members

        /// <summary>
        /// The clone comes from CreateInstance, so it has the subclass's type and constructor
        /// defaults before it takes the copied fields. It starts with no owner, because the owner
        /// is set only through OwnerInner.
        /// </summary>
        object ICloneable.Clone()
        {
            CommonItem cbi = this.CreateInstance();
            cbi.CopySettingsFrom(this);
            return cbi;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Routes the public IDisposable call to the internal virtual Dispose, which does nothing
        /// here unless a subclass overrides it.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.Dispose();
        }

        #endregion
    }
}
