using System;
using System.Globalization;

using Windows.UI;

namespace C1.MisaVia
{
	#region Status

	/// <summary>
	/// Represents a status for appointment. 
	/// </summary>
	public class Status : BaseObject
	{
		/// <summary>
		/// Custom for every constructor except the built-in one taking a StatusTypeEnum.
		/// </summary>
		StatusTypeEnum _type;

		/// <summary>
		/// Constructs an instance of the Status class.
		/// </summary>
		/// <param name="key"></param>
		public Status(int key)
			: this()
		{
			this.SetIndex(key);
		}

        /// <summary>
		/// Constructs an instance of the Status class.
		/// </summary>
		/// <param name="key"></param>
		public Status(System.Guid key)
			: this()
        {
            this.SetId(key);
        }

        /// <summary>
		/// Constructs an instance of the Status class.
		/// </summary>
		public Status()
		{
			// A parameterless status is always Custom.
			this._type = StatusTypeEnum.Custom;
		}

        /// <summary>
		/// Constructs an instance of the Status class.
		/// </summary>
		public Status(StatusTypeEnum type)
            : this(type, null)
        {
        }

		/// <summary>
		/// Constructs an instance of the Status class for the built-in statuses.
		/// </summary>
		/// <param name="culture">The culture to take localized strings</param>
		public Status(StatusTypeEnum type, CultureInfo culture)
		{
            // With no culture given, CalendarInfo.Culture is used.
            culture = culture ?? CalendarInfo.Culture;

			this._type = type;
			switch (type)
			{
				case StatusTypeEnum.Busy:
					this.Color = PlatformIndependenceHelper.GetColor(0xFF0000FF);
					this.Text = this.MenuCaption = global::C1.Silverlight.Schedule.Resources.MisaVia_Statuses.Busy;
					this.Brush = new C1Brush(this.Color);
					// Each built-in status has a fixed Id, so defaults can be matched to stored
					// statuses by Id.
					this.Id = new Guid("{ED87F852-8590-4aab-B728-A02203730791}");
					break;

				case StatusTypeEnum.Free:
					this.Color = PlatformIndependenceHelper.GetColor(0xFFFFFFFF);
					this.Text = this.MenuCaption = global::C1.Silverlight.Schedule.Resources.MisaVia_Statuses.Free;
					this.Brush = new C1Brush(this.Color);
					this.Id = new Guid("{BDA8B713-2EB9-4f34-AE9C-5D0C7ABC22D7}");
					break;

				case StatusTypeEnum.OutOfOffice:
					this.Color = PlatformIndependenceHelper.GetColor(0xFF800080);
					this.Text = this.MenuCaption = global::C1.Silverlight.Schedule.Resources.MisaVia_Statuses.OutOfOffice;
					// Out-of-office uses a fill brush of a different colour from its Color value.
					this.Brush = new C1Brush(PlatformIndependenceHelper.GetColor(0xFFEE82EE));
					this.Id = new Guid("{7A18315F-8290-4c2c-AB0C-60FB527DC3E8}");
					break;

				case StatusTypeEnum.Tentative:
					this.Color = PlatformIndependenceHelper.GetColor(0xFF0000FF);
					this.Text = this.MenuCaption = global::C1.Silverlight.Schedule.Resources.MisaVia_Statuses.Tentative;
					// Tentative is the only built-in status with a hatched two-colour brush rather
					// than a solid one.
					this.Brush = new C1Brush(this.Color, PlatformIndependenceHelper.GetColor(0xFFFFFFFF), C1BrushStyleEnum.BackwardDiagonal);
					this.Id = new Guid("{E6569EEF-845E-41fe-8772-C7A252D467F9}");
					// Types not listed here get no colour, text, brush or Id.
					break;
			}
		}

		#region ** ctor, init

		/// <summary>
		/// Constructs an instance of the Status class.
		/// </summary>
		/// <paramref name="text"/>
		public Status(string text)
			: this(PlatformIndependenceHelper.GetColor(0), text, string.Empty, new C1Brush())
		{
		}


		/// <summary>
		/// Constructs an instance of the Status class.
		/// </summary>
		/// <paramref name="text"/>
		public Status(string text, string menuCaption)
			: this(PlatformIndependenceHelper.GetColor(0), text, menuCaption, new C1Brush())
		{
		}

		/// <summary>
		/// Constructs an instance of the Status class.
		/// </summary>
		/// <param name="color">The color of item.</param>
		/// <param name="text">The text of item.</param>
		/// <param name="menuCaption">The menu caption of item.</param>
		public Status(Color color, string text, string menuCaption)
			: this(color, text, menuCaption, new C1Brush())
		{
		}

		/// <summary>
		/// Constructs an instance of the Status class.
		/// </summary>
		/// <param name="color">The color of item.</param>
		/// <param name="text">The text of item.</param>
		/// <param name="menuCaption">The menu caption of item.</param>
		/// <param name="brush">The brush of item.</param>
		public Status(Color color, string text, string menuCaption, C1Brush brush)
			: base(color, text, menuCaption, brush)
		{
			this._type = StatusTypeEnum.Custom;
		} 
		#endregion

        /// <summary>
        /// Gets the status type.
        /// </summary>
        public StatusTypeEnum StatusType
		{
			get { return this._type; }
		}

		#region ** Status-specified properties
		/// <summary>
		/// Changing the colour replaces the brush with a solid one, dropping any hatch style; an
		/// equal colour returns false and leaves the brush alone.
		/// </summary>
		internal override bool SetColor(Color value)
		{
			if (this.Color != value)
			{
				this.Color = value;
                this.Brush = new C1Brush(value);
				return true;
			}
			return false;
		} 
		#endregion
	} 
	#endregion
}
