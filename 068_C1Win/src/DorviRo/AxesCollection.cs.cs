/*
 * Exposes a chart area's X, Y and Y2 axes as a fixed, read-only collection that can be indexed by
 * position or by name. It can also copy them into a plain list for serialization. The nested
 * editor opens the base preordered collection editor on the collection. Before doing so, it saves
 * the chart's images so that Cancel can restore them.
 */
namespace C1.Win.DorviRo
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using System.Drawing;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing.Design;
	using C1.Util.Localization;
	using C1.Win.DorviRoBase;

	/// <summary>
	/// List holding the axes of an AxesCollection in the same order, built by ToSerializationList;
	/// the parameterless constructor leaves it empty.
	/// </summary>
	internal class AxesCollectionForSerialization : CollectionBase
	{
		
		public AxesCollectionForSerialization()
		{
			// deserialization
		}

		public AxesCollectionForSerialization( AxesCollection axes )
		{
			foreach ( Axis a in axes )
			{
				base.InnerList.Add( a );
			}
		}

		public Axis this[ int index ] 
		{
			get
			{
				return (Axis)InnerList[ index ];
			}
		}
	}

	/// <summary>
	/// The <see cref="C1.Win.DorviRo.AxesCollection"/> class represents axes collection.
	/// </summary>
	[ 
		Editor( typeof( AxesCollection.ReadOnlyCollectionEditor ), typeof( System.Drawing.Design.UITypeEditor ) ),
	] 
	public class AxesCollection : ReadOnlyCollectionBase
	{
		internal ChartAreaWithAxes chartArea = null;

		internal AxesCollection( ChartAreaWithAxes chartArea )
		{
			this.chartArea = chartArea;
			Area area = Area.FromNativeArea( this.chartArea );
			// This order fixes the index mapping (0 is X, 1 is Y, 2 is Y2), which the name indexer
			// depends on.
			this.InnerList.AddRange( new Axis[] { area.AxisX, area.AxisY, area.AxisY2 } );
			this.InnerList.TrimToSize();
		}

		/// <summary>
		/// Gets the specified axis by index.
		/// </summary>
		[ Localized("Gets the specified axis by index.")]
		public Axis this[int index]
		{
			get
			{
				return (Axis)InnerList[index];
			}
		}

		/// <summary>
		/// Gets the specified axis by name.
		/// </summary>
		[ Localized("Gets the specified axis by name.")]
		public Axis this[ string AxisName ]
		{
			get
			{
				switch ( AxisName )
				{
					case "X":
					case "x":
						return this[ 0 ];

					case "Y":
					case "y":
						return this[ 1 ];

					case "Y2":
					case "y2":
						return this[ 2 ];

					// Unknown names such as "Z" or "Y3", and null, fall back to the X axis instead
					// of throwing.
					default:
						return this[ 0 ];
				}
			}
		}
		
		internal AxesCollectionForSerialization ToSerializationList()
		{
			return new AxesCollectionForSerialization( this );
		}

		public class ReadOnlyCollectionEditor : DorviRoBase.c1PreorderedReadOnlyCollectionEditor
		{
			public ReadOnlyCollectionEditor(System.Type type) : base(type)
			{
			}

			Image[] oldImgs;

			public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value )
			{
				if (value is AxesCollection)
				{
					AxesCollection axesCollection = value as AxesCollection;
					this.m_chart = axesCollection.chartArea.GetChart();
					// The images are captured before the base editor opens, so they reflect the
					// chart as it was before any edits.
					oldImgs = C1.Win.DorviRo.Designer.ChartDesignerUtilities.GetChartImages((DorviRo)(object)this.m_chart);
				}
				return base.EditValue( context, provider, value );
			}

			protected override void OnCancelButtonClick( object sender, EventArgs e )
			{
				base.OnCancelButtonClick( sender, e );
				// oldImgs stays null if the edited value was not an AxesCollection, and then
				// nothing is restored.
				if (oldImgs != null && this.m_chart != null)
					C1.Win.DorviRo.Designer.ChartDesignerUtilities.SetChartImages((DorviRo)(object)this.m_chart, oldImgs);
			}
		}
	}
}
