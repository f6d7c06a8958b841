/*
 * Base class for typed view sets that adds design-time hooks to C1DataViewSet. Reading the list
 * runs a design-time initializer once the set is neither being created nor initializing.
 * Serialized CodeDom statements can be passed to a ViewSetCodeDomDesigner. Attaching the first
 * designer clears the set's DataSet.
 */
using System.Collections;
using System.Collections.Generic;
using System.CodeDom;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Security.Permissions;

using C1.C1DataExtender;
using C1.Util.Design;

namespace C1.C1DataExtender
{
    [Designer(typeof(ViewSetRootDesigner), typeof(IRootDesigner))]
    [DesignerSerializer(typeof(ViewSetCodeDomSerializer), typeof(TypeCodeDomSerializer))]
    [Designer(typeof(ViewSetCodeDomDesigner), typeof(IDesigner))]
    [LicenseProviderAttribute()]
    [ToolboxItem(false)]
    public class C1TypedDataViewSet : C1DataViewSet
    {
        /// <summary>
        /// Empty virtual hook. GetList calls it each time the set is neither creating nor
        /// initializing and InitializeComponentPerformed is false.
        /// </summary>
        protected internal virtual void InitializeComponentDesignTime()
        { }
       
        protected void InitializeComponentFromSerializedCodeDom(string serializedStatements)
        {
            object value = CodeDomParser.Deserialize(serializedStatements);
            CodeStatementCollection codeStatements = value as CodeStatementCollection;
            // Input that does not deserialize to a CodeStatementCollection is ignored silently. A
            // designer that is absent or of another type also leaves the statements unused.
            if (codeStatements == null)
                return;
            ViewSetCodeDomDesigner designer = (object)this.Designer as ViewSetCodeDomDesigner;
            if (designer != null)
                designer.AppendStatements(codeStatements);
        }

        internal override IList GetList()
        {
            if (!Creating && !Initializing && !this.InitializeComponentPerformed)
                InitializeComponentDesignTime();
            return base.GetList();
        }

        internal override C1.C1DataExtender.Design.C1ViewSetDesignerBase Designer
        {
            get { return base.Designer; }
            set
            {
                // Only the change from no designer to a designer clears DataSet; replacing an
                // existing designer keeps the data.
                bool fresh = (base.Designer == null);
                base.Designer = value;
                if (fresh && this.DataSet != null)
					this.DataSet.Clear();
            }
        }
    }
}
