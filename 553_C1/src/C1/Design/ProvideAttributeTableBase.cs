// Written from its callers (the design tools' ProvideAttributeTable classes, e.g. 553's, 558's, 258's): the base through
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

        /// <summary>Registers an internal helper type: the toolbox does not offer it and editors do not list it.</summary>
        protected void NoBrowsable(string typeName)
        {
            AddCustomAttributes(typeName, ToolboxBrowsableAttribute.No,
                new System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never));
        }

        /// <summary>Registers a part of a control's template: met inside the template, not offered in the toolbox.</summary>
        protected void Part(string typeName)
        {
            AddCustomAttributes(typeName, ToolboxBrowsableAttribute.No);
        }

        /// <summary>Registers a control that only Blend's basic assets offer: Visual Studio's toolbox does not.</summary>
        protected void BasicBlendOnly(string typeName)
        {
            AddCustomAttributes(typeName, ToolboxBrowsableAttribute.No);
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
