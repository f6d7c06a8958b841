/*
 * Keeps a string value and raises a flag on each assignment, so other code in the assembly can
 * tell whether Value was set.
 */
namespace C1.Web.MiviToBase
{
    using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.ComponentModel.Browsable(false)]
	public abstract class baseSerializer
	{
        [DefaultValue("")]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public string Value
        {
            get
            {
                return this.stringValue;
            }
            set
            {
                this.stringValue = value;
                // Assigning the same value still marks it modified; nothing here clears the flag.
                this.IsModified = true;
            }
        }

        private string stringValue = string.Empty;
        internal bool IsModified;
	}
}
