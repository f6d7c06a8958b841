using System;
using C1.iOS.Input;
using CoreGraphics;
using Foundation;
using UIKit;

namespace Examples
{
    /// <summary>
    /// The iOS input editors over the device stand-in: a masked text field given a phone mask, set and then typed
    /// into through its text field delegate; prints the masked text, the raw value and whether the mask is full.
    /// </summary>
    public static class iOSInput
    {
        public static void Run(string[] args)
        {
            var field = new C1MaskedTextField { Mask = "(999) 000-0000", Frame = new CGRect(0, 0, 200, 30) };
            field.Text = "5551234567";
            Console.WriteLine($"set: text {field.Text}, value {field.Value}, full {field.MaskFull}");
            field.Text = "";
            field.Delegate.ShouldChangeCharacters(field, new NSRange(0, 0), "41598");
            Console.WriteLine($"typed: text {field.Text}, value {field.Value}, full {field.MaskFull}");
        }
    }
}
