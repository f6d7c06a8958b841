/*
 * Public wrapper around a base chart title that forwards position, size, text and visibility
 * straight to it. Its Style is created on first access from the title's base style and then
 * cached. The ShouldSerialize methods tell the designer to skip the -1 defaults that mean
 * automatic placement, and to skip a style with no attributes set.
 */
namespace C1.Win.VeldeRix 
{
	using System.Drawing;
	using System.ComponentModel;
	using C1.Win.DorviRoBase;
	using System.Xml.Serialization;
    using C1.Util.Localization;

    [TypeConverter(typeof(dorviRoTypeConverter))]
	public class Title {
		private baseChartTitle _title;
        /// <summary>
        /// Built lazily by the Style getter and reused afterwards.
        /// </summary>
        private Style _style;
		#region "Constructors/Destructors"
		internal Title(baseChartTitle bt) {
			_title = bt;
		}
		#endregion "Constructors/Destructors"
		#region "Properties"
		[RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the general positioning of the object")]
		public CompassEnum Compass {
			get { 
				return (CompassEnum)_title.Compass; 
			}
			set { 
				_title.Compass = (C1.Win.DorviRoBase.CompassEnum)value; 
			}
		}
		[RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the location of the object in chart control client coordinates.  Modifying this value will change LocationDefault")]
		public Point Location {
			get { 
				return _title.Location; 
			}
			set { 
				_title.Location = value; 
			}
		}
		[RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the size of the object in chart control client coordinates.  Modifying this value will change SizeDefault.")]
		public Size Size {
			get { 
				return _title.Size; 
			}
			set { 
				_title.Size = value; 
			}
		}
		[RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the default location of the object.  Negative values will allow autopositioning.")]
		public Point  LocationDefault  {
			get { 
				return _title.LocationDefault; 
			}
			set { 
				_title.LocationDefault = value; 
			}
        }
        /// <summary>
        /// A default of (-1, -1) means automatic positioning and is not serialized; any other point
        /// is written, even (-1, 5).
        /// </summary>
        public bool ShouldSerializeLocationDefault()
        {
            Point p = _title.LocationDefault;
            if (p.X == -1 && _title.LocationDefault.Y == -1) return false;
            return true;
        }
        
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the default size of the object.  Negative values will allow autopositioning.")]
		public Size  SizeDefault  {
			get { 
				return _title.SizeDefault; 
			}
			set { 
				_title.SizeDefault = value; 
			}
        }
        /// <summary>
        /// The same rule holds for size: (-1, -1) is skipped, while (-1, 20) or any other size is
        /// written.
        /// </summary>
        public bool ShouldSerializeSizeDefault()
        {
            Size p = _title.SizeDefault;
            if (p.Width == -1 && _title.SizeDefault.Height == -1) return false;
            return true;
        }

		[RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the primary text of the object")]
		public string Text {
			get { 
				return _title.Text; 
			}
			set { 
				_title.Text = value; 
			}
		}
		/// <summary>
		/// The wrapper is built once from the title's base style; if FromBase returns null, _style
		/// stays null and the build is tried again on the next access.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets the object style.  A object's style usually inherits from its parent object ")]
		public Style Style {
			get { 
                if (_style == null)
                    _style = Style.FromBase(_title.Style);
                
                return _style;
			}
		}
        /// <summary>
        /// Serialized only when the title's base style reports attributes of its own.
        /// </summary>
        public bool ShouldSerializeStyle()
        {
            return _title.Style.HasAttributes();
        }
        /// <summary>
        /// Clears the attributes set on the title's base style.
        /// </summary>
        public void ResetStyle() 
        {
            _title.Style.ClearAttributes();
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the object visibility")]
		public bool Visible{
			get { 
				return _title.Visible; 
			}
			set { 
				_title.Visible = value; 
			}
		}
		#endregion "Properties"
        #region internal
        /// <summary>
        /// Gives the rest of the assembly the wrapped base title.
        /// </summary>
        internal baseChartTitle baseTitle
        {
            get
            {
                return _title;
            }
        }
        #endregion
    }
}
