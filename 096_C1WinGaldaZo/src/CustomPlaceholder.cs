using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.GaldaZo.Localization;
using C1.Win.GaldaZo.Design;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Describes a user-defined placeholder character to use in wildcard patterns when <see cref="C1.Win.GaldaZo.PreValidation.Validation"/>
	/// is set to Wildcards.
	/// See also the <see cref="C1.Win.GaldaZo.PreValidation.CustomPlaceholders"/> property.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(CustomPlaceholderConverter))]
	public class CustomPlaceholder : ICloneable, ISerializable
	{
		/// <summary>
		/// A placeholder matches a single text character. Only a character that is listed in the
		/// owning collection is treated as a placeholder.
		/// </summary>
		char _placeholder;
		bool _optional;
		string _lookupChars;
		bool _caseSensitive;
		bool _excluding;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public CustomPlaceholder()
		{
		}

		/// <summary>
		/// Constructor that initializes the instance.
		/// </summary>
		/// <param name="placeholder">Gets or sets the special character used as a user-defined placeholder.</param>
		/// <param name="optionalPlace">Gets or sets if character is optional and can be omitted.</param>
		/// <param name="lookupChars">Gets or sets the list (string) of characters matching the placeholder (see also <see cref="Excluding"/>).</param>
		/// <param name="caseSensitive">Gets or sets if string comparison is case-sensitive.</param>
		/// <param name="excluding">Gets or sets the value indicating whether the <see cref="LookupChars"/> are interpreted as allowed or disallowed characters.</param>
		public CustomPlaceholder(char placeholder, bool optionalPlace, string lookupChars, bool caseSensitive, bool excluding)
		{
			_placeholder = placeholder;
			_optional = optionalPlace;
			// Null is stored as given. MatchChar searches this string, so a placeholder used in
			// matching needs a non-null value.
			_lookupChars = lookupChars;
			_caseSensitive = caseSensitive;
			_excluding = excluding;
		}

		/// <summary>
		/// Constructor that initializes the instance.
		/// </summary>
		/// <param name="placeholder">Gets or sets the special character used as a user-defined placeholder.</param>
		/// <param name="optionalPlace">Gets or sets if character is optional and can be omitted.</param>
		/// <param name="lookupChars">Gets or sets the list (string) of characters matching the placeholder (see also <see cref="Excluding"/>).</param>
		/// <param name="caseSensitive">Gets or sets if string comparison is case-sensitive.</param>
		/// <param name="excluding">Gets or sets the value indicating whether the <see cref="LookupChars"/> are interpreted as allowed or disallowed characters.</param>
		public CustomPlaceholder(int placeholder, bool optionalPlace, string lookupChars, bool caseSensitive, bool excluding)
		{
			// An int code is narrowed to char, keeping only its low 16 bits.
			_placeholder = (char)placeholder;
			_optional = optionalPlace;
			_lookupChars = lookupChars;
			_caseSensitive = caseSensitive;
			_excluding = excluding;
		}

		/// <summary>Creates a new instance of the <see cref="CustomPlaceholder"/> class from serialized data. </summary>
		/// <param name="info">A SerializationInfo object containing the information required to serialize this instance. </param>
		/// <param name="context">A StreamingContext object containing the source of the serialized stream associated with this instance. </param>
		/// <remarks>
		/// Derived classes should call this method in their constructors if they implement the <see cref="ISerializable"/> interface.
		/// </remarks>
		protected CustomPlaceholder(SerializationInfo info, StreamingContext context)
		{
			// These key names must match those written in GetObjectData, or deserialization fails.
			_placeholder = info.GetChar("Placeholder");
			_optional = info.GetBoolean("Optional");
			_lookupChars = info.GetString("LookupChars");
			_caseSensitive = info.GetBoolean("CaseSensitive");
			_excluding = info.GetBoolean("Excluding");
		}

		/// <summary>This method supports the .NET infrastructure and is not intended to be called from within your code.</summary>
		/// <param name="info">A SerializationInfo object containing the information required to serialize this instance. </param>
		/// <param name="context">A StreamingContext object containing the source of the serialized stream associated with this instance. </param>
		/// <remarks>
		/// Derived classes should always call base.GetObjectData if they implement this interface.
		/// </remarks>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Placeholder", _placeholder);
			info.AddValue("Optional", _optional);
			info.AddValue("LookupChars", _lookupChars);
			info.AddValue("CaseSensitive", _caseSensitive);
			info.AddValue("Excluding", _excluding);
		}

		#region ** ICloneable interface
		object ICloneable.Clone()
		{
			// Strings are immutable, so the copy can share the lookup string.
			return new CustomPlaceholder(_placeholder, _optional, _lookupChars, _caseSensitive, _excluding);
		}

		#endregion

		/// <summary>
		/// Gets or sets the special character used as a user-defined placeholder.
		/// </summary>
		[C1Description("CustomPlaceholder.Placeholder", "The special character used as a user-defined placeholder.")]
		public char Placeholder
		{
			get { return _placeholder; }
			set { _placeholder = value; }
		}

		/// <summary>
		/// Gets or sets the value indicating whether the character is optional and can be omitted.
		/// </summary>
		[C1Description("CustomPlaceholder.Optional", "True if character is optional and can be omitted.")]
		[DefaultValue(false)]
		public bool Optional
		{
			get { return _optional; }
			set { _optional = value; }
		}

		/// <summary>
		/// Gets or sets the list (string) of characters matching the placeholder (see also <see cref="Excluding"/>).
		/// </summary>
		[C1Description("CustomPlaceholder.LookupChars", "The list (string) of characters matching the placeholder (see also Excluding).")]
		public string LookupChars
		{
			get { return _lookupChars; }
			set { _lookupChars = value; }
		}

		/// <summary>
		/// Gets or sets if string comparison is case-sensitive.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("CustomPlaceholder.CaseSensitive", "True if string comparison is case-sensitive; otherwise, False.")]
		public bool CaseSensitive
		{
			get { return _caseSensitive; }
			set { _caseSensitive = value; }
		}

		/// <summary>
		/// Gets or sets the value indicating whether the <see cref="LookupChars"/> are interpreted as allowed or disallowed characters.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("CustomPlaceholder.Excluding", "Specifies whether the LookupChars are interpreted as allowed or disallowed characters.")]
		public bool Excluding
		{
			get { return _excluding; }
			set { _excluding = value; }
		}
	}
}
