using System;

namespace C1.C1Rtf.Objects
{
	internal	class RtfCellCollection : RtfCollection
	{
		// <summary>The row owning this cell list</summary>
		internal RtfCellCollection(RtfTableRow owner) : base(owner)
		{
		}
		//<summary>Gets or sets an RtfCell element from the this list with the given index.</summary>
		//<param name="index">The index of this RtfCell element in this list.</param>
		//<returns>An RtfCell element of this list.</returns> 
		public RtfCell this[int index]
		{
			get
			{    
				return  (RtfCell)base[index];
			}    
			set       
			{    
				base[index] = value;
			}    
		}    

		public override void Read(RtfReader br)
		{
			this.currentItem = this;
			while(br.Position < br.MaxPosition)
			{
				RtfElement obj = this.ReadItem(br);

				if (obj is RtfToken)
				{
					if (obj.Name == "*")
					{
						return;
					}
				}
			}
		}
			
		public override void Write(RtfWriter bw)
		{
			base.Write(bw);
		}

		/// <summary>Returns the the rtf content of this object.</summary>
		/// <returns>The string that represents the rtf contenct of this object.</returns>
		public override string ToString()
		{
			return base.ToString();
		}

		/// <summary>Protected member used by the list interface member to add a new element.</summary>
		/// <param name="rtfElement">The rtf element to add.</param>
		/// <return></return>
		protected internal override void ValidateItem(RtfElement rtfElement)
		{
			if (!(rtfElement is RtfCell))
			{
				throw (new ArgumentException("Need real RTF cell object."));
			}
			base.ValidateItem(rtfElement);
		}
	}

}
