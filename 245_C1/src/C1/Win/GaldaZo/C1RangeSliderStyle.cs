using System.Drawing;
using System.ComponentModel;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	partial class C1RangeSlider
	{
		/// <summary>
		/// Represents a named Style object.
		/// Used by <see cref="C1.Win.GaldaZo.C1RangeSlider"/>
		/// </summary>
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		public partial class RangeSliderStyleCollection
		{
			#region Fields
			/// <summary>
			/// Owner control; every style getter reads defaults from its current renderer.
			/// </summary>
			internal C1RangeSlider _rangeSlider;
			private RangeSliderStyleCollection.BarStyleCollection _barStyle;
			private RangeSliderStyleCollection.ThumbStyleCollection _thumbStyle;

			private bool _showFocusBorder;
			private Color _focusBorderColor;
			#endregion Fields

			#region Ctor
			internal RangeSliderStyleCollection(C1RangeSlider rangeSlider)
			{
				this._rangeSlider = rangeSlider;

				this._barStyle = new BarStyleCollection(this);
				this._thumbStyle = new ThumbStyleCollection(this);
			}
			#endregion Ctor

			#region Properties

			#region Styles
			/// <summary>
			/// The value indicating whether a control should show the focus rectangle or not.
			/// </summary>        
			[C1Description("Style.ShowFocusBorder", "The value indicating whether a control should show the focus rectangle or not."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
			public bool ShowFocusBorder
			{
				// Returns the stored value only while it is serialisable, that is, under Custom
				// and differing from the theme; otherwise the renderer's default.
				get { return ShouldSerializeShowFocusBorder() ? _showFocusBorder : _rangeSlider.VisualStyleRenderer.IsSliderVertical; }
				set
				{
					if (_showFocusBorder != value)
					{
						if (_rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ShowFocusBorder") && !_rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSlider, "Styles.ShowFocusBorder", value))
						{
							ControlPropertyHelper.SetVisualStyle(_rangeSlider, VisualStyle.Custom);
						}
						_showFocusBorder = value;
						_rangeSlider.Invalidate();
					}
				}
			}

			/// <summary>
			/// Determines whether to persist the ShowFocusBorder related properties
			/// </summary>
			protected bool ShouldSerializeShowFocusBorder()
			{
				return (_rangeSlider.VisualStyle == VisualStyle.Custom) && _rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ShowFocusBorder") && !_rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSlider, "Styles.ShowFocusBorder", _showFocusBorder);
			}

			/// <summary>
			/// Resets the ShowFocusBorder related properties
			/// </summary>
			protected void ResetShowFocusBorder()
			{
				_showFocusBorder = _rangeSlider.VisualStyleRenderer.IsSliderVertical;
			}

			[C1Description("Style.FocusBorderColor", ""), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
			public Color FocusBorderColor
			{
				// Empty falls back to the renderer colour.
				get { return _focusBorderColor == Color.Empty ? _rangeSlider.VisualStyleRenderer.TrackColor : _focusBorderColor; }
				set
				{
					if (_focusBorderColor != value)
					{
						if (_rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.FocusBorderColor") && !_rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSlider, "Styles.FocusBorderColor", value))
						{
							ControlPropertyHelper.SetVisualStyle(_rangeSlider, VisualStyle.Custom);
						}
						_focusBorderColor = value;
						_rangeSlider.Invalidate();
					}
				}
			}
			/// <summary>
			/// Determines whether to persist the FocusBorderColor related properties
			/// </summary>
			protected bool ShouldSerializeFocusBorderColor()
			{
				return (_rangeSlider.VisualStyle == VisualStyle.Custom) && _rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.FocusBorderColor") && !_rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSlider, "Styles.FocusBorderColor", _focusBorderColor);
			}

			/// <summary>
			/// Resets the FocusBorderColor related properties
			/// </summary>
			protected void ResetFocusBorderColor()
			{
				_focusBorderColor = _rangeSlider.VisualStyleRenderer.TrackColor;
			}
			#endregion Styles

			/// <summary>
			/// Gets or sets a collection of named Style objects for bar.
			/// </summary>
			[C1Description("C1RangeSliderBarStyle", "Gets or sets a collection of named Style objects for bar."),
			C1Category("Appearance"),
			RefreshProperties(RefreshProperties.Repaint), MergableProperty(true),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public C1RangeSlider.RangeSliderStyleCollection.BarStyleCollection BarStyle
			{
				get { return _barStyle; }
				set
				{
					if (this.BarStyle != value)
					{
						_barStyle = value;
						_rangeSlider.Invalidate();
					}
				}
			}
			/// <summary>
			/// Determines whether to persist the BarStyle related properties
			/// </summary>
			protected virtual void ResetBarStyle()
			{
				this.BarStyle = new BarStyleCollection(this);
			}

			/// <summary>
			/// Determines whether to persist the BarStyle related properties
			/// </summary>
			protected virtual bool ShouldSerializeBarStyle()
			{
				return ((this.BarStyle != null)
					&& this.ThumbStyle != null
					&& (_rangeSlider.VisualStyle == VisualStyle.Custom));
			}
			/// <summary>
			/// Gets or sets a collection of named Style objects for thumb.
			/// </summary>
			[C1Description("C1RangeSliderThumbStyle", "Gets or sets a collection of named Style objects for thumb."),
			C1Category("Appearance"),
			RefreshProperties(RefreshProperties.Repaint), MergableProperty(true),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public C1RangeSlider.RangeSliderStyleCollection.ThumbStyleCollection ThumbStyle
			{
				get { return _thumbStyle; }
				set
				{
					if (this.ThumbStyle != value)
					{
						_thumbStyle = value;
						_rangeSlider.Invalidate();
					}
				}
			}

			/// <summary>
			/// Determines whether to persist the ThumbStyle related properties
			/// </summary>
			protected virtual void ResetThumbStyle()
			{
				this.ThumbStyle = new ThumbStyleCollection(this);
			}

			/// <summary>
			/// Determines whether to persist the ThumbStyle related properties
			/// </summary>
			protected virtual bool ShouldSerializeThumbStyle()
			{
				return ((this.BarStyle != null)
					&& this.ThumbStyle != null
					&& (_rangeSlider.VisualStyle == VisualStyle.Custom));
			}
			#endregion Properties
		}
	}
}
