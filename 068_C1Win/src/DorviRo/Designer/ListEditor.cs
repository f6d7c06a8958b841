/*
 * Button that shows the current line style as a caption and a short preview stroke. When clicked,
 * it opens a LineEditorForm seeded with that style. The color, pattern and width live in fields
 * here, and the form edits copies of them. OnClick writes the copies back before raising Click and
 * repainting. Every property setter invalidates, so the preview follows changes made in code.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Drawing.Design;
using System.Resources;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>
	/// Drop-down button that edits the pattern used to draw a line.
	/// </summary>
	internal class ListEditor : DropDownButton
	{
		// misc text
		private static string noLine = null;
		private static string hasLine = null;
		private System.Drawing.SolidBrush myBrush;
		
		private System.Drawing.Color lineColor = System.Drawing.Color.Red;
		private int lineWidth = 0;
		private LinePatternEnum linePattern = LinePatternEnum.Solid;

		public ListEditor()
		{
			// The captions are static, so the first instance loads both localized strings and
			// later instances reuse them.
			if(noLine==null)
			{
				noLine = C1.Util.Localization.LocalizationManager.GetString("No line");
				hasLine = C1.Util.Localization.LocalizationManager.GetString("Line");
			}
			myBrush = new SolidBrush(lineColor);
		}

		/// <summary>
		/// Returns a new pen for the current style, or null when the pattern is None; the caller
		/// owns and disposes it. The DashStyle cast relies on LinePatternEnum values matching
		/// DashStyle.
		/// </summary>
		private Pen GetPen()
		{
			if (linePattern!= LinePatternEnum.None)
			{
				Pen pen = new Pen(lineColor, lineWidth);
				pen.DashStyle = (System.Drawing.Drawing2D.DashStyle)linePattern;
				return pen;
			}
			else
				return null;
		}

		/// <summary>
		/// Override Paint method.
		/// </summary>
		/// <param name="e">PaintEventArgs</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// The caption is set before base.OnPaint so the base draws the text for the current
			// pattern.
			if(this.linePattern==LinePatternEnum.None)
				Text = noLine;
			else
				Text = hasLine;

			base.OnPaint(e);
			Pen pen = GetPen();
			if(pen!=null)
			{
				int midY = this.ClientRectangle.Y + this.ClientRectangle.Height / 2;
				// The preview is a 30-pixel stroke near the right edge; on a 120-pixel-wide client
				// it spans x 67 to 97 at mid height.
				e.Graphics.DrawLine(	pen, 
					this.ClientRectangle.Right - 53, midY, 
					this.ClientRectangle.Right - 23, midY );
				pen.Dispose();
			}
		}

		protected override void OnClick(System.EventArgs e)
		{
			LineEditorForm lineEditorForm = new LineEditorForm(this);
			lineEditorForm.LineColor = this.lineColor;
			lineEditorForm.LinePattern = this.linePattern;
			lineEditorForm.LineWidth = this.lineWidth;

			// The result of ShowEditor is not checked, so the values are copied back however the
			// form was closed.
			lineEditorForm.ShowEditor();
			this.lineColor = lineEditorForm.LineColor;
			this.linePattern = lineEditorForm.LinePattern;
			this.lineWidth = lineEditorForm.LineWidth;

			// Click is raised only after the fields are updated, so handlers see the new style.
			base.OnClick (e);
			Invalidate();

		}


		/// <summary>
		/// Releases the resources used by the editor.
		/// </summary>
		/// <param name="disposing">Whether to dispose managed objects.</param>
		protected override void Dispose( bool disposing )
		{
			if(disposing && myBrush!=null)
			{
				myBrush.Dispose();
				// Clearing the field keeps a repeated Dispose from disposing the brush twice.
				myBrush = null;
			}
			base.Dispose (disposing);
		}

		#region properties wrapper

		/// <summary>
		/// Pen color.
		/// </summary>
		public System.Drawing.Color PenColor 
		{
			// PenColor and LineColor read and write the same lineColor field.
			get { return this.lineColor; }
			set { this.lineColor = value; Invalidate(); } 
		}
		/// <summary>
		/// LineColor.
		/// </summary>
		public System.Drawing.Color LineColor 
		{
			get { return this.lineColor; }
			set { this.lineColor = value; Invalidate(); } 
		}
		/// <summary>
		/// Line width.
		/// </summary>
		public int LineWidth 
		{
			get { return (int)this.lineWidth; }
			set { this.lineWidth = value; Invalidate();} 
		}
		/// <summary>
		/// Line pattern.
		/// </summary>
		public LinePatternEnum LinePattern  
		{
			get { return this.linePattern; }
			set { this.linePattern = value; Invalidate();} 
		}

		#endregion




	}
}
