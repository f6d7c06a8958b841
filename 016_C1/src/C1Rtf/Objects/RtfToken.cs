namespace C1.C1Rtf.Objects
{
    /// <summary>Represents an rtf command object</summary>
    internal abstract class RtfToken : RtfElement
    {
		#region Constructors

		/// <summary>Protected constructor</summary>
        protected RtfToken() : base()
        {
        }

		/// <summary>Protected constructor</summary>
		/// <param name="name">Name of this rtf command object</param>
        protected RtfToken(string name) : base(name, null)
        {
        }

        /// <summary>Protected constructor</summary>
        /// <param name="value">Value held in this rtf command object when there is not name</param>
        protected RtfToken(object value) : base(null, value)
        {
        }

		/// <summary>Protected constructor</summary>
		/// <param name="name">Name of this rtf command object</param>
		/// <param name="value">Value held in this rtf command object</param>
        protected RtfToken(string name, object value)
		{
			this.keywordName = name;
			this.objectValue = value;
		}
		#endregion
		#region Properties

		/// <summary>
		/// This is expected to return an value object of this rtf command object.
		/// This method should be overriden when this rtf command object has a value.
		/// By default returns null. 
		/// </summary>
		internal object NullValue
		{
			get
			{
				return null;
			}

		}
		#endregion

        public override string ToString()
        {
			return base.ToString();
		}
    }

}
