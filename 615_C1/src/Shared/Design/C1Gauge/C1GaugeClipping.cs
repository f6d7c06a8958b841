#region Using directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Xml;
using System.Windows.Forms;
using System.Web.UI;
using C1.Util.Localization;

#endregion

namespace C1.Shared.Design.C1Gauge {
	/// <summary>
	/// Represents a clipping for scale or face of gauge.
	/// </summary>
	internal class C1GaugeClipping : ICloneable {
		#region Fields

		/// <summary>
		/// The owner is set through OwnerInner and may be null; Redraw and FillShapeNames then do
		/// nothing.
		/// </summary>
		IGaugeElementOwner _owner;

		C1GaugeClipOperation _operation;

		double _scaleFactor = 1;

		string _shapeName = string.Empty;

		#endregion

		#region Propeties

		/// <summary>
		/// Gets the owner of this object.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Owner {
			get { return _owner; }
		}

		/// <summary>
		/// Gets or sets the name of a shape from which
		/// the clipping path will be built.
		/// </summary>
		[DefaultValue("")]
		public string ShapeName {
			get { return _shapeName; }
			set {
				// Null is stored as an empty string, so _shapeName is never null; ToString relies
				// on this.
				if (value == null) { value = string.Empty; }
				if (_shapeName != value){
					_shapeName = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the clip operation.
		/// </summary>
		[DefaultValue(C1GaugeClipOperation.None)]
		public C1GaugeClipOperation Operation {
			get { return _operation; }
			set {
				if (_operation != value) {
					_operation = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets scale factor for this shape.
		/// </summary>
		[DefaultValue(1d)]
		public double ScaleFactor {
			get { return _scaleFactor; }
			set {
				// Negative scale factors are ignored. Zero is accepted.
				if (_scaleFactor != value && value >= 0) {
					_scaleFactor = value;
					Redraw();
				}
			}
		}
		#endregion

		#region Events

		#endregion

		#region Inner classes

		#endregion

		#region Methods

		/// <summary>
		/// Constructs an <see cref="C1GaugeClipping"/> object.
		/// </summary>
		public C1GaugeClipping() {
		}

		/// <summary>
		/// Constructs an <see cref="C1GaugeClipping"/> object.
		/// </summary>
		/// <param name="shapeName">Name of the shape</param>
		/// <param name="operation">Operation</param>
		/// <param name="scaleFactor">Scale factor</param>
		public C1GaugeClipping(string shapeName, C1GaugeClipOperation operation, double scaleFactor) {
			// Unlike the ScaleFactor setter, this constructor does not reject negative scale
			// factors.
			_shapeName = shapeName != null ? shapeName : string.Empty;
			_operation = operation;
			_scaleFactor = scaleFactor;
		}

		internal void Load(XmlNode node) {
			ShapeName = XmlUtil.Read(node, "shapeName", string.Empty);

			string str = XmlUtil.Read(node, "operation", string.Empty);
			if (str.Length > 0) {
				// Enum.Parse throws on an unknown operation name, and the exception leaves the
				// load part-way done.
				Operation = (C1GaugeClipOperation)Enum.Parse(typeof(C1GaugeClipOperation), str);
			}
			else {
				Operation = C1GaugeClipOperation.None;
			}
			ScaleFactor = XmlUtil.Read(node, "scaleFactor", 1d);
		}

		internal void Save(XmlWriter writer) {
			writer.WriteStartElement("clipping");

			// Saving primitive properties:
			XmlUtil.Write(writer, "shapeName", ShapeName, string.Empty);
			if (Operation != C1GaugeClipOperation.None) {
				// The None operation is omitted, and Load maps a missing attribute back to None.
				writer.WriteAttributeString("operation", Operation.ToString());
			}
			XmlUtil.Write(writer, "scaleFactor", ScaleFactor, 1d);

			writer.WriteEndElement();
		}

		object ICloneable.Clone() {
			// The clone has no owner; the collection that receives it must set OwnerInner.
			return new C1GaugeClipping(_shapeName, _operation, _scaleFactor);
		}

		/// <summary>
		/// OBSOLETE. Gets a list of shape names that the <see cref="C1GaugeClipping"/>
		/// object can refer to.
		/// </summary>
		/// <param name="list"><see cref="IList"/> object.</param>
		[
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public void FillShapeNames(IList list) {
			// The list is cleared even when there is no owner, so it ends up empty rather than
			// keeping stale names.
			list.Clear();
			if (_owner != null) {
				C1GaugeBase gauge = _owner.Gauge;
				if (gauge != null) {
					// Gauge shapes are added before container shapes, both from the gauge and from
					// its container.
					GaugeUtil.AddShapeNames(list, gauge.FaceShapes, gauge.CoverShapes);
				}
				GaugeContainer container = _owner.GaugeContainer;
				if (container != null) {
					GaugeUtil.AddShapeNames(list, container.FaceShapes, container.CoverShapes);
				}
			}
		}

		public override string ToString() {
			string result;
			if (_shapeName.Length > 0) {
				result = string.Format("[{0}]: {1}", _shapeName, _operation);
			} else {
				result = string.Format("<{0}>: {1}", C1Localizer.GetString("this"), _operation);
			}
			// The suffix is added only when the scale factor differs from 1. For example, "[rim]:
			// None (*0.5)".
			if (_scaleFactor != 1) {
				result = string.Format("{0} (*{1})", result, _scaleFactor);
			}
			return result;
		}

		internal IGaugeElementOwner OwnerInner {
			get { return _owner; }
			set { _owner = value; }
		}

		internal void Redraw() {
			if (_owner != null) {
				// A change to a clipping passes true, so the owner invalidates its cache before
				// redrawing.
				_owner.Redraw(true);
			}
		}

		#endregion
	} // class C1GaugeClipping
}
