using System.Runtime.Serialization;

namespace C1.DataEngine
{
    /// <summary>
    /// Table that holds the source data of the workspace.
    /// </summary>
    [DataContract]
    public class BaseTable : Table
    {
        public BaseTable(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Adds nothing to Table's initialization.
        /// </summary>
        internal override void Initialize(object context)
        {
            base.Initialize(context);
        }
    }
}
