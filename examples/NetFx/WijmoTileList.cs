using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.UI;
using C1.Web.Wijmo.Controls.C1TileList;

namespace Examples
{
    /// <summary>
    /// 616_C1WebWijmoControls (C1.Web.Wijmo.Controls.4): binds a tile list to a list of products with paging (three a
    /// page), renders its second page with the hidden field of its widget options, then answers a client callback
    /// that filters the tiles, and prints the markup and the callback's JSON.
    /// </summary>
    public static class WijmoTileList
    {
        public class Product
        {
            public string Name { get; set; }
            public string Image { get; set; }
        }

        public static void Run(string[] args)
        {
            var list = new C1TileList { ID = "tiles", ClientIDMode = ClientIDMode.Static, AllowPaging = true, PageSize = 3,
                TextField = "Name", IconField = "Image", TooltipField = "Name" };
            list.DataSource = new[] { "Apples", "Bananas", "Cherries", "Dates", "Figs", "Grapes", "Kiwis" }
                .Select(n => new Product { Name = n, Image = "img/" + n.ToLowerInvariant() + ".png" }).ToList();
            list.DataBind();
            // bound to a list, not a data source control: the page handles its page changes and filtering
            list.PageIndexChanging += (s, e) => Console.WriteLine("page " + e.NewPageIndex);
            list.Filtering += (s, e) => Console.WriteLine("filtering");
            list.PageIndex = 1;
            var sw = new StringWriter();
            list.RenderControl(new HtmlTextWriter(sw));
            Console.WriteLine(sw.ToString());
            var callback = (ICallbackEventHandler)list;
            callback.RaiseCallbackEvent("{\"filter\":\"es\"}");
            Console.WriteLine(callback.GetCallbackResult());
        }
    }
}
