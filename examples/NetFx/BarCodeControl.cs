using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1BarCode;

namespace Examples
{
    /// <summary>
    /// 617_C1Win (with 401_C1): puts the older C1BarCode control on a form, encodes a twelve-digit text as EAN-13 and
    /// an eleven-digit one as UPC-E, and saves each as an image into the folder args[0] (the current one if none).
    /// The control runs its licence check first, and with no licence it is refused.
    /// </summary>
    public static class BarCodeControl
    {
        public static void Run(string[] args)
        {
            string dir = args.Length > 0 ? args[0] : ".";
            try
            {
                var form = new Form { Text = "C1BarCode", ClientSize = new Size(300, 120) };
                var bc = new C1BarCode { Dock = DockStyle.Fill, Text = "400638133393", CodeType = CodeTypeEnum.Ean13 };
                form.Controls.Add(bc);
                Console.WriteLine("EAN-13 " + bc.Text + ": " + bc.BarCodeWidth + " pixels of bars");
                bc.Image.Save(System.IO.Path.Combine(dir, "ean13.png"));
                bc.CodeType = CodeTypeEnum.UpcE;
                bc.Text = "01200000567";
                Console.WriteLine("UPC-E " + bc.Text + ": " + bc.BarCodeWidth + " pixels of bars");
                bc.Image.Save(System.IO.Path.Combine(dir, "upce.png"));
            }
            catch (LicenseException e)
            {
                Console.WriteLine("C1BarCode refused by the licence check: " + e.Message);
            }
        }
    }
}
