/*
 * Adds designer code-generation output for task objects. Serialize first lets the base serializer
 * produce the usual statements, then appends a SetFieldValue call for each entry in the task's
 * FieldValues and one SplitTask call holding its Parts as a double array.
 */
using System;
using System.CodeDom;
using System.ComponentModel.Design.Serialization;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace C1.Win.RenvaLin
{
	/// <summary>
	/// Represents a serializer class for <see cref="Task"/> class.
	/// </summary>
	internal class TaskSerializer : CodeDomSerializer
	{
		/// <summary>
		/// The extra calls are emitted only when the base serializer yields an expression for the
		/// object and that object is a BaseTask; otherwise the base result is returned unchanged.
		/// </summary>
		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			object result = base.Serialize(manager, value);
			CodeStatementCollection statements = result as CodeStatementCollection;
			// The object's generated expression is the call target, so each appended statement
			// reads as that object's SetFieldValue or SplitTask.
			CodeExpression codeExpression = base.SerializeToExpression(manager, value);
			if (codeExpression != null)
			{
				BaseTask task = value as BaseTask;
				if (task != null)
				{
					CodeMethodReferenceExpression method = new CodeMethodReferenceExpression(codeExpression, "SetFieldValue");
					foreach (KeyValuePair<string, object> pair in task.FieldValues)
					{
						CodeExpression prim;
						// Decimal has no primitive code literal, so it is emitted as Decimal.Parse
						// of its invariant text with the invariant culture.
						if (pair.Value is decimal)
						{
							CodeMethodReferenceExpression mre = new CodeMethodReferenceExpression(new CodeTypeReferenceExpression(typeof(Decimal)), "Parse");
							CodePrimitiveExpression cpe = new CodePrimitiveExpression(((decimal)pair.Value).ToString(System.Globalization.CultureInfo.InvariantCulture));
							CodePropertyReferenceExpression inv = new CodePropertyReferenceExpression(new CodeTypeReferenceExpression(typeof(System.Globalization.CultureInfo)), "InvariantCulture");
							prim = new CodeMethodInvokeExpression(mre, cpe, inv);
						}
						else
						{
							// Values other than decimal go in as primitive literals, so field
							// values are expected to be primitive types.
							prim = new CodePrimitiveExpression(pair.Value);
						}
						CodeMethodInvokeExpression mie = new CodeMethodInvokeExpression(method, new CodePrimitiveExpression(pair.Key), prim);
						statements.Add(mie);
					}

					// A null or empty Parts collection emits no SplitTask call; for example, parts
					// 1.5 and 2 give a call to SplitTask with a new double array of 1.5 and 2.
					if ((task.Parts != null) && (task.Parts.Count > 0))
					{
						method = new CodeMethodReferenceExpression(codeExpression, "SplitTask");
						List<CodePrimitiveExpression> list = new List<CodePrimitiveExpression>();
						foreach (double part in task.Parts)
						{
							list.Add(new CodePrimitiveExpression(part));
						}
						CodeArrayCreateExpression arrayCreate = new CodeArrayCreateExpression(typeof(double), list.ToArray());
						CodeMethodInvokeExpression mie = new CodeMethodInvokeExpression(method, arrayCreate);
						statements.Add(mie);
					}
				}
			}
			return result;
		}
	}
}
