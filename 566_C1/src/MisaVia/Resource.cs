using System;

namespace C1.MisaVia
{
	#region Resource

	/// <summary>
	/// Represents a resource for appointment.
	/// </summary>
	public class Resource : BaseObject
	{
		/// <summary>
		/// Constructs an instance of the Resource class.
		/// </summary>
		/// <param name="key"></param>
		public Resource(int key)
			: this()
		{
			// Identifies the resource by an integer index.
			this.SetIndex(key);
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="Resource"/> class.
        /// </summary>
        /// <param name="key">The resource key.</param>
        public Resource(Guid key)
            : this()
        {
            // Identifies the resource by a Guid instead of an index.
            this.SetId(key);
        }

        /// <summary>
		/// Constructs an instance of the Resource class.
		/// </summary>
		public Resource()
			: base()
		{
		}
	} 
	#endregion
}
