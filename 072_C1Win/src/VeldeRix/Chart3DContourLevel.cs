/*
 * Holds one contour level: a numeric value, a style, and a Changed event that fires when the value
 * is set through the Level property. Levels compare by value so the level collection can order
 * them. Internal code writing levelValue directly raises no event.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Security.Permissions;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Contour level
	/// </summary>
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	public class Chart3DContourLevel : IComparable
	{
		internal Chart3DContourStyle style;
		private EventHandler _changedDelegate;
		internal double levelValue;

		/// <summary>Occurs when the level value changes.</summary>
		protected internal event EventHandler Changed 
		{
			add{_changedDelegate += value;}
			remove{_changedDelegate -= value;}
		}

		private void onChangedLevel(EventArgs earg)
		{
			if(_changedDelegate != null)
				_changedDelegate(this, earg);
		}

		/// <summary>Constructor.</summary>
		public Chart3DContourLevel()
		{}

		internal Chart3DContourLevel(double level)
		{
			levelValue = level;
		}

		///<exclude/>
		public int CompareTo(object obj)
		{
			// The argument must be a Chart3DContourLevel. Any other type throws
			// InvalidCastException, and null throws NullReferenceException.
			Chart3DContourLevel p = (Chart3DContourLevel) obj;
			if(this.levelValue < p.levelValue) return -1;
			if(this.levelValue > p.levelValue) return 1;
			return 0;
		}

		/// <summary>Gets level value</summary>
		[XmlAttribute, localize("Gets or set level value")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double Level
		{
			get{return levelValue;}
			set
			{
				// Changed fires even when the new value equals the old one.
				levelValue = value;
				onChangedLevel(EventArgs.Empty);
			}
		}

		/// <summary>Gets or sets level style</summary>
		[localize("Gets or sets level style")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DContourStyle Style
		{
			get{return style;}
			set{style = value;}
		}


		///<exclude/>
		public override string ToString()
        {
			return  "Level:{" + levelValue.ToString(CultureInfo.CurrentCulture) + "}";
        }
    
	}
}
