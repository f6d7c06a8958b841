/*
 * Check box render object: it pairs `InputInfoCheckBox` settings with a `DrawelInputCheckBox`
 * drawel on the shared input base. Setting `InputInfo` copies values into the existing info
 * through `AssignFrom`.
 */
using System;
using C1.C1PrintDocument.DocEngine.Src;
using C1.Util.Xml.Serialization;


namespace C1.C1PrintDocument
{
	#region RenderInputCheckBox

	public class RenderInputCheckBox : RenderInputBase
	{
		public RenderInputCheckBox(C1PrintDocument document) : this((IDocumentElement) document)
		{
		}
		internal RenderInputCheckBox(IDocumentElement parentElement) : base(parentElement)
		{
		}

		protected override Type GetInputInfoType()
		{
			return typeof(InputInfoCheckBox);
		}

		protected override C1.C1PrintDocument.DocEngine.Src.Drawel CreateDrawel()
		{
			return new C1.C1PrintDocument.DocEngine.Src.DrawelInputCheckBox();
		}

		public InputInfoCheckBox InputInfo
		{
			get{return (InputInfoCheckBox) base.InputInfo;}
			set{InputInfo.AssignFrom(value);}
		}
	}
	#endregion
}
