using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using C1.Android.Input;

namespace Examples
{
    /// <summary>
    /// The Xamarin.Android masked text view over the device stand-in: a phone mask takes typed keys one by one (a letter
    /// among them, which the mask refuses); prints the masked text and the raw value after each key, then lays the view
    /// out and draws it. No licence key is installed, so the licence check shows its refusal (printed). Then a combo box
    /// of fruits opens its drop-down, a tap on its second row selects it, and an auto-complete filters its items by the typed text.
    /// </summary>
    public static class AndroidInput
    {
        public static void Run(string[] args)
        {
            var context = Application.Context = new Context();
            var phone = new C1MaskedTextView(context) { Mask = "(000) 000-0000" };
            Console.WriteLine($"mask {phone.Mask}: \"{phone.Text}\"");
            foreach (var key in args.Length > 0 ? args[0] : "41x25551234")
            {
                phone.EditableText.Insert(phone.SelectionStart, key.ToString());
                Console.WriteLine($"typed '{key}': \"{phone.Text}\" value \"{phone.Value}\" full {phone.MaskFull}");
            }

            phone.Measure(MeasureSpec.MakeMeasureSpec(300, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(48, MeasureSpecMode.Exactly));
            phone.Layout(0, 0, phone.MeasuredWidth, phone.MeasuredHeight);
            var canvas = new Canvas();
            phone.Draw(canvas);
            foreach (var call in canvas.Calls.Where(c => c.Method.StartsWith("Draw")))
                Console.WriteLine("  " + call);
            foreach (var dialog in AlertDialog.Shown.Take(1))
                Console.WriteLine($"licence: {dialog.Title}: {dialog.Message}");

            var fruits = new[] { "Apple", "Apricot", "Banana", "Cherry" };
            var combo = new C1ComboBox(context) { ItemsSource = fruits };
            new Activity().SetContentView(combo);
            combo.OnWindowFocusChanged(true);
            combo.SelectedIndexChanged += (s, e) => Console.WriteLine($"combo box: selected {combo.SelectedIndex} \"{combo.SelectedItem}\"");
            combo.IsDropDownOpen = true;
            var rows = (ViewGroup)combo.DropDown;
            Console.WriteLine($"combo box: drop-down open {combo.IsDropDownOpen}, rows {string.Join(", ", Enumerable.Range(0, rows.ChildCount).Select(i => ((Android.Widget.TextView)rows.GetChildAt(i)).Text))}");
            rows.GetChildAt(1).PerformClick();
            Console.WriteLine($"combo box: text \"{combo.Text}\", drop-down open {combo.IsDropDownOpen}");

            var auto = new C1AutoComplete(context) { ItemsSource = fruits, Delay = TimeSpan.Zero };
            new Activity().SetContentView(auto);
            foreach (var typed in new[] { "Ch", "Kiwi" })
            {
                ((Android.Widget.EditText)auto.Header).Text = typed;
                System.Threading.Thread.Sleep(200); // the filter runs after the (zero) delay, off this thread
                Console.WriteLine($"auto-complete: typed \"{typed}\": {auto.DataCollection.Count} items listed, drop-down open {auto.IsDropDownOpen}");
            }
        }
    }
}
