// Written from its caller (NavBarRenderer draws the images of disabled items through it): turns a bitmap into its
// disabled look in place, as Windows Forms draws disabled images over the given background.
using System.Drawing;
using System.Windows.Forms;

internal static class ImageUtil
{
    internal static void MakeDisabled(Bitmap bitmap, Color backColor)
    {
        using (Bitmap copy = new Bitmap(bitmap))
        using (Graphics g = Graphics.FromImage(bitmap))
        {
            g.Clear(Color.Transparent);
            ControlPaint.DrawImageDisabled(g, copy, 0, 0, backColor);
        }
    }
}
