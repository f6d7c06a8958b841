using System;
using System.Collections;

namespace C1.C1Rtf.Objects
{
	internal abstract class RtfCollection : RtfGroup3, IEnumerable
	{
		private ArrayList	items = null;
		internal RtfCollection() : base()
		{
			this.items = new ArrayList();
		}

		internal RtfCollection(RtfElement owner) : this()
		{
			this.owner = owner;
		}
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return items.GetEnumerator();
		}

			//<summary> Gets the number of rtf elements contained in the list.</summary>
		public override int Count
		{ 
			get
			{
				return items.Count;
			}
		}  
         
		/// <summary>Gets or sets a rtf element from the list with the given index.</summary>
		/// <param name="index">The index of  this rtf element to get or set.</param>
		/// <returns>A rtf element from the list.</returns> 

		public virtual RtfElement this[int index]
		{
			get
			{
				return (RtfElement)items[index];
			}
			set
			{
				if (items[index] != value)
				{
					this.ValidateItem(value);
					items[index] = value;
				}
			}
		}		
		

		/// <summary>Adds a rtf element to the list.</summary>
		/// <param name="obj">The rtf element to add to the list.</param> 
		/// <returns>Zero-based index of this rtf element in the list.</returns>
		public override int Add(RtfElement obj) 
		{    
			this.ValidateItem(obj);
			int retVal = items.Add(obj);
			this.currentItem = obj;

			return retVal;
		}

		/// <summary>Removes all rtf elements from the list.</summary>
		/// <return></return> 
		public virtual void Clear() 
		{    
			items.Clear();
		}    

		/// <summary>Determines whether a given rtf element is in the list.</summary>
		/// <param name="rtfElement">The rtf element to locate in the list. </param> 
		/// <returns>True if found in the list, false otherwise.</returns>
		public bool Contains(RtfElement rtfElement) 
		{    
			return items.Contains(rtfElement);
		}    

		/// <summary>Searches for a given rtf element's zero-based index.</summary>
		/// <param name="rtfElement">The rtf element to locate the index for the list. </param> 
		/// <returns>The zero-based index of the given rtf element, if found. -1 otherwise.</returns> 
		public int IndexOf(RtfElement rtfElement) 
		{    
			return items.IndexOf(rtfElement);
		}    

		/// <summary>Inserts a rtf element into the list at the specified index.</summary>
		/// <param name="index">The index to insert the rtf element.</param>
		/// <param name="rtfElement">The rtf element to insert into the list.</param> 
		/// <return></return>
		public void InsertAt(int index, RtfElement rtfElement) 
		{    
			this.ValidateItem(rtfElement);
			items.Insert(index, rtfElement);    
			this.currentItem = rtfElement;
		}    

		/// <summary>Removes the first occurrence of a rtf element from the list.</summary>
		/// <param name="rtfElement">The rtf element to remove from the list.</param> 
		/// <return></return>
		public void RemoveItem(RtfElement rtfElement) 
		{    
			items.Remove(rtfElement);
		}    

		/// <summary>Removes the rtf element at the specified index.</summary>
		/// <param name="index">The zero-based index of the rtf element to remove.</param> 
		/// <return></return>
		public void RemoveItemAt(int index) 
		{    
			items.RemoveAt(index);
		}    

		/// <summary>Gets an indicator of whether the list is empty</summary>
		/// <returns>True if number of rtf elements is 0, false otherwise.</returns> 
		public override bool IsEmpty
		{ 
			get
			{
				return items.Count == 0;
			}
		}  

		/// <summary>
		/// This is always false because sequence are expected to have 
		/// those separators chars
		/// </summary>
		protected internal override bool HasSpace
		{
			get
			{
				return false;
			}
			set
			{ 
				// This setter is suppressed cause we expect to
				// stay always with false
			}

		}

		protected internal override bool HasSemicolon
		{
			get
			{
				return false;
			}
			set
			{ 
				// This setter is suppressed cause we expect to
				// stay always with false
			}

		}
		#region Operations


		/// <summary>
		/// Helper member which pupulates this collection of
        /// rtf element objects by reading the Rtf formated code
        /// from the reader.
		/// </summary>
        /// <param name="br">Is the source reader</param>
		public override void Read(RtfReader br)
		{
            this.currentItem = this;
            while (br.Position < br.MaxPosition)
            {
                RtfElement obj = this.ReadItem(br);
                if (obj is RtfToken)
                {
                    if (obj.Name == "*")
                    {
						// Skip rest of group
						return;
                    }
                }
            }
		}

		/// <summary>
        /// Ask it self to write its state into a output writer
		/// </summary>
		/// <param name="bw">Rtf buffer to load contents into</param>
		public override void Write(RtfWriter bw)
		{
			for (int i = 0; i < items.Count; i++)
			{
				RtfElement obj = (RtfElement)items[i];

				// recursive writing
				obj.Write(bw);

				// Add space and semicolon
				if (obj.HasSpace)
				{
					bw.Write(' ');
				}
				if (obj.HasSemicolon)
				{
					bw.Write(';');
				}
			}
		}

        /// <summary>
        /// This method is called after setting the document property.
        /// The purpose is to be able to inherit the document to all elements, 
        /// whenever this is done.
        /// </summary>
        /// <param name="document">The RtfDocument</param>
        public override void BeforeWrite(C1.C1Rtf.RtfDocument document)
        {
            for (int i = 0; i < items.Count; i++)
            {
                ((RtfElement)items[i]).BeforeWrite(document);
            }
        }

		/// <summary>
        /// Returns the rtf content of this object
		/// </summary>
		/// <returns>string content of this object.</returns>
		public override string ToString()
		{
			return base.ToString();
		}

		/// <summary>
		/// Protected member used by the list interface member to add a new element.
		/// Overrides need to ensure the correct type of element is added to the list.
		/// </summary>
		/// <param name="rtfElement">Is the rtf element to add</param>
		protected internal virtual void ValidateItem(RtfElement rtfElement)
		{
            if (rtfElement == null)
            {
                throw (new ArgumentException("Need real RTF object."));
            }
            
			rtfElement.Parent = owner;
		}
		#endregion
	}

}
