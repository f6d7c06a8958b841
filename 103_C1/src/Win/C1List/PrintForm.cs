/*
 * Builds the preview window for a C1List grid and sets it up from the grid's PreviewInfo.
 * CreateInstanceOfPreviewForm makes either a plain PrintForm or a form type found by name that
 * derives from PrintForm, assigns Grid and then calls Init. Init reads Grid.PreviewInfo, so Grid
 * must be set before it runs. A preview size, location or caption that is not set falls back to a
 * default.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1List
{
	/// <summary>
	/// A simple form without any menu or toolbar. This is the default preview dialog when C1PrintTrueDBGridNew.PreviewAction is set to 
	/// PreviewActionEnum.FormModal or PreviewActionEnum.FormModeless.
	/// </summary>
	/// <remarks>It is possible to specify a custom (derived) form by using the <see cref="C1List.PreviewInfo">PreviewInfo Property (DataGrid)</see>.</remarks>
	public class PrintForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// The grid whose PreviewInfo supplies size, location, sizing mode and caption in Init;
        /// assigned through Grid by the factory method.
        /// </summary>
        private C1List _grid;

		/// <summary>Creates a PrintForm.</summary>
        public PrintForm()
		{
		}

		// -------------------------------------------------------------------
        /// <summary>
        /// Initializes a newly created "PrintForm" form.
        /// </summary>		
        protected virtual void Init()
        {
            // An empty size means no size was set, so a default is computed.
            if (Grid.PreviewInfo.Size != Size.Empty)
            {
                this.Size = Grid.PreviewInfo.Size;
            }
            else
            {
                Rectangle dim = Screen.GetWorkingArea(this);
                // Both dimensions use the working-area height, so the form is square: a working
                // area 800 pixels high gives a 600 x 600 form.
                this.Size = new Size((int)Math.Round(dim.Height * 0.75), (int)Math.Round(dim.Height * 0.75));
            }

            if (Grid.PreviewInfo.Location != Point.Empty)
            {
                this.Location = new Point(Grid.PreviewInfo.Location.X, Grid.PreviewInfo.Location.Y);
            }
            else
            {
                Rectangle dim = Screen.GetWorkingArea(this);
                // Centers the form using the working area's width and height only; for example, a
                // 1280 x 800 area and a 600 x 600 form give (340, 100).
                this.Location = new Point((dim.Width - this.Width) / 2, (dim.Height - this.Height) / 2);
            }

            if (Grid.PreviewInfo.AllowSizing)
            {
                FormBorderStyle = FormBorderStyle.SizableToolWindow;
            }
            else
            {
                FormBorderStyle = FormBorderStyle.FixedToolWindow;
            }
            this.Text = Grid.PreviewInfo.Caption;

            this.ResumeLayout(false);
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

        internal C1List Grid
        {
            get { return _grid; }
            set { _grid = value; }
        }

		// -------------------------------------------------------------------
        static internal Type GetDefaultPreviewFormType()
        {
            return typeof(PrintForm);
        }

		// -------------------------------------------------------------------
        static internal PrintForm CreateInstanceOfPreviewForm(string formClassName, C1List grid)
        {
            PrintForm form = null;
            // A null or empty name selects the default PrintForm type.
            if (formClassName == null || formClassName.Length == 0)
            {
                form = Activator.CreateInstance(GetDefaultPreviewFormType()) as PrintForm;
                form.Grid = grid;
                form.Init();
            }
            else
            {
                // The name is resolved at run time; if no type is found, an ArgumentException is
                // thrown.
                Type type = C1.Win.CalviNix.FindTypeByName.Find(formClassName);
                if (type == null)
                    throw new ArgumentException(string.Format("Could not find preview form type {0}.", formClassName));
                // Rejects types that do not derive from PrintForm, so the cast to PrintForm below
                // can succeed.
                if (!GetDefaultPreviewFormType().IsAssignableFrom(type))
                    throw new ArgumentException(string.Format("{0} must inherit from {1}.",
                        type.FullName, GetDefaultPreviewFormType().FullName));
                form = Activator.CreateInstance(type) as PrintForm;
                if (form == null)
                    throw new ArgumentException(string.Format("Could not create preview form of type {0}.", type.FullName));
                // Grid is assigned before Init because Init reads Grid.PreviewInfo.
                form.Grid = grid;
                form.Init();
            }
            return form;
        }

	}
}
