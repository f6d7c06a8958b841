using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
#if MVC3 || MVC4
using System.Web.Mvc;
#endif
#if MVC5
using Microsoft.AspNetCore.Mvc.ViewFeatures;
#endif

namespace C1.Web.Mvc.Serialization
{
    internal class SplitTileConverter : ViewConverter
    {
        internal void GetBuilderName(string outText, out string builderName, out string spaces)
        {
            int startI = outText.LastIndexOf(".AddGroup");
            int endI = outText.LastIndexOf(".Children");
            if (startI == -1 || endI == -1)
            {
                builderName = spaces = null;
                return;
            }
            spaces = new string(' ', (endI - startI - 13));
            string[] str = Regex.Split(outText, @"[^a-zA-Z0-9-]+");
            int IndexAddGroup = Array.FindLastIndex(str, x => x.Equals("AddGroup"));
            builderName = str[IndexAddGroup - 1];
            str = null;
            string[] parentBuilderName = Regex.Split(builderName, @"[a-zA-Z]+");
            parentBuilderName = parentBuilderName.Where(x => !String.IsNullOrEmpty(x)).ToArray();
            if (parentBuilderName.Count() == 0)
            {
                builderName += "1";
                return;
            }
            builderName = Regex.Split(builderName, @"\d+").Where(x => !String.IsNullOrEmpty(x)).ToArray().ElementAt(0);
            builderName += (int.Parse(parentBuilderName[0]) + 1);
        }
        protected override void WriteView(ViewWriter writer, object value, IContext context)
        {
            var list = value as List<ISplitLayoutItem>;
            string BuilderName, spaces;
            GetBuilderName(writer.Output.ToString(), out BuilderName, out spaces);
            if (BuilderName == null || string.IsNullOrEmpty(BuilderName))
            {
                return;
            }
            writer.OnBeginningWrite();
            if (writer is VBHtmlHelperWriter)
            {
                writer.WriteRawText(string.Format("\r\n{1}Sub({0})\r\n", BuilderName, spaces), false);
                foreach (var item in list)
                {
                    writer.WriteRawText(string.Format("{1}\t{0}.AddTile()", BuilderName, spaces), false);
                    writer.WriteComplex(item, null, false);
                    writer.WriteRawText("\r\n", false);
                }
                writer.WriteRawText(string.Format("{0}End Sub", spaces), false);
            }
            else
            {
                writer.WriteRawText(string.Format("{0} =>\r\n{1}{{\r\n", BuilderName, spaces), false);
                foreach (var item in list)
                {
                    writer.WriteRawText(string.Format("{1}\t{0}.AddTile()", BuilderName, spaces), false);
                    writer.WriteComplex(item, null, false);
                    writer.WriteRawText(";\r\n", false);
                }
                writer.WriteRawText(string.Format("{0}}}", spaces), false);
            }
            writer.OnWriteEnded();
            spaces = null;
            BuilderName = null;
        }
    }
}
