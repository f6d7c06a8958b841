/*
 * Holds the back and fore colors of a node cell and raises PropertyChanged when either one
 * actually changes. The back color and its gradient settings live in a BackgroundBrushProvider,
 * while the fore color is a plain field. Each color's default decides whether that color is
 * serialized and what Reset restores. SetDefaultStyle replaces those defaults from another style,
 * and Merge copies another style's values directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Win.TreeView.Localization;
using C1.Framework;

namespace C1.Win.TreeView
{
	/// <summary>
	/// ExpandableObjectConverter lets a property grid expand this object so each color can be
	/// edited on its own.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class NodeSellaRex : INotifyPropertyChanged
	{
		#region fields
		private Color _defaultBackColor;
		/// <summary>
		/// Stays at the default Color value until SetDefaultStyle assigns one, so a new ForeColor
		/// equals its default.
		/// </summary>
		private Color _defaultForeColor;
		private Color _foreColor;
		private BackgroundBrushProvider _bbProvider;

		#endregion

		#region Constructor

		public NodeSellaRex()
		{
			_bbProvider = new BackgroundBrushProvider();
			// Reads the provider's initial back color, so a new style's BackColor starts equal to
			// its default and is not serialized.
			_defaultBackColor = this.BackColor;
		}
		#endregion
		
		#region Events
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		/// <param name="propertyName">The name of the changed property.</param>
		protected void OnPropertyChanged(string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Assigns and notifies only when the value differs under
		/// EqualityComparer&lt;T&gt;.Default, and returns whether a change happened.
		/// </summary>
		internal bool SetField<T>(ref T field, T value, string propertyName = null)
		{
			if (EqualityComparer<T>.Default.Equals(field, value))
				return false;
			field = value;
			OnPropertyChanged(propertyName);
			return true;
		}
		#endregion
		#region BackgroundProvider

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal BackgroundBrushProvider BBProvider
		{
			get { return _bbProvider; }
		}

		#endregion

		#region BackColor
		[C1Description("NodeSellaRex.BackColor", "Gets or sets the background color.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BackColor
		{
			get
			{
				return _bbProvider.BackColor;
			}
			set
			{
				// Compared by hand instead of through SetField, because the value lives in the
				// provider and not in a field here.
				if (_bbProvider.BackColor != value)
				{
					_bbProvider.BackColor = value;
					this.OnPropertyChanged("BackColor");
				}
			}
		}


		/// <summary>
		/// Determines whether back color property should be serialized.
		/// </summary>
		/// <returns>True if back color does not equal to <see cref="DefaultBackColor" /></returns>
		protected internal bool ShouldSerializeBackColor()
		{
			return !this.BackColor.Equals(this.DefaultBackColor);
		}

		/// <summary>
		/// Resets the background color to the default value.
		/// </summary>
		protected internal void ResetBackColor()
		{
			this.BackColor = this.DefaultBackColor;
		}

		/// <summary>
		/// Gets the default background color.
		/// </summary>
		internal Color DefaultBackColor
		{
			get
			{
				return _defaultBackColor;
			}
		}



		#endregion

		#region ForeColor

		[C1Description("NodeSellaRex.ForeColor", "Gets or sets the foreground color.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ForeColor
		{
			get
			{
				return _foreColor;
			}
			set
			{
				this.SetField<Color>(ref _foreColor, value, "ForeColor");
			}
		}


		/// <summary>
		/// Determines whether the foreground color property should be serialized.
		/// </summary>
		/// <returns>True if foreground color does not equal <see cref="DefaultForeColor"/>.</returns>
		protected internal bool ShouldSerializeForeColor()
		{
			return !this.ForeColor.Equals(this.DefaultForeColor);
		}

		/// <summary>
		/// Resets the foreground color to the default value.
		/// </summary>
		protected internal void ResetForeColor()
		{
			this.ForeColor = this.DefaultForeColor;
		}

		/// <summary>
		/// Gets the default foreground color.
		/// </summary>
		internal Color DefaultForeColor
		{
			get
			{
				return _defaultForeColor;
			}
		}



		#endregion

		#region	Methods

		protected internal virtual bool ShouldSerialize()
		{
			return this.ShouldSerializeBackColor()
				|| this.ShouldSerializeForeColor();
		}

		protected internal virtual void Reset()
		{
			this.ResetBackColor();
			this.ResetForeColor();
		}


		internal virtual void Merge(NodeSellaRex style)
		{
			// Gradient settings go straight to the provider and raise no PropertyChanged; only the
			// two color setters below can notify.
			_bbProvider.Blend = style.BBProvider.Blend;
			_bbProvider.Center = style.BBProvider.Center;
			_bbProvider.GammaCorrection = style.BBProvider.GammaCorrection;
			_bbProvider.GradientColor = style.BBProvider.GradientColor;
			_bbProvider.GradientMode = style.BBProvider.GradientMode;
			_bbProvider.InterpolationColors = style.BBProvider.InterpolationColors;
			this.BackColor = style.BackColor;
			this.ForeColor = style.ForeColor;
		}

		internal virtual void SetDefaultStyle(NodeSellaRex style, bool reset = false)
		{
			// Both flags are captured before the defaults are replaced and are true when the color
			// still equals its old default. Example: BackColor and the old default are both White,
			// the new default is Gray, and reset is true, so BackColor becomes Gray. A Red
			// BackColor would stay Red.
			bool bBackColorShouldSerialized = !ShouldSerializeBackColor();

			bool bForeColorShouldSerialized = !ShouldSerializeForeColor();

			this._defaultBackColor = style.BackColor;
			this._defaultForeColor = style.ForeColor;
			_bbProvider.Blend = style.BBProvider.Blend;
			_bbProvider.Center = style.BBProvider.Center;
			_bbProvider.GammaCorrection = style.BBProvider.GammaCorrection;
			_bbProvider.GradientColor = style.BBProvider.GradientColor;
			_bbProvider.GradientMode = style.BBProvider.GradientMode;
			_bbProvider.InterpolationColors = style.BBProvider.InterpolationColors;

			// Without reset, a color that equalled the old default is kept and becomes
			// serializable against the new default.
			if (reset & bBackColorShouldSerialized)
				ResetBackColor();

			if (reset & bForeColorShouldSerialized)
				ResetForeColor();
		}

		#endregion

		public override string ToString()
		{
			return "Style of node cell";
		}

		/// <summary>
		/// Only BackColor and ForeColor are compared; gradient settings are ignored.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is NodeSellaRex)
			{
				NodeSellaRex val = (NodeSellaRex)obj;
				return ((this.BackColor == val.BackColor)
					&& (this.ForeColor == val.ForeColor));
			}
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
