using System;
using C1.C1PrintDocument.Util;

namespace C1.C1PrintDocument
{
	/// <summary>
	/// Represents radio button render element.
	/// </summary>
	public class RenderInputRadioButton : RenderInputBase
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderInputRadioButton"/> class.
		/// </summary>
		public RenderInputRadioButton(C1PrintDocument document) : this((IDocumentElement)document)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderInputRadioButton"/> class.
		/// </summary>
		internal RenderInputRadioButton(IDocumentElement parentElement) : base(parentElement)
		{
		}
		#endregion

        /// <summary>
        /// When overriden in derived class return type InputInfoXXX, compatible with using drawel derived class.
        /// </summary>
        protected override Type GetInputInfoType()
        {
            // Ties this render element to InputInfoRadioButton; the InputInfo property casts to
            // this type.
            return typeof(InputInfoRadioButton);
        }

        /// <summary>
        /// When overriden in derived class returns derived Drawel class.
        /// The CreateDrawel automatically called in RenderArea.Drawels property.
        /// </summary>
        protected override C1.C1PrintDocument.DocEngine.Src.Drawel CreateDrawel()
        {
            // Called through RenderArea.Drawels; a DrawelInputRadioButton owner is what lets
            // OnSetChecked forward check changes.
            return new C1.C1PrintDocument.DocEngine.Src.DrawelInputRadioButton(); 
        }

        #region Public Properties
        /// <summary>
		/// Gets or sets the information for the radio button represented by the <see cref="RenderInputRadioButton"/>. This property cannot be set to null.
		/// </summary>
		public InputInfoRadioButton InputInfo
		{
            // The cast relies on GetInputInfoType returning InputInfoRadioButton.
            get { return (InputInfoRadioButton)base.InputInfo; }
			set
			{
				// The existing info object is kept and its state is copied in from value, never
				// replaced, so a null value cannot be stored.
				InputInfo.AssignFrom(value);
			}
		}
		#endregion
	}
}
