using System;
using System.Collections;
using System.Globalization;
using C1.Data.SchemaObjects;

namespace C1.Data
{
    /// <summary>
    /// Base class of a rowset's column: the schema field it shows and the rowset that owns it.
    /// Written from its callers (StoredColumnField, RelatedField and the rowsets, views and
    /// calculators that read and write values through it); no part declares it.
    /// </summary>
    internal abstract class EntityItem
    {
        /// <summary>
        /// Null until Attach sets the owner rowset.
        /// </summary>
        protected RowsetBase owner;
        protected Field field;
        protected Type dataType;
        protected string name = "";
        protected int ordinal = -1;
        private DataField dataField;

        internal EntityItem(Field field)
        {
            this.field = field;
            this.name = field.Name;
            this.dataType = field.Type;
            this.dataField = new DataField(this);
        }

        internal void Attach(RowsetBase owner, int ordinal)
        {
            this.owner = owner;
            this.ordinal = ordinal;
        }

        internal Field GetField()
        {
            return this.field;
        }

        internal string Name
        {
            get { return this.name; }
        }

        internal Type DataType
        {
            get { return this.dataType; }
        }

        internal int Ordinal
        {
            get { return this.ordinal; }
        }

        internal RowsetBase Owner
        {
            get { return this.owner; }
        }

        internal DataField PublicField
        {
            get { return this.dataField; }
        }

        // The names the rowsets, views and fields call these by.
        internal int GetIndex()
        {
            return this.ordinal;
        }

        internal RowsetBase GetOwner()
        {
            return this.owner;
        }

        internal RowsetBase GetOwnerRowset()
        {
            return this.owner;
        }

        internal Type GetDataType()
        {
            return this.dataType;
        }

        internal string GetName()
        {
            return this.name;
        }

        internal string FieldName
        {
            get { return this.name; }
        }

        internal Field SchemaField()
        {
            return this.field;
        }

        internal Field GetSchemaField()
        {
            return this.field;
        }

        internal DataField FieldSource
        {
            get { return this.dataField; }
        }

        internal DataField GetDataField()
        {
            return this.dataField;
        }

        /// <summary>
        /// The field that stores the value: this one, or the one a related field reads through.
        /// </summary>
        internal EntityItem GetStoredField()
        {
            EntityItem target = this.TargetAccessor();
            return target == this ? this : target.GetStoredField();
        }

        /// <summary>
        /// Yes and No of the field decide; Default takes the data set definition's field defaults,
        /// or false without one.
        /// </summary>
        internal bool NullAsEmpty()
        {
            return Resolve(this.field.ConvertNullToEmpty, true);
        }

        internal bool EmptyAsNull()
        {
            return Resolve(this.field.ConvertEmptyToNull, false);
        }

        private bool Resolve(YesNoDefaultEnum value, bool nullToEmpty)
        {
            switch (value)
            {
                case YesNoDefaultEnum.Yes:
                    return true;
                case YesNoDefaultEnum.No:
                    return false;
            }
            C1DataSet dataSet = this.owner == null ? null : this.owner.GetSession().DataSet;
            DataSetDef def = dataSet == null ? null : dataSet.Diagram as DataSetDef;
            if (def == null)
                return false;
            return nullToEmpty ? def.FieldDefaults.ConvertNullToEmpty : def.FieldDefaults.ConvertEmptyToNull;
        }

        /// <summary>
        /// A null or empty value goes into a field that allows no nulls only on a new row whose
        /// field has a server default; a read-only field takes no value.
        /// </summary>
        internal void ValidateValue(DataItem item, object value)
        {
            bool empty = value == null || value == Convert.DBNull || (value is string && ((string)value).Length == 0);
            if (empty && !this.field.EffectiveAllowDbNull && (!item.NewlyAdded || !this.field.HasDefaultValueOnServer))
            {
                throw new InvalidDataOperationException(string.Format(CultureInfo.CurrentUICulture, Messages.FieldNullOrEmptyError, this.name));
            }
            if (this.field.EffectiveReadOnly)
            {
                throw new DisabledOperationException((C1DataTable)null, this.dataField, OperationEnum.Modify);
            }
        }

        /// <summary>
        /// Read-only in bound controls: the field's UserReadOnly (with its ReadOnly and its table's),
        /// or the UserReadOnly of the table its rowset shows (026's RowsetField.IsUserReadOnly).
        /// </summary>
        internal bool IsUserReadOnly()
        {
            return this.field.EffectiveUserReadOnly || (this.owner != null && this.owner.GetTable() != null && this.owner.GetTable().EffectiveUserReadOnly);
        }

        internal object GetCurrentValue(int rowNo)
        {
            return this.GetValueAt(rowNo, false, DataRowVersionEnum.Current, true, true);
        }

        internal string GetBaseStringValue(DataItem item)
        {
            object value = this.GetValue(item, false, DataRowVersionEnum.Current, false, true);
            if (value == null || value == Convert.DBNull)
                return "";
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The stored value is current already; a field computed from other fields recalculates.
        /// </summary>
        internal virtual void RefreshValue(int rowNo)
        {
        }

        internal virtual void OnRowRemoved(int rowNo)
        {
        }

        internal virtual RowsetBase TargetRowset()
        {
            return this.owner;
        }

        internal virtual EntityItem TargetAccessor()
        {
            return this;
        }

        internal abstract bool HasRowVersion(int rowNo, DataRowVersionEnum version);
        internal abstract object GetValue(DataItem item, bool useVersion, DataRowVersionEnum version, bool refresh, bool nullAsEmpty);
        internal abstract object GetValueAt(int rowNo, bool useVersion, DataRowVersionEnum version, bool refresh, bool nullAsEmpty);
        internal abstract void SetValue(int rowNo, object value, RowsetBase changedRowset, DataItem changedItem, EntityItem changedField, bool notify);
        internal abstract void SetRowValue(DataItem item, object value);
        internal abstract string GetStringValue(DataItem item);

        // The checkers of this field's own constraints; null when it has none.
        protected ConstraintCheckerCollection fieldChecker;
        // The calculators whose values depend on this field.
        private ArrayList dependents;

        internal ConstraintCheckerCollection GetFieldChecker()
        {
            return this.fieldChecker;
        }

        // The calculators of this field's own calculations; null when it has none.
        private FieldCalculatorCollection fieldCalculator;

        /// <summary>
        /// Calculations and constraints are built only for a client data set, and only when the
        /// schema field defines some (joined from 026's RowsetField.CreateRules).
        /// </summary>
        internal void CreateRules()
        {
            C1DataSet dataSet = this.owner.GetSession().DataSet;
            if (dataSet == null || !dataSet.IsClient)
                return;
            if (this.field.Calculations != null && this.field.Calculations.Count > 0)
            {
                this.fieldCalculator = new FieldCalculatorCollection(this);
                foreach (FieldCalculationInfo info in this.field.Calculations)
                    this.fieldCalculator.AddCalculation(info);
                this.fieldCalculator.Rebuild();
            }
            if (this.field.Constraints != null && this.field.Constraints.Count > 0)
            {
                this.fieldChecker = new ConstraintCheckerCollection(this.owner, this, true);
                foreach (ConstraintInfo info in this.field.Constraints)
                    this.fieldChecker.AddConstraint(info);
                this.fieldChecker.Rebuild();
            }
        }

        /// <summary>
        /// Once the rows are in, the calculations recalculate and the constraints compile (026's
        /// RowsetField.DisposeRules).
        /// </summary>
        internal void ApplyRules()
        {
            if (this.fieldCalculator != null)
                this.fieldCalculator.Recalculate();
            if (this.fieldChecker != null)
                this.fieldChecker.PrepareAll();
        }

        internal string GetFieldError(DataItem item)
        {
            ArrayList errors = item.FieldErrors;
            if (errors == null || this.ordinal < 0 || this.ordinal >= errors.Count)
                return null;
            return (string)errors[this.ordinal];
        }

        internal void RefreshValues()
        {
            if (this.owner == null)
                return;
            for (int rowNo = 0; rowNo < this.owner.GetItems().Count; rowNo++)
                this.RefreshValue(rowNo);
        }

        /// <summary>
        /// Registers a calculator that depends on this field.
        /// </summary>
        internal void a(object dependent)
        {
            if (this.dependents == null)
                this.dependents = new ArrayList();
            this.dependents.Add(dependent);
        }

        /// <summary>
        /// The calculators registered on this field (026's RowsetField.Validators; read by
        /// DiagramChangeApplier.CollectChanges); empty when it has none.
        /// </summary>
        internal IList Validators()
        {
            return this.dependents != null ? (IList)this.dependents : new ArrayList();
        }

        // The item collection's NotifyAll calls this one-letter member; nothing in its callers tells
        // what it stands for.
        internal virtual void a(int value)
        {
        }

        /// <summary>
        /// The data row's field setter asks this: values of such fields may be set only while the row
        /// is newly added (the schema field's ReadOnlyUnlessNew).
        /// </summary>
        internal virtual bool s()
        {
            return this.field.EffectiveReadOnlyUnlessNew;
        }
    }
}
