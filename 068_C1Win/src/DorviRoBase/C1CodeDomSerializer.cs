/*
 * Produces CodeDOM for designer components by handing the work to the serializer the manager
 * supplies for Control. For a baseChart value, a single expression or statement result is
 * normalized into a statement collection. Serialize and Deserialize only forward to the virtual
 * Serialize2 and Deserialize2, so subclasses override those while the CodeDomSerializer entry
 * points stay fixed.
 */
using System;
using System.CodeDom;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;


namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// A parameterless attribute with no properties, so applying it only marks the target.
	/// </summary>
	internal class DesignerHiddenAttribute : Attribute
	{
		public DesignerHiddenAttribute(){}

	}

	internal class baseChartCodeDomSerializer : CodeDomSerializer
	{
		#region Serialization Methods
		public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
		{
			return Deserialize2(manager, codeObject);
		}

		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			return Serialize2(manager, value);
		}

		public virtual object  Deserialize2(IDesignerSerializationManager manager, object codeObject)  
		{
			// Setup
			CodeDomSerializer serializer = GetSerializer(manager)  ;

			// Deserialize
			object retVal = serializer.Deserialize(manager, codeObject)  ; // no helpers
			return retVal;
		}

		public virtual object  Serialize2(IDesignerSerializationManager manager, object value)  
		{
			bool isBaseChart = false;
			baseChart bc = null;
			if(value is baseChart)
			{
				isBaseChart = true;
				bc = (baseChart)value;
			}
			// Setup
			CodeDomSerializer serializer = GetSerializer(manager)  ;

			// Serialize
			object retVal = serializer.Serialize(manager, value); 
			// For a chart, a lone expression or statement is wrapped into a new
			// CodeStatementCollection. A collection result passes through unchanged, and any other
			// result, including null, is returned as it came.
			if(isBaseChart && bc != null)
			{
				CodeStatementCollection statements = null;
				if(retVal is CodeStatementCollection)
				{
					statements = (CodeStatementCollection)retVal;
				}
				if(statements == null)
				{
					if((retVal is CodeExpression) ||(retVal is CodeStatement))
					{
						statements = new CodeStatementCollection();
						CodeStatement stmt = null;
						if(retVal is CodeStatement)
						{
							stmt = (CodeStatement)retVal;
						}
						if(stmt == null)
						{
							// An expression must be wrapped in CodeExpressionStatement, because
							// CodeStatementCollection holds only statements.
							stmt = new CodeExpressionStatement((CodeExpression) retVal);
						}
						statements.Add(stmt);
						retVal = statements;
					}
				}
			}
			return retVal;
		}

		private CodeDomSerializer GetSerializer(IDesignerSerializationManager manager)  
		{
			// Asks for the serializer registered for Control, not for the value's own type; the
			// cast throws InvalidCastException if the manager returns another kind of serializer.
			return (CodeDomSerializer)manager.GetSerializer(typeof(Control), typeof(CodeDomSerializer)) ;
		}

		#endregion
	}
}
