/*
 * Holds the thumb appearance for the slider: shape type, colours for the normal, hot, pressed and
 * disabled states, corner radius and padding. Colour getters return the stored field or, while it
 * is Color.Empty, a colour from the slider's current renderer; ThumbType and CornerRadius fall
 * back in their own ways. Setters store the value, repaint the slider, and switch it to the Custom
 * visual style when the renderer marks the property as themed and the value differs from the
 * theme. GetBackColorBrush turns state flags set by some setters into a solid brush, or else asks
 * the renderer for a thumb brush.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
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
			public class ThumbStyleCollection
			{
				/// <summary>
				/// Back reference through which every member reaches the slider and its
				/// VisualStyleRenderer.
				/// </summary>
				internal RangeSliderStyleCollection _rangeSliderStyle;
				/// <summary>
				/// Stored shape type; it is read back only while ShouldSerializeThumbType is true.
				/// </summary>
				private ThumbType _thumbType;
				/// <summary>
				/// Empty means "use the renderer default" for this and the following colour fields.
				/// </summary>
				private Color _backColor;
				private Color _borderColor;
				private Color _foreColor;

				private Color _hotBackColor;
				private Color _hotBorderColor;
				private Color _hotForeColor;

				private Color _pressedBackColor;
				private Color _pressedBorderColor;
				private Color _pressedForeColor;

				private Color _disabledBackColor;
				private Color _disabledBorderColor;
				private Color _disabledForeColor;

				/// <summary>
				/// Zero is treated as unset and reads back as the renderer's ThumbSize.
				/// </summary>
				private int _cornerRadius;
				/// <summary>
				/// Zero padding by default; CreateThumbsShapes skips the inset while all four sides
				/// are zero.
				/// </summary>
				private Padding _padding = new Padding(0);

				/// <summary>
				/// Created by the style collection, which passes itself as the owner.
				/// </summary>
				internal ThumbStyleCollection(RangeSliderStyleCollection rangeSliderStyle)
				{
					_rangeSliderStyle = rangeSliderStyle;
				}
				#region UseVisualStyle

				/// <summary>
				/// Flags for GetBackColorBrush. BackColor sets its flag only when it switches the
				/// slider to Custom, while HotBackColor, PressedBackColor and DisabledBackColor set
				/// theirs on every change. No member here clears them.
				/// </summary>
				internal bool _useVisualStyleBackColor, _useVisualStyleHotBackColor, _useVisualStylePressedBackColor, _useVisualStyleDisabledBackColor;
				#endregion UseVisualStyle

				#region ThumbType
				/// <summary>
				/// The value indicating the type of thumb view.
				/// </summary>        
				[C1Description("RangeSliderThumbStyle.ThumbType", "The value indicating the type of thumb view."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public ThumbType ThumbType
				{
					// Returns the stored type only under Custom, for a themed property whose
					// stored type differs from the theme. Otherwise it returns the renderer's
					// ThumbStyle, so a type assigned under a built-in style does not show.
					get { return this.ShouldSerializeThumbType() ? _thumbType : _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbStyle; }
					set
					{
						// Compared with the stored field, not the getter, so assigning the type
						// the renderer currently shows still stores it.
						if (_thumbType != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.ThumbType") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.ThumbType", value))
							{
								ControlPropertyHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, VisualStyle.Custom);
							}
							_thumbType = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Determines whether to persist the ThumbType related properties
				/// </summary>
				protected bool ShouldSerializeThumbType()
				{
					return (_rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom) && _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.ThumbType") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.ThumbType", _thumbType);
				}

				/// <summary>
				/// Resets the ThumbType related properties
				/// </summary>
				protected void ResetThumbType()
				{
					// Stores the renderer's current thumb type in the field.
					_thumbType = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbStyle;
				}
				#endregion ThumbType

				#region Shape
				/// <summary>
				/// Gets or sets background color of thumb.
				/// </summary>
				[C1Description("C1RangeSliderThumbStyle.BackColor", "Gets or sets background color of thumb."),
				C1Category("Appearance"),
				RefreshProperties(RefreshProperties.Repaint), MergableProperty(true),
				DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color BackColor
				{
					get
					{
						// Thumb fill for the normal state, falling back to the renderer's
						// ThumbHoverColor.
						return _backColor == Color.Empty
							? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbHoverColor
							: _backColor;
					}
					set
					{
						if (this.BackColor != value)
						{
							// Only a value that differs from the theme switches the slider to
							// Custom and enables the solid fill for the normal state.
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.BackColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.BackColor", value))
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
					// Stores the renderer colour explicitly, so the field is no longer empty after
					// a reset.
					_backColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbHoverColor;
				}

				/// <summary>
				/// Determines whether to persist the BackColor related properties.
				/// </summary>
				protected virtual bool ShouldSerializeBackColor()
				{
					// Persisted only under Custom, for a themed property whose stored value
					// differs from the theme and is not empty; the other colour checks below
					// follow the same pattern.
					return ((_rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom)
						&& _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.BackColor")
						&& !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.BackColor", _backColor)
						&& _backColor != Color.Empty);
				}

				/// <summary>
				/// Gets or sets border color of thumb.
				/// </summary>
				[C1Description("C1RangeSliderThumbStyle.BorderColor", "Gets or sets border color of thumb."),
				C1Category("Appearance"),
				RefreshProperties(RefreshProperties.Repaint), MergableProperty(true),
				DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color BorderColor
				{
					get
					{
						// Thumb outline for the normal state, falling back to ThumbPressedColor.
						return _borderColor == Color.Empty
							? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbPressedColor
							: _borderColor;
					}
					set
					{
						if (this.BorderColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.BorderColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.BorderColor", value))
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
					_borderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbPressedColor;
				}

				/// <summary>
				/// Determines whether to persist the BorderColor related properties.
				/// </summary>
				protected virtual bool ShouldSerializeBorderColor()
				{
					return ((_rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom)
						&& _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.BorderColor")
						&& !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.BorderColor", _borderColor)
						&& _borderColor != Color.Empty);
				}

				/// <summary>
				/// The fore color of the thumb.
				/// </summary>
				[C1Description("C1RangeSliderThumbStyle.ForeColor", "The fore color of the thumb."),
				C1Category("Appearance"),
				DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color ForeColor
				{
					get
					{
						// Centre-dot colour for the normal state, falling back to
						// ThumbDisabledColor; DrawThumb fills the dot only for rounded thumbs.
						return (_foreColor.IsEmpty)
							? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbDisabledColor
							: _foreColor;
					}
					set
					{
						if (this.ForeColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.ForeColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.ForeColor", value))
							{
								ControlPropertyHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, VisualStyle.Custom);
							}
							_foreColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Determines whether to persist the ForeColor related properties.
				/// </summary>
				protected virtual void ResetForeColorr()
				{
					// Stores the renderer's ThumbDisabledColor in the field.
					_foreColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbDisabledColor;
				}

				/// <summary>
				/// Determines whether to persist the ForeColor related properties.
				/// </summary>
				protected virtual bool ShouldSerializeForeColor()
				{
					return ((_rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom)
						&& _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.ForeColor")
						&& !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.ForeColor", _foreColor)
						&& !_foreColor.IsEmpty);
				}
				#endregion Shape

				#region Hot
				/// <summary>
				/// Gets or sets background color of thumb if mouse is over it.
				/// </summary>
				[C1Description("C1RangeSliderThumbStyle.HotBackColor", "Gets or sets background color of thumb if mouse is over it."),
				C1Category("Appearance"),
				RefreshProperties(RefreshProperties.Repaint), MergableProperty(true),
				DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color HotBackColor
				{
					get
					{
						// Fill while hovered, falling back to TickColor.
						return _hotBackColor == Color.Empty
							? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.TickColor
							: _hotBackColor;
					}
					set
					{
						if (this.HotBackColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.HotBackColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.HotBackColor", value))
							{
								ControlPropertyHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, VisualStyle.Custom);
							}
							_hotBackColor = value;
							// Set on every change, so any assigned hot colour replaces the
							// renderer's hot brush from then on.
							_useVisualStyleHotBackColor = true;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Determines whether to persist the HotBackColor related properties.
				/// </summary>
				protected virtual void ResetHotBackColor()
				{
					_hotBackColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.TickColor;
				}

				/// <summary>
				/// Determines whether to persist the HotBackColor related properties.
				/// </summary>
				protected virtual bool ShouldSerializeHotBackColor()
				{
					return ((_rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom)
						&& _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.HotBackColor")
						&& !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.HotBackColor", _hotBackColor)
						&& _hotBackColor != Color.Empty);
				}

				/// <summary>
				/// Gets or sets border color of thumb if mouse is over it.
				/// </summary>
				[C1Description("C1RangeSliderThumbStyle.HotBorderColor", "Gets or sets border color of thumb if mouse is over it."),
				C1Category("Appearance"),
				RefreshProperties(RefreshProperties.Repaint), MergableProperty(true),
				DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]

				public Color HotBorderColor
				{
					get
					{
						// Outline while hovered, falling back to TickHoverColor. DrawThumbs uses
						// it only while the other thumb is not pressed.
						return _hotBorderColor == Color.Empty
							? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.TickHoverColor
							: _hotBorderColor;
					}
					set
					{
						if (HotBorderColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.HotBorderColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.HotBorderColor", value))
							{
								ControlPropertyHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, VisualStyle.Custom);
							}
							_hotBorderColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Determines whether to persist the HotBorderColor related properties.
				/// </summary>
				protected virtual void ResetHotBorderColor()
				{
					_hotBorderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.TickHoverColor;
				}

				/// <summary>
				/// Determines whether to persist the HotBorderColor related properties.
				/// </summary>
				protected virtual bool ShouldSerializeHotBorderColor()
				{
					return ((_rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom)
						&& _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.HotBorderColor")
						&& !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.HotBorderColor", _hotBorderColor)
						&& _hotBorderColor != Color.Empty);
				}

				/// <summary>
				/// The fore color of the thumb if mouse is over it.
				/// </summary>
				[C1Description("C1RangeSliderThumbStyle.HotForeColor", "The fore color of the thumb if mouse is over it."),
				C1Category("Appearance"),
				DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color HotForeColor
				{
					get
					{
						// Centre-dot colour while hovered, falling back to TickPressedColor.
						return (_hotForeColor.IsEmpty)
							? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.TickPressedColor
							: _hotForeColor;
					}
					set
					{
						if (this.HotForeColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.HotForeColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.HotForeColor", value))
							{
								ControlPropertyHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, VisualStyle.Custom);
							}
							_hotForeColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Determines whether to persist the HotForeColor related properties.
				/// </summary>
				protected virtual void ResetHotForeColor()
				{
					_hotForeColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.TickPressedColor;
				}

				/// <summary>
				/// Determines whether to persist the HotForeColor related properties.
				/// </summary>
				protected virtual bool ShouldSerializeHotForeColor()
				{
					return ((_rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom)
						&& _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.HotForeColor")
						&& !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.HotForeColor", _hotForeColor)
						&& !_hotForeColor.IsEmpty);
				}
				#endregion Hot

				#region Pressed
				/// <summary>
				/// Gets or sets background color of thumb when user performs mouse click on it.
				/// </summary>
				[C1Description("C1RangeSliderThumbStyle.PressedBackColor", "Gets or sets background color of thumb when user performs mouse click on it."),
				C1Category("Appearance"),
				RefreshProperties(RefreshProperties.Repaint), MergableProperty(true),
				DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color PressedBackColor
				{
					get
					{
						// Fill while pressed, falling back to TickDisabledColor.
						return _pressedBackColor == Color.Empty
							? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.TickDisabledColor
							: _pressedBackColor;
					}
					set
					{
						if (PressedBackColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.PressedBackColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.PressedBackColor", value))
							{
								ControlPropertyHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, VisualStyle.Custom);
							}
							_pressedBackColor = value;
							// Set on every change, so a pressed colour always overrides the
							// renderer's pressed brush after any assignment.
							_useVisualStylePressedBackColor = true;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Determines whether to persist the PressedBackColor related properties.
				/// </summary>
				protected virtual void ResetPressedBackColor()
				{
					_pressedBackColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.TickDisabledColor;
				}

				/// <summary>
				/// Determines whether to persist the PressedBackColor related properties.
				/// </summary>
				protected virtual bool ShouldSerializePressedBackColor()
				{
					return ((_rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom)
						&& _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.PressedBackColor")
						&& !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.PressedBackColor", _pressedBackColor)
						&& _pressedBackColor != Color.Empty);
				}

				/// <summary>
				/// Gets or sets border color of thumb when user performs mouse click on it.
				/// </summary>
				[C1Description("C1RangeSliderThumbStyle.PressedBorderColor", "Gets or sets border color of thumb when user performs mouse click on it."),
				C1Category("Appearance"),
				RefreshProperties(RefreshProperties.Repaint), MergableProperty(true),
				DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]

				public Color PressedBorderColor
				{
					get
					{
						// Outline while pressed, falling back to LabelColor.
						return _pressedBorderColor == Color.Empty
							? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.LabelColor
							: _pressedBorderColor;
					}
					set
					{
						if (PressedBorderColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.PressedBorderColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.PressedBorderColor", value))
							{
								ControlPropertyHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, VisualStyle.Custom);
							}
							_pressedBorderColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Determines whether to persist the PressedBorderColor related properties.
				/// </summary>
				protected virtual void ResetPressedBorderColor()
				{
					_pressedBorderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.LabelColor;
				}

				/// <summary>
				/// Determines whether to persist the PressedBorderColor related properties.
				/// </summary>
				protected virtual bool ShouldSerializePressedBorderColor()
				{
					return ((_rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom)
						&& _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.PressedBorderColor")
						&& !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.PressedBorderColor", _pressedBorderColor)
						&& _pressedBorderColor != Color.Empty);
				}

				/// <summary>
				/// The fore color of the thumb when user performs mouse click on it.
				/// </summary>
				[C1Description("C1RangeSliderThumbStyle.PressedForeColor", "The fore color of the thumb when user performs mouse click on it."),
				C1Category("Appearance"),
				RefreshProperties(RefreshProperties.Repaint), MergableProperty(true),
				DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color PressedForeColor
				{
					get
					{
						// Centre-dot colour while pressed, falling back to LabelHoverColor.
						return (_pressedForeColor.IsEmpty)
							? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.LabelHoverColor
							: _pressedForeColor;
					}
					set
					{
						if (PressedForeColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.PressedForeColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.PressedForeColor", value))
							{
								ControlPropertyHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, VisualStyle.Custom);
							}
							_pressedForeColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Determines whether to persist the PressedForeColor related properties.
				/// </summary>
				protected virtual void ResetPressedForeColor()
				{
					_pressedForeColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.LabelHoverColor;
				}

				/// <summary>
				/// Determines whether to persist the PressedForeColor related properties.
				/// </summary>
				protected virtual bool ShouldSerializePressedForeColor()
				{
					return ((_rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom)
						&& _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.PressedForeColor")
						&& !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.PressedForeColor", _pressedForeColor)
						&& !_pressedForeColor.IsEmpty);
				}
				#endregion Hover & Pressed

				#region Disabled

				#region BackColor & BorderColor
				/// <summary>
				/// Gets or sets background color of thumb if control is disabled.
				/// </summary>
				[C1Description("C1RangeSliderThumbStyle.DisabledBackColor", "Gets or sets background color of thumb if control is disabled."),
				C1Category("Appearance"),
				RefreshProperties(RefreshProperties.Repaint), MergableProperty(true),
				DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color DisabledBackColor
				{
					get
					{
						// Fill while the slider is disabled, falling back to LabelPressedColor.
						return _disabledBackColor == Color.Empty
							? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.LabelPressedColor
							: _disabledBackColor;
					}
					set
					{
						if (DisabledBackColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.DisabledBackColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.DisabledBackColor", value))
							{
								ControlPropertyHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, VisualStyle.Custom);
							}
							_disabledBackColor = value;
							// Set on every change; in GetBackColorBrush it ranks below the pressed
							// and hot flags.
							_useVisualStyleDisabledBackColor = true;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Determines whether to persist the DisabledBackColor related properties.
				/// </summary>
				protected virtual void ResetDisabledBackColor()
				{
					_disabledBackColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.LabelPressedColor;
				}

				/// <summary>
				/// Determines whether to persist the DisabledBackColor related properties.
				/// </summary>
				protected virtual bool ShouldSerializeDisabledBackColor()
				{
					return ((_rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom)
						&& _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.DisabledBackColor")
						&& !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.DisabledBackColor", _disabledBackColor)
						&& _disabledBackColor != Color.Empty);
				}

				/// <summary>
				/// Gets or sets border color of thumb if control is disabled.
				/// </summary>
				[C1Description("C1RangeSliderThumbStyle.DisabledBorderColor", "Gets or sets border color of thumb if control is disabled."),
				C1Category("Appearance"),
				RefreshProperties(RefreshProperties.Repaint), MergableProperty(true),
				DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]

				public Color DisabledBorderColor
				{
					get
					{
						// Disabled outline, falling back to LabelDisabledColor. DrawThumbs uses it
						// for both the outline and the centre dot while disabled.
						return _disabledBorderColor == Color.Empty
							? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.LabelDisabledColor
							: _disabledBorderColor;
					}
					set
					{
						if (DisabledBorderColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.DisabledBorderColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.DisabledBorderColor", value))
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
					_disabledBorderColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.LabelDisabledColor;
				}

				/// <summary>
				/// Determines whether to persist the DisabledBorderColor related properties.
				/// </summary>
				protected virtual bool ShouldSerializeDisabledBorderColor()
				{
					return ((_rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom)
						&& _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.DisabledBorderColor")
						&& !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.DisabledBorderColor", _disabledBorderColor)
						&& _disabledBorderColor != Color.Empty);
				}
				#endregion BackColor & BorderColor

				/// <summary>
				/// The fore color of the thumb if control is disabled.
				/// </summary>
				[C1Description("C1RangeSliderThumbStyle.DisabledForeColor", "The fore color of the thumb if control is disabled."),
				C1Category("Appearance"),
				DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Color DisabledForeColor
				{
					get
					{
						// Disabled centre-dot colour, falling back to FocusColor.
						return (_disabledForeColor.IsEmpty)
							? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.FocusColor
							: _disabledForeColor;
					}
					set
					{
						if (DisabledForeColor != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.DisabledForeColor") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.DisabledForeColor", value))
							{
								ControlPropertyHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, VisualStyle.Custom);
							}
							_disabledForeColor = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Determines whether to persist the DisabledForeColor related properties.
				/// </summary>
				protected virtual void ResetDisabledForeColor()
				{
					_disabledForeColor = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.FocusColor;
				}

				/// <summary>
				/// Determines whether to persist the DisabledForeColor related properties.
				/// </summary>
				protected virtual bool ShouldSerializeDisabledForeColor()
				{
					return ((_rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom)
						&& _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.DisabledForeColor")
						&& !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.DisabledForeColor", _disabledForeColor)
						&& !_disabledForeColor.IsEmpty);
				}
				#endregion Disabled

				#region Corners & Padding
				/// <summary>
				/// Gets or sets corner radius of thumb.
				/// </summary>
				[C1Description("C1RangeSliderThumbStyle.CornerRadius", "Gets or sets corner radius of thumb."),
				C1Category("Appearance"),
				RefreshProperties(RefreshProperties.Repaint), MergableProperty(true),
				DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public int CornerRadius
				{
					get
					{
						// A stored zero means unset, so the getter returns the renderer's
						// ThumbSize. Assigning 0 stores 0 but reads back as ThumbSize.
						// CreateRectPath and DrawThumb use the radius for rectangular thumbs.
						return (_cornerRadius == 0)
							? _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbSize
							: _cornerRadius;
					}
					set
					{
						// Compares with the effective radius, so assigning the value currently
						// shown through the fallback stores nothing.
						if (this.CornerRadius != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.CornerRadius") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.CornerRadius", value))
							{
								ControlPropertyHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, VisualStyle.Custom);
							}
							_cornerRadius = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Determines whether to persist the CornerRadius related properties.
				/// </summary>
				protected virtual void ResetCornerRadius()
				{
					// Stores the renderer's ThumbSize as an explicit radius.
					_cornerRadius = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.ThumbSize;
				}

				/// <summary>
				/// Determines whether to persist the CornerRadius related properties.
				/// </summary>
				protected virtual bool ShouldSerializeCornerRadius()
				{
					// Unlike the colour checks, this has no emptiness test, so a stored 0 can
					// still be persisted.
					return ((_rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom)
						&& _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.CornerRadius")
						&& !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.CornerRadius", _cornerRadius));
				}

				/// <summary>
				/// Gets or sets padding within the thumb.
				/// </summary>
				[C1Description("C1RangeSliderThumbStyle.Padding", "Gets or sets padding within the thumb."),
				C1Category("Appearance"),
				RefreshProperties(RefreshProperties.Repaint), MergableProperty(true),
				DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
				public Padding Padding
				{
					// No renderer fallback. CalculateThumbsRects insets the thumb rectangles by
					// it, and CreateThumbsShapes shrinks the path by it.
					get { return _padding; }
					set
					{
						if (_padding != value)
						{
							if (_rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.Padding") && !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.Padding", value))
							{
								ControlPropertyHelper.SetVisualStyle(_rangeSliderStyle._rangeSlider, VisualStyle.Custom);
							}
							_padding = value;
							_rangeSliderStyle._rangeSlider.Invalidate();
						}
					}
				}

				/// <summary>
				/// Determines whether to persist the Padding related properties.
				/// </summary>
				protected virtual void ResetPadding()
				{
					// Reset takes the renderer's TrackPadding.
					_padding = _rangeSliderStyle._rangeSlider.VisualStyleRenderer.TrackPadding;
				}

				/// <summary>
				/// Determines whether to persist the Padding related properties.
				/// </summary>
				protected virtual bool ShouldSerializePadding()
				{
					// Padding.All is -1 when the sides differ, so only an all-zero padding is
					// excluded from persistence.
					return ((_rangeSliderStyle._rangeSlider.VisualStyle == VisualStyle.Custom)
						&& _rangeSliderStyle._rangeSlider.VisualStyleRenderer.IsThemeProperty("Styles.ThumbStyle.Padding")
						&& !_rangeSliderStyle._rangeSlider.VisualStyleRenderer.TryGetThemeValue(_rangeSliderStyle._rangeSlider, "Styles.ThumbStyle.Padding", _padding) && _padding.All != 0);
				}
				#endregion Border & Corners

				#region Other
				/// <summary>
				/// Internal function which is responsive for creation brush's color
				/// </summary>
				internal Brush GetBackColorBrush(Rectangle rect, bool hot, bool pressed, bool enabled, int angle)
				{
					// Priority runs pressed, then hot, then disabled, then normal, each only when
					// its flag is set; otherwise the renderer builds the brush. A hovered thumb
					// whose pressed flag is unset but whose hot flag is set gets the HotBackColor
					// brush even while pressed.
					if (pressed && _useVisualStylePressedBackColor)
						return new SolidBrush(PressedBackColor);

					if (hot && _useVisualStyleHotBackColor)
						return new SolidBrush(HotBackColor);

					if (!enabled && _useVisualStyleDisabledBackColor)
						return new SolidBrush(DisabledBackColor);

					if (_useVisualStyleBackColor)
						return new SolidBrush(BackColor);

					return _rangeSliderStyle._rangeSlider.VisualStyleRenderer.GetThumbBrush(rect, hot, pressed, enabled, angle);
				}
				#endregion Other
			}
		}
	}
}
