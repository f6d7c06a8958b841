using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Security.Permissions;

namespace C1.BarCode
{
	/// <summary>
	/// This class provides the Barcode options for RSSEXPANDED-STACKED barcode type.
	/// </summary>
	[TypeConverter (typeof(RssExpandedStackedConverter))]
	public class RssExpandedStackedOptions : BarCodeOptionsBase
	{
		private const int c_DefRowCount = 2;

		#region ** fields

		private int m_RowCount;

		#endregion

		#region ** ctor/dtor

		public RssExpandedStackedOptions()
		{
			m_RowCount = c_DefRowCount;
		}

		/// <summary>
		/// Parses entries such as "RowCount=5". Unlike the other option sets, this one assigns
		/// through the RowCount setter, so an out-of-range count throws here. Unknown entries are
		/// ignored.
		/// </summary>
		public RssExpandedStackedOptions(string str)
			: this()
		{
			if (string.IsNullOrEmpty(str))
			{
				return;
			}
			string[] options = str.Split(new char[] { ',' });
			foreach (string option in options)
			{
				if ((option.Length > 9) && (option.Substring(0, 9).ToLower() == "rowcount="))
				{
					// The key match ignores case, and anything after the 9-character prefix must
					// parse as an integer.
					RowCount = int.Parse(option.Substring(9));
				}
			}
		}
		#endregion

		#region ** public methods

		/// <summary>
		/// Check whether the RssExpandedStackedOptions object need serializing.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerialize()
		{
			return m_RowCount != c_DefRowCount;
		}

		/// <summary>
		/// Resets all properties to the default values.
		/// </summary>
		public void Reset()
		{
			m_RowCount = c_DefRowCount;
		}

		/// <summary>
		/// Convert to string.
		/// </summary>
		/// <returns>string that represents this object</returns>
		public override string ToString()
		{
			// Returns an empty string for the default of 2, so the constructor then leaves the
			// default in place.
			return (RowCount == c_DefRowCount) ? string.Empty : "RowCount" + "=" + RowCount;
		}

		#endregion

		#region ** property

		/// <summary>
		/// Gets or sets the number of stacked rows.
		/// </summary>
		[DefaultValue(c_DefRowCount)]
		[C1Description("Desc_RssExpandedStackedOptions_RowCount", "Gets or sets the number of stacked rows.")]
		[NotifyParentProperty(true)]
		public int RowCount
		{
			get
			{
				return m_RowCount;
			}
			set
			{
				if (m_RowCount == value)
				{
					return;
				}
				// The range check runs after the equality test, so reassigning the current value
				// never throws.
				if ((value < 1) || (value > 11))
				{
					throw new BarCodeException(BarCodeException.EnumErrorCode.RSSExpandedStackedCount);
				}
				m_RowCount = value;
				NotifyChangeValue();
			}
		}

		#endregion

		#region ** override

		/// <summary>
		/// Clone current <see cref="RssExpandedStackedOptions"/> object to create a copy of this instance.
		/// </summary>
		/// <returns>The copy of this instance.</returns>
		public override object Clone()
		{
			RssExpandedStackedOptions result = new RssExpandedStackedOptions();
			result.AssignFrom(this);
			return result;
		}

		/// <summary>
		/// Assigns all property values from another <see cref="BarCodeOptionsBase"/>.
		/// </summary>
		/// <param name="source">The source <see cref="BarCodeOptionsBase"/> you want to copy properties from.</param>
		public override void AssignFrom(BarCodeOptionsBase source)
		{
			RssExpandedStackedOptions rss = source as RssExpandedStackedOptions;
			if (rss == null)
			{
				return;
			}
			m_RowCount = rss.m_RowCount;

			NotifyChangeValue();
		}

		internal override void UpdateBarEngine(BarEngine engine)
		{
			if (engine == null)
			{
				return;
			}
			engine.RSSRowCount = RowCount;
		}

		#endregion
	}
}
