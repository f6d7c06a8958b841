using System.IO;
using System.Text;
using C1.C1Rtf.Objects;

namespace C1.C1Rtf.Objects
{
    /// <summary>
    /// Represents an abstract of "node" objects which held together
    /// a tree of objects and leafs. (Composite design pattern)
    /// 
    /// Here are implemented the base operation of this basic element and also 
    /// that should be shared by the its childs.
    /// E.g, theres is common to every object to not knows how to load/write from/to a stream.
    /// </summary>
    internal abstract partial class RtfElement
    {
		#region Variables declaration

		internal object objectValue = null;
		internal string keywordName = null;
		private bool hasSpace = false;
		private bool hasSemicolon = false;
		internal RtfElement owner = null;
		#endregion
		#region Constructors

		/// <summary>empty constructor</summary>
		protected RtfElement()
		{
		}

		/// <summary>Protected constructor</summary>
		/// <param name="name">Name of this rtf element</param>
		protected RtfElement(string name) : this(name, null)
		{
		}

		/// <summary>Protected constructor</summary>
		/// <param name="value">Value held in this rtf element when there is not name</param>
		protected RtfElement(object value) : this(null, value)
		{
		}

		/// <summary>Protected constructor</summary>
		/// <param name="name">Name of this rtf element</param>
		/// <param name="value">Value held in this rtf element</param>
		protected RtfElement(string name, object value)
		{
			this.keywordName = name;
			this.objectValue = value;
		}
		#endregion
		#region Properties

        /// <summary>
        /// Gets an indicator of the object is empty
        /// Answer true if string and char are null
        /// The value member does not matter.
        /// </summary>
        public virtual bool IsEmpty
		{
			get
			{
				return (this.keywordName == null && this.objectValue == null);
			}
		}

		/// <summary>
		/// Gets the name of this rtf element, or empty if there is not name
		/// </summary>
		public string Name
		{
			get
			{
				if (this.keywordName != null)
				{
					return this.keywordName;
				}
				return "";
			}
		}
		/// <summary>
		/// The value of object, witch this rtf element holds.
		/// Expects alwys an string or char value only. 
		/// </summary>
		protected internal virtual object Value
		{
			get
			{
				return this.objectValue;
			}
			set	
			{
				this.objectValue = value;
			}
		}
		/// <summary>
		/// Separator set to true when a space is present at the end of this rtf element
		/// Separator set to false when there is no space at the end of these rtf elements
		/// </summary>
		protected internal virtual bool HasSpace
		{
			get
			{
				return this.hasSpace;
			}
			set	
			{
				this.hasSpace = value;
			}
		}
		/// <summary>
		/// Separator set to true when a semicolom is present at the end of this rtf element
		/// Separator set to false when there is no space at the end of these rtf element
		/// </summary>
		protected internal virtual bool HasSemicolon
		{
			get
			{
				return this.hasSemicolon;
			}
			set	
			{
				this.hasSemicolon = value;
			}
		}
		/// <summary>
		/// The parent rtf element of this rtf element in the tree hierarchy.
		/// </summary>
		internal RtfElement Parent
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
        /// Returns the document that contains this element.
        /// </summary>
        protected internal virtual C1.C1Rtf.RtfDocument Document
        {
            get
            {
                for (RtfElement rtfElement = this.owner; rtfElement != null; rtfElement = rtfElement.Parent)
                {
                    if (rtfElement is RtfDocument)
                    {
                        return ((RtfDocument)rtfElement).Document;
                    }
                }
                return null;    // no document
            }
        }
		#endregion
    	/// <summary>
    	/// Abstract method; Reads from a BufferedInputStream the contents of
    	/// this object and fill up the state of this object with these data.
    	/// </summary>
        /// <param name="br">BufferedInputStream to read the data from (with internal pointer set properly)</param>
    	public abstract void Read(RtfReader br);
		/// <summary>
        /// Abstract method; Ask this object of itself to write its contents into the passed byte array (at offset).
		/// </summary>
		/// <param name="bw">Is the output writer</param>
		public abstract void Write(RtfWriter bw);

        /// <summary>
        /// This method is called in order to do previous and early checks and remove unused info before writing.
        /// </summary>
        /// <param name="document">the document</param>
        public virtual void BeforeWrite(C1.C1Rtf.RtfDocument document)
        {
        }

		/// <summary>Returns a string representation of this rtf element.</summary>
		/// <returns>A string representation of this rtf element</returns>
		public override string ToString()
		{
			using (MemoryStream tmpStream = new MemoryStream())
			{
				using (RtfWriter br = new RtfWriter(tmpStream, Encoding.Unicode))
				{
					this.BeforeWrite(this.Document);
					this.Write(br);
					return new string(Encoding.Unicode.GetChars(tmpStream.ToArray()));
				}
			}
		}
	}

}
