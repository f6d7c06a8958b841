using System;
using System.Windows.Forms;
using Microsoft.Office.Tools.Word;
using PXMLAddIn;

namespace Examples
{
    /// <summary>
    /// 620_PXMLAddIn: plays the part of Word's add-in runtime (the stand-in stubs/Word): loads the add-in, asks it for
    /// its ribbons, shows that a second load is refused, then puts a table cell's rich text into the add-in's MyRTB
    /// and prints the stripped RTF that a grid cell keeps. The grid (PXML) is not built.
    /// </summary>
    public static class WordAddIn
    {
        public static void Run(string[] args)
        {
            var addIn = new ThisAddIn(new ApplicationFactory());
            Console.WriteLine("add-in loaded, ribbons: " + addIn.Ribbons.GetType().FullName);
            try
            {
                new ThisAddIn(new ApplicationFactory());
            }
            catch (NotSupportedException)
            {
                Console.WriteLine("a second load is refused");
            }

            using (var rtb = new MyRTB())
            {
                rtb.Rtf = @"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0 Price \{net\}\par \b 12.50\b0\par}";
                Console.WriteLine("cell text: " + rtb.Text.Replace("\n", " | "));
                Console.WriteLine("cell RTF for the grid: " + MyRTB.StaticStripRtfCommands(rtb.Rtf));
            }
        }
    }
}
