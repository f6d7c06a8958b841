using System;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// A class that defines the properties of a level in a Chart3DContour.
	/// </summary>
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]

	public class Chart3DContourLevel : IComparable
	{
		#region NPublic
		/// <summary>
		/// Constructs an empty Chart3DContourLevel.
		/// </summary>
		public Chart3DContourLevel()
		{
		}

		/// <summary>
		/// Constructs a Chart3DContourLevel.
		/// </summary>		
		internal Chart3DContourLevel(double level)
		{
			this.level = level;
		}

		/// <summary>
		/// Compares the current object to another one.
		/// </summary>
		/// <param name="obj">A Chart3DContourLevel to compare to.</param>
		/// <returns>-1 if this level is lower, 1 if it is higher, 0 otherwise.</returns>
		public int CompareTo(object obj)
		{
			// The cast throws InvalidCastException if obj is not a Chart3DContourLevel, and a null
			// obj throws NullReferenceException on the next line.
			Chart3DContourLevel cl = (Chart3DContourLevel)obj;
			// With NaN levels neither test holds, so NaN compares equal to every level and sorting
			// by value becomes unreliable.
			if (level < cl.level) return -1;
			else if (level > cl.level) return 1;
			else return 0;
		}

		/// <summary>
		/// Gets or sets the level value.
		/// </summary>
		[LocalizedDescription("Gets or set level value")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double Level
		{
			get
			{
				return level;
			}
			set
			{
				level = value;
				// Changed is raised on every assignment, even when the value is unchanged.
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or set the style of the level.
		/// </summary>
		[LocalizedDescription("Gets or sets level style")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DContourStyle Style
		{
			get
			{
				return contourStyle;
			}
			set
			{
				// Unlike Level, setting the style raises no Changed event, so listeners are not
				// told of style changes.
				contourStyle=value;
			}
		}
	
		/// <summary>
		/// Gets a string that represents the level.
		/// </summary>
		/// <returns>A string that represents the level.</returns>
		public override String ToString()
		{
			// The number is formatted with the current culture, so the same level can read as
			// "Level:{1.5}" or "Level:{1,5}".
			return "Level:{"+level.ToString(System.Globalization.CultureInfo.CurrentCulture)+"}";
		}

		#endregion
		#region NInternal

		internal Chart3DContourStyle contourStyle;

		/// <summary>
		/// Raised only by the Level setter.
		/// </summary>
		protected internal event EventHandler Changed;	
	
		internal double level;

		#endregion
		#region NPrivate

		private void OnChanged(EventArgs e)
		{
			// The null check skips raising when no handler is attached.
			if (Changed != null)
				Changed(this, e);

		}
		#endregion
	}
}
