/*
 * Creates and configures the preview window for a C1TrueDBGrid. A factory builds either the
 * default PrintForm or a named subclass, attaches the grid, and then calls Init, which sizes,
 * positions, borders and titles the form from the grid's PreviewInfo. An editor class reports
 * PrintForm as the base form class name, and a separate exception type carries a fixed
 * cancellation message.
 */
using System;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid
{
	public class PrintForm : System.Windows.Forms.Form
	{
		private C1TrueDBGrid _grid;

		public PrintForm()
		{
		}

		/// <summary>
		/// Init reads Grid.PreviewInfo, so Grid must be set before it is called; an empty stored
		/// size or location falls back to computed defaults.
		/// </summary>
		protected virtual void Init()
		{
			if ( Grid.PreviewInfo.Size != Size.Empty )
				Size = Grid.PreviewInfo.Size;
			else
			{
				Rectangle wnd = Screen.GetWorkingArea( this );
				// Both sides come from the working-area height, so a 1000-pixel-high area gives a
				// 750 by 750 form.
				Size = new Size( (int)System.Math.Round( wnd.Height * 0.75, 0 ), (int)System.Math.Round( wnd.Height * 0.75, 0 ) );
			}
			if ( Grid.PreviewInfo.Location != Point.Empty )
				this.Location = new System.Drawing.Point( Grid.PreviewInfo.Location.X, Grid.PreviewInfo.Location.Y );
			else
			{
				Rectangle wnd = Screen.GetWorkingArea( this );
				// Runs after Size is set, because the centering uses Width and Height.
				this.Location = new System.Drawing.Point( ( wnd.Width - this.Width ) / 2, ( wnd.Height - this.Height ) / 2 );
			}
			if ( Grid.PreviewInfo.AllowSizing )
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			else
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Text = Grid.PreviewInfo.Caption;
			this.ResumeLayout( false );
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		internal C1TrueDBGrid Grid
		{
			get
			{
				return _grid;
			}
			set
			{
				_grid = value;
			}
		}

		internal static Type GetDefaultPreviewFormType()
		{
			return typeof( PrintForm );
		}


		internal static PrintForm CreateInstanceOfPreviewForm( string formClassName, C1TrueDBGrid grid )
		{
			PrintForm previewForm = null;

			if ( formClassName == null || formClassName.Length == 0 )
			{
				previewForm = System.Activator.CreateInstance( GetDefaultPreviewFormType() ) as PrintForm;
				previewForm.Grid = grid;
				previewForm.Init();
			}
			else
			{
				Type formType = FindTypeByName.Find( formClassName );
				if ( formType == null )
					throw new System.ArgumentException( string.Format( "Could not find preview form type {0}.", formClassName ) );

				// Accepts PrintForm itself or any subclass; any other type raises
				// ArgumentException.
				if ( !GetDefaultPreviewFormType().IsAssignableFrom( formType ) )
					throw new System.ArgumentException( string.Format( "{0} must inherit from {1}.", formType.FullName, GetDefaultPreviewFormType().FullName ) );

				previewForm = System.Activator.CreateInstance( formType ) as PrintForm;
				if ( previewForm == null )
					throw new System.ArgumentException( string.Format( "Could not create preview form of type {0}.", formType.FullName ) );

				previewForm.Grid = grid;
				previewForm.Init();
			}
			return previewForm;
		}

	}


	/// <summary>
	/// Hands PrintForm's full type name to the base editor as the base form class name.
	/// </summary>
	public class C1TrueDBGridPreviewFormDropDownEditor : C1.Win.CalviNix.DropDownFormClassNameEditor
	{
		protected override string BaseFormClassName
		{
			get
			{
				return typeof( PrintForm ).FullName;
			}
		}

	}

	public class PrintCancelException: System.Exception
	{
		public PrintCancelException(): base( "Cancelled by user" )
		{
		}
	}
}
