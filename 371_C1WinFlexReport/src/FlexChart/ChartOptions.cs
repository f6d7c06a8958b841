/*
 * Holds chart-wide options: whether nulls are interpolated, the cluster size, and the minimum and
 * maximum bubble sizes. Each value starts at a constant default. ShouldSerialize and Reset compare
 * against these defaults or restore them. The property setters notify the owning field only when a
 * value really changes. A private props table saves and loads the four values under fixed keys.
 * CopyTo pushes them onto a runtime chart options object.
 */
using ComponentModel = System.ComponentModel;
using FlexReport = C1.Win.FlexReport;
using Obfuscation = System.Reflection.ObfuscationAttribute;
using System;
using C1.Win.BeldaTor.Serialization;
using C1.Win.FlexReport.Serialization;

namespace C1.Win.FlexReport.FlexChart
{
	using Chart = C1.UWP.Chart;
	using SmartAssembly = global::SmartAssembly.Attributes;
	public class ChartOptions : ChartObject
	{
		#region Fields
		private const bool c_DefInterpolateNulls = false;
		private const global::DorviRo.ElementSizeType
							c_DefClusterSizeType = global::DorviRo.ElementSizeType.Percentage;
		/// <summary>
		/// Together with the Percentage size type, this gives a default cluster size of 70 percent.
		/// </summary>
		private const double c_DefClusterSizeValue = 70;
		private const double c_DefBubbleMinSize = 5;
		private const double c_DefBubbleMaxSize = 30;

		private bool _interpolateNulls;
		/// <summary>
		/// Starts equal to the defaults, so ShouldSerializeClusterSize returns false for a new
		/// instance.
		/// </summary>
		private Chart.ElementSize _clusterSize = 
			new Chart.ElementSize()
			{
				SizeType = c_DefClusterSizeType, 
				Value = c_DefClusterSizeValue
			}; 
		private double _bubbleMinSize = c_DefBubbleMinSize;
		private double _bubbleMaxSize = c_DefBubbleMaxSize;
		#endregion

		#region Ctor
		internal ChartOptions(FlexChartFieldBase owner)
		{
			Owner = owner;
		}
		#endregion

		#region Internal 
		#region Props serialization
		[Obfuscation(Exclude = true)]
		[SmartAssembly.DoNotObfuscate]
		internal bool ShouldSerializeClusterSize()
		{
			// A null cluster size counts as nothing to save. Otherwise it is saved when either
			// part differs: Percentage with 50 gives true, and Percentage with 70 gives false.
			return (_clusterSize != null)
                && ((_clusterSize.SizeType != c_DefClusterSizeType)
					|| (_clusterSize.Value != c_DefClusterSizeValue));
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.DoNotObfuscate]
		internal void ResetClusterSize()
		{
			_clusterSize = new Chart.ElementSize() 
				{ SizeType = c_DefClusterSizeType, Value = c_DefClusterSizeValue }; 
		}
		#endregion

		internal virtual bool ShouldSerialize()
		{
			// True when any one option differs from its default, meaning not all four are at
			// default. The bubble sizes are compared exactly, so 30.0001 counts as changed.
			return !(!ShouldSerializeClusterSize()
								&& _interpolateNulls == c_DefInterpolateNulls
								&& _bubbleMinSize == c_DefBubbleMinSize
								&& _bubbleMaxSize == c_DefBubbleMaxSize);
		}

		/// <summary>
		/// All four values are set directly, so unlike the property setters this raises no
		/// OnPropertyChanged.
		/// </summary>
		internal virtual void Reset()
		{
			ResetClusterSize();
			_interpolateNulls = c_DefInterpolateNulls;
			_bubbleMinSize = c_DefBubbleMinSize;
			_bubbleMaxSize = c_DefBubbleMaxSize;
		}
		#endregion

		#region IC1Serializable/ISupportPersist
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}
		#endregion

		#region ICloneable
		public override void AssignFrom(object source)
		{
			// The direct cast means a source of another type throws InvalidCastException, where
			// ChartStyle.AssignFrom simply ignores it.
			ChartOptions src = (ChartOptions)source;
			_bubbleMinSize = src._bubbleMinSize;
			_bubbleMaxSize = src._bubbleMaxSize;
			_interpolateNulls = src._interpolateNulls;
			// The cluster size is copied into a new instance, so changing its parts on one
			// object does not change the other.
			_clusterSize = src._clusterSize == null ? null :
				new Chart.ElementSize()
				{
					SizeType = src._clusterSize.SizeType,
					Value = src._clusterSize.Value
				};
		}

		/// <summary>
		/// The new instance has no owner, so its Field is null and its changes notify nothing until
		/// an owner is set.
		/// </summary>
		public override object CreateSame()
		{
			return new ChartOptions(null);
		}
		#endregion

		#region Public
		#region Properties
		[ComponentModel.EditorBrowsableAttribute(ComponentModel.EditorBrowsableState.Never)]
		public void CopyTo(C1.Win.BeldaTor.FlexChart.ChartOptions dst)
		{
			dst.BubbleMaxSize = _bubbleMaxSize;
			dst.BubbleMinSize = _bubbleMinSize;
			if (_clusterSize == null)
			{
				dst.ClusterSize.SizeType = c_DefClusterSizeType;
				dst.ClusterSize.Value = c_DefClusterSizeValue;
			}
			else
			{
				dst.ClusterSize.SizeType = _clusterSize.SizeType;
				dst.ClusterSize.Value = _clusterSize.Value;
			}
			dst.InterpolateNulls = _interpolateNulls;
		}

		public override FlexChartFieldBase Field
		{
			get
			{
				// The owner is cast to the field type, so an owner of another type would throw
				// here.
				return (FlexChartFieldBase)Owner;
			}
		}

		[ComponentModel.DefaultValue(c_DefInterpolateNulls)]
		public bool InterpolateNulls
		{
			get { return _interpolateNulls; }
			set
			{
				if (_interpolateNulls == value)
					return;
				_interpolateNulls = value;
				OnPropertyChanged();
			}
		}

		public Chart.ElementSize ClusterSize
		{
			get { return _clusterSize; }
			// Null is accepted. It is then skipped when saving, and CopyTo writes the defaults in
			// its place.
			set
			{
				if (_clusterSize == value)
					return;
				_clusterSize = value;
				OnPropertyChanged();
			}
		}

		[ComponentModel.DefaultValue(c_DefBubbleMinSize)]
		public double BubbleMinSize
		{
			get { return _bubbleMinSize; }
			set
			{
				if (_bubbleMinSize == value)
					return;
				_bubbleMinSize = value;
				OnPropertyChanged();
			}
		}

		[ComponentModel.DefaultValue(c_DefBubbleMaxSize)]
		public double BubbleMaxSize
		{
			get { return _bubbleMaxSize; }
			set
			{
				if (_bubbleMaxSize == value)
					return;
				_bubbleMaxSize = value;
				OnPropertyChanged();
			}
		}
		#endregion
		#endregion
		
		#region PropsTable
		/// <summary>
		/// One table is shared by all instances; the per-object state reaches it only through the
		/// delegate arguments.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();
		
		private class PropsTable : C1PropsTable<ChartOptions>
		{
			public PropsTable()
			{
				RegisterProp(
					c_InterpolateNulls,
					delegate(C1WriterBase w, ChartOptions o) 
						{
							w.WriteBool(c_InterpolateNulls, o._interpolateNulls, c_DefInterpolateNulls);
						},
					delegate(C1ReaderBase r, ChartOptions o)
						{
							o._interpolateNulls = r.ReadBool();
						}); 
				RegisterProp(
					c_BubbleMinSize,
					delegate(C1WriterBase w, ChartOptions o)
						{
							w.WriteDouble(c_BubbleMinSize, o._bubbleMinSize, c_DefBubbleMinSize);
						},
					delegate(C1ReaderBase r, ChartOptions o)
						{
							o._bubbleMinSize = r.ReadDouble();
						});
				RegisterProp(
					c_BubbleMaxSize,
					delegate(C1WriterBase w, ChartOptions o)
						{
							w.WriteDouble(c_BubbleMaxSize, o._bubbleMaxSize, c_DefBubbleMaxSize);
						},
					delegate(C1ReaderBase r, ChartOptions o)
						{
							o._bubbleMaxSize = r.ReadDouble();
						});
				RegisterProp(
					c_ClusterSize,
					delegate(C1WriterBase w, ChartOptions o)
						{
							// A null or default cluster size is not written, so when loading, the
							// field keeps the value it was built with.
							if (o.ShouldSerializeClusterSize())
								w.WriteElementSize(c_ClusterSize, o._clusterSize);
						},
					delegate(C1ReaderBase r, ChartOptions o)
						{
							// Passing the field by ref lets the reader fill or replace the
							// instance held by this object.
							r.ReadElementSize(ref o._clusterSize);
						});
			}

			/// <summary>
			/// These keys name the values in saved reports, so renaming one would stop reports
			/// saved under the old key from loading that value.
			/// </summary>
			private const string 
				c_InterpolateNulls = "InterpolateNulls",
				c_ClusterSize = "ClusterSize",
				c_BubbleMinSize = "BubbleMinSize",
				c_BubbleMaxSize = "BubbleMaxSize";
        }
		#endregion
	}
}
