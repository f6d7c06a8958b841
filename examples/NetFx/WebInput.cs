using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Web.UI;
using C1.Web.GaldaZo;
using C1.Web.GaldaZo.Common;

namespace Examples
{
    /// <summary>
    /// 048_C1 (C1.Web.GaldaZo, the Web Forms input editors): places a mask editor (a phone number, with spin
    /// buttons), a date editor and a currency editor on a page, renders each, posts a typed text back to each as the
    /// page hands a form field to its control, and prints whether it was taken, the text it formatted and the HTML.
    /// </summary>
    public static class WebInput
    {
        static string Render(Control control)
        {
            var sw = new StringWriter();
            control.RenderControl(new HtmlTextWriter(sw));
            return sw.ToString();
        }

        // the page hands the form field named by the control's UniqueID to it, then raises its change event
        static void Post(C1WebInputBase input, string typed)
        {
            var handler = (IPostBackDataHandler)input;
            if (handler.LoadPostData(input.UniqueID, new NameValueCollection { { input.UniqueID, typed } }))
                handler.RaisePostDataChangedEvent();
            Console.WriteLine("{0}: posted \"{1}\" -> {2} \"{3}\"", input.ID, typed, input.IsValid ? "taken" : "refused", input.Text);
        }

        public static void Run(string[] args)
        {
            var us = CultureInfo.GetCultureInfo("en-US");
            var page = new Page();
            var phone = new C1WebMaskEdit { ID = "phone", Mask = "(000) 000-0000", Culture = us, ShowSpinButtons = true };
            var date = new C1WebDateEdit { ID = "date", DateFormat = "D", Culture = us };
            var price = new C1WebCurrencyEdit { ID = "price", Culture = us, DecimalPlaces = 2, MinValue = 0 };
            page.Controls.Add(phone);
            page.Controls.Add(date);
            page.Controls.Add(price);
            phone.TextChanged += delegate { Console.WriteLine("phone: TextChanged"); };

            Console.WriteLine(Render(phone));
            Post(phone, "5551234567");
            Post(phone, "555-CALL");
            Post(date, "2024-03-15");
            Post(date, "the ides of March");
            Post(price, "1234.5");
            Post(price, "-3");
            Console.WriteLine(Render(price));
        }
    }
}
