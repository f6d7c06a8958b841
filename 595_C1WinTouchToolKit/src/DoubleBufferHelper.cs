/*
 * Reads and writes the non-public DoubleBuffered property of any Windows Forms control through
 * reflection, so code outside the control's own class can query or toggle it.
 */
namespace C1.Win.TouchToolKit
{
    internal class DoubleBufferHelper
    {
        public static bool GetDoubleBuffer(System.Windows.Forms.Control control)
        {
            try
            {
                var info = typeof(System.Windows.Forms.Control).GetProperty("DoubleBuffered", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                return (bool)info.GetValue(control, null);
            }
            catch
            {
                // Any reflection failure is reported as double buffering being on.
                return true;
            }
        }
        public static void SetDoubleBuffer(System.Windows.Forms.Control control, bool value)
        {
            try
            {
                var info = typeof(System.Windows.Forms.Control).GetProperty("DoubleBuffered", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                // Failures here are swallowed and leave the control unchanged.
                info.SetValue(control, value, null);
            }
            catch
            {
            }
        }
    }
}
