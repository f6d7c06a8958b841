using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.BrateTra.Util.Styles;
using System.Runtime.CompilerServices;
using C1.Win.BrateTra.Util;

namespace C1.Win.BrateTra.Util.Styles
{
	/// <summary>
	/// Support object for configuring the way a marquee selection will paint itself
	/// and indicate the actual area of selection.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MarqueeStyle : INotifyPropertyChanged, IDisposable
	{
		#region Public Members Declaration
		/// <summary>
		/// Defines the margins to contour the selected cells. This property is designed for grids that must contour
		/// selections covering multiple cells or rows with borders off. In this case, the user must set this property in 
		/// order to create a simple contour or <see cref="C1.Win.BrateTra.Util.Styles.MarqueeStyle.Width"/> to create
		/// a thicker border.
		/// </summary>
		public Padding BackgroundPadding
		{
			get { return this._hmargins; }
			set
			{
				// SetField raises PropertyChanged only when the value actually changes.
				this.SetField<Padding>(ref this._hmargins, value);
			}
		}

		/// <summary>
		/// Defines the color of marquee border pad area, configured in the <see cref="C1.Win.BrateTra.Util.Styles.MarqueeStyle.BackgroundPadding"/>
		/// property. The default value is <see cref="Color.Transparent"/>.
		/// </summary>
		public Color BackgroundPaddingColor
		{
			get { return this._paddingColor; }
			set
			{
				// A change to this property rebuilds the padding pens through SetField.
				this.SetField<Color>(ref this._paddingColor, value);
			}
		}

		/// <summary>
		/// Defines whether the marquee border should be overlapping cell borders or should be aligned inside the selected cells area.
		/// </summary>
		[DefaultValue(BorderAlign.Inside)]
		public BorderAlign BorderAlign
		{
			get { return this._editBorderAlign; }
			set
			{
				this.SetField<BorderAlign>(ref this._editBorderAlign, value);
			}
		}

		/// <summary>
		/// Defines the way to visually indicate selection. It must be specified when the user either uses contoured
		/// borders with different sides or wants a dashed pen to indicate the selection.
		/// </summary>
		[DefaultValue(MarqueeBorderMode.None)]
		public MarqueeBorderMode BorderMode
		{
			get { return this._borderMode; }
			set
			{
				this.SetField<MarqueeBorderMode>(ref this._borderMode, value);
			}
		}

		/// <summary>
		/// Defines the color of the border.
		/// </summary>
		public Color Color
		{
			get { return this._penColor; }
			set
			{
				// SetField rebuilds the color pens by matching this property name, so it must stay
				// "Color".
				this.SetField<Color>(ref this._penColor, value, nameof(Color));
			}
		}

		/// <summary>
		/// Defines the width of the border. The property can be used either with one single border or with
		/// contoured cell selections, although the result is different from each other.
		/// </summary>
		[DefaultValue(1)]
		public int Width
		{
			get { return this._editBorderWidth; }
			set
			{
				this.SetField<int>(ref this._editBorderWidth, value);
			}
		}
		#endregion

		#region Internal Members

		internal MarqueeStyle()
		{
			this._hmargins = Padding.Empty;
			this._paddingColor = Color.Transparent;
			this._editBorderAlign = BorderAlign.Inside;
			this._borderMode = MarqueeBorderMode.None;
			this._penColor = Color.Black;
			this._editBorderWidth = 1;
			// Pens are built from the defaults, so ColorPen and BackgroundPaddingPen exist before
			// any property is set.
			_basePen = new Pen(_penColor);
			_baseHighPen = GrayscaleHelper.GetPenForGrayscale(_basePen);
			_basePad = new Pen(_paddingColor);
			_basePadHigh = GrayscaleHelper.GetPenForGrayscale(_basePad);
		}

		/// <summary>
		/// Releases the four pens once; later calls do nothing.
		/// </summary>
		public void Dispose()
		{
			DisposeResources(true);
		}

		internal void DisposeResources(bool disposing)
		{
			if (_isDisposed)
				return;
			if (disposing)
			{
				if (_basePen != null)
					_basePen.Dispose();
				if (_baseHighPen != null)
					_baseHighPen.Dispose();
				if (_basePad != null)
					_basePad.Dispose();
				if (_basePadHigh != null)
					_basePadHigh.Dispose();
			}
			_isDisposed = true;
		}

		internal bool HasModifiedProperties()
		{
			// Returns true if any visible property would be serialized, i.e. differs from its
			// default according to ShouldSerialize methods or DefaultValue.
			PropertyDescriptor[] pds = TypeDescriptor.GetProperties(this).Cast<PropertyDescriptor>().ToArray();
			foreach (var prop in pds)
			{
				// Hidden properties are never serialized, so they do not count as modified.
				if ((prop.SerializationVisibility == DesignerSerializationVisibility.Hidden))
				{
					continue;
				}
				if (prop.ShouldSerializeValue(this))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Each setter raises PropertyChanged only for values that differ from the default.
		/// </summary>
		public void Reset()
		{
			this.BackgroundPadding = Padding.Empty;
			this.BackgroundPaddingColor = Color.Transparent;
			this.BorderAlign = C1.Win.BrateTra.BorderAlign.Inside;
			this.Color = Color.Black;
			this.BorderMode = MarqueeBorderMode.None;
			this.Width = 1;
		}

		/// <summary>
		/// Color has no DefaultValue attribute, so this method and ResetColor tell the designer
		/// that Black is the default.
		/// </summary>
		protected bool ShouldSerializeColor()
		{
			return this.Color != Color.Black;
		}

		protected void ResetColor()
		{
			this.Color = Color.Black;
		}

		protected bool ShouldSerializeBackgroundPadding()
		{
			return this.BackgroundPadding != Padding.Empty;
		}

		protected void ResetBackgroundPadding()
		{
			this.BackgroundPadding = Padding.Empty;
		}

		protected bool ShouldSerializeBackgroundPaddingColor()
		{
			return this.BackgroundPaddingColor != Color.Transparent;
		}

		protected void ResetBackgroundPaddingColor()
		{
			this.BackgroundPaddingColor = Color.Transparent;
		}

		bool _isDisposed;
		Padding _hmargins;
		BorderAlign _editBorderAlign;
		MarqueeBorderMode _borderMode;
		Color _penColor;
		int _editBorderWidth;
		Color _paddingColor;
		Pen _basePen;
		Pen _basePad;
		Pen _baseHighPen;
		Pen _basePadHigh;

		internal Pen ColorPen
		{
			get { return _basePen; }
			set { _basePen = value; }
		}
		internal Pen ColorGrayscalePen
		{
			get { return _baseHighPen; }
			set { _baseHighPen = value; }
		}
		internal Pen BackgroundPaddingPen
		{
			get { return _basePad; }
			set { _basePad = value; }
		}
		internal Pen BackgroundPaddingGrayscalePen
		{
			get { return _basePadHigh; }
			set { _basePadHigh = value; }
		}
		#endregion

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// CallerMemberName supplies the calling property's name when none is passed.
		/// </summary>
		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
		{
			// An equal value leaves the pens untouched and raises no event.
			if (EqualityComparer<T>.Default.Equals(field, value)) return false;
			field = value;
			// The pens are rebuilt before the event is raised, so handlers see pens that match the
			// new color.
			if (String.Equals(propertyName, nameof(Color)))
			{
				_basePen = new Pen(Color);
				_baseHighPen = GrayscaleHelper.GetPenForGrayscale(_basePen);
			}
			if (String.Equals(propertyName, nameof(BackgroundPaddingColor)))
			{
				_basePad= new Pen(BackgroundPaddingColor);
				_basePadHigh = GrayscaleHelper.GetPenForGrayscale(_basePad);
			}
			OnPropertyChanged(propertyName);
			return true;
		}
	}
}
