/*
 * A span that also carries a navigation URI and a target name; cloning copies both onto the clone.
 */
using System;

namespace C1.WPF.RichTextBox.Documents
{
    public class C1Hyperlink : C1Span
    {
        public Uri NavigateUri { get; set; }

        public String TargetName { get; set; }

        public override C1TextElement ShallowClone()
        {
            var h = base.ShallowClone() as C1Hyperlink;
            h.NavigateUri = NavigateUri;
            h.TargetName = TargetName;
            return h;
        }
    }
}
