using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.Data.Entities
{
    /// <summary>
    /// Extends the properties of a ClientViewSource to apply to the EntityViewSource class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class EntityViewSourceProperties : ViewSourceProperties
    {
        /// <summary>
        /// Gets or sets the name of the entity set to load entities from.
        /// </summary>
        [Description("Gets or sets the name of the entity set to load entities from.")]
        [Category("Common")]
        [DefaultValue("")]
        [TypeConverter("C1.Data.Design.EntitySetNameTypeConverter, " + AppStatic.DesignAssemblyName)]
        public string EntitySetName
        {
            get
            {
                return _entitySetName;
            }
            set
            {
                // Changing the entity set can change Name when no NameOverride is set, so the
                // duplicate check has to run against the new value.
                var oldName = _entitySetName;
                _entitySetName = value;
                if (!ValidateName())
                {
                    // Rolls back so that a rejected entity set name leaves the previous value in
                    // place.
                    _entitySetName = oldName;
                    throw new ArgumentException(C1.Data.EMData.C1DataSource_DuplicateName);
                }
            }
        }

        /// <summary>
        /// Gets the name of the <see cref="ClientViewSource"/>.
        /// </summary>
        [Category("Common")]
        public override string Name
        {
            // Name precedence is NameOverride, then EntitySetName, then the class name. For
            // example, with no override and set "Products", Name is "Products".
            get
            {
                if (!string.IsNullOrEmpty(this.NameOverride))
                {
                    return this.NameOverride;
                }
                if ((!string.IsNullOrEmpty(this.EntitySetName)))
                {
                    return EntitySetName;
                }
                // The type name fallback is shared by every unnamed instance of the same class.
                return this.GetType().Name;
            }
        }

        string _entitySetName = string.Empty;

        /// <summary>
        /// Creates a new instance of the EntityViewSourceProperties class.
        /// </summary>
        public EntityViewSourceProperties()
        {
        }

        internal override void InitProperties(C1.Data.DataSource.ClientViewSource cvs)
        {
            // The base copy runs first, then the cast requires the runtime view to be an
            // EntityViewSource, or it throws InvalidCastException.
            base.InitProperties(cvs);
            ((C1.Data.Entities.EntityViewSource)cvs).EntitySetName = this.EntitySetName;
        }
    }
}
