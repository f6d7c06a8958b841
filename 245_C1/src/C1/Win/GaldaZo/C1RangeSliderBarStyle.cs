/*
 * Holds the bar's colours for the slider. Each colour getter returns its stored field, or a colour
 * from the slider's current renderer while the field is Color.Empty, so unset colours follow
 * VisualStyle changes. Setters store the value and repaint the slider. When the renderer marks the
 * property as themed and the value differs from the theme's, they also switch the slider to the
 * Custom visual style. The ShouldSerialize methods mirror that test, and GetBackColorBrush uses
 * flags set by the setters to choose a solid colour over the renderer's track brush.
 */
using System.Drawing;
using System.ComponentModel;
using C1.Framework;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	partial class C1RangeSlider
	{
		/// <summary>
		/// Represents a named Style object.
		/// Used by <see cref="C1.Win.GaldaZo.C1RangeSlider"/>
		/// </summary>
		public partial class RangeSliderStyleCollection
		{
			/// <summary>
			/// Represents a named Style object.
			/// Used by <see cref="C1.Win.GaldaZo.C1RangeSlider"/>
			/// </summary>
			[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
			public class BarStyleCollection
			{
				/// <summary>
				/// Back reference through which every member reaches the slider and its
				/// VisualStyleRenderer.
				/// </summary>
				internal RangeSliderStyleCollection _rangeSliderStyle;

				/// <summary>
				/// Starts empty and has no renderer fallback: while it is empty, DrawSlider skips
				/// the full-height selection band.
				/// </summary>
				private Color _selectedAreaColor = Color.Empty;
				/// <summary>
				/// Empty means "use the renderer default" for this and the following colour fields;
				/// the getters substitute a renderer colour while a field is empty.
				/// </summary>
				private Color _backColor;
				private Color _borderColor;
				private Color _selectedBackColor, _selectedBorderColor;
				private Color _disabledBackColor, _disabledBorderColor;

				/// <summary>
				/// Created by the style collection, which passes itself as the owner.
				/// </summary>
				internal BarStyleCollection(RangeSliderStyleCollection rangeSliderStyle)
				{
					_rangeSliderStyle = rangeSliderStyle;
				}
				#region UseVisualStyle

				/// <summary>
				/// Flags read by GetBackColorBrush: once one is set, that state is painted with a
				/// solid colour instead of the renderer's track brush. The setters set them only
				/// when they switch the slider to Custom, and no member here clears them.
				/// </summary>
				internal bool _useVisualStyleBackColor, _useVisualStyleSelectedBackColor, _useVisualStyleDisabledBackColor;
				#endregion UseVisualStyle

				#region BackColor & BorderColor
				/// <summary>
				/// Gets or sets background color of bar.
				/// </summary>
				[C1Description("C1RangeSliderBarStyle.BackColor", "Gets or sets background color of bar."),
				C1Category("Appearance"),
				RefreshProperties(RefreshProperties.Repaint), MergableProperty(true),
				DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]

				public Color BackColor
				{
					// Falls back to the renderer's TrackBorderColor while no colour is stored.
					get
					{
						return _backColor == Color.Empty
							? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.TrackBorderColor
							: _backColor;
					}
					set
					{
						// Compares against the effective colour, so assigning the colour currently
						// shown through the fallback stores nothing.
						if (BackColor != value)
						{
							// A value that differs from the theme turns the slider to Custom and
							// makes GetBackColorBrush fill with BackColor from then on.
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.BarStyle.BackColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.BackColor", value))
							{
								ControlPropertyHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, VisualStyle.Custom);
								_useVisualStyleBackColor = true;
							}

							_backColor = value;						
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Determines whether to persist the BackColor related properties.
				/// </summary>
				protected virtual void ResetBackColor()
				{
					// Stores the renderer colour explicitly rather than clearing the field, so the
					// value stays fixed if the renderer changes later.
					_backColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.TrackBorderColor;
				}

				/// <summary>
				/// Determines whether to persist the BackColor related properties.
				/// </summary>
				protected virtual bool ShouldSerializeBackColor()
				{
					// Persisted only under Custom, for a themed property whose stored value
					// differs from the theme and is not empty; every ShouldSerialize method here
					// follows the same pattern.
					return ((_rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom)
						&& _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.BarStyle.BackColor")
						&& !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.BackColor", _backColor)
						&& _backColor != Color.Empty);
				}

				/// <summary>
				/// Gets or sets border color of bar.
				/// </summary>
				[C1Description("C1RangeSliderBarStyle.BorderColor", "Gets or sets border color of bar."),
				C1Category("Appearance"),
				RefreshProperties(RefreshProperties.Repaint), MergableProperty(true),
				DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]

				public Color BorderColor
				{
					get
					{
						// Falls back to the renderer's TrackFillColor; DrawBar outlines the
						// enabled track with it.
						return _borderColor == Color.Empty
							? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.TrackFillColor
							: _borderColor;
					}
					set
					{
						if (BorderColor != value)
						{
							// Unlike BackColor, this switch to Custom sets no brush flag, because
							// the border is always drawn with a plain pen.
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.BarStyle.BorderColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.BorderColor", value))
							{
								ControlPropertyHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, VisualStyle.Custom);
							}
							_borderColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Determines whether to persist the BorderColor related properties.
				/// </summary>
				protected virtual void ResetBorderColor()
				{
					// Stores the current renderer colour, so the field is no longer empty after a
					// reset.
					_borderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.TrackFillColor;
				}

				/// <summary>
				/// Determines whether to persist the BorderColor related properties.
				/// </summary>
				protected virtual bool ShouldSerializeBorderColor()
				{
					return ((_rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom)
						&& _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.BarStyle.BorderColor")
						&& !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.BorderColor", _borderColor)
						&& _borderColor != Color.Empty);
				}
				#endregion BackColor & BorderColor

				#region Selected Area
				/// <summary>
				/// The background color of the bar between two thumbs.
				/// </summary>
				[C1Description("C1RangeSliderBarStyle.SelectedBackColor", "The background color of the bar between two thumbs."),
				C1Category("Appearance"),
				DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color SelectedBackColor
				{
					get
					{
						// Fill of the bar segment between the thumbs, falling back to
						// TrackHoverColor. DrawBar paints it only while the control is enabled.
						return (_selectedBackColor.IsEmpty)
							? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.TrackHoverColor
							: _selectedBackColor;
					}
					set
					{
						if (this.SelectedBackColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.BarStyle.SelectedBackColor")
								&& !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.SelectedBackColor", value))
							{
								ControlPropertyHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, VisualStyle.Custom);
								// From now on, this flag has no reader in this class;
								// GetBackColorBrush checks only the BackColor and
								// DisabledBackColor flags.
								_useVisualStyleSelectedBackColor = true;
							}
							_selectedBackColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Determines whether to persist the SelectedBackColor related properties.
				/// </summary>
				protected virtual void ResetSelectedBackColor()
				{
					_selectedBackColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.TrackHoverColor;
				}

				/// <summary>
				/// Determines whether to persist the SelectedBackColor related properties.
				/// </summary>
				protected virtual bool ShouldSerializeSelectedBackColor()
				{
					return ((_rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom)
						&& _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.BarStyle.SelectedBackColor")
						&& !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.SelectedBackColor", _selectedBackColor)
						&& !_selectedBackColor.IsEmpty);
				}

				/// <summary>
				/// The border color of the bar between two thumbs.
				/// </summary>
				[C1Description("C1RangeSliderBarStyle.SelectedBorderColor", "The border color of the bar between two thumbs."),
				C1Category("Appearance"),
				DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color SelectedBorderColor
				{
					get
					{
						// Outline of that segment, falling back to TrackPressedColor.
						return (_selectedBorderColor.IsEmpty)
							? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.TrackPressedColor
							: _selectedBorderColor;
					}
					set
					{
						if (this.SelectedBorderColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.BarStyle.SelectedBorderColor")
								&& !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.SelectedBorderColor", value))
							{
								ControlPropertyHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, VisualStyle.Custom);
							}
							_selectedBorderColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Determines whether to persist the SelectedBorderColor related properties.
				/// </summary>
				protected virtual void ResetSelectedBorderColor()
				{
					_selectedBorderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.TrackPressedColor;
				}

				/// <summary>
				/// Determines whether to persist the SelectedBorderColor related properties.
				/// </summary>
				protected virtual bool ShouldSerializeSelectedBorderColor()
				{
					return (_rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom
						&& _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.BarStyle.SelectedBorderColor")
						&& !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.SelectedBorderColor", _selectedBorderColor)
						&& !_selectedBorderColor.IsEmpty);
				}
				#endregion Selected Area

				#region Disabled
				/// <summary>
				/// Gets or sets background color of bar if control is disabled.
				/// </summary>
				[C1Description("C1RangeSliderBarStyle.DisabledBackColor", "Gets or sets background color of bar if control is disabled."),
				C1Category("Appearance"),
				RefreshProperties(RefreshProperties.Repaint), MergableProperty(true),
				DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color DisabledBackColor
				{
					get
					{
						// Used only when GetBackColorBrush sees the disabled flag; it falls back
						// to TrackDisabledColor.
						return (_disabledBackColor.IsEmpty)
							? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.TrackDisabledColor
							: _disabledBackColor;
					}
					set
					{
						if (DisabledBackColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.BarStyle.DisabledBackColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.DisabledBackColor", value))
							{
								ControlPropertyHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, VisualStyle.Custom);
								// Enables the solid disabled fill, which takes priority in
								// GetBackColorBrush while the slider is disabled.
								_useVisualStyleDisabledBackColor = true;
							}

							_disabledBackColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Determines whether to persist the DisabledBackColor related properties.
				/// </summary>
				protected virtual void ResetDisabledBackColor()
				{
					_disabledBackColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.TrackDisabledColor;
				}

				/// <summary>
				/// Determines whether to persist the DisabledBackColor related properties.
				/// </summary>
				protected virtual bool ShouldSerializeDisabledBackColor()
				{
					return ((_rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom)
						&& _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.BarStyle.DisabledBackColor")
						&& !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.DisabledBackColor", _disabledBackColor)
						&& _disabledBackColor != Color.Empty);
				}

				/// <summary>
				/// Gets or sets border color of bar if control is disabled.
				/// </summary>
				[C1Description("C1RangeSliderBarStyle.DisabledBorderColor", "Gets or sets border color of bar if control is disabled."),
				C1Category("Appearance"),
				RefreshProperties(RefreshProperties.Repaint), MergableProperty(true),
				DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]

				public Color DisabledBorderColor
				{
					get
					{
						// Outline of the disabled track, falling back to the renderer's
						// ThumbColor.
						return _disabledBorderColor == Color.Empty
							? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbColor
							: _disabledBorderColor;
					}
					set
					{
						if (DisabledBorderColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.BarStyle.DisabledBorderColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.DisabledBorderColor", value))
							{
								ControlPropertyHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, VisualStyle.Custom);
							}
							_disabledBorderColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Determines whether to persist the DisabledBorderColor related properties.
				/// </summary>
				protected virtual void ResetDisabledBorderColor()
				{
					_disabledBorderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbColor;
				}

				/// <summary>
				/// Determines whether to persist the DisabledBorderColor related properties.
				/// </summary>
				protected virtual bool ShouldSerializeDisabledBorderColor()
				{
					return ((_rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom)
						&& _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.BarStyle.DisabledBorderColor")
						&& !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.DisabledBorderColor", _disabledBorderColor)
						&& _disabledBorderColor != Color.Empty);
				}
				#endregion Disabled

				/// <summary>
				/// Internal function which is responsive for creation brush's color
				/// </summary>
				internal Brush GetBackColorBrush(Rectangle rect, bool enabled, int angle)
				{
					// A flagged disabled colour wins while disabled, then a flagged BackColor.
					// Otherwise the renderer builds the brush for the rectangle, enabled state and
					// gradient angle.
					if (!enabled && _useVisualStyleDisabledBackColor)
						return new SolidBrush(DisabledBackColor);

					if (_useVisualStyleBackColor)
						return new SolidBrush(BackColor);

					return _rangeSliderStyle._rangeSlider.VisualStyleRenderer.GetTrackBrush(rect, enabled, angle);
				}

				#region Other

				/// <summary>
				/// Gets or sets color of selected area.
				/// </summary>
				[C1Description("C1RangeSliderBarStyle.SelectedAreaColor", "Gets or sets color of selected area."),
				C1Category("Appearance"),
				RefreshProperties(RefreshProperties.Repaint), MergableProperty(true),
				DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color SelectedAreaColor
				{
					// No fallback here: the getter returns the field exactly as stored.
					get { return _selectedAreaColor; }
					set
					{
						if (_selectedAreaColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.BarStyle.SelectedAreaColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.SelectedAreaColor", value))
							{
								ControlPropertyHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, VisualStyle.Custom);
							}
							_selectedAreaColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}
				/// <summary>
				/// Determines whether to persist the SelectedAreaColor related properties.
				/// </summary>
				protected virtual void ResetSelectedAreaColor()
				{
					// Reset stores ThumbBorderColor, so after a reset the full-height band is
					// drawn unless that colour is empty.
					_selectedAreaColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbBorderColor;
				}

				/// <summary>
				/// Determines whether to persist the SelectedAreaColor related properties.
				/// </summary>
				protected virtual bool ShouldSerializeSelectedAreaColor()
				{
					return ((_rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom)
						&& _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.BarStyle.SelectedAreaColor")
						&& !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.BarStyle.SelectedAreaColor", _selectedAreaColor)
						&& _selectedAreaColor != Color.Empty);
				}
				#endregion Other
			}

		}
	}
}
