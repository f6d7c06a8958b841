using System;
using C1.FenleVel.Serialization;
using System.Xml;
using System.Xml.Serialization;
using C1.FenleVel.NativeSerialization;
using System.ComponentModel;

namespace C1.FenleVel
{
	/// <summary>
	/// Represents a container for other render objects that can have a vertical
	/// and a horizontal header chosen among its children.
	/// </summary>
	public class RenderArea : RenderObject
	{
		#region ** fields

		[XmlAttribute("HeaderVert")]
		[C1Reference]
		RenderObject _headerVert;

		[XmlAttribute("HeaderHorz")]
		[C1Reference]
		RenderObject _headerHorz;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int HeaderVertTag = 1001;

		/// <summary>
		/// The vertical header tag equals HeaderVertTag and the horizontal tag is one more, so the
		/// two stay distinct from base class field ids.
		/// </summary>
		const int FieldHieaderVert	= 1001;
		const int FieldHieaderHorz	= HeaderVertTag + 1;
		#endregion

		#region ** ctor
		/// <summary>
		/// Only for Xml Deserializer.
		/// </summary>
		public RenderArea()
			: this(null)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderArea(C1PrintDocument document)
			: base(document)
		{ }
		#endregion

		#region NativeSerialization
		internal override void NS_Serialize(NativeWriter ns)
		{
			base.NS_Serialize(ns);

			ns.Write(FieldHieaderVert, _headerVert);
			ns.Write(FieldHieaderHorz, _headerHorz);
		}

		internal override void NS_DeserializeProp(NativeReader ds)
		{
			switch (ds.PropId)
			{
				case FieldHieaderVert:
					// Headers are references, so they are resolved through a callback once the
					// referenced object is available.
					ds.ReadObject(delegate(object v)
					{ _headerVert = (RenderObject)v; });
					break;
				case FieldHieaderHorz:
					ds.ReadObject(delegate(object v)
					{ _headerHorz = (RenderObject)v; });
					break;
				default:
					//just pass field to base class
					base.NS_DeserializeProp(ds);
					break;
			}
		}
		#endregion

		#region ** object model
		/// <summary>
		/// Gets or sets the vertical header of this area. The header must be a child
		/// of this area or have no parent, in which case it is added to the children.
		/// </summary>
		public RenderObject HeaderVert
		{
			get { return _headerVert; }
			set
			{
				if (_headerVert == value)
					return;

				// A header must already be a child of this area or have no parent; an unparented
				// header is adopted as a child.
				if (value != null &&
					value.Parent != null && value.Parent != this)
                        throw new ArgumentException(Localization.Strings.RenderArea.Errors.OnlyChildCanBeHeader);
				_headerVert = value;
				if (_headerVert != null && _headerVert.Parent != this)
					Children.Add(_headerVert);
			}
		}

		/// <summary>
		/// Gets or sets the horizontal header of this area. The header must be a child
		/// of this area or have no parent, in which case it is added to the children.
		/// </summary>
		public RenderObject HeaderHorz
		{
			get { return _headerHorz; }
			set
			{
				if (_headerHorz == value)
					return;

				if (value != null &&
					value.Parent != null && value.Parent != this)
                        throw new ArgumentException(Localization.Strings.RenderArea.Errors.OnlyChildCanBeHeader);
				_headerHorz = value;
				if (_headerHorz != null && _headerHorz.Parent != this)
					Children.Add(_headerHorz);
			}
		}
		#endregion

		#region ** implementation
		// *** implementation
		protected override RenderObject CreateSame()
		{
			return new RenderArea(this.Document);
		}

		protected override int GetDefaultFlags()
		{
			// The default flags add bits 1 and 2 to the base defaults.
			return base.GetDefaultFlags() | 2 | 1;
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

			RenderArea ra = source as RenderArea;
			if (ra != null)
			{
				// Headers are remapped by their child index, so the copy's headers point at its
				// own children rather than the source's.
				MapChildren(ra, ra.HeaderVert, out _headerVert);
				MapChildren(ra, ra.HeaderHorz, out _headerHorz);
			}
		}

		internal override RenderFragment CreateFragment()
		{
			RenderFragment fr = new RenderAreaFragment((RenderObject)this);
			InitFragment(fr);
			return fr;
		}

		internal override FragmentResolvedInfo CreateResolvedInfo()
		{
			return new AreaResolvedInfo(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void ResolveChildrenDataBinding(RenderObject copiesParent, OutlineNode parentOutline)
		{
			base.ResolveChildrenDataBinding(copiesParent, parentOutline);

			RenderArea ra = copiesParent as RenderArea;
			if (ra != null)
			{
				ra.MapChildren(this, this.HeaderVert, out ra._headerVert);
				ra.MapChildren(this, this.HeaderHorz, out ra._headerHorz);
			}
		}

		/// <summary>
		/// Finds the child of this area at the same position that snapshot has in a. Gives null if
		/// there is no snapshot, this area has no children, or the index is out of range.
		/// </summary>
		private void MapChildren(RenderArea a, RenderObject snapshot, out RenderObject current)
		{
			if (snapshot == null || !this.HasChildren)
			{
				current = null;
				return;
			}
			int index = a.Children.IndexOf(snapshot);
			if (index >= 0 && index < this.Children.Count)
			{
				current = this.Children[index];
				return;
			}
			current = null;
		}
		#endregion

		#region ** resolved info
		internal AreaResolvedInfo ResolvedInfo
		{
			get { return (AreaResolvedInfo)base.ResolvedInfo; }
		}
		#endregion
	}
}
