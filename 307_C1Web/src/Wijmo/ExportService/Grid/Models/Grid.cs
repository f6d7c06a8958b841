/*
 * Models a grid as posted in JSON: header, body and footer sections of rows, column widths and a
 * grid style. Image resources and the export setting are kept out of JSON. The runner fills
 * ExportSetting, and each grid owns one image resource manager created in its constructor.
 */
using System.Drawing.Drawing2D;
using C1.Web.Wijmo.ExportService.Grid.Models.ImageRes;
using C1.Web.Wijmo.ExportService.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace C1.Web.Wijmo.ExportService.Grid.Models
{
    public class Grid
    {
        public Grid()
        {
            ImageResources = new ImageResourceManager();
        }

        public Style Style { get; set; }
        public Section Header { get; set; }
        public Section Footer { get; set; }
        public Body Body { get; set; }
        public float Width { get; set; }
        public List<float> ColWidths { get; set; }

        [JsonIgnore]
        internal ImageResourceManager ImageResources { get; private set; }

        [JsonIgnore]
        internal ExportSetting ExportSetting { get; set; }
    }

    public class Section
    {
        public Style Style { get; set; }
        public List<Row> Rows { get; set; }
        public List<ColInfo> ColInfos { get; set; }
        public float Height { get; set; }

        /// <summary>
        /// IsBody is false for plain sections and true only for the Body subclass.
        /// </summary>
        [JsonIgnore]
        internal virtual bool IsBody { get { return false; } }
    }

    public class Body : Section 
    {
        internal override bool IsBody
        {
            get
            {
                return true;
            }
        }
    }
}
