/*
 * A vector icon whose shape comes from an SVG path data string. Setting Data, directly or through
 * a C1PathIcon change, marks the path dirty. CreatePath parses the string into segments, appends
 * each one to a new GraphicsPath, then clears the path-dirty flag and marks the icon dirty so it
 * redraws.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Svg;

namespace C1.Framework
{
	public class PathIconElement : VectorIconElement
    {
        private string _data;

		public PathIconElement()
            : base()
        {
        }

		public PathIconElement(string key)
			: base(key)
		{
		}

		public PathIconElement(C1PathIcon icon)
			: base(icon)
		{
		}

		public PathIconElement(C1PathIcon icon, Style style)
			: base(icon, style)
		{
		}

        #region object model
        
        public string Data
        {
            get
            {
                return _data;
            }
            set
            {
                if ( _data != value )
                {
                    _data = value;
                    SetPathDirty(true);
                }
            }
        }

		protected override void OnIconChanged(C1Icon icon, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.OnIconChanged(icon, e);
            // The new path data is taken from the icon through the Data setter, which marks the
            // path dirty only if the string differs.
            C1PathIcon pIcon = icon as C1PathIcon;
            Data = pIcon.Data;
		}

		protected override GraphicsPath CreatePath()
		{
			GraphicsPath path = new GraphicsPath();
			// A null Data gives an empty path and leaves both dirty flags unchanged.
			if ( this.Data != null )
			{
				SvgPathSegment[] segments = C1.Svg.SvgParser.Parse(Data);
				foreach ( C1.Svg.SvgPathSegment segment in segments )
				{
					segment.AddToPath(path);
				}
				// setting this value afterwards in case 
				// somebody resets the points inside other
				// eventhandlers
				SetPathDirty(false);
				SetIconDirty(true);
			}
			return path;
		}

		#endregion
    }
}
