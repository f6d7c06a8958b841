using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Format specifical data.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never), TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	public abstract class c1SpecialData
	{

        // PROTECTED MEMBERS
        protected ChartGroup m_group;

		/// <summary>
		/// Determines whether the specified ChartType is compatible with this data.
		/// </summary>
		/// <param name="ct">ChartType to be tested.</param>
		/// <returns>True if the ChartType can use this data properly.</returns>
		internal abstract bool isChartType(Chart2DTypeEnum ct);

		#region constructors

        /// <summary>
        /// Internal constructor.
        /// </summary>
		internal c1SpecialData()
		{
		}

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="group">ChartGroup that holds the Data.</param>
		protected c1SpecialData(ChartGroup group)
		{
            // A null group is allowed. NotifyChanges then does nothing until SetGroup or _group
            // attaches one.
            m_group = group;
		}
		#endregion constructors

		#region public properites

        /// <summary>
        /// Internal use only.
        /// </summary>
		internal ChartGroup _group
		{
			get { return m_group; }
			set { m_group = value; }
		}
		#endregion public properites

		#region internal methods

        /// <summary>
        /// Internal use only.  Sets the specified ChartGroup.
        /// </summary>
        /// <param name="group">ChartGroup that uses this data.</param>
        /// <returns>This object.</returns>
		/// <summary>
		/// A copy of these settings for another chart group (called when a group is copied).
		/// </summary>
		internal c1SpecialData Clone(ChartGroup group)
		{
			return ((c1SpecialData)MemberwiseClone()).SetGroup(group);
		}

		internal c1SpecialData SetGroup(ChartGroup group)
		{
			// Returns this so a caller can attach the group and use the object in one expression.
			this.m_group = group;
			return this;
		}

		/// <summary>
		/// Update any registered chart group object owners.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NotifyChanges()
		{
			// Notifies the group only while its chart type uses this data. Options kept for
			// another chart type can change without triggering a group update.
			if (m_group != null && isChartType(m_group.ChartType))
			{
                m_group.RefreshChart();
			}
		}

		/// <summary>
		/// Convert a value into the specified range and set the value property if the converted value has changed.
		/// </summary>
        /// <param name="dest">The destination field to set.</param>
        /// <param name="orig">The original value to set.</param>
        /// <param name="min">Clip the original value to this minimum.</param>
        /// <param name="max">Clip the original value to this maximum.</param>
		internal bool ClampAndAssign(ref int dest, int orig, int min, int max)
		{
			// Clamps to [min, max] before comparing. The caller must pass min <= max; otherwise
			// the first test wins and orig becomes min.
			if (orig < min)
				orig = min;
			else if (orig > max)
				orig = max;
			// Returns true only when the clamped value differs from the stored one. Property
			// setters rely on this to skip NotifyChanges when nothing changed. For example, with a
			// range of 0..100, setting 150 over a stored 100 returns false.
			if (orig != dest)
			{
				dest = orig;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Convert a value into the specified range and set the value property if the converted value has changed.
		/// </summary>
        /// <param name="dest">The destination field to set.</param>
        /// <param name="orig">The original value to set.</param>
        /// <param name="min">Clip the original value to this minimum.</param>
        /// <param name="max">Clip the original value to this maximum.</param>
		internal bool ClampAndAssign(ref double dest, double orig, double min, double max)
		{
			// A NaN passes both range tests unchanged, and NaN != dest is always true, so NaN is
			// stored and reported as a change.
			if (orig < min)
				orig = min;
			else if (orig > max)
				orig = max;
			if (orig != dest)
			{
				dest = orig;
				return true;
			}
			return false;
		}

        // STATE FUNCTIONS
        internal virtual bool IsDefault { get { return false; } }

		#endregion internal methods

	}
}
