/*
 * Abstract column style that adds a base-style name and an Inherit flags property guarded by a
 * validator. The constructor creates one FlagsValidator for "Inherit". The Inherit setter consults
 * it before writing InheritImpl, and the IPropertyValidatorSource method hands the same instance
 * out to callers. BaseStyleName goes through NullHelper.CanonString and is written by the designer
 * only when IsBaseStyleNameDefined is true.
 */
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;
using Microsoft.Win32;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.Common;
using C1.Util.Design;

namespace C1.C1DataExtender
{
	public abstract class ColumnStyle : ColumnStyleBase, IPropertyValidatorSource
	{
		#region Fields

		FlagsValidator _styleValidator;
		string _baseStyleName = "";

		#endregion Fields

		#region Constructors

		internal ColumnStyle()
		{
			// Created once per instance and shared by the Inherit setter and GetPropertyValidator,
			// so both paths apply the same rules.
			_styleValidator = FlagsConverter.NewUpdateValidator(this, "Inherit");
		}

		#endregion Constructors

		#region Public members

		[Editor(typeof(C1.C1DataExtender.Design.ColumnStyleNamesEditor), typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		public string BaseStyleName
		{
			get { return _baseStyleName; }
			set { _baseStyleName = NullHelper.CanonString(value); }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[NotifyParentProperty(true)]
		public ColumnStylePropertyFlags Inherit
		{
			get { return this.InheritImpl; }
			set
			{
				// When Validating returns false the assignment is dropped silently; no exception
				// is raised and InheritImpl keeps its old value.
				if (_styleValidator.Validating(this.InheritImpl, value))
					this.InheritImpl = value;
			}
		}

		#endregion Public members

		#region Private members

		internal bool IsBaseStyleNameDefined
		{
			get { return !NullHelper.IsEmptyObject(BaseStyleName); }
		}

		FlagsValidator IPropertyValidatorSource.GetPropertyValidator(string propertyName)
		{
			// Any other property name, including null, yields null.
			return (propertyName == "Inherit") ? _styleValidator : null;
		}

		#endregion Private utilities

		#region Shadowing

		#region ShouldSerialize

		/// <summary>
		/// Follows the designer ShouldSerialize naming convention: BaseStyleName is left out of
		/// generated code while IsBaseStyleNameDefined is false.
		/// </summary>
		private bool ShouldSerializeBaseStyleName()
		{
			return this.IsBaseStyleNameDefined;
		}

		#endregion ShouldSerialize

		#endregion Shadowing
	}
}
