/*
 * Delegates to the serializer the manager holds for Control. For baseChart values, it then turns
 * the result into a CodeStatementCollection, while other values and deserialization pass straight
 * through.
 */
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.CodeDom;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRoBase
{
	// custom serialization for chart objects: the base serializer produces the code,
	// which is then wrapped into a statement collection.
    class baseChartCodeDomSerializer : CodeDomSerializer
    {
        public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
        {
            object ret = GetBaseSerializer(manager).Deserialize(manager, codeObject);
            return ret;
        }
        private CodeDomSerializer GetBaseSerializer(IDesignerSerializationManager manager)
        {
			// If the manager has no serializer for Control, this returns null, and the calls on it
			// throw NullReferenceException.
			return (CodeDomSerializer)manager.GetSerializer(typeof(Control), typeof(CodeDomSerializer));
        }
        public override object Serialize(IDesignerSerializationManager manager, object value)
        {
            baseChart chart = null;
            if (value is baseChart)
                chart = (baseChart)value;

            // serialize normally
            object code = GetBaseSerializer(manager).Serialize(manager, value);

            if (chart != null)
            {
                CodeStatementCollection seq = null;
                // A result that is already a statement collection is returned as it is.
                if (code is CodeStatementCollection)
                    seq = (CodeStatementCollection)code;
                if (seq == null)
                {
                    // A single expression becomes a CodeExpressionStatement, and a single
                    // statement is added directly, giving a collection of one.
                    if (code is CodeExpression || code is CodeStatement)
                    {
                        seq = new CodeStatementCollection();
                        CodeStatement cs = null;
                        if (code is CodeStatement)
                            cs = (CodeStatement)code;
                        if (cs == null)
                            cs = new CodeExpressionStatement((CodeExpression)code);
                        seq.Add(cs);
                        code = seq;
                    }
                }
            }
            // Results of any other kind, including null, are returned unchanged.
            return code;            
        }
    }
}
