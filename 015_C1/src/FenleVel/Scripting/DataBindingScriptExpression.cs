/*
 * Supplies the base class that compiled expressions derive from when they are evaluated against a
 * C1DataBinding, exposing the binding, its fields and its document through the evaluation context.
 */
using System;
using C1.FenleVel.DataBinding;
using System.ComponentModel;
using System.CodeDom;

namespace C1.FenleVel.Scripting
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DataBindingScriptExpression : ScriptExpressionBase<C1DataBinding>
	{
		protected override Type GetScriptObjectType()
		{
			return typeof(ScriptObject);
		}


		public DataBindingScriptExpression()
		{
		}

		public abstract class ScriptObject : ScriptObjectBase
		{
			protected C1PrintDocument Document
			{
				get
				{
					// This is reached through Context, so it works only while an evaluation has
					// set one.
					return Context.Owner.GetDocument();
				}
			}

			protected C1DataBinding DataBinding 
			{
				get 
				{ 
					return this.Context;
				}
			}

			protected FieldCollection Fields
			{
				get { return this.Context.Fields; }
			}
		} // ScriptObject
	}
}
