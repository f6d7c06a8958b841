namespace C1.Win.BeldaTor
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using C1.Win.BeldaTor.Serialization;
	using DO = System.Diagnostics.DebuggerStepThroughAttribute;

	/// <summary>
	/// Represents a parameter used for DataSource query execution.
	/// </summary>
	public class Parameter : NamedObject, IC1Serializable
	{
		/// <summary>
		/// Each boolean option is one bit of _flags, so the values must stay distinct single bits;
		/// reusing a bit would tie two options together.
		/// </summary>
		private const int		c_flgNullable = 0x0001;
		private const int		c_flgAllowBlank = 0x0002;
		private const int		c_flgMultiValue = 0x0004;
		private const int		c_flgHidden = 0x0008;

		/// <summary>
		/// No property here reads or sets this bit, but AssignFrom copies _flags whole, so it
		/// travels with the other options.
		/// </summary>
		private const int		c_flgHasOutstandingDependencies = 0x0010;

		/// <summary>
		/// These defaults feed the DefaultValue attributes, which tell the designer when a value
		/// differs from the default; they must agree with the initial field values.
		/// </summary>
		private const bool		c_DefNullable = false;
		private const bool		c_DefAllowBlank = false;
		private const bool		c_DefMultiValue = false;
		private const bool		c_DefHidden = false;
		private const ParameterType	c_DefDataType = ParameterType.String;
		private const int		c_DefMaxLength = 0;
		private const int		c_DefFlags = 0;

		private object				_value;
		/// <summary>
		/// Starts as String to match c_DefDataType and the default passed to WriteEnum, so a new
		/// parameter writes no ParameterType entry.
		/// </summary>
		private ParameterType		_dataType = ParameterType.String;
		private int					_flags;
		private string				_prompt;
		private int					_maxLength;
		private LabeledValues		_allowedValues;

		// serialization

		private static readonly PropsTable<Parameter> s_PropsTable = new PropsTable<Parameter>();

		/// <summary>
		/// Class containing information about object's properties for the purposes of serialization.
		/// </summary>
		protected class PropsTable<T> : C1PropsTable<T> where T : Parameter
		{
			/// <summary>
			/// Each entry pairs a writer with a reader under one key. Name, Prompt, ParameterType
			/// and MaxLength are skipped when empty or at default, and Value and Values are written
			/// only for matching kinds of Value, so a saved parameter holds only the entries that
			/// carry information.
			/// </summary>
			public PropsTable()
			{
				const string    c_Name = "Name";
				const string    c_Value = "Value";
				const string    c_Values = "Values";
				const string    c_DefaultValue = "DefaultValue";
				const string    c_Nullable = "Nullable";
				const string    c_AllowBlank = "AllowBlank";
				const string    c_MultiValue = "MultiValue";
				const string    c_Hidden = "Hidden";
				const string    c_Prompt = "Prompt";
				const string    c_ParameterType = "ParameterType";
				const string    c_MaxLength = "MaxLength";

				RegisterProp(c_Name,
					(w, o) => w.WriteIfNotNullOrEmpty(c_Name, o.Name),
					(r, o) => o.Name = r.ReadString());
				RegisterProp(c_Value,
					(w, o) =>
					{
						// A single value and a list are stored under different keys. A non-null
						// value goes to "Value" only when it is not an IList; lists go to
						// "Values", so exactly one of the two is written, or neither when Value is
						// null.
						if (!Utils.IsNull(o.Value) && !(o.Value is IList))
							w.WriteObject(c_Value, o.Value);
					},
					(r, o) => o.Value = r.ReadObject());
				RegisterProp(c_Values,
					(w, o) =>
					{
						// Any IList is written here, including an empty one, which loads back as
						// an empty array.
						if (o.Value is IList)
							w.WriteCollection(c_Values, (IList)o.Value);
					},
					(r, o) =>
					{
						// Whatever list type was saved, the value always loads back as object[];
						// for example, a List<int> holding 1 and 2 returns as an object[] holding
						// 1 and 2.
						List<Object> values = new List<object>();
						r.ReadCollection(values);
						o.Value = values.ToArray();
					});
				// The four boolean options are written every time, even when they hold their
				// default of false.
				RegisterProp(c_Nullable,
					(w, o) => w.WriteBool(c_Nullable, o.Nullable),
					(r, o) => o.Nullable = r.ReadBool());
				RegisterProp(c_AllowBlank,
					(w, o) => w.WriteBool(c_AllowBlank, o.AllowBlank),
					(r, o) => o.AllowBlank = r.ReadBool());
				RegisterProp(c_MultiValue,
					(w, o) => w.WriteBool(c_MultiValue, o.MultiValue),
					(r, o) => o.MultiValue = r.ReadBool());
				RegisterProp(c_Hidden,
					(w, o) => w.WriteBool(c_Hidden, o.Hidden),
					(r, o) => o.Hidden = r.ReadBool());
				RegisterProp(c_Prompt,
					(w, o) => w.WriteIfNotNullOrEmpty(c_Prompt, o.Prompt),
					(r, o) => o.Prompt = r.ReadString());
				RegisterProp(c_ParameterType,
					(w, o) => w.WriteEnum(c_ParameterType, o.DataType, ParameterType.String),
					(r, o) => o.DataType = r.ReadEnum<ParameterType>());
				RegisterProp(c_MaxLength,
					(w, o) => w.WriteInt(c_MaxLength, o.MaxLength, 0),
					(r, o) => o.MaxLength = r.ReadInt());
			}
		}

		/// <summary>
		/// Gets object's properties for the purposes of serialization.
		/// </summary>
		protected virtual IC1PropsTable GetPropsTable()
		{
			// Derived types can override this to return a table with more properties; Serialize
			// and Deserialize always go through this method.
			return s_PropsTable;
		}

		/// <summary>
		/// Called after some of object's properties change.
		/// </summary>
		protected virtual void OnPropertyChanged()
		{
		}

		/// <summary>
		/// Returns a ParameterCollection that contains this Parameter.
		/// </summary>
		public new ParameterCollection Owner
		{
			// The cast assumes a Parameter is only ever owned by a ParameterCollection; another
			// owner type would make this getter throw.
			get { return (ParameterCollection)base.Owner; }
		}

		/// <summary>
		/// Returns a BeldaTorSource that the owner collection belongs to.
		/// </summary>
		public BeldaTorSource DocumentSource
		{
			get
			{
				// Yields null when the parameter is not in a collection, or when the collection's
				// owner is not a BeldaTorSource.
				return this.Owner != null 
					? this.Owner.Owner as BeldaTorSource
					: null;
			}
		}

		/// <summary>
		/// Indicates whether the parameter can be null. If true, the parameter will be optional in the UI prompting the user for parameter values.
		/// </summary>
		[System.ComponentModel.DefaultValue(c_DefNullable)]
		[C1.Win.Localization.C1Category(typeof(AttrStrings), "Behavior")]
		[C1.Win.Localization.C1Description(typeof(AttrStrings), "Parameter.Nullable", "Indicates whether the parameter can be null. If true, the parameter will be optional in the UI prompting the user for parameter values.")]
		public bool Nullable
		{
			get { return Utils.GetFlag(_flags, c_flgNullable); }
			set
			{
				// Every setter returns early on an unchanged value, so OnPropertyChanged runs only
				// on a real change.
				if (Nullable == value)
					return;
				Utils.SetFlag(ref _flags, c_flgNullable, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Indicates whether the parameter can be an empty string. Used only if the DataType of the parameter is String.
		/// </summary>
		[System.ComponentModel.DefaultValue(c_DefAllowBlank)]
		[C1.Win.Localization.C1Category(typeof(AttrStrings), "Behavior")]
		[C1.Win.Localization.C1Description(typeof(AttrStrings), "Parameter.AllowBlank", "Indicates whether the parameter can be an empty string. Used only if the DataType of the parameter is String.")]
		public bool AllowBlank
		{
			get { return Utils.GetFlag(_flags, c_flgAllowBlank); }
			set
			{
				if (AllowBlank == value)
					return;
				Utils.SetFlag(ref _flags, c_flgAllowBlank, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Indicates whether this parameter can be used to pass multiple values.
		/// </summary>
		[System.ComponentModel.DefaultValue(c_DefMultiValue)]
		[C1.Win.Localization.C1Category(typeof(AttrStrings), "Behavior")]
		[C1.Win.Localization.C1Description(typeof(AttrStrings), "Parameter.MultiValue", "Indicates whether this parameter can be used to pass multiple values.")]
		public bool MultiValue
		{
			get { return Utils.GetFlag(_flags, c_flgMultiValue); }
			set
			{
				if (MultiValue == value)
					return;
				Utils.SetFlag(ref _flags, c_flgMultiValue, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Indicates whether this parameter should be hidden from user interface.
		/// </summary>
		[System.ComponentModel.DefaultValue(c_DefHidden)]
		[C1.Win.Localization.C1Category(typeof(AttrStrings), "Behavior")]
		[C1.Win.Localization.C1Description(typeof(AttrStrings), "Parameter.Hidden", "Indicates whether this parameter should be hidden from user interface.")]
		public bool Hidden
		{
			get { return Utils.GetFlag(_flags, c_flgHidden); }
			set
			{
				if (Hidden == value)
					return;
				Utils.SetFlag(ref _flags, c_flgHidden, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the prompt shown to the user when asking to enter a value for the parameter.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		[C1.Win.Localization.C1Category(typeof(AttrStrings), "Appearance")]
		[C1.Win.Localization.C1Description(typeof(AttrStrings), "Parameter.Prompt", "The prompt shown to the user when asking to enter a value for the parameter.")]
		public string Prompt
		{
			get { return _prompt; }
			set
			{
				if (_prompt == value)
					return;
				_prompt = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the list of values allowed for the parameter.
		/// </summary>
		public LabeledValues AllowedValues
		{
			get { return _allowedValues; }
			// The setter is kept by name, which lets AllowedValues be assigned by reflection.
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			internal set { _allowedValues = value; }
		}

		/// <summary>
		/// The value of the parameter.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		[C1.Win.Localization.C1Category(typeof(AttrStrings), "Data")]
		[C1.Win.Localization.C1Description(typeof(AttrStrings), "Parameter.Value", "The value of the parameter.")]
		public object Value
		{
			get { return _value; }
			set
			{
				// Checked with Utils.AreObjectsEqual, not ==, so the notice is skipped when the
				// value compares equal under that helper even if the instance differs.
				if (Utils.AreObjectsEqual(_value, value))
					return;
				_value = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the data type of the parameter.
		/// </summary>
		[System.ComponentModel.DefaultValue(ParameterType.String)]
		[C1.Win.Localization.C1Category(typeof(AttrStrings), "Data")]
		[C1.Win.Localization.C1Description(typeof(AttrStrings), "Parameter.DataType", "The data type of the parameter.")]
		public ParameterType DataType
		{
			get { return _dataType; }
			set
			{
				if (_dataType == value)
					return;
				_dataType = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Specifies the maximum length of a string parameter (0 means unlimited length).
		/// </summary>
		[System.ComponentModel.DefaultValue(c_DefMaxLength)]
		[C1.Win.Localization.C1Category(typeof(AttrStrings), "Appearance")]
		[C1.Win.Localization.C1Description(typeof(AttrStrings), "Parameter.MaxLength", "Specifies the maximum length of a string parameter (0 means unlimited length).")]
		public int MaxLength
		{
			get { return _maxLength; }
			set
			{
				if (_maxLength == value)
					return;
				_maxLength = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Returns a new parameter with same properties as this one, but not same values.
		/// </summary>
		public override object CreateSame()
		{
			// Only a blank Parameter is made; a caller wanting the same settings must follow this
			// with AssignFrom.
			return new Parameter();
		}

		/// <summary>
		/// Assigns values of some properties from another parameter.
		/// </summary>
		public override void AssignFrom(object source)
		{
			// Fields are copied directly, so no OnPropertyChanged fires, and Name is not copied. A
			// source that is not a Parameter leaves this one unchanged.
			Parameter pp = source as Parameter;
			if (pp != null)
			{
				_value = pp._value;
				_dataType = pp._dataType;
				_flags = pp._flags;
				_prompt = pp._prompt;
				// The AllowedValues reference and Value are shared with the source, not
				// duplicated, so both parameters see later changes to the same list or array.
				_allowedValues = pp._allowedValues;
				_maxLength = pp._maxLength;
			}
		}


		#region IC1Serializable Members

		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			GetPropsTable().Serialize(writer, this);
		}

		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			GetPropsTable().Deserialize(reader, this);
		}

		/// <summary>
		/// Reading goes through the props table in Deserialize, so this method is left empty.
		/// </summary>
		void IC1Serializable.ReadProp(C1ReaderBase reader)
		{
		}
		#endregion
	}

	/// <summary>
	/// Represents the System.Type of a parameter.
	/// </summary>
	public enum ParameterType
	{
		/// <summary>
		/// Parameter type is set to Object. Use this if you want to pass native ADO.NET type as a parameter.
		/// </summary>
		Object,
		/// <summary>
		/// Parameter type is set to String.
		/// </summary>
		String,
		/// <summary>
		/// Parameter type is set to Int32.
		/// </summary>
		Int32,
		/// <summary>
		/// Parameter type is set to Int16.
		/// </summary>
		Int16,
		/// <summary>
		/// Parameter type is set to DateTime.
		/// </summary>
		DateTime,
		/// <summary>
		/// Parameter type is set to Boolean.
		/// </summary>
		Boolean,
		/// <summary>
		/// Parameter type is set to Single.
		/// </summary>
		Single,
		/// <summary>
		/// Parameter type is set to Double.
		/// </summary>
		Double,
		/// <summary>
		/// Parameter type is set to Decimal.
		/// </summary>
		Decimal,
		/// <summary>
		/// Parameter type is set to Guid.
		/// </summary>
		Guid,
		/// <summary>
		/// Parameter type is set to TimeSpan.
		/// </summary>
		TimeSpan,
		/// <summary>
		/// Parameter type is set to Blob.
		/// </summary>
		Blob, 
		/// <summary>
		/// Parameter type is set to Picture.
		/// </summary>
		Picture,
		/// <summary>
		/// Parameter type is set to Media.
		/// </summary>
		Media,
		// the viewer's names (268's parameter sections): a date without its time, and the other names of the types above
		// (declared last: the XML writer writes a value by its first name, EnumNames)
		Date,
		Bool = Boolean,
		Text = String,
		Integer = Int32,
		Float = Double,
		Time = TimeSpan,
	}
}
