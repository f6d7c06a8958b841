namespace C1.Xaml.Document
{
	using System;
	using System.ComponentModel;
	using Windows.Graphics.Printing;

	/// <summary>
	/// Specifies the layout settings of a <see cref="BeldaTor"/> page.
	/// </summary>
	public class C1PageSettings : ICloneableObject, INotifyPropertyChanged
	{
		internal static readonly Unit c_DefWidth = new Unit(8.5, UnitTypeEnum.Inch);
		internal static readonly Unit c_DefHeight = new Unit(11, UnitTypeEnum.Inch);
		internal static readonly Unit c_DefMargin = new Unit(1, UnitTypeEnum.Inch);
		internal const bool c_DefLandscape = false;
		internal const PrintMediaSize c_DefPaperSize = PrintMediaSize.NorthAmericaLetter;

		PrintMediaSize _paperSize = PrintMediaSize.NorthAmericaLetter;
		Unit _width = c_DefWidth;
		Unit _height = c_DefHeight;
		Unit _leftMargin = c_DefMargin;
		Unit _topMargin = c_DefMargin;
		Unit _rightMargin = c_DefMargin;
		Unit _bottomMargin = c_DefMargin;
		bool _landscape;

		internal C1PageSettings(Unit width, Unit height, PrintMediaSize paperSize, bool landscape)
		{
			_width = width;
			_height = height;
			_paperSize = paperSize;
			_landscape = landscape;
		}

		/// <summary>
		/// Creates new instance of the <see cref="C1PageSettings"/> object.
		/// </summary>
		public C1PageSettings()
		{
		}

		/// <summary>
		/// A standard paper size is routed through the PaperSize setter, which reloads its
		/// dimensions and raises PaperSize. A custom size keeps the given width and height.
		/// </summary>
		private void UpdatePaperSize()
		{
			PrintMediaSize paperSize;
			bool landscape;

			SelectPaperSize(_width, _height, out paperSize, out landscape);
			if (paperSize == PrintMediaSize.PrinterCustom)
			{
				_paperSize = paperSize;
				_landscape = landscape;
			}
			else
			{
				_landscape = landscape;
				PaperSize = paperSize;
			}
		}

		/// <summary>
		/// Raises the <see cref="PropertyChanged"/> event.
		/// </summary>
		protected void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Fills <paramref name="width"/> and <paramref name="height"/> by dimentions of
		/// paper with given PaperSize <paramref name="paperSize"/>.
		/// </summary>
		/// <param name="paperSize">Paper size that defined by <see cref="PrintMediaSize"/> enumeration.</param>
		/// <param name="landscape">Use the paper in landscape mode.</param>
		/// <param name="width">On return it holds width of paper with the given paper size.</param>
		/// <param name="height">On return it holds height of paper with the given paper size.</param>
		/// <returns>True if the given paper size is known, otherwise false.</returns>
		internal static bool FindPaperSize(bool landscape, Unit width, Unit height, ref PrintMediaSize paperSize)
		{
			var paper = C1PaperSizeConverter.FindPaper(landscape, width, height);
			if (paper == null)
				return false;

			PrintMediaSize foundSize;
			if (!C1PaperSizeConverter.TryFromC1PaperSize(paper.Size, out foundSize))
				return false;

			paperSize = foundSize;
			return true;
		}

		/// <summary>
		/// Tries portrait first, then landscape. With no match the result is PrinterCustom, and
		/// orientation is taken from whether width exceeds height.
		/// </summary>
		internal static void SelectPaperSize(Unit width, Unit height,
			out PrintMediaSize paperSize, out bool landscape)
		{
			paperSize = PrintMediaSize.PrinterCustom;
			if (FindPaperSize(false, width, height, ref paperSize))
			{
				landscape = false;
				return;
			}
			if (FindPaperSize(true, width, height, ref paperSize))
			{
				landscape = true;
				return;
			}

			landscape = (width.Convert(UnitTypeEnum.InHs) > height.Convert(UnitTypeEnum.InHs));
		}

		/// <summary>
		/// Clones the <see cref="C1PageSettings"/> component.
		/// </summary>
		public C1PageSettings Clone()
		{
			var result = new C1PageSettings();
			result.AssignFrom(this);
			return result;
		}

		/// <summary>
		/// Assigns the <see cref="C1PageSettings"/> component from a source.
		/// </summary>
		/// <param name="source">Source.</param>
		public void AssignFrom(C1PageSettings source)
		{
			// Paper size, orientation, dimensions and margins are copied.
			// A null source changes nothing and raises no event.
			var src = source;
			if (src != null)
			{
				_paperSize = src._paperSize;
				_landscape = src._landscape;
				_width = src._width;
				_height = src._height;

				_leftMargin = src._leftMargin;
				_topMargin = src._topMargin;
				_rightMargin = src._rightMargin;
				_bottomMargin = src._bottomMargin;

				// A null property name tells listeners that all properties may have changed.
				OnPropertyChanged(null);
			}
		}

		/// <summary>
		/// Checks whether the current page layout components are equal to the specified <paramref name="pageSettings"/>.
		/// </summary>
		/// <param name="pageSettings">Value to compare.</param>
		/// <returns>True is the values are equal, false otherwise.</returns>
		public bool IsLayoutEqual(C1PageSettings pageSettings)
		{
			// Units are compared through their string form. A null argument throws.
			return (_landscape == pageSettings.Landscape) && (_paperSize == pageSettings.PaperSize) &&
				((string)_width == (string)pageSettings.Width) && ((string)_height == (string)pageSettings.Height) &&
				((string)_leftMargin == (string)pageSettings.LeftMargin) && ((string)_topMargin == (string)pageSettings.TopMargin) &&
				((string)_rightMargin == (string)pageSettings.RightMargin) && ((string)_bottomMargin == (string)pageSettings.BottomMargin);
		}

		/// <summary>
		/// Gets or sets a value indicating whether the report is printed in landscape or portrait orientation.
		/// </summary>
		public bool Landscape
		{
			get
			{
				return _landscape;
			}
			set
			{
				if (_landscape == value)
					return;

				// Toggling orientation rotates the page, so the dimensions swap and the margins
				// move with it: left becomes top and right becomes bottom.
				_landscape = value;

				// Swap width/height and margins
				Utils.Swap(ref _width, ref _height);
				Utils.Swap(ref _leftMargin, ref _topMargin);
				Utils.Swap(ref _rightMargin, ref _bottomMargin);

				OnPropertyChanged("Landscape");
			}
		}

		/// <summary>
		/// Gets or sets the size of the paper.
		/// If value of this property equal to <see cref="PrintMediaSize.PrinterCustom"/> then
		/// exact paper dementions are measured by <see cref="Width"/> and <see cref="Height"/>
		/// properties.
		/// </summary>
		public PrintMediaSize PaperSize
		{
			get
			{
				return _paperSize;
			}
			set
			{
				if (_paperSize == value)
					return;

				_paperSize = value;
				// PrinterCustom keeps the current dimensions and, as the code stands, raises no
				// change event.
				if (_paperSize == PrintMediaSize.PrinterCustom)
					return;

				var res = C1PaperSizeConverter.PaperByPaperSize(value);
				if (res == null)
					throw new Exception(string.Format(Strings.C1PageSettings.Errors.InvalidPaperSize, value));

				// Paper tables hold portrait dimensions, so landscape stores them swapped.
				if (_landscape)
				{
					_height = res.Width;
					_width = res.Height;
				}
				else
				{
					_width = res.Width;
					_height = res.Height;
				}

				OnPropertyChanged("PaperSize");
			}
		}

		/// <summary>
		/// Gets or sets the width of the printed region on a virtual device.
		/// </summary>
		public Unit Width
		{
			get { return _width; }
			set
			{
				// Comparing string forms means equal values written in different units still count
				// as a change.
				if ((string)_width == (string)value)
					return;

				_width = value;
				UpdatePaperSize();
				OnPropertyChanged("Width");
			}
		}

		/// <summary>
		/// Gets or sets the height of the printed region on a virtual device.
		/// </summary>
		public Unit Height
		{
			get { return _height; }
			set
			{
				if ((string)_height == (string)value)
					return;

				_height = value;
				UpdatePaperSize();
				OnPropertyChanged("Height");
			}
		}

		/// <summary>
		/// Gets or sets the size of the left margin.
		/// </summary>
		public Unit LeftMargin
		{
			get { return _leftMargin; }
			set
			{
				if ((string)_leftMargin == (string)value)
					return;

				_leftMargin = value;
				OnPropertyChanged("LeftMargin");
			}
		}

		/// <summary>
		/// Gets or sets the size of the top margin.
		/// </summary>
		public Unit TopMargin
		{
			get { return _topMargin; }
			set
			{
				if ((string)_topMargin == (string)value)
					return;

				_topMargin = value;
				OnPropertyChanged("TopMargin");
			}
		}

		/// <summary>
		/// Gets or sets the size of the right margin.
		/// </summary>
		public Unit RightMargin
		{
			get { return _rightMargin; }
			set
			{
				if ((string)_rightMargin == (string)value)
					return;

				_rightMargin = value;
				OnPropertyChanged("RightMargin");
			}
		}

		/// <summary>
		/// Gets or sets the size of the bottom margin.
		/// </summary>
		public Unit BottomMargin
		{
			get { return _bottomMargin; }
			set
			{
				if ((string)_bottomMargin == (string)value)
					return;

				_bottomMargin = value;
				OnPropertyChanged("BottomMargin");
			}
		}

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		object ICloneableObject.CreateSame()
		{
			return new C1PageSettings();
		}
		void ICloneableObject.AssignFrom(object source)
		{
			AssignFrom((C1PageSettings)source);
		}
	}
}
