/*
 * Customizes grid drawing so that only caption cells are painted here. A caption without a
 * background image is filled with its back color, and every caption gets the border flag. The
 * outer border style is reported as FixedSingle, yet DrawBorder draws nothing and returns false.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.C1TrueDBGrid;
using C1.Win.C1TrueDBGrid.Styles;
using System.Drawing.Drawing2D;


namespace Grid.Editing
{
 internal class CustomGridRenderer : GridRenderer
 {
  public CustomGridRenderer()
  {
   // True only on the NT platform with an OS major version of 6 or higher; on all other systems
   // the flag is false.
   aoc = (Environment.OSVersion.Platform == PlatformID.Win32NT) && (Environment.OSVersion.Version.Major >= 6);
  }

  public override void OnDrawCell(BaseGrid.Frame frame, OwnerDrawCellEventArgs e, CellType celltype, bool forceHasBackground = false)
  {
   // Cells of any other type are left untouched, since no base call is made.
   if (celltype == C1.Win.C1TrueDBGrid.GridRenderer.CellType.Caption)
   {
    // caption
    if (e.Style.BackgroundImage == null)
    {
     // The using block disposes the brush right after the fill.
     using (SolidBrush brush = new SolidBrush(e.Style.BackColor))
     {
      e.Graphics.FillRectangle(brush, e.CellRect);
      e.DrawCellFlags |= DrawCellFlags.Background;
     }
    }

    e.DrawCellFlags |= DrawCellFlags.Border;
   }
  }

  /// <summary>
  /// Gets the style of DrawBorder.
  /// </summary>
  /// <returns>The style of DrawBorder.</returns>
  public override System.Windows.Forms.BorderStyle BorderStyle2()
  {
    return System.Windows.Forms.BorderStyle.FixedSingle;
  }

  /// <summary>
  /// Draws grid border.
  /// </summary>
  /// <param name="graph">Graphics</param>
  /// <param name="grid_rect">Grid border rectangle</param>
  /// <returns>false</returns>
  public override System.Boolean DrawBorder(Graphics graph, System.Drawing.Rectangle grid_rect)
  {
   return false;
  }
 }
}
