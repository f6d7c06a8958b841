/*
 * Builds a table of named values from a chart hit-test result and fills "{name}" or
 * "{name:format}" placeholders in a text template with them. The constructor records series name,
 * x, y/value and point index. It adds size for bubble charts and low, open and close for
 * candlestick and HLOC charts, or value and Percentage when there is no series. Replace sends each
 * placeholder to GetVar. GetVar prefers the hit-test's own or pre-formatted values, then the
 * table, then a same-named property on the bound data item.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace C1.UWP.Chart
{
    internal class Keywords
    {
        private ChartHitTestInfo _ht;
        private Dictionary<string, object> _words = new Dictionary<string, object>();

        public Keywords(ChartHitTestInfo ht)
        {
            _ht = ht;
            if (ht.Series != null)
            {
                this["seriesName"] = ht.Series.Name;
                this["x"] = ht.X;
                this["value"] = this["y"] = ht.Y;
                if (ht.PointIndex >= 0)
                {
                    var ser = ht.Series;
                    if (ser != null)
                    {
                        var i = ht.PointIndex;
                        var fc = ht.Chart as FlexChart;
                        if(fc != null)
                        {
                            // The series' own ChartType wins, and the chart-level type is used
                            // only when the series has none.
                            if((ht.Series.ChartType == ChartType.Bubble) || ht.Series.ChartType == null && fc.ChartType == ChartType.Bubble)
                            {
                                // The extra value sets are indexed by the hit point's index. Value
                                // set 2 is size for bubbles and low for financial charts, and sets
                                // 3 and 4 are open and close.
                                var values = ser.GetValues(2);
                                if (values != null)
                                    this["size"] = values[i];
                            }
                            else if ((ht.Series.ChartType == ChartType.Candlestick) || ht.Series.ChartType == null && fc.ChartType == ChartType.Candlestick
                                || (ht.Series.ChartType == ChartType.HighLowOpenClose) || ht.Series.ChartType == null && fc.ChartType == ChartType.HighLowOpenClose)
                            {
                                var values = ser.GetValues(2);
                                if (values != null)
                                    this["low"] = values[i];
                                values = ser.GetValues(3);
                                if (values != null)
                                    this["open"] = values[i];
                                values = ser.GetValues(4);
                                if (values != null)
                                    this["close"] = values[i];

                            }
                        }
                    }
                }
            }
            else
            {
                this["value"] = ht.Y;
                this["Percentage"] = ht.Percentage;
            }

            if (ht.PointIndex >= 0)
                this["pointIndex"] = ht.PointIndex;
        }
        /// <summary>
        /// A name that was never stored reads as "" rather than throwing.
        /// </summary>
        internal object this[string name]
        {
            get
            {
                if (!_words.ContainsKey(name))
                    return "";
                return _words[name];
            }
            set
            {
                _words[name] = value;
            }
        }
        private string GetVar(string name, string fmt)
        {
            string v = "";
            object tobj = null;
            switch (name)
            {
                case "x":
                    // With no format, the hit-test's pre-formatted X text is used. With a format,
                    // the raw X is taken so that string.Format can apply it. y and value follow
                    // the same rule.
                    tobj = !string.IsNullOrEmpty(fmt) ? _ht.X : _ht._xfmt;
                    break;
                case "y":
                case "value":
                    tobj = string.IsNullOrEmpty(fmt) ? _ht._yfmt : _ht.Y;
                    break;
                case "pointIndex":
                    if (_ht.PointIndex >= 0)
                        tobj = _ht.PointIndex;
                    break;
                case "seriesName":
                    if (_ht.Series != null)
                        tobj = _ht.Series.Name;
                    break;
                // On a pie chart the point index picks an entry from the chart's names. An index
                // out of range leaves tobj null, so the lookup falls back to the table.
                case "name":
                    var pie = _ht.Chart as IPieChart;
                    if(pie !=null)
                    {
                        var names = pie.GetNames();
                        if (names != null && _ht.PointIndex >= 0 && _ht.PointIndex < names.Length)
                            tobj = names[_ht.PointIndex];
                    }
                    else
                    {
                        tobj = string.IsNullOrEmpty(fmt) ? _ht._xfmt : _ht.X;
                    }
                    break;
            }

            if (tobj == null)
                tobj = this[name];

            // A word missing from the word table reads as "" and is looked up by its own name on
            // the data item.
            if ("".Equals(tobj) && _ht.Item != null)
                tobj = DataUtils.GetValue(_ht.Item, name) ?? "";

            // Words stored with a null value fall back to the data item.
            if (tobj == null)
            {
                var data = _ht.Item;
                if (data != null)
                {
                    // try to use data context of item
                    if (name == "size" || name == "low")
                        name = _ht.Series.Binding.Split(',')[1];
                    else if (name == "open")
                        name = _ht.Series.Binding.Split(',')[2];
                    else if (name == "close")
                        name = _ht.Series.Binding.Split(',')[3];
                    tobj = DataUtils.GetValue(data, name);
                }
            }

            if (tobj != null)
            {
                // A number with no format gets "###.##", so 3.14159 becomes "3.14".
                if(tobj is double || tobj is double || tobj is float)
                {
                    if (string.IsNullOrEmpty(fmt))
                        fmt = "###.##";
                }
                v = string.IsNullOrEmpty(fmt) ? tobj.ToString() : string.Format("{0:" + fmt + "}", tobj);
            }

            return v;
        }
        internal string Replace(string s)
        {
            // Group 1 is the name and group 3 the optional format. For example, "{y:0.0}" gives
            // name "y" and format "0.0", while "{seriesName}" gives an empty format. The lazy
            // match ends each placeholder at the first closing brace.
            return new Regex(@"\{(.*?)(:(.*?))?\}").Replace(s, m => GetVar(m.Groups[1].Value, m.Groups[3].Value));
        }
    }
}
