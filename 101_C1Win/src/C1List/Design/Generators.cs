/*
 * Generates the designer code for the list and combo components; both serializers hand
 * deserialization to the default Component serializer. Serializing first uses reflection to reach
 * a non-public saveImages method and an m_serializing field on the control, calling the one and
 * setting the other. It then lets the default serializer build the statements, and moves the
 * assignment to PropBag to the end of the list so it runs after the other generated assignments.
 */
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;
using System.Reflection;
using System.Design;

namespace C1.Win.C1List.Design
{
	internal class C1ListCodeDomSerializer : CodeDomSerializer
	{
		public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
		{
			return GetBaseSerializer(manager).Deserialize(manager, codeObject);
		}
		
		private CodeDomSerializer GetBaseSerializer(IDesignerSerializationManager manager) 
		{
			return (CodeDomSerializer)manager.GetSerializer(typeof(Component),
				typeof(CodeDomSerializer));
		}
		
		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			BindingFlags flags = BindingFlags.NonPublic | 
				BindingFlags.Public | 
				BindingFlags.Instance;

			if (value != null)
			{
				//call saveImages
				MethodInfo mi = value.GetType().BaseType.BaseType.GetMethod("saveImages", flags);
				mi.Invoke(value, null);
			}

			object code = null;
			if (value != null)
			{
				FieldInfo fie = value.GetType().BaseType.BaseType.GetField("m_serializing", flags);
				// The flag is set before the base serializer reads the component's properties.
				fie.SetValue(value, true);
						
				code = GetBaseSerializer(manager).Serialize(manager, value);
				CodeStatementCollection coll = code as CodeStatementCollection;
			
				//remove the PropBag property assignment
				CodeAssignStatement statem = null;
				// Only the first PropBag assignment is moved. Breaking out at once also keeps the
				// loop from enumerating the collection after it was changed.
				foreach (object o in coll)
				{
					CodeAssignStatement assign = o as CodeAssignStatement;
					if (assign != null)
					{
						CodePropertyReferenceExpression pr = assign.Left as CodePropertyReferenceExpression;
						if (pr != null && pr.PropertyName == "PropBag")
						{
							statem = assign;
							coll.Remove(assign);
							break;
						}
					}
				}
				//add it to the end
				if (statem != null)					
					coll.Add(statem);
			}
			return code;
		}
	}


	/// <summary>
	/// Follows the list serializer's steps. saveImages and m_serializing are reached on the control
	/// held in the combo's m_dropDownList field, one base level up from that control's type.
	/// </summary>
	internal class C1ComboCodeDomSerializer : CodeDomSerializer
	{
		public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
		{
			return GetBaseSerializer(manager).Deserialize(manager, codeObject);
		}
		
		private CodeDomSerializer GetBaseSerializer(IDesignerSerializationManager manager) 
		{
			return (CodeDomSerializer)manager.GetSerializer(typeof(Component),
				typeof(CodeDomSerializer));
		}
		
		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			object code = null;
			BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;


			if (value != null)
			{
				FieldInfo fie0 = value.GetType().GetField("m_dropDownList", flags);
				object val = fie0.GetValue(value);

				// When m_dropDownList is null nothing is generated and null is returned.
				if (val != null)
				{
						//call saveImages
						MethodInfo mi0 = val.GetType().BaseType.GetMethod("saveImages", flags);
						mi0.Invoke(val, null);
						//set the m_serializing flag
						fie0 = val.GetType().BaseType.GetField("m_serializing", flags);
						fie0.SetValue(val, true);
						code = GetBaseSerializer(manager).Serialize(manager, value);
						CodeStatementCollection coll = code as CodeStatementCollection;

						//remove the PropBag property assignment
						CodeAssignStatement statem = null;
						foreach (object o in coll)
						{
							CodeAssignStatement assign = o as CodeAssignStatement;
							if (assign != null)
							{
								CodePropertyReferenceExpression pr = assign.Left as CodePropertyReferenceExpression;
								if (pr != null && pr.PropertyName == "PropBag")
								{
									statem = assign;
									coll.Remove(assign);
									break;
								}
							}
						}
						//add it to the end
						if (statem != null)					
							coll.Add(statem);
				}
			}
			return code;
		}
	}

}
