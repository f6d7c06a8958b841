// Written from its callers (the design tools' ProvideAttributeTable classes, e.g. 553's, 558's): the base through
// which a design-tools assembly hands the designer its attribute table. The controls are named by their short type
// names; they stand in the namespace of the table's own class without its ".Design" (C1.Xaml.Calendar.Design's
// table describes C1.Xaml.Calendar's controls).
using System;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

namespace C1.Design
{
    public abstract class ProvideAttributeTableBase : IProvideAttributeTable
    {
        private AttributeTableBuilder _builder;
        private AttributeTable _table;

        /// <summary>The table, built once from <see cref="AttributeTableHook"/>.</summary>
        public AttributeTable AttributeTable
        {
            get
            {
                if (_table == null)
                {
                    _builder = new AttributeTableBuilder();
                    AttributeTableHook();
                    _table = _builder.CreateTable();
                    _builder = null;
                }
                return _table;
            }
        }

        /// <summary>Adds the attributes of the assembly's controls.</summary>
        protected abstract void AttributeTableHook();

        /// <summary>The full name of a control named by its short name.</summary>
        protected string TypeId(string typeName)
        {
            var ns = GetType().Namespace;
            if (ns.EndsWith(".Design", StringComparison.Ordinal))
                ns = ns.Substring(0, ns.Length - ".Design".Length);
            return ns + "." + typeName;
        }

        /// <summary>Registers a main control: one the toolbox offers.</summary>
        protected void Main(string typeName)
        {
            AddCustomAttributes(typeName, ToolboxBrowsableAttribute.Yes);
        }

        protected void AddCustomAttributes(string typeName, params Attribute[] attributes)
        {
            _builder.AddCustomAttributes(TypeId(typeName), attributes);
        }

        protected void AddCustomAttributes(string typeName, string memberName, params Attribute[] attributes)
        {
            _builder.AddCustomAttributes(TypeId(typeName), memberName, attributes);
        }
    }
}
