using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Runtime.Serialization;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	#region NullableDateTimeEventArgs
	/// <summary>
	/// Provides the data for the DateChanging event of the C1DateEdit control.
	/// </summary>
	public class NullableDateTimeEventArgs : EventArgs
	{
		internal NullableDateTimeEventArgs(DateTime date, bool dateIsNull)
		{
			this.m_Date = date;
			this.m_DateIsNull = dateIsNull;
		}

		/// <summary>
		/// A new date value, which can be set both when the date is NULL (DateIsNull is True),
		/// as well as when the date is not null (DateIsNull is False).
		/// </summary>
		public DateTime Date
		{
			get { return m_Date; }
		}
		private DateTime m_Date;

		/// <summary>
		/// True, new value is NULL, False value is not null.
		/// </summary>
		public bool DateIsNull
		{
			get { return m_DateIsNull; }
		}
		private bool m_DateIsNull;
	}
	#endregion

	#region CultureInfoSetupEventArgs
	/// <summary>
	/// Provides the data for the CultureInfoSetup event of the C1DateEdit
	/// and C1MonthCalendar controls.
	/// </summary>
	public class CultureInfoSetupEventArgs : EventArgs
	{
		internal CultureInfoSetupEventArgs(System.Globalization.CultureInfo culture)
		{
			this.m_CultureInfo = culture;
		}

		/// <summary>
		/// The CultureInfo instance to be modified to implement custom culture.
		/// </summary>
		public System.Globalization.CultureInfo CultureInfo
		{
			get { return m_CultureInfo; }
		}
		private System.Globalization.CultureInfo m_CultureInfo;
	}
	#endregion

	#region Margins
	/// <summary>
	/// Specifies margins to be used with BeginPrint and PrintRectangle methods.
	/// Uses pixels instead of millimeters or hundreths of an inch as in the .NET Framework.
	/// </summary>
	[TypeConverter(typeof(C1.Win.GaldaZo.Design.MarginsConverter))]
	public class Margins : ICloneable
	{
		// current values
		private int m_Left, m_Right, m_Top, m_Bottom;

		// values before the last change
		private int m_LeftS, m_RightS, m_TopS, m_BottomS;

		/// <summary>
		/// Called only when setInternal actually changes at least one margin.
		/// </summary>
		internal EventHandler changedHandler;

		/// <summary>
		/// Creates an instance of the Margins class with all margins initially equal to zero.
		/// </summary>
		public Margins()
		{
			m_LeftS = m_RightS = m_TopS = m_BottomS = 0;
			m_Left = m_Right = m_Top = m_Bottom = 0;
		}

		/// <summary>
		/// Creates an instance of the Margins class with the specified margins.
		/// </summary>
		/// <param name="left">Left margin.</param>
		/// <param name="right">Right margin.</param>
		/// <param name="top">Top margin.</param>
		/// <param name="bottom">Bottom margin.</param>
		public Margins(int left, int right, int top, int bottom)
		{
			// A new instance has zero as its previous values, so the Saved properties read 0 until
			// the next change.
			m_LeftS = m_RightS = m_TopS = m_BottomS = 0;
			setInternal(left, right, top, bottom);
		}

		/// <summary>
		/// Gets or sets the left margin, in pixels.
		/// </summary>
		[
		C1Description("Margins.Left", "Gets or sets the left margin, in pixels."),
		DefaultValue(0),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public int Left
		{
			get { return m_Left; }
			set
			{
				// Assigning the same value does nothing, which leaves the saved previous values
				// unchanged.
				if (m_Left != value)
					setInternal(value, m_Right, m_Top, m_Bottom);
			}
		}

		/// <summary>
		/// Gets or sets the right margin, in pixels.
		/// </summary>
		[
		C1Description("Margins.Right", "Gets or sets the right margin, in pixels."),
		DefaultValue(0),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public int Right
		{
			get { return m_Right; }
			set
			{
				if (m_Right != value)
					setInternal(m_Left, value, m_Top, m_Bottom);
			}
		}

		/// <summary>
		/// Gets or sets the top margin, in pixels.
		/// </summary>
		[
		C1Description("Margins.Top", "Gets or sets the top margin, in pixels."),
		DefaultValue(0),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public int Top
		{
			get { return m_Top; }
			set
			{
				if (m_Top != value)
					setInternal(m_Left, m_Right, value, m_Bottom);
			}
		}

		/// <summary>
		/// Gets or sets the bottom margin, in pixels.
		/// </summary>
		[
		C1Description("Margins.Bottom", "Gets or sets the bottom margin, in pixels."),
		DefaultValue(0),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public int Bottom
		{
			get { return m_Bottom; }
			set
			{
				if (m_Bottom != value)
					setInternal(m_Left, m_Right, m_Top, value);
			}
		}

		internal int SavedRight { get { return m_RightS; } }
		internal int SavedBottom { get { return m_BottomS; } }
		internal int SavedLeft { get { return m_LeftS; } }
		internal int SavedTop { get { return m_TopS; } }

		/// <summary>
		/// Clones the entire object.
		/// </summary>
		/// <returns>Cloned margins object.</returns>
		public virtual object Clone()
		{
			return new Margins(m_Left, m_Right, m_Top, m_Bottom);
		}

		/// <summary>
		/// Compares the margin rect object to another object.
		/// </summary>
		/// <param name="obj">The object to compare to.</param>
		/// <returns>Returns TRUE if the objects are identical.</returns>
		public override bool Equals(object obj)
		{
			if (obj == this)
				return true;
			if (!(obj is Margins))
				return false;

			Margins that = (Margins)obj;
			return (that.m_Left == m_Left && that.m_Right == m_Right &&
				that.m_Top == m_Top && that.m_Bottom == m_Bottom);
		}

		/// <summary>
		/// Returns a hashcode for the margin rect object.
		/// </summary>
		/// <returns>Integer hashcode.</returns>
		public override int GetHashCode()
		{
			// The fields are rotated by different amounts (13, 26, 7 bits) before XOR, so swapping
			// equal margins between sides still gives different hashes.
			uint iRight = (uint)m_Right;
			uint iTop = (uint)m_Top;
			uint iBottom = (uint)m_Bottom;
			return (int) ((uint)m_Left 
				^ ((iRight << 13) | (iRight >> 19)) 
				^ ((iTop << 26) | (iTop >> 6)) 
				^ ((iBottom << 7) | (iBottom >> 25)));
		}

		/// <summary>
		/// Converts the value of the object to a human readable string.
		/// </summary>
		/// <returns>A string that represents the margin rect object.</returns>
		public override string ToString()
		{
			return "[Margins Left=" + m_Left + " Right=" + m_Right + " Top=" + m_Top + 
				" Bottom=" + m_Bottom + "]";
		}

		/// <summary>
		/// Sets all values of the margin rect in one step.
		/// </summary>
		/// <param name="left">Left margin.</param>
		/// <param name="right">Right margin.</param>
		/// <param name="top">Top margin.</param>
		/// <param name="bottom">Bottom margin.</param>
		public void Set(int left, int right, int top, int bottom)
		{
			setInternal(left, right, top, bottom);
		}

		/// <summary>
		/// Assigns the value of the system margin object to this object.
		/// </summary>
		/// <param name="printMargins">The system margin object to assign.</param>
		public void Set(System.Drawing.Printing.Margins printMargins)
		{
			Set(printMargins.Left, printMargins.Right, printMargins.Top, printMargins.Bottom);
		}

		/// <summary>
		/// Resets all values to zero.
		/// </summary>
		public void Reset()
		{
			setInternal(0, 0, 0, 0);
		}

		/// <summary>
		/// Tells whether any margin differs from zero.
		/// </summary>
		/// <returns>True, if the object should be serialized.</returns>
		public bool ShouldSerialize()
		{
			// Margins are never negative, so OR-ing them is zero only when all four are zero.
			return (m_Left | m_Top | m_Right | m_Bottom) != 0;
		}

		// Internal set that keeps the previous values and notifies about a change.
		private void setInternal(int left, int right, int top, int bottom)
		{
			// Any negative value rejects the whole update before any field changes.
			if (left < 0 || right < 0 || top < 0 || bottom < 0)
				throw new ArgumentException(GaldaZoStrings.errNegativeMargin);

			// The current values are saved as the "before last change" snapshot even when the new
			// values are the same.
			m_LeftS = m_Left;
			m_RightS = m_Right;
			m_TopS = m_Top;
			m_BottomS = m_Bottom;

			m_Left = left;
			m_Right = right;
			m_Top = top;
			m_Bottom = bottom;

			if ((m_Left != m_LeftS || m_Top != m_TopS || m_Bottom != m_BottomS || m_Right != m_RightS) && changedHandler != null)
				changedHandler(this, EventArgs.Empty);
		}
	}
	#endregion

	#region CustomPlaceholder
	/// <summary>
	/// The class for user-defined placeholders.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(C1.Win.GaldaZo.Design.CustomPlaceholderConverter))]
	public class CustomPlaceholder : ICloneable, ISerializable
	{
		char m_Placeholder;
		bool m_Optional;
		string m_LookupChars;
		bool m_CaseSensitive;
		bool m_Excluding;

		object ICloneable.Clone()
		{
			// The clone keeps the same LookupChars string reference, which is harmless because
			// strings are immutable.
			return new CustomPlaceholder(m_Placeholder, m_Optional, m_LookupChars, m_CaseSensitive, m_Excluding);
		}

		/// <summary>
		/// Creates a default instance of the CustomPlaceholder class.
		/// </summary>
		public CustomPlaceholder()
		{
		}

		/// <summary>
		/// Creates an instance of the CustomPlaceholder class with the specified settings.
		/// </summary>
		/// <param name="placeholder">The placeholder character - <c>'!'</c>, <c>'&amp;'</c>, <c>'='</c>
		/// and <c>';'</c> are tolerated, others may be tolerated, but the onspecified behavior may occur (not recommended).
		/// </param>
		/// <param name="optionalPlace">Sets the (im)mandatority of the position it's applied to (in a mask -
		/// True means the ' ' or '0' char).</param>
		/// <param name="lookupChars">The set of characters valid for this position (in a mask - True means the '&lt;' char).</param>
		/// <param name="caseSensitive">Case sensitivity of the search in LookupChars.</param>
		/// <param name="excluding">If True, LookupChars defines list of disallowed chars (in a mask - True means '^' char as a prefix of LookupChars).</param>
		public CustomPlaceholder(char placeholder, bool optionalPlace, string lookupChars, bool caseSensitive, bool excluding)
		{
			m_Placeholder = placeholder;
			m_Optional = optionalPlace;
			m_LookupChars = lookupChars;
			m_CaseSensitive = caseSensitive;
			m_Excluding = excluding;
		}

		/// <summary>
		/// Creates an instance of the CustomPlaceholder class with the specified settings.
		/// </summary>
		/// <param name="placeholder">The placeholder character - <c>'!'</c>, <c>'&amp;'</c>, <c>'='</c>
		/// and <c>';'</c> are tolerated, others may be tolerated, but the onspecified behavior may occur (not recommended).
		/// </param>
		/// <param name="optionalPlace">Sets the (im)mandatority of the position it's applied to (in a mask -
		/// True means the ' ' or '0' char).</param>
		/// <param name="lookupChars">The set of characters valid for this position (in a mask - True means the '&lt;' char).</param>
		/// <param name="caseSensitive">Case sensitivity of the search in LookupChars.</param>
		/// <param name="excluding">If True, LookupChars defines list of disallowed chars (in a mask - True means '^' char as a prefix of LookupChars).</param>
		public CustomPlaceholder(int placeholder, bool optionalPlace, string lookupChars, bool caseSensitive, bool excluding)
		{
			m_Placeholder = (char)placeholder;
			m_Optional = optionalPlace;
			m_LookupChars = lookupChars;
			m_CaseSensitive = caseSensitive;
			m_Excluding = excluding;
		}

		// Deserialization constructor.
		/// <summary>
		/// Supports deserialization.
		/// </summary>
		protected CustomPlaceholder(SerializationInfo info, StreamingContext context)
		{
			// These key names must stay the same as those written in GetObjectData, or older
			// serialized data will fail to load.
			this.m_Placeholder = info.GetChar("Placeholder");
			this.m_Optional = info.GetBoolean("Optional");
			this.m_LookupChars = info.GetString("LookupChars");
			this.m_CaseSensitive = info.GetBoolean("CaseSensitive");
			this.m_Excluding = info.GetBoolean("Excluding");
		}

		// Serializes to a binary format.
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Placeholder", this.m_Placeholder);
			info.AddValue("Optional", this.m_Optional);
			info.AddValue("LookupChars", this.m_LookupChars);
			info.AddValue("CaseSensitive", this.m_CaseSensitive);
			info.AddValue("Excluding", this.m_Excluding);
		}

		/// <summary>
		/// The placeholder character - <c>'!'</c>, <c>'&amp;'</c>, <c>'='</c>
		/// and <c>';'</c> are tolerated, others may be tolerated, but the onspecified
		/// behavior may occur (not recommended).
		/// </summary>
		[C1Description("CustomPlaceholder.Placeholder", "The special character used as a user-defined placeholder.")]
		public char Placeholder
		{
			get { return m_Placeholder; }
			set { m_Placeholder = value; }
		}

		/// <summary>
		/// Sets the (im)mandatority of the position (in a mask - True means the ' ' or '0' char).
		/// </summary>
		[
		C1Description("CustomPlaceholder.Optional", "True if character is optional and can be omitted."),
		DefaultValue(false)
		]
		public bool Optional
		{
			get { return m_Optional; }
			set { m_Optional = value; }
		}

		/// <summary>
		/// The set of characters valid for this position (in a mask - True means the '&lt;' char)
		/// </summary>
		[C1Description("CustomPlaceholder.LookupChars", "The list (string) of characters matching the placeholder (see also Excluding).")]
		public string LookupChars
		{
			get { return m_LookupChars; }
			set { m_LookupChars = value; }
		}

		/// <summary>
		/// Case sensitivity of the search in LookupChars
		/// </summary>
		[
		C1Description("CustomPlaceholder.CaseSensitive", "True if string comparison is case-sensitive; otherwise, False."),
		DefaultValue(false)
		]
		public bool CaseSensitive
		{
			get { return m_CaseSensitive; }
			set { m_CaseSensitive = value; }
		}

		/// <summary>
		/// If True, LookupChars defines list of disallowed chars (in a mask -
		/// True means '^' char as a prefix of LookupChars).
		/// </summary>
		[
		C1Description("CustomPlaceholder.Excluding", "Specifies whether the LookupChars are interpreted as allowed or disallowed characters."),
		DefaultValue(false)
		]
		public bool Excluding
		{
			get { return m_Excluding; }
			set { m_Excluding = value; }
		}
	}
	#endregion
}
