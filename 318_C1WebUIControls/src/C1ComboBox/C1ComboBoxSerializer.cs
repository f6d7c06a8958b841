using System;
using System.ComponentModel.Design;

namespace C1.Web.UI.Controls.C1ComboBox
{
	/// <summary>
	/// This class extends C1BaseSerializer and implements/override methods intended to provide design time persistence logic.
	/// </summary>
	public class C1ComboBoxSerializer : C1BaseSerializer<C1ComboBox, object, object>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1ComboBoxSerializer"/> class.
		/// </summary>
		/// <param name="serializableObject">Object to serialize and/or deserialize while doing persistence.</param>
		public C1ComboBoxSerializer(object serializableObject)
			: base(serializableObject)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="C1ComboBoxSerializer"/> class.
		/// </summary>
		/// <param name="componentChangeService">Instance of <see cref="IComponentChangeService"/> which notifies about changes to object being serialized</param>
		/// <param name="serializableObject">Object to serialize and/or deserialize while doing persistence.</param>
		public C1ComboBoxSerializer(IComponentChangeService componentChangeService, object serializableObject)
			: base(componentChangeService, serializableObject)
		{
		}
	}
}
