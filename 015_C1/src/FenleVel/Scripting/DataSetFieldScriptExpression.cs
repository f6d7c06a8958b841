/*
 * Compiles and caches expressions evaluated against a data set handler. Each cached script object
 * carries its own field list, copied by name from the data set when the object is created. A
 * cached object is reused only when its text, its scripting options and its field names, in order,
 * all match the current data set. Field values are read back by name through the handler during
 * evaluation.
 */
using System;
using C1.FenleVel.DataBinding;
using System.CodeDom;

namespace C1.FenleVel.Scripting
{
	public class DataSetFieldScriptExpression : ScriptExpressionBase<IDBDataHandler>
	{
		protected override Type GetScriptObjectType()
		{
			return typeof(ScriptObject);
		}

		protected override ScriptObjectBase FindScriptObject(IDBDataHandler context, string expressionText)
		{
			ScriptingOptions scriptingOptions = context.Document.ScriptingOptions;
			DataSet dataSet = context.DataSet;
			foreach (ScriptObject so in Objects)
			{
				if (so.ExpressionText == expressionText
					&& so.Fields.Count == dataSet.Fields.Count
					&& CompareScriptingOptions(so, scriptingOptions))
				{
					int i;
					// This loop has an empty body and advances i while the names match position by
					// position. For example, cached fields A,B against data set fields A,C stop at
					// i = 1, so this object is not reused.
					for (i = 0; i < so.Fields.Count && so.Fields[i].Name == dataSet.Fields[i].Name; i++) ;
					if (i >= so.Fields.Count)
						return so;
				}
			}

			return null;
		}

		protected override ScriptObjectBase CreateScriptObject(IDBDataHandler context, string expressionText)
		{
			// The base returns null when the expression fails to compile, and in that case no
			// fields are added.
			ScriptObject so = (ScriptObject)base.CreateScriptObject(context, expressionText);
			if (so != null)
			{
				foreach (DataSetField dsf in context.DataSet.Fields)
				{
					so.Fields.Add(new Field(dsf.Name));
				}
			}
			return so;
		}

		public abstract class ScriptObject : ScriptObjectBase, IFieldCollectionOwner
		{
			private FieldCollection m_Fields;

			public ScriptObject()
			{
				m_Fields = new FieldCollection(this);
			}

			protected C1PrintDocument Document
			{
				get
				{
					return Context.DataSet.Owner.Owner.Owner;
				}
			}
			
			protected internal FieldCollection Fields
			{
				get
				{
					return m_Fields;
				}
			}

			#region IFieldCollectionOwner Members

			object IFieldCollectionOwner.GetFieldValue(Field field)
			{
				// Context is set only during evaluation, so field values can be read only while an
				// expression is being calculated.
				return Context.GetFieldValue(field.Name);
			}
			#endregion IFieldCollectionOwner Members

			#region ICollectionOwner Members
			void ICollectionOwner.OnClear(object sender)
			{
			}
			void ICollectionOwner.OnClearComplete(object sender)
			{
			}
			void ICollectionOwner.OnInsert(object sender, int index, object item)
			{
			}
			void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
			{
			}
			void ICollectionOwner.OnRemove(object sender, int index, object item)
			{
			}
			void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
			{
			}
			void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
			{
			}
			void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
			{
			}
			#endregion ICollectionOwner Members
		} // ScriptObject
	}
}
