namespace C1.Win.DorviRo
{
	#region namespace usings
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Xml.Serialization;
	#endregion

	/// <summary>
	/// Margins object.  Defines the top, bottom, left, and right margins surrounding various types of object.
	/// Setting a margin to a value &lt; 0 means "auto" or automtically calculated.
	/// </summary>
	[TypeConverter(typeof(Margin.TypeConverter))]
	public class Margin
	{
		#region Fields
		internal DorviRoBase.Margin chartMargin;
		#endregion
		#region .Ctors

		internal Margin()
		{
		}
		internal Margin(DorviRoBase.Margin margin)
		{
			chartMargin = margin;
		}

		#endregion .Ctors
		#region Public Properties

		/// <summary>
		/// Gets or sets the top margin of the object.  If &lt; 0, then the margin is calculated automatically
		/// </summary>
		/// <value>The top.</value>
		[ChartDescription("Gets or sets the top margin of the object.  If < 0, then the margin is calculated automatically")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Top 
		{ 
			get { return chartMargin.Top; }
			set { chartMargin.Top = value; }
		}
		
		/// <summary>
		/// Gets or sets the left margin of the object.  If &lt; 0, then the margin is calculated automatically
		/// </summary>
		/// <value>The left.</value>
		[ChartDescription("Gets or sets the left margin of the object.  If < 0, then the margin is calculated automatically")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Left 
		{ 
			get { return chartMargin.Left; }
			set { chartMargin.Left = value; }
		}
		
		/// <summary>
		/// Gets or sets the bottom margin of the object.  If &lt; 0, then the margin is calculated automatically
		/// </summary>
		/// <value>The bottom.</value>
		[ChartDescription("Gets or sets the bottom margin of the object.  If < 0, then the margin is calculated automatically")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Bottom 
		{ 
			get { return chartMargin.Bottom; }
			set { chartMargin.Bottom = value; }
		}
		
		/// <summary>
		/// Gets or sets the right margin of the object.  If &lt; 0, then the margin is calculated automatically
		/// </summary>
		/// <value>The right.</value>
		[ChartDescription("Gets or sets the right margin of the object.  If < 0, then the margin is calculated automatically")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Right 
		{ 
			get { return chartMargin.Right; }
			set { chartMargin.Right = value; }
		}
		
		#endregion
		#region Static Helper Methods and Variables
		
		internal bool IsDefault() 
		{
			return chartMargin.IsEmpty;
		}

		internal static Margin FromChartMargin(DorviRoBase.Margin margin)
		{
			if (margin == null)
				return null;
			else
				return new Margin(margin);
		}

		#endregion
		#region Public Methods

		internal void CopyFrom(Margin margin)
		{
			chartMargin.CopyFrom(margin.chartMargin);
		}

		/// <summary>
		/// Convenience method to set all margins with a call
		/// </summary>
		/// <param name="left">left margin</param>
		/// <param name="top">top margin</param>
		/// <param name="right">right margin</param>
		/// <param name="bottom">bottom margin</param>
		public void SetMargins(int left, int top, int right, int bottom)
		{
			chartMargin.Left = left;
			chartMargin.Top = top;
			chartMargin.Right = right;
			chartMargin.Bottom = bottom;
		}

		#endregion

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
            public class TypeConverter : DorviRoBase.dorviRoToStringTypeConverter
            {
                protected override object ObjFromString(object obj, string str)
                {
                    object parent = CreateContextObject(obj, typeof(Margin));
                    return base.ObjFromString(parent, str);

                }
            }

    }
}
