using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing.Design;
using C1.Win.C1Gauge.Design;
using C1.Win.C1Gauge.Localization;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Encapsulates information about clipping. Clipping with a shape lets you identify those regions of the face, 
	/// cap, and other elements that are not covered in the specified shape. The regions of the elements that are 
	/// not covered are reset. Clipping enables you, for example, to generate gauges with cylinder shaped needles.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(ClippingConverter))]
	public class C1GaugeClipping : ICloneable
	{
		//--------------------------------------------------------------------
		#region ** fields

		private string _shapeName = string.Empty; // by default clipping relates to this element itself
		private C1GaugeClipOperation _clipOperation;
		private double _scale = 1;

		private IGaugeNode _owner;

		#endregion

		//--------------------------------------------------------------------
		#region ** ctor

		/// <summary>
		/// Creates a new instance of the C1GaugeClipping class.
		/// </summary>
		public C1GaugeClipping()
		{
		}

		/// <summary>
		/// Creates a new instance of the C1GaugeClipping class with the specified settings.
		/// </summary>
		/// <param name="shapeName">Name of the Shape that is used for clipping. Empty string references the owner element.</param>
		/// <param name="operation">Specifies how the source and the given clipping regions are combined</param>
		/// <param name="scaleFactor">Scale factor for the given Shape when it is used for clipping. </param>
		public C1GaugeClipping(string shapeName, C1GaugeClipOperation operation, double scaleFactor)
		{
			// A null shape name is stored as empty, which means the owner element itself, so
			// ShapeName is never null.
			_shapeName = shapeName == null ? string.Empty : shapeName;
			_clipOperation = operation;
			// The scale is not range-checked here, unlike the ScaleFactor setter, which ignores
			// negative values.
			this._scale = scaleFactor;
		}

		#endregion

		//--------------------------------------------------------------------
		#region ** implementation

		internal void ReadXml(XmlNode node)
		{
			// Each value goes through its property setter, so null names, negative scales and the
			// owner invalidation are handled the same as for user edits.
			this.ShapeName = GaugeXmlHelper.ReadStringAttribute(node, "shapeName", string.Empty);
			string p = GaugeXmlHelper.ReadStringAttribute(node, "operation", string.Empty);
			// A missing or empty "operation" attribute means None, matching WriteXml, which leaves
			// the attribute out for None.
			if (p.Length > 0)
				this.Operation = (C1GaugeClipOperation)Enum.Parse(typeof(C1GaugeClipOperation), p);
			else
				this.Operation = C1GaugeClipOperation.None;
			this.ScaleFactor = GaugeXmlHelper.ReadDoubleAttribute(node, "scaleFactor", 1d);
		}
		internal void WriteXml(XmlWriter writer)
		{
			// Attributes equal to their defaults (empty name, None, scale 1) are not written, and
			// ReadXml restores those same defaults when they are absent.
			writer.WriteStartElement("clipping");
			GaugeXmlHelper.WriteStringAttribute(writer, "shapeName", this.ShapeName, string.Empty);
			if (this.Operation != C1GaugeClipOperation.None)
				writer.WriteAttributeString("operation", this.Operation.ToString());
			GaugeXmlHelper.WriteDoubleAttribute(writer, "scaleFactor", this.ScaleFactor, 1d);
			writer.WriteEndElement();
		}

		#endregion

		//--------------------------------------------------------------------
		#region ** ICloneable

		object ICloneable.Clone()
		{
			// The clone has no owner; whoever takes it must set OwnerInner before changes can
			// invalidate anything.
			return new C1GaugeClipping(_shapeName, _clipOperation, _scale);
		}

		#endregion

		//--------------------------------------------------------------------
		#region ** object model
        /// <summary>
        /// Gets the element that owns this clipping.
        /// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Owner
		{
			get { return _owner; }
		}

		/// <summary>
        /// Name of the Shape that is used for clipping. Empty string references the owner element.
		/// </summary>
		[DefaultValue("")]
		[C1Description("C1GaugeClipping.ShapeName", "Specifies the name of a Shape that is used for clipping (empty string references the owner element).")]
		[Editor(typeof(C1.Win.C1Gauge.Design.GaugeShapeNameEditor), typeof(UITypeEditor))]
		[C1Category("Clipping")]
		public string ShapeName
		{
			get
			{
				return _shapeName;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (this._shapeName != value)
				{
					this._shapeName = value;
					this.Invalidate();
				}
			}
		}

        /// <summary>
        /// Specifies how the source and the given clipping regions are combined.
        /// </summary>
		[C1Description("C1GaugeClipping.Operation", "Specifies how the source and given clipping regions are combined.")]
		[DefaultValue(C1GaugeClipOperation.None)]
		[C1Category("Clipping")]
		public C1GaugeClipOperation Operation
		{
			get { return this._clipOperation; }
			set
			{
				if (this._clipOperation != value)
				{
					this._clipOperation = value;
					this.Invalidate();
				}
			}
		}

        /// <summary>
        /// Scale factor for the given Shape when it is used for clipping. 
        /// </summary>
		[C1Category("Clipping")]
		[DefaultValue(1d)]
		[C1Description("C1GaugeClipping.ScaleFactor", "Specifies the scale factor for the given Shape when it is used for clipping.")]
		public double ScaleFactor
		{
			get { return this._scale; }
			set
			{
				// Negative values are ignored silently rather than rejected, so the old scale
				// stays; zero is accepted.
				if (this._scale != value && value >= 0)
				{
					this._scale = value;
					this.Invalidate();
				}
			}
		}

        /// <summary>
        /// Fills the passed list with the names of the shapes that can be used for clipping.
        /// This method is used internally.
        /// </summary>
        /// <param name="list">A list to fill with shape names.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FillShapeNames(IList list)
		{
			// The list is cleared even when there is no owner, so callers always get only the
			// current names.
			list.Clear();
			if (_owner != null)
			{
				C1GaugeBase g = _owner.NotifyOwner();
				if (g != null)
					GaugeUtils.CollectShapeNames(list, g.FaceShapes, g.CoverShapes);
				// Names from the gauge and from the host are both added to the same list, so a
				// name may appear twice.
				GaugeContainer2 elem = _owner.GetHost();
				if (elem != null)
					GaugeUtils.CollectShapeNames(list, elem.FaceShapes(), elem.CoverShapes());
			}
		}

		/// <summary>
		/// Returns the C1GaugeClipping description as a string.
		/// </summary>
		/// <returns>Returns the C1GaugeClipping description as a string.</returns>
		public override string ToString()
		{
			string s;
			if (this._shapeName.Length > 0)
				s = string.Format("[{0}]: {1}", this._shapeName, this._clipOperation);
			else
				s = string.Format("<{0}>: {1}", "this", this._clipOperation);
			// Example: shape "Cap", operation None, scale 0.5 gives "[Cap]: None (*0.5)"; a scale
			// of exactly 1 adds nothing.
			if (_scale != 1)
				s = string.Format("{0} (*{1})", s, _scale);
			return s;
		}

		internal IGaugeNode OwnerInner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		internal void Invalidate()
		{
			// Every change marks the owner visible again so it redraws; with no owner a change is
			// only stored.
			if (_owner != null)
				_owner.SetVisible(true);
		}
		#endregion
	}
}
