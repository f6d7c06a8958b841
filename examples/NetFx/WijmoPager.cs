using System;
using C1.Web.Wijmo.Extenders.C1Pager;
using PagerMode = C1.Web.Wijmo.Extenders.PagerMode;

namespace Examples
{
    /// <summary>
    /// 306_C1 (C1.Web.Wijmo.Extenders.4): sets up a pager extender for a panel (twelve pages, the fourth shown, first
    /// and last buttons, a client handler for page changes) and prints the script that makes the panel a wijpager
    /// widget with those options, as the page's ScriptManager runs it.
    /// </summary>
    public static class WijmoPager
    {
        public static void Run(string[] args)
        {
            var pager = new C1PagerExtender { ID = "pager", TargetControlID = "panel", Mode = PagerMode.NumericFirstLast,
                PageCount = 12, PageIndex = 3, PageButtonCount = 5, OnClientPageIndexChanged = "onPageChanged" };
            Console.WriteLine(pager.GetWidgetScript("panel"));
        }
    }
}
