using System.Xml.Serialization;

#if GRIDPRO
namespace C1.Win.C1TrueDBGrid.Pro
#else
namespace C1.Win.C1TrueDBGrid
#endif
{

	/// <summary>
	/// This class stores column style properties that have changed from original.
	/// </summary>
	internal class ColumnStyleInfo
	{
		#region Class Implementation


		/// <summary>
		/// Originally the visible value in the column
		/// </summary>
		internal bool _originalVisible = true;

		/// <summary>
		/// Originally uses the date time editor
		/// </summary>
		internal bool _originalDataTimeEditor = false;

		// the original style values  
		internal AlignHorzEnum _originalHAlign = AlignHorzEnum.General;

		/// <summary>
		/// Originally the width of the style
		/// </summary>
		internal int _originalWidth = -1;

        internal bool _originalTranslate = false;

		internal bool _useColumnStyleDrop;

        internal bool _translate;

		internal int _useColumnStyleHAlign = -1;


		internal int _useColumnStyleWidth = -1;


		internal int _useColumnStyleVisible = -1;

		/// <summary>
		/// Original caption value
		/// </summary>
		internal string _originalCaption = string.Empty;

		/// <summary>
		/// Original format string
		/// </summary>
		internal string _originalFormat = string.Empty;

		/// <summary>
		/// Original edit mask string
		/// </summary>
		internal string _originalEditMask = string.Empty;


		/// <summary>
		/// Resets Original Column Values
		/// </summary>
		public void Reset()
		{
			_useColumnStyleDrop = _translate = false;

			_useColumnStyleHAlign = _useColumnStyleWidth = _useColumnStyleVisible = -1;

			// restore original values

			_originalCaption = _originalFormat = _originalEditMask = string.Empty;

			// datatime edit / HAlign / width 

			_originalDataTimeEditor = false;
			_originalHAlign = AlignHorzEnum.General;
			_originalWidth = -1;

			// visible
			_originalVisible = true;

		}

		#endregion Class Implementation

		#region Public Methods And Properties

		/// <summary>
		/// Gets bool value indicating if internal _useColumnStyleVisible has been set (not -1)
		/// </summary>
		public bool HasVisible
		{
			get 
			{
				return _useColumnStyleVisible != -1;
			}

		}

		/// <summary>
		/// Returns custom visible
		/// </summary>
		public bool Visible
		{
			get 
			{
				// 0 or -1
				return _useColumnStyleVisible == 1;

			}

		}
		/// <summary>
		/// Gets bool value indicating if internal _useColumnStyleHAlign has been set (not -1)
		/// </summary>
		public bool HasHAlign
		{
			get 
			{
				return _useColumnStyleHAlign != -1;
			}

		}

		/// <summary>
		/// Return custom h align
		/// </summary>
		public AlignHorzEnum HAlign
		{
			get 
			{
				AlignHorzEnum halign = AlignHorzEnum.Near;

				switch (_useColumnStyleHAlign) 
				{
					case 0:
						halign = AlignHorzEnum.General;
						break;
					case 1:
						halign = AlignHorzEnum.Near;
						break;
					case 2:
						halign = AlignHorzEnum.Center;
						break;
					case 3:
						halign = AlignHorzEnum.Far;
						break;
					case 4:
						halign = AlignHorzEnum.Justify;
						break;
				}
				return halign;
			}
		}

		/// <summary>
		/// Returns bool value indicating if dropdown has been set
		/// </summary>
		public bool HasDropdown
		{
			get 
			{
				return _useColumnStyleDrop;
			}

		}

		/// <summary>
		/// Gets bool value indicating if internal _useColumnStyleWidth has been set (not -1)
		/// </summary>
		public bool HasWidth
		{
			get 
			{
				return _useColumnStyleWidth != -1;
			}

		}

		/// <summary>
		/// Returns custom width
		/// </summary>
		public int Width
		{
			get 
			{
				return _useColumnStyleWidth;

			}

		}

		#endregion Public Methods And Properties

	}
}
