/*
 * Combo box render object: it binds `InputInfoComboBox` settings and a `DrawelInputComboBox`
 * drawel to the input base class. Assigning `InputInfo` copies the supplied values into the
 * existing info instance.
 */
using System;
using C1.C1PrintDocument.DocEngine.Src;
using C1.Util.Xml.Serialization;

namespace C1.C1PrintDocument
{
	#region RenderInputComboBox
	
	public class RenderInputComboBox : RenderInputBase
	{
		public RenderInputComboBox(C1PrintDocument document) : this((IDocumentElement) document)
		{
		}
		internal RenderInputComboBox(IDocumentElement parentElement) : base(parentElement)
		{
		}

		protected override Type GetInputInfoType()
		{
			return typeof(InputInfoComboBox);
		}

		protected override C1.C1PrintDocument.DocEngine.Src.Drawel CreateDrawel()
		{
			return new DrawelInputComboBox();
		}

		public InputInfoComboBox InputInfo
		{
			get{return (InputInfoComboBox) base.InputInfo;}
			set{InputInfo.AssignFrom(value);}
		}
	}
	#endregion

}
