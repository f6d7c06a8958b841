/*
 * Describes an input parameter of a document source: its value, its data type, a prompt, a bit set
 * of options, and an optional list of allowed values that pair each value with a display label.
 * Every setter compares against the current value first and calls the virtual OnPropertyChanged
 * only on a real change. AssignFrom, by contrast, copies fields directly and does not raise it. A
 * parameter reaches its document source through the ParameterCollection that owns it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace C1.Xaml.Document
{
	public class LabeledValue
	{
		private object _value;
		private string _label;

		public LabeledValue(object value, string label)
		{
			_value = value;
			_label = label;
		}

		public object Value
		{
			get { return _value; }
		}

		public string Label
		{
			get { return _label; }
		}
	}

	public class LabeledValues : ReadOnlyCollection<LabeledValue>
	{
		/// <summary>
		/// A shared instance with no items.
		/// </summary>
		public static readonly LabeledValues Empty = new LabeledValues(new LabeledValue[0]);

		internal LabeledValues(IList<LabeledValue> items)
			: base(items)
		{
		}

		/// <summary>
		/// Linear search using Utils.AreObjectsEqual. Returns the first matching index, or -1 when
		/// nothing matches or the list is empty.
		/// </summary>
		public int IndexOfValue(object value)
		{
			for (int i = 0; i < Count; i++)
			{
				if (Utils.AreObjectsEqual(this[i].Value, value))
					return i;
			}

			return -1;
		}
	}

	[DefaultProperty("Name"), EditorBrowsable(EditorBrowsableState.Never)]
	public partial class Parameter : NamedObject
	{
		/// <summary>
		/// Bits packed into _flags. For example, a nullable hidden parameter holds 0x01 | 0x08 =
		/// 0x09, and the default of 0 leaves every option off.
		/// </summary>
		const int c_flgNullable = 0x01;
		const int c_flgAllowBlank = 0x02;
		const int c_flgMultiValue = 0x04;
		const int c_flgHidden = 0x08;
		const int c_flgHasOutstandingDependencies = 0x10;

		const bool c_DefNullable = false;
		const bool c_DefAllowBlank = false;
		const bool c_DefMultiValue = false;
		const bool c_DefHidden = false;

		const ParameterType c_DefDataType = ParameterType.String;
		const int c_DefFlags = 0;

		private object _value;
		private int _flags;
		private string _prompt;
		private LabeledValues _allowedValues;

		internal void SetAllowedValues(IList<LabeledValue> allowedValues)
		{
			// ReadOnlyCollection wraps the given list rather than copying it, so later changes to
			// that list show through; null clears the allowed values.
			_allowedValues = allowedValues == null ? null : new LabeledValues(allowedValues);
		}

		protected virtual void OnPropertyChanged()
		{
		}

		public new ParameterCollection Owner
		{
			get { return (ParameterCollection)base.Owner; }
		}

		public BeldaTorSource DocumentSource
		{
			// Null unless the owning collection is itself owned by a BeldaTorSource.
			get { return Owner == null ? null : Owner.Owner as BeldaTorSource; }
		}

		[DefaultValue(c_DefNullable)]
		public bool Nullable
		{
			get { return Utils.GetFlag(_flags, c_flgNullable); }
			set
			{
				// Every option setter follows this pattern: an unchanged value returns early, so
				// OnPropertyChanged fires only on a real change.
				if (Nullable == value)
					return;

				Utils.SetFlag(ref _flags, c_flgNullable, value);
				OnPropertyChanged();
			}
		}

		[DefaultValue(c_DefAllowBlank)]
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

		[DefaultValue(c_DefMultiValue)]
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

		[DefaultValue(c_DefHidden)]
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

		[DefaultValue(null)]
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

		public LabeledValues AllowedValues
		{
			get { return _allowedValues; }
			internal set { _allowedValues = value; }
		}

		[DefaultValue(null)]
		public object Value
		{
			get { return _value; }
			set
			{
				// Compared with Utils.AreObjectsEqual rather than by reference, so a value that
				// this test judges equal counts as unchanged.
				if (Utils.AreObjectsEqual(_value, value))
					return;

				_value = value;
				OnPropertyChanged();
			}
		}

		private ParameterType _dataType = ParameterType.String;
		[DefaultValue(ParameterType.String)]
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

		public override object CreateSame()
		{
			return new Parameter();
		}

		public override void AssignFrom(object source)
		{
			Parameter parameter = source as Parameter;

			if (parameter != null)
			{
				// Fields are written directly, so OnPropertyChanged is not called. The allowed
				// values list is shared with the source rather than copied.
				_value = parameter._value;
				_dataType = parameter._dataType;
				_flags = parameter._flags;
				_prompt = parameter._prompt;
				_maxLength = parameter._maxLength;
				_allowedValues = parameter._allowedValues;
			}
		}
	}

	public class ParameterCollection : NamedCollection<Parameter>
	{
		/// <summary>
		/// Returns true as soon as one parameter is not Hidden; an empty collection returns false.
		/// </summary>
		public bool ContainsVisibleParameters()
		{
			foreach (Parameter p in this)
			{
				if (!p.Hidden)
					return true;
			}

			return false;
		}
	}
}
