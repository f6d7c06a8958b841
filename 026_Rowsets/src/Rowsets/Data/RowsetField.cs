using System;

using C1.Data.SchemaObjects;
using System.Collections;
using System.Globalization;
using C1.Util;

namespace C1.Data
{
	/// <summary>
	/// Base class for a field of a rowset, holding its schema definition, calculations, constraints and validators.
	/// </summary>
    internal abstract class RowsetField
	{

        /// <summary>
        /// Null and -1 until Attach sets the owner and ordinal.
        /// </summary>
        protected RowsetBase rowset;

        protected C1.Data.SchemaObjects.Field schemaField;

        protected DataField dataField;

        protected int ordinal = -1;

        protected string fieldName = "";

        protected Type fieldType;

        protected FieldCalculationList calculations;

        protected ConstraintValidatorCollection constraints;

        // List of validators
        protected ArrayList validators = new ArrayList();



        internal RowsetField(C1.Data.SchemaObjects.Field def)
		{
			schemaField = def;
			fieldName = schemaField.Name;
			fieldType = schemaField.Type;

			dataField = new DataField(this);
		}

        internal void Attach(RowsetBase owner, int itemOrdinal)
		{
			rowset = owner;
			ordinal = itemOrdinal;

			// Make sure the field name is unique in the owner rowset
			string origName = fieldName;
			// A clashing name gets _1, _2, … appended to its original name, compared without case:
			// a second "Name" becomes "Name_1", a third "Name_2".
			int iCount = 1;
			while(true)
			{
				string sName = fieldName.ToUpper(CultureInfo.InvariantCulture);
				bool bFound = false;
				foreach (RowsetField fItem in owner.GetFieldList())
				{
					if (fItem != this && sName == fItem.FieldName.ToUpper(CultureInfo.InvariantCulture))
					{
						fieldName = origName + "_" + iCount.ToString(CultureInfo.InvariantCulture);
						bFound = true;
						break;
					}
				}
				if (!bFound)
					break;
				iCount++;
			}
		}

        internal void AddValidator(IRowValidator item)
		{
			// A validator is added at most once.
			if (validators.IndexOf(item) < 0)
				validators.Add(item);
		}

        internal object GetCurrentValue(int itemOrdinal)
		{
			return GetValueAt(itemOrdinal, false, DataRowVersionEnum.Current, true, true);
		}

        /// <summary>
        /// Each validator is reset for the row before it is validated again.
        /// </summary>
        internal virtual void OnRowDeleting(int newItemOrdinal)
		{
			foreach (IRowValidator r in validators)
			{
				r.Reset(newItemOrdinal);
			}
			this.ValidateRow(newItemOrdinal);
		}
		


		/// <summary>
		/// Gets the error message of this field in a certain row.
		/// </summary>
		/// <param name="dataItem">The data row.</param>
		/// <returns>The error message of this field of this row.</returns>
        internal string GetFieldError(DataItem dataItem)
		{
			rowset.GetSession().Lock();
			try
			{
				ArrayList errors = dataItem.FieldErrors;
				// An empty string means no error, also when the error list is missing or shorter
				// than this ordinal.
				if (errors == null || this.ordinal >= errors.Count || errors[this.ordinal] == null)
					return "";
				return errors[this.ordinal].ToString();
			}
			finally
			{
				rowset.GetSession().Release();
			}
		}

        /// <summary>
        /// Stops at the first validator that allows the row.
        /// </summary>
        internal void ValidateRow(int newItemOrdinal)
		{
			foreach (IRowValidator r in validators)
			{
				if (r.IsAllowed(newItemOrdinal))
					return;
			}
		}
		


        internal void CreateRules()
        {
			// Calculations and constraints are built only for a client data set, and only when the
			// schema field defines some.
			if (rowset.GetSession().DataSet != null && rowset.GetSession().DataSet.IsClient)
			{
				// prepare the calculation
				if (schemaField.Calculations != null && schemaField.Calculations.Count > 0)
				{
					calculations = new FieldCalculationList(this);
					foreach (FieldCalculationInfo dcal in schemaField.Calculations)
					{
						calculations.AddDefinition(dcal);
					}
					calculations.Rebuild();
				}
				// prepare the constraint
				if (schemaField.Constraints != null && schemaField.Constraints.Count > 0)
				{
					constraints = new ConstraintValidatorCollection(rowset, this, true);
					foreach (ConstraintInfo dc in schemaField.Constraints)
					{
						constraints.AddConstraint(dc);
					}
					constraints.Rebuild();
				}
			}
		}

        internal void DisposeRules()
        {
			if (calculations != null)
                    calculations.RecalculateAll();

			if (constraints != null)
				constraints.RefreshAll();
		}

		/// <summary>
		/// Checks that a value may be written to this field of a row.
		/// </summary>
        protected void CheckWritable(DataItem dataItem, object value)
        {
            // A null or empty value may go into a non-null field only on a newly added row whose
            // field has a server default.
            if (DbValueHelper.IsNullOrEmptyValue(value) && !this.AllowsDbNull)
            {
                if (!dataItem.NewlyAdded || !HasServerDefault)
                {
                    throw new InvalidDataOperationException(string.Format(CultureInfo.CurrentUICulture, ResourceStrings.FieldNullOrEmptyMessage, new object[] { FieldName }), dataItem.Rowset.GetClientTable(), this.PublicField, dataItem.UserRowObj);
                }
            }
            // Checked after the null rule, so a read-only field fed a forbidden null reports the
            // null error.
            if (IsReadOnly)
                throw new DisabledOperationException(dataItem.Rowset.GetClientTable(), this.PublicField, OperationEnum.Modify);
        }

		#region Property Accessors
        
        internal C1.Data.SchemaObjects.Field SchemaField { get { return schemaField; } }

        internal string FieldName { get { return fieldName; } }

        internal Type FieldType { get { return fieldType; } }

        internal int Ordinal { get { return ordinal; } }

        internal RowsetBase Rowset { get { return rowset; } }

        internal virtual RowsetBase Owner { get { return rowset; } }

        internal virtual RowsetField Self { get { return this; } }

		/// <summary>
		/// Indicating if this field is read only.
		/// </summary>
        internal bool IsReadOnly { get { return schemaField.EffectiveReadOnly; } }

		/// <summary>
		/// Indicating if this field is read only unless the row is new.
		/// </summary>
        internal bool IsReadOnlyUnlessNew { get { return schemaField.EffectiveReadOnlyUnlessNew; } }

		/// <summary>
		/// Indicating if the field is readonly at the user interface level.
		/// </summary>
        internal bool IsUserReadOnly
		{
			get
			{
				bool ui = schemaField.EffectiveUserReadOnly;
				if (rowset != null && rowset.GetClientTable() != null && rowset.GetClientTable().SchemaTable != null)
					ui = ui || rowset.GetClientTable().SchemaTable.EffectiveUserReadOnly;
				return ui;
			}
		}

		/// <summary>
		/// Indicating if the field needs to be filtered during database update operation.
		/// </summary>
        internal bool IsUpdateIgnored
		{
			get
			{
				DbTableField f = schemaField as DbTableField;
				return f==null || f.UpdateIgnore;
			}
		}

		/// <summary>
		/// Indicating if this field can be null.
		/// </summary>
        internal bool AllowsDbNull { get { return schemaField.EffectiveAllowDbNull; } }

		/// <summary>
		/// Indicating that the field has a default value on the server. 
		/// </summary>
        internal bool HasServerDefault { get { return schemaField.HasDefaultValueOnServer; } }

		/// <summary>
		/// Whether the field is unique in its owner rowset.
		/// </summary>
        internal bool IsUnique { get { return schemaField.Unique; } }

		/// <summary>
		/// The public data field object of this field.
		/// </summary>
        internal DataField PublicField { get { return dataField; } }

		/// <summary>
		/// Gets the data table to which this field belongs.
		/// </summary>
        internal C1DataTable Table { get { return rowset.GetClientTable(); } }

		/// <summary>
		/// The calculator for this field.
		/// </summary>
        internal FieldCalculationList CalculationRule { get { return calculations; } }

		/// <summary>
		/// The constraint checker for this field.
		/// </summary>
        internal ConstraintValidatorCollection ConstraintRule { get { return constraints; } }

		/// <summary>
		/// The list of validators attached to this field.
		/// </summary>
        internal System.Collections.IList Validators { get { return validators; } }
        
        internal bool ShouldConvertNullToEmpty 
        {
            get
            {
                YesNoDefaultEnum ynd = schemaField.ConvertNullToEmpty;
                switch (ynd)
                {
                    case YesNoDefaultEnum.Yes:
                        return true;
                    case YesNoDefaultEnum.No:
                        return false;
                    case YesNoDefaultEnum.Default:
                        // Default uses the data set diagram's field defaults, or false without a
                        // data set or diagram.
                        if (rowset.GetSession().DataSet == null || rowset.GetSession().DataSet.Diagram == null)
                            return false;
                        return ((DataSetDef)rowset.GetSession().DataSet.Diagram).FieldDefaults.ConvertNullToEmpty;
                }

                return false;
            }
        }

        internal bool ShouldConvertEmptyToNull
        {
            get
            {
                YesNoDefaultEnum ynd = schemaField.ConvertEmptyToNull;
                switch (ynd)
                {
                    case YesNoDefaultEnum.Yes:
                        return true;
                    case YesNoDefaultEnum.No:
                        return false;
                    case YesNoDefaultEnum.Default:
                        // Default uses the data set diagram's field defaults, or false without a
                        // data set or diagram.
                        if (rowset.GetSession().DataSet == null || rowset.GetSession().DataSet.Diagram == null)
                            return false;
                        return ((DataSetDef)rowset.GetSession().DataSet.Diagram).FieldDefaults.ConvertEmptyToNull;
                }

                return false;
            }
        }        
        #endregion
        internal abstract bool HasValue(int rowOrdinal, DataRowVersionEnum version);
        internal abstract object GetValue(DataItem dataItem, bool internalAccess, DataRowVersionEnum version, bool isNotNull, bool doRaiseError);
        internal abstract object GetValueAt(int rowOrdinal, bool internalAccess, DataRowVersionEnum version, bool isNotNull, bool doRaiseError);
        internal abstract void SetValue(int newItemOrdinal, object value, RowsetBase duplicatedFrom, DataItem dataItem, RowsetField metaItemDuplicatedFrom, bool useCachedCurrentRowOrdinal);
        internal abstract void SetItemValue(DataItem dataItem, object value);
        internal abstract string FormatValue(DataItem dataItem);
    }
}
