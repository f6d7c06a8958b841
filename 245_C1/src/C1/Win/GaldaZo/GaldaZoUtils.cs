using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.Serialization;
using System.Security;
using System.ComponentModel;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	// Margins
	/// <summary>
	/// Specifies the margin sizes.
	/// </summary>
	[TypeConverter(typeof(MarginsConverter))]
	public class Margins : ICloneable
	{
		#region Constructors

		// Constructor.
		public Margins()
		{
			// Both the current and previous values start at zero.
			m_nOldLeftMargin = m_nOldRightMargin = m_nOldTopMargin = m_nOldBottomMargin = 0;
			m_nLeftMargin = m_nRightMargin = m_nTopMargin = m_nBottomMargin = 0;
		}

		// Constructor.
		public Margins(int left, int right, int top, int bottom)
		{
			// The previous values start at zero, so the first PropSetMargins records zeros as the
			// old values and fires a change if any side is non-zero.
			m_nOldLeftMargin = m_nOldRightMargin = m_nOldTopMargin = m_nOldBottomMargin = 0;
			PropSetMargins(left, right, top, bottom);
		}

		#endregion

		#region Properties
		/// <summary>
		/// <para>Gets or sets the left margin, in pixels.</para>
		/// </summary>
        [C1Description("Margins.Left", "Gets or sets the left margin, in pixels.")]
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Left
		{
			get
			{
				return m_nLeftMargin;
			}
			set
			{
				// Setting an unchanged value skips PropSetMargins, so the Previous* values and
				// change handler stay untouched.
				if (m_nLeftMargin != value) 
					PropSetMargins(value, m_nRightMargin, m_nTopMargin, m_nBottomMargin);
			}
		}
		
		/// <summary>
		/// <para>Gets or sets the right margin, in pixels.</para>
		/// </summary>
        [C1Description("Margins.Right", "Gets or sets the right margin, in pixels.")]
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Right
		{
			get
			{
				return m_nRightMargin;
			}
			set
			{
				if (m_nRightMargin != value) 
					PropSetMargins(m_nLeftMargin, value, m_nTopMargin, m_nBottomMargin);
			}
		}
		
		/// <summary>
		/// <para>Gets or sets the top margin, in pixels.</para>
		/// </summary>
        [C1Description("Margins.Top", "Gets or sets the top margin, in pixels.")]
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Top
		{
			get
			{
				return m_nTopMargin;
			}
			set
			{
				if (m_nTopMargin != value) 
					PropSetMargins(m_nLeftMargin, m_nRightMargin, value, m_nBottomMargin);
			}
		}

		/// <summary>
		/// Gets or sets the bottom margin, in pixels.
		/// </summary>
        [C1Description("Margins.Bottom", "Gets or sets the bottom margin, in pixels.")]
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Bottom
		{
			get
			{
				return m_nBottomMargin;
			}
			set
			{
				if (m_nBottomMargin != value) 
					PropSetMargins(m_nLeftMargin, m_nRightMargin, m_nTopMargin, value);
			}
		}
		
		/// <summary>
		/// The Previous* properties return the values from before the last PropSetMargins call,
		/// which lets a listener compare the old and new margins.
		/// </summary>
		internal int PreviousLeft
		{
			get
			{
				return m_nOldLeftMargin;
			}
		}
		internal int PreviousRight
		{
			get
			{
				return m_nOldRightMargin;
			}
		}
		internal int PreviousTop
		{
			get
			{
				return m_nOldTopMargin;
			}
		}
		internal int PreviousBottom
		{
			get
			{
				return m_nOldBottomMargin;
			}
		}
		#endregion
	
		#region Methods
		public virtual object Clone()
		{
			// The clone gets zeros as its previous values and no changedHandler.
			return new Margins(m_nLeftMargin, m_nRightMargin, m_nTopMargin, m_nBottomMargin);
		}
		public override bool Equals(object obj)
		{
			if (obj == this) return true;
			if (!(obj is Margins)) return false;
			Margins margins = (Margins)obj;
			return (margins.m_nLeftMargin == m_nLeftMargin && margins.m_nRightMargin == m_nRightMargin &&
				margins.m_nTopMargin == m_nTopMargin && margins.m_nBottomMargin == m_nBottomMargin);
		}
        /// <summary>
        /// The sides are rotated by different amounts before XOR, so swapped values such as left
        /// and right produce different hashes.
        /// </summary>
        public override int GetHashCode()
        {
            uint u1 = (uint)m_nRightMargin;
            uint u2 = (uint)m_nTopMargin;
			uint u3 = (uint)m_nBottomMargin;

            return m_nLeftMargin ^
                (int)((u1 << 13) | (u1 >> 19)) ^
                (int)((u2 << 26) | (u2 >> 6)) ^
				(int)((u3 << 7) | (u3 >> 25));
        }
		public override string ToString()
		{
			return "[Margins Left=" + m_nLeftMargin + " Right=" + m_nRightMargin +
				" Top=" + m_nTopMargin + " Bottom=" + m_nBottomMargin + "]";
		}

        /// <summary>
        /// Sets the values of Left, Right, Top and Bottom in one operator.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="bottom"></param>
        /// <param name="right"></param>
        public void Set(int left, int right, int top, int bottom)
		{
			PropSetMargins(left, right, top, bottom);
		}

        /// <summary>
        /// Specifies esizes of the margins in the PrintDocument.
        /// </summary>
        /// <param name="printMargins"></param>
        public void Set(System.Drawing.Printing.Margins printMargins)
		{
			Set(printMargins.Left, printMargins.Right, printMargins.Top, printMargins.Bottom);
		}

        /// <summary>
        /// Specifies zero sizes of all of the margins.
        /// </summary>
        public void Reset()
		{
			PropSetMargins(0, 0, 0, 0);
		}

        /// <summary>
        /// Determines whether to serialize properties.
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerialize()
		{
			// Serialization is needed only when some side is non-zero; since negatives are
			// rejected, OR-ing the sides is an exact test.
			return (this.m_nLeftMargin | m_nTopMargin | m_nRightMargin | m_nBottomMargin) != 0;
		}

		#endregion
		
		#region Private properties and methods
		private void PropSetMargins(int arg_leftMargin, int arg_rightMargin, int arg_topMargin, int arg_bottomMargin)
		{
			// Negative sides are rejected before any field changes, so a failed call leaves the
			// margins as they were.
			if (arg_leftMargin < 0 || arg_rightMargin < 0 || arg_topMargin < 0 || arg_bottomMargin < 0)
				throw new ArgumentException(GaldaZoStrings.errNegativeMargin);
			// Remember old values.
			m_nOldLeftMargin	= this.m_nLeftMargin;
			m_nOldRightMargin	= this.m_nRightMargin;
			m_nOldTopMargin		= this.m_nTopMargin;
			m_nOldBottomMargin	= this.m_nBottomMargin;
			// Set new values.
			this.m_nLeftMargin	= arg_leftMargin;
			this.m_nRightMargin = arg_rightMargin;
			this.m_nTopMargin	= arg_topMargin;
			this.m_nBottomMargin = arg_bottomMargin;
			// The handler fires only on a real change; the previous values are overwritten even
			// when nothing changed.
			if ((this.m_nLeftMargin != m_nOldLeftMargin || this.m_nTopMargin != m_nOldTopMargin || this.m_nBottomMargin != m_nOldBottomMargin ||
				this.m_nRightMargin != m_nOldRightMargin) && changedHandler != null)
				changedHandler(this, EventArgs.Empty);
		}
		#endregion

		#region Infrastructure

		internal EventHandler changedHandler;

		private int m_nLeftMargin;		// Size of the left margin.
		private int m_nRightMargin;		// Size of the right margin.
		private int m_nTopMargin;		// Size of the top margin.
		private int m_nBottomMargin;	// Size of the bottom margin.

		private int m_nOldLeftMargin;		// Old size of the left margin.
		private int m_nOldRightMargin;		// Old size of the right margin.
		private int m_nOldTopMargin;		// Old size of the top margin.
		private int m_nOldBottomMargin;		// Old size of the bottom margin.

		#endregion
	}
	
	// Placeholder
	/// <summary>
	/// Describes parted placeholders in wildcard-pattern.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(CustomPlaceholderConverter))]
	public class CustomPlaceholder : ICloneable, ISerializable
	{
		#region Constructor
		/// <summary>
		/// An instance made with the default constructor has null LookupChars.
		/// </summary>
		public CustomPlaceholder()
		{
		}
		public CustomPlaceholder(char placeholder, bool optionalPlace, string lookupChars, bool caseSensitive, bool excluding)
        {
			this.m_chPlaceholder = placeholder;
            this.m_blnOptionalPlace = optionalPlace;
            this.m_strLookupChars = lookupChars;
			this.m_blnCaseSensitive = caseSensitive;
			this.m_blnExcluding = excluding;
        }
        /// <summary>
        /// The int overload casts straight to char, so values above 0xFFFF wrap.
        /// </summary>
        public CustomPlaceholder(int placeholder, bool optionalPlace, string lookupChars, bool caseSensitive, bool excluding)
        {
			this.m_chPlaceholder = (char)placeholder;
			this.m_blnOptionalPlace = optionalPlace;
			this.m_strLookupChars = lookupChars;
			this.m_blnCaseSensitive = caseSensitive;
			this.m_blnExcluding = excluding;
        }
		#endregion

		#region Serialization
		// ISerializable implementation.
		protected CustomPlaceholder(SerializationInfo info, StreamingContext context)
        {
            // The key names must match the ones written in GetObjectData, or deserialization
            // throws.
            this.m_chPlaceholder = info.GetChar("Placeholder");
            this.m_blnOptionalPlace = info.GetBoolean("Optional");
            this.m_strLookupChars = info.GetString("LookupChars");
			this.m_blnCaseSensitive = info.GetBoolean("CaseSensitive");
			this.m_blnExcluding = info.GetBoolean("Excluding");
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Save the "Placeholder", "Optional", "LookupChars", "CaseSensitive" and "Excluding" properties.
			info.AddValue("Placeholder", this.m_chPlaceholder);
			info.AddValue("Optional", this.m_blnOptionalPlace);
			info.AddValue("LookupChars", this.m_strLookupChars);
			info.AddValue("CaseSensitive", this.m_blnCaseSensitive);
			info.AddValue("Excluding", this.m_blnExcluding);
		}
		#endregion

		#region ICloneable implementation
		Object ICloneable.Clone()
		{	
			// The clone shares the lookup string reference.
			return new CustomPlaceholder(m_chPlaceholder, m_blnOptionalPlace, m_strLookupChars, m_blnCaseSensitive, m_blnExcluding);
		}
		#endregion
		
		#region Properties
        /// <summary>
        /// <para>Gets or sets the placeholder.</para>
        /// </summary>
        [C1Description("CustomPlaceholder.Placeholder", "The special character used as a user-defined placeholder.")]
        public char Placeholder
		{
			get
			{
				return m_chPlaceholder;
			}
			set
			{
				m_chPlaceholder = value;
			}
		}
		
        /// <summary>
        /// <para>Gets or sets the m_blnOptionalPlace.</para>
        /// </summary>
        [C1Description("CustomPlaceholder.Optional", "True if character is optional and can be omitted.")]
        [DefaultValue(false)]
		public bool Optional
		{
			get
			{
				return m_blnOptionalPlace;
			}
			set
			{
				m_blnOptionalPlace = value;
			}
		}
		
        /// <summary>
        /// <para>Gets or sets the m_strLookupChars.</para>
        /// </summary>
        [C1Description("CustomPlaceholder.LookupChars", "The list (string) of characters matching the placeholder (see also Excluding).")]
        public string LookupChars
		{
			get
			{
				return m_strLookupChars;
			}
			set
			{
				m_strLookupChars = value;
			}
		}
		
        /// <summary>
        /// <para>Gets or sets the m_blnCaseSensitive.</para>
        /// </summary>
        [C1Description("CustomPlaceholder.CaseSensitive", "True if string comparison is case-sensitive; otherwise, False.")]
		[DefaultValue(false)]
		public bool CaseSensitive
		{
			get
			{
				return m_blnCaseSensitive;
			}
			set
			{
				m_blnCaseSensitive = value;
			}
		}
		
        /// <summary>
        /// <para>Gets or sets the m_blnExcluding.</para>
        /// </summary>
        [C1Description("CustomPlaceholder.Excluding", "Specifies whether the LookupChars are interpreted as allowed or disallowed characters.")]
		[DefaultValue(false)]
		public bool Excluding
		{
			get
			{
				return m_blnExcluding;
			}
			set
			{
				m_blnExcluding = value;
			}
		}
		#endregion
		
		#region Infrastructure
		private char m_chPlaceholder;
		private bool m_blnOptionalPlace;
		private string m_strLookupChars;
		private bool m_blnCaseSensitive;
		private bool m_blnExcluding;
		#endregion
	}
}
