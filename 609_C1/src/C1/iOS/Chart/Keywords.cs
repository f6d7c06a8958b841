// The label keywords on iOS: their Android form, naming the iOS chart.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace C1.iOS.Chart
{
    // keywords in annotation strings
    // * items have string, {..} - no format
    // * annotations have string, {..} - format can be "c", {:C} or #.#
    // * data labels have format string, {..} - format can be "c", {:C} or #.#
    internal class Keywords
    {
        ChartHitTestInfo _ht;
        /// <summary>
        /// Values are stored as objects, so formatting is applied only when a template asks for
        /// them.
        /// </summary>
        Dictionary<string, object> _words = new Dictionary<string, object>();

        // build a table of field:value pairs
        public Keywords(ChartHitTestInfo ht)
        {
            _ht = ht;
            
            if (ht.Series != null)
            {
                this["seriesName"] = ht.Series.Name;
                this["x"] = ht.X;
                // "value" and "y" are aliases holding the same Y value.
                this["value"] = this["y"] = ht.Y;

                if (ht.PointIndex >= 0)
                {
                    var s = ht.Series;
                    if (s != null)
                    {
                        var i = ht.PointIndex;
                        var fc = (FlexChart)ht.Chart;
                        if (fc != null)
                        {
                            // bubble
                            if (ht.Series.ChartType == ChartType.Bubble || (!ht.Series.ChartType.HasValue
                                && fc.ChartType == ChartType.Bubble))
                            {
                                // For bubbles, value array 2 holds the sizes, indexed by the hit
                                // point.
                                var sizes = s.GetValues (2);
                                if (sizes != null)
                                {
                                    this["size"] = sizes[i];
                                }
                            }
                            // Candlestick
                            else if (ht.Series.ChartType == ChartType.Candlestick ||
                                (!ht.Series.ChartType.HasValue && fc.ChartType == ChartType.Candlestick) ||
                                ht.Series.ChartType == ChartType.HighLowOpenClose ||
                                (!ht.Series.ChartType.HasValue && fc.ChartType == ChartType.HighLowOpenClose))
                            {
                                // For financial series the hit Y is used as the high value, and
                                // arrays 2, 3 and 4 hold low, open and close.
                                this["high"] = ht.Y;
                                var lows = s.GetValues (2);
                                if (lows != null)
                                {
                                    this["low"] = lows[i];
                                }
                                var opens = s.GetValues (3);
                                if (opens != null)
                                {
                                    this ["open"] = opens [i];
                                }
                                var closes = s.GetValues (4);
                                if (closes != null)
                                {
                                    this ["close"] = closes [i];
                                }
                            }
                        }
                    }
                }
            }
            // a pie chart
            else
            {
                this["value"] = ht.Y;
                this["Percentage"] = ht.Percentage;
            }
            if (ht.PointIndex >= 0)
            {
                this["pointIndex"] = ht.PointIndex;
            }
        }

        // accessors gets string rep, sets object
        internal object this[string name]
        {
            get
            {
                // An unknown name reads as an empty string, never null, so the null checks in
                // GetVar do not catch it.
                if (!_words.ContainsKey(name)) return "";
                return _words[name];
            }
            set
            {
                _words[name] = value;
            }
        }

        // convert name:fmt to a string (used by Replace)
        string GetVar(string name, string fmt)
        {
            string s = "";

            // get the value if this is ht.X or ht.Y using a format
            // otherwise look for it in the table (below)
            object o = null;
            switch (name)
            {
                case "x":
                    // With an explicit format the raw X is formatted; without one the text already
                    // formatted for the hit is used.
                    if (!string.IsNullOrEmpty(fmt))
                    {
                        o = _ht.X;
                    }
                    else
                    {
                        o = _ht._xfmt;
                    }
                    break;

                case "y":
                case "value":
                    if (!string.IsNullOrEmpty(fmt))
                    {
                        o = _ht.Y;
                    }
                    else
                    {
                        o = _ht._yfmt;
                    }
                    break;

                case "seriesName":
                    if (_ht.Series != null)
                    {
                        o = _ht.Series.Name;
                    }
                    break;

                case "pointIndex":
                    if (_ht.PointIndex > -1)
                    {
                        o = _ht.PointIndex;
                    }
                    break;

                // Use the slice name when using a pie chart.
                case "name":
                    // Pie slice names are looked up by point index; an index out of range leaves
                    // the value null.
                    var pie = _ht.Chart as IPieChart;
                    if (pie != null)
                    {
                        var names = pie.GetNames();
                        if (names != null && _ht.PointIndex >= 0 && _ht.PointIndex < names.Length)
                        {
                            o = names[_ht.PointIndex];
                        }
                    }
                    else
                    {
                        o = string.IsNullOrEmpty(fmt) ? _ht._xfmt : _ht.X;
                    }
                    break;
            }

            if (o == null)
            {
                _words.TryGetValue(name, out o);
            }

            if (o == null)
            {
                // The indexer returns "" rather than null, so the item lookup below is reached
                // only when o is still null here.
                o = this[name];
            }

            // as a last resort, try the point values
            if (o == null)
            {
                var item = _ht.Item;
                if (item != null)
                {
                    // tuple is created by series binding (x,y,z)
                    if (name == "size" || name == "low")
                    {
                        // Extra fields map to Binding split on commas: size and low use the second
                        // name, open the third, close the fourth.
                        name = _ht.Series.Binding.Split(',')[1];
                    }
                    else if (name == "open")
                    {
                        name = _ht.Series.Binding.Split(',')[2];
                    }
                    else if (name == "close")
                    {
                        name = _ht.Series.Binding.Split(',')[3];
                    }
                    o = DataUtils.GetValue(item, name);
                }
            }
            // Reference comparison with the literal "" catches the indexer's empty default, then
            // tries the field name on the data item.
            if (o == "" && !string.IsNullOrEmpty(name))
            {
                var item = _ht.Item;
                if (item != null)
                {
                    o = DataUtils.GetValue(item, name);
                }
            }
            if (o != null)
            {
                if (o is double || o is double || o is float)
                {
                    // A floating value with no format gets "###.##"; for example 1234.567 becomes
                    // "1234.57".
                    if (string.IsNullOrEmpty(fmt)) fmt = "###.##";
                }
                s = string.IsNullOrEmpty(fmt) ? o.ToString() : string.Format("{0:" + fmt + "}", o);
            }
            return s;
        }

        // replace occurrences of {name:fmt} in a string
        internal string Replace(string s)
        {
            // Matches "{name}" or "{name:fmt}"; group 1 is the name and group 3 the format, e.g.
            // "{value:C}" gives "value" and "C".
            Regex rx = new Regex("\\{(.*?)(:(.*?))?\\}");
            string r = rx.Replace(s, m =>
            {
                string name = m.Groups[1].Value;
                string fmt = m.Groups[3].Value;
                return GetVar(name, fmt);
            });
            return r;
        }
    }
}
