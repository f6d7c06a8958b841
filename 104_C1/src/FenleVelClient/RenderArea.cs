/*
 * Defines a render object container that can name two of its own children as sticky vertical and
 * horizontal headers. The headers are held as references to children: the public setters refuse an
 * object with another parent and add it to Children, serialization writes them as references after
 * the base properties, and deserialization resolves them through callbacks that set the fields
 * directly. When one area is copied from another, each header is matched to the child at the same
 * position in the new child list.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using C1.FenleVelClient.Serialization;
using System.Drawing.Design;
using System.ComponentModel;
using C1.FenleVelClient.NativeSerialization;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
	[DoNotObfuscate]
	class RenderArea : RenderObject
	{	
		#region Serialization

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 1001;

		const int c_pidHeaderVert = c_pidFirst;
		const int c_pidHeaderHorz = c_pidFirst + 1;

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);

			writer.WriteRefProp(c_pidHeaderVert, headerVert);
			writer.WriteRefProp(c_pidHeaderHorz, headerHorz);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidHeaderVert:
					reader.ReadRef(Set_HeaderVert);
					break;
				case c_pidHeaderHorz:
					reader.ReadRef(Set_HeaderHorz);
					break;
				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}

		/// <summary>
		/// Finds the header's position in source.Children and takes the child at that same position
		/// here. For example, a header at index 2 in the source maps to Children[2] when this area
		/// has at least three children. The result is null if the header is null, this area has no
		/// children, or the index is out of range.
		/// </summary>
		void Get_Headers(RenderArea source, RenderObject headerFromSource, out RenderObject header)
		{
			if (headerFromSource == null || !HasChildren)
			{
				header = null;
				return;
			}

			int index = source.Children.IndexOf(headerFromSource);
			if (index >= 0 && index < Children.Count)
				header = Children[index];
			else
				header = null;
		}

		#endregion

		public RenderArea()
			: this(null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderArea(C1PrintDocument document)
			: base(document)
		{
		}

		protected override RenderObject CreateSame()
		{
			return new RenderArea(Document);
		}

		protected override int GetDefaultFlags()
		{
			return base.GetDefaultFlags()
				| 2
				| 1;
		}

		protected override SplitBehaviorEnum GetDefaultSplitHorzBehavior()
		{
			return SplitBehaviorEnum.SplitIfNeeded;
		}

		protected override SplitBehaviorEnum GetDefaultSplitVertBehavior()
		{
			return SplitBehaviorEnum.SplitIfNeeded;
		}

		protected override Unit GetDefaultWidth()
		{
			return new Unit(LengthRef.Predefined.ParentWidth);
		}

		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

			// Runs after the base copy so children are in place before headers are looked up by
			// position; when the source is not a RenderArea the headers are left unchanged.
			RenderArea renderArea = source as RenderArea;
			if (renderArea != null)
			{
				Get_Headers(renderArea, renderArea.HeaderVert, out this.headerVert);
				Get_Headers(renderArea, renderArea.HeaderHorz, out this.headerHorz);
			}
		}

		[XmlAttribute("HeaderVert"), C1Reference]
		RenderObject headerVert;
		[XmlAttribute("HeaderHorz"), C1Reference]
		RenderObject headerHorz;

		/// <summary>
		/// Fetches or sets <see cref="RenderObject"/> object to be used as "stick" vertical header.
		/// </summary>
		public RenderObject HeaderVert
		{
			get { return headerVert; }
			set
			{
				// Assigning the current header does nothing.
				if (headerVert == value)
					return;

				// An object owned by another parent is refused; an unparented one is added as a
				// child below.
				if (value != null && value.Parent != null && value.Parent != this)
					throw new ArgumentException("Only child object of RenderArea can be specified as its header.");

				// Setting null only clears the reference; the former header stays in Children.
				headerVert = value;
				if (headerVert != null && headerVert.Parent != this)
				{
					Children.Add(headerVert);
				}
			}
		}

		/// <summary>
		/// Fetches or sets <see cref="RenderObject"/> object to be used as "stick" horizontal header.
		/// </summary>
		public RenderObject HeaderHorz
		{
			get { return headerHorz; }
			set
			{
				if (headerHorz == value)
					return;

				// Same rules as HeaderVert: the object must have no parent or be a child of this
				// area.
				if (value != null && value.Parent != null && value.Parent != this)
					throw new ArgumentException("Only child object of RenderArea can be specified as its header.");

				headerHorz = value;
				if (headerHorz != null && headerHorz.Parent != this)
				{
					Children.Add(headerHorz);
				}
			}
		}

		void Set_HeaderVert(object value) // called by deserializer
		{
			// Assigns the field directly, skipping the setter's parent check and Children.Add.
			this.headerVert = (RenderObject)value;
		}

		void Set_HeaderHorz(object value) // called by deserializer
		{
			this.headerHorz = (RenderObject)value;
		}
	}
}
