/*
 * Describes a fill as a style plus foreground and background colors, and builds the matching
 * System.Drawing brush only when it is first read. The built brush is cached in _brush. Every
 * property setter calls OnPropertyChanged, which disposes that cache and clears it so the next
 * read rebuilds it from the current values. Assigning a Brush works the other way: InitFromBrush
 * derives the style and colors from an existing brush. Custom serialization stores the style and
 * only the colors that style uses, as "A, R, G, B" strings, and the protected constructor reads
 * them back.
 */
using System;
using System.Text;
using System.Drawing;

using System.Runtime.Serialization;

#pragma warning disable 1591

namespace C1.MisaVia
{
	[Serializable]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)] // need while support serialization
	public class C1Brush : ISerializable
	{
		private C1BrushStyleEnum _style;
		/// <summary>
		/// Cached brush, where null means "rebuild on next read". This object disposes it on
		/// change, except the shared Brushes.Transparent instance.
		/// </summary>
		private Brush _brush;
		private Color _backColor = PlatformIndependenceHelper.GetColor(0);
		private Color _foreColor = PlatformIndependenceHelper.GetColor(0);
		

		public C1Brush()
		{
		}

		public C1Brush(Color foreColor, Color backColor, C1BrushStyleEnum style)
		{
			this._foreColor = foreColor;
			this._backColor = backColor;
			this._style = style;
		}

		/// <summary>
		/// Solid style draws with the background color only, so the foreground color keeps its
		/// field initializer.
		/// </summary>
		public C1Brush(Color backColor)
		{
			this._backColor = backColor;
			this._style = C1BrushStyleEnum.Solid;
		}

		public Color ForeColor
		{
			get
			{
				return this._foreColor;
			}
			set
			{

				this._foreColor = value;
				OnPropertyChanged();
			}
		}

		public Color BackColor
		{
			get
			{
				return this._backColor;
			}
			set
			{
				this._backColor = value;
				OnPropertyChanged();
			}
		}

		public C1BrushStyleEnum Style
		{
			get
			{
				return this._style;
			}
			set
			{
				this._style = value;
				OnPropertyChanged();
			}
		}

		public Brush Brush
		{
			get { return this.BrushInternal; }
		}

		/// <summary>
		/// Each hatch style maps to the HatchStyle of the same name, with _foreColor as the pattern
		/// and _backColor behind it; for example Cross with red over white gives HatchBrush(Cross,
		/// red, white). Solid and any unlisted style fall to a SolidBrush of _backColor. The result
		/// stays cached until a setter clears it.
		/// </summary>
		internal Brush BrushInternal
		{
			get
			{
				if (_brush == null)
				{
					switch (_style)
					{
						case C1BrushStyleEnum.Transparent:
							// Shared static brush; OnPropertyChanged skips disposing it, so it is
							// never released by this class.
							_brush = Brushes.Transparent;
							break;
						case C1BrushStyleEnum.BackwardDiagonal:
							_brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal, _foreColor, _backColor);
							break;
						case C1BrushStyleEnum.Cross:
							_brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Cross, _foreColor, _backColor);
							break;
						case C1BrushStyleEnum.DiagonalCross:
							_brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.DiagonalCross, _foreColor, _backColor);
							break;
						case C1BrushStyleEnum.ForwardDiagonal:
							_brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.ForwardDiagonal, _foreColor, _backColor);
							break;
						case C1BrushStyleEnum.Horizontal:
							_brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Horizontal, _foreColor, _backColor);
							break;
						case C1BrushStyleEnum.Vertical:
							_brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Vertical, _foreColor, _backColor);
							break;
						case C1BrushStyleEnum.Wave:
							_brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Wave, _foreColor, _backColor);
							break;
						case C1BrushStyleEnum.ZigZag:
							_brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.ZigZag, _foreColor, _backColor);
							break;
						default:
							_brush = new SolidBrush(_backColor);
							break;
					}
				}
				return _brush;
			}
			set
			{
				// The given instance becomes the cached brush, so this object will dispose it on
				// its next property change.
				InitFromBrush(value);
			}
		}

		/// <summary>
		/// OnPropertyChanged runs first so the previously cached brush is released before being
		/// replaced. The style and colors are then reset and overwritten according to the brush
		/// type. Any other brush type leaves Solid with the reset colors, but the given brush
		/// itself stays cached and is returned until a property changes.
		/// </summary>
		private void InitFromBrush(Brush brush)
		{
			this.OnPropertyChanged();
			this._brush = brush;
			this._style = C1BrushStyleEnum.Solid;
			this._foreColor = PlatformIndependenceHelper.GetColor(0);
			this._backColor = PlatformIndependenceHelper.GetColor(0);
			if (brush.Equals(Brushes.Transparent))
			{
				this._style = C1BrushStyleEnum.Transparent;
			}
			else if (brush is System.Drawing.SolidBrush)
			{
				this._backColor = ((System.Drawing.SolidBrush)brush).Color;

			}
			else if (brush is System.Drawing.Drawing2D.HatchBrush)
			{
				this._foreColor = ((System.Drawing.Drawing2D.HatchBrush)brush).ForegroundColor;
				this._backColor = ((System.Drawing.Drawing2D.HatchBrush)brush).BackgroundColor;
				switch (((System.Drawing.Drawing2D.HatchBrush)brush).HatchStyle)
				{
					case System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal:
						this._style = C1BrushStyleEnum.BackwardDiagonal;
						break;
					case System.Drawing.Drawing2D.HatchStyle.Cross:
						this._style = C1BrushStyleEnum.Cross;
						break;
					case System.Drawing.Drawing2D.HatchStyle.DiagonalCross:
						this._style = C1BrushStyleEnum.DiagonalCross;
						break;
					case System.Drawing.Drawing2D.HatchStyle.ForwardDiagonal:
						this._style = C1BrushStyleEnum.ForwardDiagonal;
						break;
					case System.Drawing.Drawing2D.HatchStyle.Horizontal:
						this._style = C1BrushStyleEnum.Horizontal;
						break;
					case System.Drawing.Drawing2D.HatchStyle.Vertical:
						this._style = C1BrushStyleEnum.Vertical;
						break;
					case System.Drawing.Drawing2D.HatchStyle.Wave:
						this._style = C1BrushStyleEnum.Wave;
						break;
					case System.Drawing.Drawing2D.HatchStyle.ZigZag:
						this._style = C1BrushStyleEnum.ZigZag;
						break;
					default:
						// Hatch patterns with no matching style become ForwardDiagonal; the
						// original brush keeps drawing its own pattern only until the cache is
						// rebuilt.
						_style = C1BrushStyleEnum.ForwardDiagonal;
						break;
				}
			}
		}

		private void OnPropertyChanged()
		{
			if (this._brush != null && !this._brush.Equals(Brushes.Transparent))
			{
				this._brush.Dispose();
			}
			this._brush = null;
		}

		#region ISerializable Members
		/// <summary>
		/// A Transparent brush writes only "style"; Solid adds "backColor"; hatch styles also add
		/// "foreColor". The deserializing constructor reads the keys under the same conditions, so
		/// the two must change together.
		/// </summary>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			//serialize custom
			info.AddValue("style", this._style, typeof(C1BrushStyleEnum));
			if (this._style != C1BrushStyleEnum.Transparent)
			{
				info.AddValue("backColor", GetARGBstring(this._backColor));
				if (this._style != C1BrushStyleEnum.Solid)
				{
					info.AddValue("foreColor", GetARGBstring(this._foreColor));
				}
			}
		}

		/// <summary>
		/// SerializationInfo throws when a key is absent, so the stream must hold every color the
		/// stored style requires. Colors that are not read keep their field initializers.
		/// </summary>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
		protected C1Brush(SerializationInfo info, StreamingContext context)
		{
			//serialize custom
			this._style = (C1BrushStyleEnum)info.GetValue("style", typeof(C1BrushStyleEnum));
			if (this._style != C1BrushStyleEnum.Transparent)
			{
				string colorString = info.GetString("backColor");
				this._backColor = PlatformIndependenceHelper.ParseARGBString(colorString);
				if (this._style != C1BrushStyleEnum.Solid)
				{
					colorString = info.GetString("foreColor");
					this._foreColor = PlatformIndependenceHelper.ParseARGBString(colorString);
				}
			}
			// Ensures no cached brush exists, so the first Brush read builds one from the restored
			// values.
			OnPropertyChanged();
		}
		#endregion

        /// <summary>
        /// Equality and hashing remain object reference identity.
        /// </summary>
        public override bool Equals(object obj)
        {
 	        return base.Equals(obj);
        }

        public override int GetHashCode()
        {
	        return base.GetHashCode();
        }

		/// <summary>
		/// Components are joined in A, R, G, B order with ", " between them; for example A=255,
		/// R=0, G=128, B=64 gives "255, 0, 128, 64". The deserializing constructor hands this text
		/// to PlatformIndependenceHelper.ParseARGBString.
		/// </summary>
		public static string GetARGBstring(Color color)
		{
			return color.A.ToString() + ", " + color.R.ToString() + ", " + color.G.ToString() + ", " + color.B.ToString();
		}
	}
}
