using System;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;

namespace C1.Win.C1TrueDBGrid.Design
{
	/// <summary>
	/// Serializes the grid through the Control serializer, then moves the PropBag assignment to the
	/// end of the generated code.
	/// </summary>
	internal class C1TrueDBGridCodeDomSerializer : CodeDomSerializer 
	{
		/// <summary>
		/// Deserializes the serialized object, using the given serialization manager.
		/// </summary>
		public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
		{
			// Static flag for the grid code, raised only while deserializing. The finally block
			// clears it even if the base serializer throws.
			C1.Win.C1TrueDBGrid.BaseGrid.Frame.m_deserializing = true;

			try
			{
				return GetBaseSerializer(manager).Deserialize(manager, codeObject);
			}
			finally
			{
				C1.Win.C1TrueDBGrid.BaseGrid.Frame.m_deserializing = false;
			}
		}

		/// <summary>
		/// Returns the serializer used for Control, which does the base work.
		/// </summary>
		private CodeDomSerializer GetBaseSerializer(IDesignerSerializationManager manager) 
		{
			return (CodeDomSerializer)manager.GetSerializer(typeof(System.Windows.Forms.Control), typeof(CodeDomSerializer));
		}

		/// <summary>
		/// Serializes the given object into a CodeDom object.
		/// </summary>
		public override object Serialize(IDesignerSerializationManager manager, object value) 
		{
			C1.Win.C1TrueDBGrid.BaseGrid.Frame frame = value as C1.Win.C1TrueDBGrid.BaseGrid.Frame; 
			
			// Images are saved into the frame before the base serializer runs, so they are part of
			// what gets serialized.
			if(frame != null)
				frame.saveImages();

			// we begin by allowing the base class to serialize the object. The CodeDom
			// serializer always returns a CodeStatementCollection that contains
			// CodeStatement objects which represent the serialized code for this
			// object.
			//
			object codeObject = GetBaseSerializer(manager).Serialize(manager, value);

			if (codeObject == null)
				return codeObject;

			if (value != null)
			{
				// Move the "PropBag = ..." statement to the end of the statements.
				if(frame != null)
					frame.m_serializing = true;

				CodeStatementCollection statements = codeObject as CodeStatementCollection;

				CodeAssignStatement assignment = null;

				// The loop stops at the first match, so only one PropBag assignment is moved. It
				// is removed and then appended, which makes it the last statement.
				foreach(Object obj in statements)
				{
					if(obj is CodeAssignStatement)
					{
						CodePropertyReferenceExpression propReference = (obj as CodeAssignStatement).Left as CodePropertyReferenceExpression;

						if(propReference != null)
						{
							if(propReference.PropertyName == "PropBag")
							{
								assignment = (obj as CodeAssignStatement);
								statements.Remove((CodeStatement)obj);
								break;
							}
						}
					}
				}

				if(assignment != null)
					statements.Add(assignment);

				if(frame != null)
					frame.m_serializing = false;
			}

			return codeObject;
		}

	}
}
