/*
 * Wraps the standard control serializer for the grid. Deserialization runs with the frame's static
 * MaintainDesignTimeRowHeight flag set, and a finally block clears it even if loading throws.
 * Serialization first calls the base type's saveImages method by reflection and then delegates to
 * the control serializer. With the base type's m_serializing field set to true, it moves the first
 * assignment to the PropBag property to the end of the generated statements, so that assignment
 * runs after the other generated ones.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;
using System.Windows.Forms;
using System.Reflection;

namespace C1.Win.C1TrueDBGrid.Design
{
	/// <summary>
	/// Code serializer for the grid component.
	/// </summary>
	internal class C1TrueDBGridCodeDomSerializer : CodeDomSerializer
	{
		public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
		{
			C1.Win.C1TrueDBGrid.BaseGrid.Frame.MaintainDesignTimeRowHeight = true;
			try 
			{
				CodeDomSerializer serializer = this.GetControlSerializer(manager);
				return serializer.Deserialize(manager, codeObject);
			}
			finally 
			{
				C1.Win.C1TrueDBGrid.BaseGrid.Frame.MaintainDesignTimeRowHeight = false;
			}
		}

		private CodeDomSerializer GetControlSerializer(IDesignerSerializationManager manager)
		{
			return (CodeDomSerializer)manager.GetSerializer(typeof(System.Windows.Forms.Control), typeof(CodeDomSerializer));
		}
		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			BindingFlags bindingFlags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public;

			if(value != null)
			{
				// Reflection looks on the base type of the runtime object, so the value passed in
				// is expected to derive from the type that declares saveImages and m_serializing.
				Type type = value.GetType().BaseType;
				//set saveImages flag
				MethodInfo method5 = type.GetMethod("saveImages", bindingFlags);
				method5.Invoke(value, null);
			}

			object obj1 = null;

			CodeDomSerializer serializer = this.GetControlSerializer(manager);
			obj1 = serializer.Serialize(manager, value);
			if(obj1 == null)
				return obj1;
			
			if(value != null)
			{
				Type type = value.GetType().BaseType;

				FieldInfo fInfo = type.GetField("m_serializing", bindingFlags);
				if(fInfo == null)
					MessageBox.Show("Serialization error. Can not find a filed.");

				fInfo.SetValue(value, true);

				CodeStatementCollection statements = obj1 as CodeStatementCollection;
				CodeAssignStatement assStatement = null;
				// Only the first PropBag assignment is moved. The loop breaks right after removing
				// it, so the collection is not enumerated again after it has changed.
				foreach(object varstatement in statements)
				{
					CodeAssignStatement ass = varstatement as CodeAssignStatement;
					if(ass != null)
					{
						CodePropertyReferenceExpression ppRefExp = ass.Left as CodePropertyReferenceExpression;
						if(ppRefExp != null && ppRefExp.PropertyName ==  "PropBag")
						{
							assStatement = ass;
							statements.Remove(ass);
							break;
						}
					}
				}
				if(assStatement != null)
				{
					statements.Add(assStatement);
				}

				fInfo.SetValue(value, false);				
			}

			return obj1;
		}
	}
}
