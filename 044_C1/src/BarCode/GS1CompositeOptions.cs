using System;
using System.ComponentModel;
using System.Text;

namespace C1.BarCode
{
	/// <summary>
	/// Store all options for GS1Composite code type.
	/// </summary>
	[TypeConverter(typeof(GS1CompositeOptionsConverter))]
	public class GS1CompositeOptions : BarCodeOptionsBase
	{
		#region break_watermark
		#region predefine functions
		/// <summary>
		/// Placeholder character for FNC1, the same value used by the other option types.
		/// </summary>
		internal const char FNC1 = '\u2000';
		#endregion

		#region Serialize/ToString/Reset functions
		private const string Option_Type = "Type";
		private const string Option_Value = "Value";

		private const GS1CompositeType c_DefType = GS1CompositeType.None;

		public GS1CompositeOptions() 
		{
		}

		/// <summary>
		/// A null value is stored as an empty string, so ToString and ShouldSerialize treat null
		/// and empty the same way.
		/// </summary>
		internal GS1CompositeOptions(GS1CompositeType type, string value)
			: this()
		{
			_type = type;
			_value = value ?? string.Empty;
		}

		protected bool ShouldSerializeValue() { return !string.IsNullOrEmpty(_value); }
		protected void ResetValue() { _value = string.Empty; }

		/// <summary>
		/// Type None with an empty value counts as default and is not serialized.
		/// </summary>
		public bool ShouldSerialize()
		{
			return _type != c_DefType || ShouldSerializeValue();
		}

		public void Reset()
		{
			_type = c_DefType;
			_value = string.Empty;
		}

		/// <summary>
		/// Value is written as-is, so a value containing a comma or "=" cannot be split back into
		/// one item.
		/// </summary>
		public override string ToString()
		{
			StringBuilder str = new StringBuilder();
			if (_type != c_DefType)
				str.Append(string.Format(", {0}={1}", Option_Type, _type));
			if (!string.IsNullOrEmpty(_value))
				str.Append(string.Format(", {0}={1}", Option_Value, _value));

			if (str.Length > 2)
				return str.ToString().Substring(2);
			else return string.Empty;
		}
		#endregion

		#region Properties

		#region Type

		private GS1CompositeType _type = c_DefType;

		/// <summary>
		/// Gets or sets the <see cref="GS1CompositeType"/> to specify composite type rules to be used.<br/>
		/// (Option string: Type)
		/// </summary>
		[DefaultValue(c_DefType)]
		[C1Description("Desc_GS1Composite_Type", "Gets or sets the composite symbol type.")]
		[NotifyParentProperty(true)]
		public GS1CompositeType Type
		{
			get { return _type; }
			set
			{
				if (_type != value)
				{
					_type = value;
					NotifyChangeValue();
				}
			}
		}
		#endregion

		#region Value

		private string _value = string.Empty;

		/// <summary>
		/// Gets or sets the content in CCA or CCB component.<br/>
		/// (Option string: Value)<br/>
		/// For example, the two symbols in picture below correspond to 3 and 4 columns of PDF417 symbol with 3 rows.<br/>
		/// <img src="../../ExampleImages/ComposedOfSymbols-GS1Composite.png" alt="The symbol composed of RSSLimited and PDF417." width="600" height="300" /><br/>
		/// If the column of GS1Composit based symbol is changed to 3, the content in left symbol will be lost, because there is a conflict content in right symbol.<br/>
		/// Set the content of RSSLimited in GS1CompositeOptions.Value fix this problem.<br/>
		/// For example for the below sample.<br/>
		/// <example>
		/// <code lang="c#">
		/// using (var bmp = new Bitmap(600, 450))
		///	{
		///		using (var graph = Graphics.FromImage(bmp))
		///		{
		///			BarCode.BarCodeEngine engine = new BarCode.BarCodeEngine(graph);
		///			engine.CodeType = BarCode.CodeType.RSSLimited;
		///			engine.GS1CompositeType = BarCode.GS1CompositeType.CCA;
		///			engine.GS1CompositeColumn = 2;
		///			engine.GS1CompositeValue = "2012 Consumer Electronics Show (January 10-13; Las Vegas)";
		///			engine.CodeValue = "[#21#25]0125798735188";
		///			engine.Size = new Size(190, 70);
		///			engine.Location = new PointF(10, 10);
		///			engine.Draw();
		///
		///			engine.CodeType = BarCode.CodeType.PDF417;
		///			engine.CodeValue = "2012 Consumer Electronics Show (January 10-13; Las Vegas)";
		///			engine.PDF417Columns = 4;
		///			engine.PDF417Rows = 3;
		///			engine.GS1CompositeType = BarCode.GS1CompositeType.CCA;
		///			engine.GS1CompositeColumn = 4;
		///			engine.Size = new Size(235, 50);
		///			engine.Location = new PointF(30, 90);
		///			engine.Draw();
		///
		///			bmp.Save("ComposedOfSymbols-GS1Composite.png", System.Drawing.Imaging.ImageFormat.Png);
		///		}
		///	}
		/// </code>
		/// </example>
		/// </summary>
		[C1Description("Desc_GS1Composite_Value", "Gets or sets the CCA or CCB character data.")]
		[NotifyParentProperty(true)]
		public string Value
		{
			get { return _value; }
			set
			{
				// The setter does not map null to empty, unlike the internal constructor; a null
				// set here is kept as null.
				if (_value != value)
				{
					_value = value;
					NotifyChangeValue();
				}
			}
		}

		#endregion
		#endregion

		#region Clone/AssignFrom
		public override object Clone()
		{
			var ret = new GS1CompositeOptions();
			ret.AssignFrom(this);
			return ret;
		}

		public override void AssignFrom(BarCodeOptionsBase source)
		{
			var opt = source as GS1CompositeOptions;
			if (opt == null)
				return;
			_type = opt._type;
			_value = opt._value;
			NotifyChangeValue();
		}

		/// <summary>
		/// Only Type and the column count reach the engine; Value is not passed on here. The column
		/// count comes from the engine's current code type, so set that code type before calling.
		/// </summary>
		internal override void UpdateBarEngine(BarEngine engine)
		{
			if (engine == null)
				return;
			engine.GS1CompositeType = Type;
			engine.GS1CompositeColumn = GetCompositeColumn((CodeType)(short)engine.CodeType);
		}
		#endregion

		#endregion break_watermark
		#region public functions
		/// <summary>
		/// Column count for the composite part by linear code type, e.g. 4 for RSS14, 2 for
		/// RSS14Stacked, 3 for RSSLimited; 0 for any other type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int GetCompositeColumn(CodeType codeType)
		{
			switch (codeType)
			{
				case CodeType.RSSExpanded:
				case CodeType.RSSExpandedStacked:
				case CodeType.RSS14:
				case CodeType.RSS14Truncated:
					return 4;
				case CodeType.RSS14Stacked:
				case CodeType.RSS14StackedOmnidirectional:
					return 2;
				case CodeType.RSSLimited:
					return 3;
			}
			return 0;
		}
		#endregion
	}
}
