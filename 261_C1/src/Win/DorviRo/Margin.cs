namespace C1.Win.DorviRo
{
	using System.ComponentModel;
	using C1.Win.DorviRoBase;
	using C1.Util.Localization;

	/// <summary>
	/// Margin
	/// </summary>
	[TypeConverter(typeof(C1.Win.DorviRo.Margin.TypeConverter))]
	public class Margin
	{
		internal baseChartMargin Inner;
		/// <summary>
		/// Leaves Inner null, so every member throws until a margin is wrapped; used only where the
		/// type converter needs an instance.
		/// </summary>
		internal Margin()
		{
		}
		internal Margin(baseChartMargin inner)
		{
			Inner = inner;
		}

		/// <summary>
		/// Gets or sets the top margin of the object.  If &lt; 0, then the margin is calculated automatically
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Gets or sets the top margin of the object.  If < 0, then the margin is calculated automatically")]
		public int Top
		{
			get
			{
				return Inner.Top;
			}
			set
			{
				Inner.Top = value;
			}
		}
		/// <summary>
		/// Gets or sets the left margin of the object.  If &lt; 0, then the margin is calculated automatically
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Gets or sets the left margin of the object.  If < 0, then the margin is calculated automatically")]
		public int Left
		{
			get
			{
				return Inner.Left;
			}
			set
			{
				Inner.Left = value;
			}
		}
		/// <summary>
		/// Gets or sets the bottom margin of the object.  If &lt; 0, then the margin is calculated automatically
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Gets or sets the bottom margin of the object.  If < 0, then the margin is calculated automatically")]
		public int Bottom
		{
			get
			{
				return Inner.Bottom;
			}
			set
			{
				Inner.Bottom = value;
			}
		}
		/// <summary>
		/// Gets or sets the right margin of the object.  If &lt; 0, then the margin is calculated automatically
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Gets or sets the right margin of the object.  If < 0, then the margin is calculated automatically")]
		public int Right
		{
			get
			{
				return Inner.Right;
			}
			set
			{
				Inner.Right = value;
			}
		}

		internal bool IsDefault()
		{
			return Inner.isDefault;
		}
		/// <summary>
		/// Null in gives null out, not an empty wrapper.
		/// </summary>
		static internal Margin Wrap(baseChartMargin inner)
		{
			if (inner == null)
			{
				return null;
			}
			return new Margin(inner);
		}

		/// <summary>
		/// Copies the wrapped values, not the wrapper; source must wrap a non-null margin.
		/// </summary>
		internal void CopyFrom(Margin source)
		{
			Inner.CopyFrom(source.Inner);
		}

		/// <summary>
		/// Set margins
		/// </summary>
		public void SetMargins(int left, int top, int right, int bottom)
		{
			Inner.Left = left;
			Inner.Top = top;
			Inner.Right = right;
			Inner.Bottom = bottom;
		}

		/// <summary>
		/// Margin type converter
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
		public class TypeConverter : dorviRoToStringTypeConverter
		{
			protected override object ObjFromString(object obj, string str)
			{
				// Parses the string against a context of type Margin so the base converter can
				// give back a Margin.
				object context = CreateContextObject( obj, typeof(C1.Win.DorviRo.Margin) );
				return base.ObjFromString(context, str);
			}
		}
	}
}
