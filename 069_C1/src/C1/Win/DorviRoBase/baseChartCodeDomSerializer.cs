/*
 * Serializes chart controls for the Windows Forms designer by handing both directions to the
 * serializer the manager returns for Control. For a baseChart, a single statement or expression
 * from that serializer is wrapped into a CodeStatementCollection, with an expression first turned
 * into a CodeExpressionStatement. Results for other objects, and results of any other type, pass
 * through unchanged.
 */
using System.Windows.Forms;
using System.CodeDom;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.DorviRoBase {
	#region baseChartCodeDomSerializer
	internal class baseChartCodeDomSerializer : CodeDomSerializer
	{	
		#region overrides
		public override object Deserialize(IDesignerSerializationManager manager, object obj)
		{
			CodeDomSerializer cdSerializer = GetControlCodeDomSerializer(manager);
			return cdSerializer.Deserialize(manager, obj);
		}

		private CodeDomSerializer GetControlCodeDomSerializer(IDesignerSerializationManager manager)
		{
			return (CodeDomSerializer)manager.GetSerializer(
			typeof(System.Windows.Forms.Control),
			typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer));
		}

		public override object Serialize(IDesignerSerializationManager manager, object obj)
		{
			#region chart reference
			
			baseChart chart = null;

			if (obj is baseChart)
				chart = (baseChart)obj;

			#endregion

			// obj is serialized in full by the Control serializer before any wrapping; the chart
			// check above only decides whether the result is wrapped.
			object statement = GetControlCodeDomSerializer(manager).Serialize(manager, obj);

			#region wrap the result into a statement collection
			if (chart != null)
			{
				CodeStatementCollection statements = null;

				if (statement is CodeStatementCollection)
					statements = (CodeStatementCollection)statement;

				if (statements == null)
				{
					if (statement is CodeExpression || statement is CodeStatement)
					{
						statements = new CodeStatementCollection();
						CodeStatement codeStatement = null;
						if (statement is CodeStatement)
							codeStatement = (CodeStatement)statement;
						if (codeStatement == null)
							codeStatement = new CodeExpressionStatement((CodeExpression)statement);

						statements.Add(codeStatement);
						statement = statements;
					}
				}
			}
			#endregion
			return statement;
		}
		#endregion
	}
	#endregion
}
