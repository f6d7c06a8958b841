using System;
using System.CodeDom;
using System.Security;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;
using C1.Win.C1TrueDBGrid.BaseGrid;


namespace C1.Win.C1TrueDBGrid.Design
{
	internal class C1TrueDBGridCodeDomSerializer : CodeDomSerializer
	{
		/// <summary>
		/// Deserializes the specified serialized code DOM object 
		/// into an object.
		/// </summary>
		/// <param name="manager">A serialization manager interface 
		/// to use during deserialization.</param>
		/// <param name="codeObject">The serialized code 
		/// element to deserialize.  Typically this is a
		/// Microsoft.CodeDom.CodeStatementCollection.</param>
		/// <returns>An object that represents the deserialized CodeDOM type.</returns>
		public override object Deserialize(
			IDesignerSerializationManager manager,
			object codeObject)
		{
			// This static flag tells grid code that a deserialize is under way; finally clears it
			// even when the base serializer throws.
			BaseGrid.Frame.m_deserializing = true;
			try
			{		
				return GetBaseSerializer(manager).Deserialize(manager,codeObject);
			}
			finally
			{
				BaseGrid.Frame.m_deserializing = false;
			}
		}

		/// <summary>
		/// Gets the CodeDomSerializer that is being wrapped 
		/// by the specified serializer.
		/// </summary>
		/// <param name="manager">The serialization manager 
		/// to use when looking for the serializer.</param>
		/// <returns>A serializer that can be used to 
		/// serialize and deserialize code DOM elements.</returns>
		private CodeDomSerializer GetBaseSerializer(IDesignerSerializationManager manager)
		{
			// The work is handed to the serializer registered for Control, and this class only
			// wraps it.
			return ((CodeDomSerializer)(manager.GetSerializer(typeof(Control), typeof(CodeDomSerializer))));
		}
		
		/// <summary>
		/// Serializes the specified object into a serialized 
		/// code DOM object.
		/// </summary>
		/// <param name="manager">A serialization manager interface 
		/// to use during serialization.</param>
		/// <param name="value">The object to serialize.</param>
		/// <returns>An object that represents the serialized object graph.</returns>
		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			
			// Images are saved before the base serializer runs, so that what it emits includes
			// them.
			Frame f = value as Frame;
			if(f!= null)
				f.saveImages();

			object code = GetBaseSerializer(manager).Serialize(manager, value);
			if (code == null)
				return code;
            
			if (value != null) 
			{
				if( f != null)
					f.m_serializing = true;
				// Only an assignment to a property named PropBag is moved, and it is moved to the
				// end of the statement list, so it runs after every other generated assignment.
				// break ends the loop right after Remove, so the collection is never enumerated
				// after it is changed.
				CodeStatementCollection statements = code as CodeStatementCollection;

				CodeAssignStatement propBagStatement = null;
				foreach(object obj in statements)
				{
					CodeAssignStatement statement = obj as CodeAssignStatement;
					if(statement != null)
					{
						CodePropertyReferenceExpression propertyReferenceExpression = statement.Left as CodePropertyReferenceExpression;
						if (propertyReferenceExpression != null && propertyReferenceExpression.PropertyName == "PropBag")
						{
							propBagStatement = statement;
							// Only the first PropBag assignment is moved.
							statements.Remove(statement);
							break;
						}
					}
				}
				if(propBagStatement != null)
					statements.Add(propBagStatement);
				// m_serializing is set only while the statements are reordered, after the base
				// serializer has already run.
				if(f != null)
					f.m_serializing = false;
					
			}
			return code;
		}

	}

	public class PropBagAttribute : Attribute 
	{
		public PropBagAttribute() 
		{
		}
	}
    
	public class LayoutAttribute : Attribute 
	{
		public LayoutAttribute() 
		{
		}
		
	} 
}
