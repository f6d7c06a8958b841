using System;
using C1.C1PrintDocument.Util;
using C1.C1PrintDocument.DocEngine.Src;

namespace C1.C1PrintDocument
{
	/// <summary>
	/// Represents InputText render element.
	/// </summary>
	public class RenderInputText : RenderInputBase
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderInputText"/> class.
		/// </summary>
		public RenderInputText(C1PrintDocument document) : this((IDocumentElement)document)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderInputText"/> class.
		/// </summary>
		internal RenderInputText(IDocumentElement parentElement) : base(parentElement)
		{
        }
		#endregion

        /// <summary>
        /// Provides derivative classes a way to customize the auto size calculation.
        /// </summary>
        protected override void CalcContentAutoSizeMm(out double widthMm, out double heightMm, object customCookie)
        {
            // Only calls the base; this override adds no custom sizing.
            base.CalcContentAutoSizeMm(out widthMm, out heightMm, customCookie);
        }

        /// <summary>
        /// When overriden in derived class return type InputInfoXXX, compatible with using drawel derived class.
        /// </summary>
        protected override Type GetInputInfoType()
        {
            // Ties this render element to InputInfoText; the InputInfo property casts to this
            // type.
            return typeof(InputInfoText);
        }

        /// <summary>
        /// When overriden in derived class returns derived Drawel class.
        /// The CreateDrawel automatically called in RenderArea.Drawels property.
        /// </summary>
        protected override C1.C1PrintDocument.DocEngine.Src.Drawel CreateDrawel()
        {
            // Called through RenderArea.Drawels to create the text drawel for this element.
            return new C1.C1PrintDocument.DocEngine.Src.DrawelInputText();
        }

        #region Public Properties
        /// <summary>
        /// Gets or sets the information for the text control represented by the <see cref="RenderInputText"/>. This property cannot be set to null.
        /// </summary>
        public InputInfoText InputInfo
        {
            // The cast relies on GetInputInfoType returning InputInfoText.
            get { return (InputInfoText)base.InputInfo; }
            set
            {
                // The existing info object is kept and its state is copied in from value, so a
                // null value cannot be stored.
                InputInfo.AssignFrom(value);
            }
        }
        #endregion
	}
}
