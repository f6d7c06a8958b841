using System.ComponentModel;
using C1.Xaml.Document;
using C1.Xaml.Document.Serialization;

namespace C1.Xaml.FlexReport.FlexChart
{
    /// <summary>
    /// Represents the base class for all chart non control objects.
    /// </summary>
    public abstract class ChartNamedObject : ChartObject, INamedObject
    {
        private string _name;

        /// <summary>
        /// Sets <see cref="Name"/> property value.
        /// </summary>
        /// <param name="value">The new <see cref="ChartNamedObject"/> name.</param>
        protected virtual void SetName(string value)
        {
            (Owner as INamedObjectOwner)?.CheckName(this, _name, value);
            // The owner's check runs before the assignment, so it sees both the old and the new
            // name and may throw to reject a duplicate before anything changes.
            _name = value;
        }

        /// <summary>
        /// Returns a copy of this <see cref="ChartNamedObject"/> object.
        /// </summary>
        /// <returns>A copy of this <see cref="ChartNamedObject"/> object</returns>
        public ChartNamedObject Clone()
        {
            // CreateSame builds an empty object of the same concrete type, which AssignFrom then
            // fills, so a subclass only needs to override these two.
            ChartNamedObject clone = (ChartNamedObject)CreateSame();
            clone.AssignFrom(this);
            return clone;
        }

        /// <summary>
        /// Gets or sets the unique name of the <see cref="ChartNamedObject"/>.
        /// </summary>
        [DefaultValue(null)]
        public string Name
        {
            get { return _name; }
            set
            {
                // Setting the same name again skips the owner's uniqueness check entirely.
                if (_name == value)
                {
                    return;
                }

                SetName(value);
            }
        }

        #region Serialization

        private static readonly PropsTable<ChartNamedObject> s_PropsTable = new PropsTable<ChartNamedObject>();

        internal class PropsTable<T> : C1PropsTable<T> where T : ChartNamedObject
        {
            public const string c_Name = "Name";

            public PropsTable()
            {
                RegisterProp(c_Name,
                (w, o) =>
                {
                    // A null or empty name is not written, so it loads back as null.
                    w.WriteIfNotNullOrEmpty(c_Name, o._name);
                },
                (r, o) =>
                {
                    // Loading assigns the field directly, bypassing SetName, so no uniqueness
                    // check runs on names read from a report definition.
                    o._name = r.ReadString();
                });
            }
        }
        #endregion
    }
}
