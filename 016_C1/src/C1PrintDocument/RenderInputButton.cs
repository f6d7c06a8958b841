/*
 * Button render object: it ties the `InputInfoButton` settings type and the `DrawelInputButton`
 * drawel to the shared input base class. Assigning `InputInfo` copies values into the existing
 * info instead of replacing it.
 */
using System;
using System.Windows.Forms;
using C1.Util.Xml.Serialization;
using C1.C1PrintDocument.DocEngine.Src;

namespace C1.C1PrintDocument
{
	#region RenderInputButton

	public class RenderInputButton : RenderInputBase
	{
		public RenderInputButton(C1PrintDocument document) : this((IDocumentElement) document)
		{
		}
		internal RenderInputButton(IDocumentElement parentElement) : base(parentElement)
		{
		}

		protected override Type GetInputInfoType()
		{
			return typeof(InputInfoButton);
		}

		protected override C1.C1PrintDocument.DocEngine.Src.Drawel CreateDrawel()
		{
			return new DrawelInputButton();
		}
		
		public InputInfoButton InputInfo
		{
			get{return (InputInfoButton) base.InputInfo;}
			// Copies the supplied values into the current info via `AssignFrom`; the info object
			// itself is kept.
			set{InputInfo.AssignFrom(value);}
		}
	}
	#endregion
}
