/*
 * Converts an RDL report definition into the importer's Document. InternalXmlImport finds the
 * Report root and accepts one schema namespace. It then loads data sources, data sets, embedded
 * images, page settings, parameters and the body, in an order later steps rely on, since queries
 * and tablixes look up earlier results by name. Each report item element goes by name to a builder
 * for text boxes, rectangles, lines, images or tablixes, which reads shared placement, link and
 * style values first. A side table keeps each object's RDL geometry and grow/shrink flags, because
 * builders replace sizes with expressions that later steps cannot measure. Most bad input becomes
 * a warning and a default.
 */
using System;
using C1.FenleVel.DataBinding;
using System.Xml;
using System.IO;
using System.Drawing;
using System.Windows.Media;
using C1.FenleVel.Localization;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Globalization;
using Color = System.Windows.Media.Color;
using LinearGradientBrush = System.Windows.Media.LinearGradientBrush;
using DashStyle = System.Drawing.Drawing2D.DashStyle;

namespace C1.FenleVel.Import
{
    /// <summary>
    /// Reads RDL XML through the node lookup helpers and warning list inherited from
    /// XmlImporterBase; GetDefaultNamespace supplies the prefix those helpers use. Its own state is
    /// the two dictionaries below, which one import run fills as it goes.
    /// </summary>
    internal class RdlImporter: XmlImporterBase
    {
        /// <summary>
        /// Numeric style property ids passed as the styleProp argument to SetStyleProp and to
        /// Style.SetPropValue, SetPropExpr and GetDefaultPropValue. The values have gaps and are
        /// used only through these names, so changing a value changes which property of the style
        /// gets written.
        /// </summary>
        private const int StylePropBordersLeft = 4;
        private const int StylePropBordersTop = 5;
        private const int StylePropBordersRight = 6;
        private const int StylePropBordersBottom = 7;
        private const int StylePropPaddingLeft = 8;
        private const int StylePropPaddingTop = 9;
        private const int StylePropPaddingRight = 10;
        private const int StylePropPaddingBottom = 11;
        private const int StylePropImageAlignHorz = 12;
        private const int StylePropImageAlignVert = 13;
        private const int StylePropImageStretchHorz = 14;
        private const int StylePropImageStretchVert = 15;
        private const int StylePropImageKeepAspectRatio = 16;
        private const int StylePropImageTileHorz = 17;
        private const int StylePropImageTileVert = 18;
        private const int StylePropBackImageAlignHorz = 19;
        private const int StylePropBackImageAlignVert = 20;
        private const int StylePropBackImageStretchHorz = 21;
        private const int StylePropBackImageStretchVert = 22;
        private const int StylePropBackImageKeepAspectRatio = 23;
        private const int StylePropBackImageTileHorz = 24;
        private const int StylePropBackImageTileVert = 25;
        private const int StylePropBackImage = 26;
        private const int StylePropBackGradientBrush = 28;
        private const int StylePropForeColor = 29;
        private const int StylePropTextAlignHorz = 31;
        private const int StylePropTextAlignVert = 32;
        private const int StylePropBackColor = 47;
        private const int StylePropLineStyle = 50;
        private const int StylePropFontFamily = 58;
        private const int StylePropFontSize = 59;
        private const int StylePropFontBold = 60;
        private const int StylePropFontItalic = 61;
        private const int StylePropFontUnderline = 62;
        private const int StylePropFontStrikeout = 63;
        private const int StylePropShadowSize = 71;
        private const int StylePropShadowColor = 73;

        /// <summary>
        /// Two-argument LengthExp functions used by BuildSize: combining a designed size with Auto
        /// through Max keeps the result at least the designed size, and combining through Min keeps
        /// it at most that size.
        /// </summary>
        private static readonly LengthExp.OpFunction s_Max = new LengthExp.OpFunction(LengthExp.Max, 2);
        private static readonly LengthExp.OpFunction s_Min = new LengthExp.OpFunction(LengthExp.Min, 2);

        /// <summary>
        /// Data sources keyed by the RDL Name attribute. LoadDataSource fills it and LoadQuery
        /// resolves DataSourceName through it, so data sources must be loaded before data sets;
        /// Dictionary.Add throws if two data sources share a name.
        /// </summary>
        private Dictionary<string, DataSource> _dataSources = new Dictionary<string, DataSource>();
        /// <summary>
        /// Original RDL geometry and CanGrow/CanShrink flags per render object. Builders later
        /// replace heights with LengthExp values or Auto, so LoadBody and LoadTablixBody read the
        /// absolute values and flags from here instead of from the object itself.
        /// </summary>
        private Dictionary<RenderObject, RenderObjectProps> _objects = new Dictionary<RenderObject, RenderObjectProps>();

        /// <summary>
        /// Looks up the recorded props. A null object, or one never registered, gets the single
        /// shared default instance (Auto geometry, both flags false), so callers must only read
        /// from the result.
        /// </summary>
        private RenderObjectProps GetRenderObjectProps(RenderObject ro)
        {
            if (ro == null)
            {
                return s_DefRenderObjectProps;
            }
            RenderObjectProps res;
            if (_objects.TryGetValue(ro, out res))
            {
                return res;
            }
            return s_DefRenderObjectProps;
        }

        /// <summary>
        /// Updates only the grow/shrink flags. Geometry stored earlier by the other overload is
        /// kept; if the object has no entry yet, a new one is made whose geometry stays Auto.
        /// </summary>
        private void SetRenderObjectProps(RenderObject ro, bool canGrow, bool canShrink)
        {
            RenderObjectProps res;
            if (_objects.TryGetValue(ro, out res))
            {
                res.CanGrow = canGrow;
                res.CanShrink = canShrink;
                return;
            }
            res = new RenderObjectProps();
            res.CanGrow = canGrow;
            res.CanShrink = canShrink;
            _objects[ro] = res;
        }

        /// <summary>
        /// Records the RDL position and size and leaves any flags stored earlier untouched; a new
        /// entry starts with both flags false.
        /// </summary>
        private void SetRenderObjectProps(RenderObject ro, LengthBase x, LengthBase y, LengthBase width, LengthBase height)
        {
            RenderObjectProps res;
            if (_objects.TryGetValue(ro, out res))
            {
                res.X = x;
                res.Y = y;
                res.Width = width;
                res.Height = height;
                return;
            }
            res = new RenderObjectProps();
            res.X = x;
            res.Y = y;
            res.Width = width;
            res.Height = height;
            _objects[ro] = res;
        }

        /// <summary>
        /// Turns a designed size into the size the render object should use. Example: with size 6
        /// mm, canGrow alone gives Max(6 mm, Auto), so at least 6 mm, and canShrink alone gives
        /// Min(6 mm, Auto), so at most 6 mm. Both flags give plain Auto and drop the designed size;
        /// neither flag returns the 6 mm unchanged.
        /// </summary>
        private LengthBase BuildSize(LengthBase size, bool canGrow, bool canShrink)
        {
            if (canGrow && canShrink)
            {
                return LengthBase.Auto;
            }

            if (canGrow)
            {
                return new LengthExp(size, LengthBase.Auto, s_Max);
            }
            if (canShrink)
            {
                return new LengthExp(size, LengthBase.Auto, s_Min);
            }
            return size;
        }

        /// <summary>
        /// Reads an inline ConnectionProperties element. A missing DataProvider gives OLEDB with a
        /// warning, since addWarningIfNotFound is true. A value other than SQL or OLEDB, matched
        /// ignoring case, also warns and falls back to OLEDB. A missing ConnectString leaves null.
        /// </summary>
        private void LoadConnectionProperties(ConnectionProperties connectionProperties, XmlNode prop)
        {
            connectionProperties.IntegratedSecurity = GetBool(prop, "IntegratedSecurity", true); // default is true
            connectionProperties.DataProvider = (DataProviderEnum)GetEnum(prop, "DataProvider", DataProviderEnum.OLEDB, true, "SQL", DataProviderEnum.SQL, "OLEDB", DataProviderEnum.OLEDB);
            connectionProperties.ConnectString = GetString(prop, "ConnectString", null);
        }

        /// <summary>
        /// Reads the ConnectionProperties of a shared .rds file, scanning its child elements by
        /// exact name rather than looking them up by path. Values start at integrated security,
        /// OLEDB and an empty connect string, so absent children keep these; when a child name
        /// repeats, the last one wins. The Extension element takes the place of DataProvider.
        /// </summary>
        private void LoadConnectionPropertiesRds(ConnectionProperties connectionProperties, XmlNode prop)
        {
            connectionProperties.IntegratedSecurity = true;
            connectionProperties.DataProvider = DataProviderEnum.OLEDB;
            connectionProperties.ConnectString = string.Empty;
            foreach (XmlNode propNode in prop.ChildNodes)
            {
                // Any text other than "true", compared ignoring case, yields false here.
                if (propNode.Name == "IntegratedSecurity")
                    connectionProperties.IntegratedSecurity = GetBool(propNode.InnerText, true); // default is true

                if (propNode.Name == "Extension")
                    connectionProperties.DataProvider = (DataProviderEnum)GetEnum(propNode.InnerText, DataProviderEnum.OLEDB, "SQL", DataProviderEnum.SQL, "OLEDB", DataProviderEnum.OLEDB);

                if (propNode.Name == "ConnectString")
                    connectionProperties.ConnectString = propNode.InnerText;
            }
        }

        /// <summary>
        /// Builds one data source, either from an inline ConnectionProperties element or, when
        /// DataSourceReference is non-empty, from a .rds file beside the report. A missing Name, a
        /// missing ConnectionProperties, or a missing or unreadable .rds file adds a warning and
        /// skips the data source. Queries that name it later report it as not found.
        /// </summary>
        private void LoadDataSource(XmlNode prop)
        {
            string name = GetName(prop);
            if (name == null)
            {
                AddWarning(WarningLevel.Medium, Strings.RdlImporter.NameNotSpecified, GetNodePath(prop));
                return;
            }

            DataSource dataSource = null;

            string dataSourceReferenceName = GetString(prop, "DataSourceReference", null);
            // An empty DataSourceReference element counts as absent, so the inline form is used.
            if ((string.IsNullOrEmpty(dataSourceReferenceName)))
            {
                XmlNode cpNode = SelectSingleNode(prop, "ConnectionProperties");
                if (cpNode == null)
                {
                    AddWarning(WarningLevel.Medium, Strings.XmlImporterBase.ChildNodeNotFound, "ConnectionProperties", GetNodePath(prop));
                    return;
                }

                dataSource = new DataSource();
                // Transaction is read only in the inline form; referenced data sources keep the
                // DataSource default.
                dataSource.Transaction = GetBool(prop, "Transaction", false);
                LoadConnectionProperties(dataSource.ConnectionProperties, cpNode);
            }
            else
            {
                // The reference is taken as a file name without extension, relative to the
                // directory of the report being imported (FileName). Example: a report in folder
                // "reports" that refers to "Main" opens "Main.rds" in "reports".
                string dataSourceFileName = Path.Combine(Path.GetDirectoryName(FileName), dataSourceReferenceName) + ".rds";
                if (!File.Exists(dataSourceFileName))
                {
                    AddWarning(WarningLevel.Medium, Strings.RdlImporter.RdsFileNotFound, dataSourceFileName);
                    return;
                }
                try
                {
                    // Whitespace-only nodes are dropped, and XmlResolver is cleared so that
                    // loading the .rds file does not fetch external DTDs or entities.
                    XmlDocument d = new XmlDocument();
                    d.PreserveWhitespace = false;
                    d.XmlResolver = null;
                    d.Load(dataSourceFileName);

                    // Takes the ConnectionProperties child of the first top-level RptDataSource
                    // element that has one. The inner break ends the scan of that element's
                    // children, and the outer one stops at the first match.
                    XmlNode cpNode = null;
                    foreach (XmlNode node in d.ChildNodes)
                    {
                        if (node.Name == "RptDataSource")
                        {
                            foreach (XmlNode rootDataSourceChildNode in node.ChildNodes)
                            {
                                if (rootDataSourceChildNode.Name == "ConnectionProperties")
                                {
                                    cpNode = rootDataSourceChildNode;
                                    break;
                                }
                            }
                            if (cpNode != null)
                                break;
                        }
                    }
                    if (cpNode == null)
                    {
                        AddWarning(WarningLevel.Medium, Strings.RdlImporter.InvalidRdsFile, dataSourceFileName);
                        return;
                    }

                    dataSource = new DataSource();
                    LoadConnectionPropertiesRds(dataSource.ConnectionProperties, cpNode);
                }
                catch (Exception e)
                {
                    // Any load or parse failure of the .rds file becomes a warning carrying the
                    // exception message, and the data source is skipped.
                    AddWarning(WarningLevel.Medium, Strings.RdlImporter.CantOpenRdsFile, dataSourceFileName, e.Message);
                    return;
                }
            }

            // Reached only when a data source was built. It is added to the document schema and to
            // the name map together, so both stay in step.
            Document.DataSchema.DataSources.Add(dataSource);
            _dataSources.Add(name, dataSource);
        }

        /// <summary>
        /// Loads each DataSource child of the given element; without that element nothing is loaded
        /// and no warning is given.
        /// </summary>
        private void LoadDataSources(XmlNode parentNode, string propName)
        {
            XmlNode node = SelectSingleNode(parentNode, propName);
            if (node == null)
            {
                return;
            }

            foreach (XmlNode dataSourceNode in SelectNodes(node, "DataSource"))
            {
                LoadDataSource(dataSourceNode);
            }
        }

        /// <summary>
        /// Adds one data set field. DataField and Value are both optional and stay null when
        /// missing; a field without a Name attribute is skipped with a warning.
        /// </summary>
        private void LoadField(DataSetFieldCollection fields, XmlNode prop)
        {
            string name = GetName(prop);
            if (name == null)
            {
                AddWarning(WarningLevel.Medium, Strings.RdlImporter.NameNotSpecified, GetNodePath(prop));
                return;
            }

            DataSetField field = new DataSetField();
            field.Name = name;
            field.DataField = GetString(prop, "DataField", null);
            field.ExpressionText = GetString(prop, "Value", null);
            fields.Add(field);
        }

        private void LoadFields(DataSetFieldCollection fields, XmlNode parentNode, string propName)
        {
            XmlNode node = SelectSingleNode(parentNode, propName);
            if (node == null)
            {
                return;
            }

            foreach (XmlNode fieldNode in SelectNodes(node, "Field"))
            {
                LoadField(fields, fieldNode);
            }
        }

        /// <summary>
        /// Adds one query parameter. Its Value is kept as raw text, including any leading "=",
        /// since it does not go through IsExpr.
        /// </summary>
        private void LoadQueryParameter(QueryParameterCollection parameters, XmlNode prop)
        {
            string name = GetName(prop);
            if (name == null)
            {
                AddWarning(WarningLevel.Medium, Strings.RdlImporter.NameNotSpecified, GetNodePath(prop));
                return;
            }

            QueryParameter queryParameter = new QueryParameter();
            queryParameter.Name = name;
            queryParameter.Value = GetString(prop, "Value", null);
            parameters.Add(queryParameter);
        }

        private void LoadQueryParameters(QueryParameterCollection parameters, XmlNode parentNode, string propName)
        {
            XmlNode node = SelectSingleNode(parentNode, propName);
            if (node == null)
            {
                return;
            }

            foreach (XmlNode fieldNode in SelectNodes(node, "QueryParameter"))
            {
                LoadQueryParameter(parameters, fieldNode);
            }
        }

        /// <summary>
        /// Fills a data set's query. A missing or unknown DataSourceName only warns; the command
        /// type, text, timeout and parameters are still read. CommandType defaults to Text without
        /// a warning, and a missing Timeout keeps the value the query already had.
        /// </summary>
        private void LoadQuery(Query query, XmlNode parentNode, string propName)
        {
            XmlNode node = SelectSingleNode(parentNode, propName);
            if (node == null)
                return;

            string dataSourceName = GetString(node, "DataSourceName", null);
            if (!string.IsNullOrEmpty(dataSourceName))
            {
                DataSource dataSource;
                if (_dataSources.TryGetValue(dataSourceName, out dataSource))
                {
                    query.DataSource = dataSource;
                }
                else
                {
                    AddWarning(WarningLevel.Medium, Strings.RdlImporter.ObjectNotFound, dataSourceName);
                }
            }
            else
            {
                AddWarning(WarningLevel.Medium, Strings.XmlImporterBase.ChildNodeNotFound, "DataSourceName", GetNodePath(parentNode));
            }

            query.CommandType = (CommandTypeEnum)GetEnum(node, "CommandType", CommandTypeEnum.Text, false, "Text", CommandTypeEnum.Text, "StoredProcedure", CommandTypeEnum.StoredProcedure, "TableDirect", CommandTypeEnum.TableDirect);
            query.CommandText = GetString(node, "CommandText", null);
            query.Timeout = GetInt(node, "Timeout", query.Timeout);

            LoadQueryParameters(query.Parameters, node, "QueryParameters");
        }

        private void LoadFilters(ExpressionCollection filters, XmlNode parentNode, string propName)
        {
            XmlNode node = SelectSingleNode(parentNode, "Filters");
            if (node == null)
            {
                return;
            }

            throw new NotImplementedException("Filters not supported");
        }

        /// <summary>
        /// Builds one named data set from its query, fields and filters and adds it to the document
        /// schema, where LoadTablix later finds it by name through FindByName.
        /// </summary>
        private void LoadDataSet(XmlNode prop)
        {
            string name = GetName(prop);
            if (name == null)
            {
                AddWarning(WarningLevel.Medium, Strings.RdlImporter.NameNotSpecified, GetNodePath(prop));
                return;
            }

            DataSet dataSet = new DataSet();
            dataSet.Name = name;

            LoadQuery(dataSet.Query, prop, "Query");
            LoadFields(dataSet.Fields, prop, "Fields");
            LoadFilters(dataSet.Filters, prop, "Filters");

            Document.DataSchema.DataSets.Add(dataSet);
        }

        private void LoadDataSets(XmlNode parentNode, string propName)
        {
            XmlNode node = SelectSingleNode(parentNode, propName);
            if (node == null)
            {
                return;
            }

            foreach (XmlNode dataSetNode in SelectNodes(node, "DataSet"))
            {
                LoadDataSet(dataSetNode);
            }
        }

        /// <summary>
        /// Height given to a page header or footer whose Height element is missing or invalid.
        /// </summary>
        private static readonly LengthAbs s_DefaultPageSectionHeight = new LengthAbs(10, UnitTypeEnum.Mm);

        /// <summary>
        /// Builds a header or footer area with its height, style and nested report items. LoadPage
        /// relies on the null returned for an absent element to tell whether the section exists.
        /// </summary>
        private RenderObject LoadPageSection(XmlNode parentNode, string propName)
        {
            XmlNode node = SelectSingleNode(parentNode, propName);
            if (node == null)
            {
                return null;
            }

            RenderArea area = new RenderArea(Document);

            area.Height = GetSize(node, "Height", s_DefaultPageSectionHeight);

            LoadStyle(area.Style, node, "Style");
            LoadReportItems(node, "ReportItems", area.Children);

            return area;
        }

        /// <summary>
        /// Sets the default page layout from the Page element. Missing sizes default to 8.5 by 11
        /// inches with zero margins. When both header and footer are absent, no header, footer or
        /// first/last page layout is set.
        /// </summary>
        private void LoadPage(XmlNode parentNode, string propName)
        {
            XmlNode node = SelectSingleNode(parentNode, propName);
            if (node == null)
            {
                return;
            }

            C1.FenleVel.C1PageSettings ps = new C1.FenleVel.C1PageSettings();
            ps.Height = GetSize(node, "PageHeight", new LengthAbs(11, UnitTypeEnum.Inch));
            ps.Width = GetSize(node, "PageWidth", new LengthAbs(8.5, UnitTypeEnum.Inch));
            ps.LeftMargin = GetSize(node, "LeftMargin", new LengthAbs(0, UnitTypeEnum.Inch));
            ps.TopMargin = GetSize(node, "TopMargin", new LengthAbs(0, UnitTypeEnum.Inch));
            ps.RightMargin = GetSize(node, "RightMargin", new LengthAbs(0, UnitTypeEnum.Inch));
            ps.BottomMargin = GetSize(node, "BottomMargin", new LengthAbs(0, UnitTypeEnum.Inch));
            Document.PageLayouts.Default.PageSettings = ps;

            // Only a count above one adds columns. Each column gets Auto width and the same
            // spacing, 0.5 inch when ColumnSpacing is missing; for example, Columns 3 adds three
            // Auto columns.
            int columns = GetInt(node, "Columns", 1);
            if (columns > 1)
            {
                Unit spacing = GetSize(node, "ColumnSpacing", new LengthAbs(0.5, UnitTypeEnum.Inch));
                for (int i = 0; i < columns; i++)
                {
                    Document.PageLayout.Columns.Add(Unit.Auto, spacing);
                }
            }

            RenderObject headerRo = LoadPageSection(node, "PageHeader");
            RenderObject footerRo = LoadPageSection(node, "PageFooter");
            if (headerRo != null || footerRo != null)
            {
                // The default layout receives both sections, one of which may be null.
                Document.PageLayouts.Default.PageHeader = headerRo;
                Document.PageLayouts.Default.PageFooter = footerRo;

                // A missing PrintOnFirstPage or PrintOnLastPage counts as false, so an existing
                // section is suppressed on that page unless the flag is present and "true".
                bool headerFirstPage = GetBool(node, @"PageHeader\PrintOnFirstPage", false);
                bool headerLastPage = GetBool(node, @"PageHeader\PrintOnLastPage", false);
                bool footerFirstPage = GetBool(node, @"PageFooter\PrintOnFirstPage", false);
                bool footerLastPage = GetBool(node, @"PageFooter\PrintOnLastPage", false);
                // A first-page layout is made only when some existing section is suppressed there.
                // Example: a header with PrintOnFirstPage false and a footer with PrintOnFirstPage
                // true give a first-page layout with an empty header and a clone of the footer. A
                // missing section stays unset in the layout.
                if (((!headerFirstPage) && (headerRo != null)) || ((!footerFirstPage) && (footerRo != null)))
                {
                    PageLayout firstPageLayout = new PageLayout();
                    if (headerRo != null)
                    {
                        if (headerFirstPage)
                        {
                            // The first page gets its own clone rather than the header object used
                            // by the default layout.
                            firstPageLayout.PageHeader = headerRo.Clone();
                        }
                        else
                        {
                            // An empty render object with an empty size replaces the section on
                            // this page.
                            firstPageLayout.PageHeader = new RenderEmpty(Unit.Empty);
                        }
                    }
                    if (footerRo != null)
                    {
                        if (footerFirstPage)
                        {
                            firstPageLayout.PageFooter = footerRo.Clone();
                        }
                        else
                        {
                            firstPageLayout.PageFooter = new RenderEmpty(Unit.Empty);
                        }
                    }
                    Document.PageLayouts.FirstPage = firstPageLayout;
                }
                // Same rule as for the first-page layout, driven by the PrintOnLastPage flags.
                if (((!headerLastPage) && (headerRo != null)) || ((!footerLastPage) && (footerRo != null)))
                {
                    PageLayout lastPageLayout = new PageLayout();
                    if (headerRo != null)
                    {
                        if (headerLastPage)
                        {
                            lastPageLayout.PageHeader = headerRo.Clone();
                        }
                        else
                        {
                            lastPageLayout.PageHeader = new RenderEmpty(Unit.Empty);
                        }
                    }
                    if (footerRo != null)
                    {
                        if (footerLastPage)
                        {
                            lastPageLayout.PageFooter = footerRo.Clone();
                        }
                        else
                        {
                            lastPageLayout.PageFooter = new RenderEmpty(Unit.Empty);
                        }
                    }
                    Document.PageLayouts.LastPage = lastPageLayout;
                }
            }
        }

        /// <summary>
        /// Sets a tag's type and default value from DataType and the first
        /// DefaultValue/Values/Value. A missing Value, or one marked nil, gives an empty string.
        /// DataType is compared lower-cased, so "Integer" and "integer" both match. An unknown type
        /// warns and leaves the tag's Value unset; a missing DataType warns and returns before any
        /// value is read.
        /// </summary>
        private void ParseReportParameterDataType(Tag tag, XmlNode paramNode)
        {
            string type = GetString(paramNode, "DataType", null);
            if (string.IsNullOrEmpty(type))
            {
                AddWarning(WarningLevel.Medium, Strings.XmlImporterBase.ChildNodeNotFound, "DataType", GetNodePath(paramNode));
                return;
            }
            XmlNode valuesNode = SelectSingleNode(paramNode, "DefaultValue/Values/Value");
            string valueString = string.Empty;
            if (valuesNode != null)
            {
                if (!IsNull(valuesNode))
                    valueString = valuesNode.InnerText;
            }
            switch (type.ToLower())
            {
                case "boolean":
                    // Any text other than "true" ignoring case, including the empty string, gives
                    // false.
                    tag.Value = string.Compare(valueString, "true", true) == 0;
                    break;
                case "datetime":
                    // These parses use the default overloads, so they follow the current culture,
                    // and text that does not parse is kept as a string. Example: DataType Integer
                    // with "42" gives the int 42, and with "abc" gives the string "abc".
                    DateTime dt;
                    if (DateTime.TryParse(valueString, out dt))
                    {
                        tag.Value = dt;
                    }
                    else
                    {
                        tag.Value = valueString;
                    }
                    break;
                case "integer":
                    int i;
                    if (int.TryParse(valueString, out i))
                    {
                        tag.Value = i;
                    }
                    else
                    {
                        tag.Value = valueString;
                    }
                    break;
                case "float":
                    double d;
                    if (double.TryParse(valueString, out d))
                    {
                        tag.Value = d;
                    }
                    else
                    {
                        tag.Value = valueString;
                    }
                    break;
                case "string":
                    tag.Value = valueString;
                    break;
                default:
                    AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownElementValue, type, "DataType", GetNodePath(paramNode));
                    break;
            }
        }

        /// <summary>
        /// Turns a report parameter into a document tag; a parameter without a Name attribute is
        /// skipped with a warning.
        /// </summary>
        private void LoadReportParameter(XmlNode prop)
        {
            string name = GetName(prop);
            if (name == null)
            {
                AddWarning(WarningLevel.Medium, Strings.RdlImporter.NameNotSpecified, GetNodePath(prop));
                return;
            }

            Tag tag = new Tag();
            tag.Name = name;

            ParseReportParameterDataType(tag, prop);

            // Parameters are shown unless Hidden is present and "true".
            tag.ShowInDialog = !GetBool(prop, "Hidden", false);
            // When Prompt is missing, the description falls back to the tag's own LabelText.
            tag.Description = GetString(prop, "Prompt", tag.LabelText);

            Document.Tags.Add(tag);
        }

        /// <summary>
        /// Loads each ReportParameter child of the given element; nothing happens when the element
        /// is missing.
        /// </summary>
        private void LoadReportParameters(XmlNode parentNode, string propName)
        {
            XmlNode node = SelectSingleNode(parentNode, propName);
            if (node == null)
            {
                return;
            }

            foreach (XmlNode reportParamNode in SelectNodes(node, "ReportParameter"))
            {
                LoadReportParameter(reportParamNode);
            }
        }

        /// <summary>
        /// Appends a render object for each ReportItems child that LoadReportItem recognises;
        /// unrecognised element names give null and are skipped without a warning.
        /// </summary>
        private void LoadReportItems(XmlNode parentNode, string reportItemsNodeName, RenderObjectCollection roc)
        {
            XmlNode node = SelectSingleNode(parentNode, "ReportItems");
            if (node == null)
            {
                return;
            }
            foreach (XmlNode child in node)
            {
                RenderObject ro = LoadReportItem(child);
                if (ro != null)
                {
                    roc.Add(ro);
                }
            }
        }

        /// <summary>
        /// Converts an absolute length to millimetres for LoadBody's position arithmetic. Auto,
        /// expressions and any other non-absolute length give false, with v set to 0.
        /// </summary>
        private bool GetSize(LengthBase l, out double v)
        {
            LengthAbs la = l as LengthAbs;
            if (la != null)
            {
                v = Document.ConvertUnit(la, UnitTypeEnum.Mm);
                return true;
            }
            v = 0;
            return false;
        }

        /// <summary>
        /// Places the top-level body items in one auto-sized area that may split across pages and
        /// does not clip. After sorting by Y, an item is made relative to the previous item's
        /// bottom when it starts at or below it, so an earlier item that grows pushes later items
        /// down. Nothing is added to the body when no item is recognised.
        /// </summary>
        private void LoadBody(XmlNode parentNode, string propName)
        {
            XmlNode node = SelectSingleNode(parentNode, propName);
            if (node == null)
            {
                return;
            }

            XmlNode reportItemsNode = SelectSingleNode(node, "ReportItems");

            if (reportItemsNode != null)
            {
                List<RenderObject> objects = new List<RenderObject>();
                foreach (XmlNode child in reportItemsNode)
                {
                    RenderObject ro = LoadReportItem(child);
                    if (ro != null)
                    {
                        objects.Add(ro);
                    }
                }
                if (objects.Count > 0)
                {
                    RenderArea area = new RenderArea(Document);
                    area.Clip = false;
                    area.SplitHorzBehavior = SplitBehaviorEnum.SplitIfNeeded;
                    area.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
                    area.Width = Unit.Auto;
                    area.Height = Unit.Auto;
                    // Sorting puts items with a non-absolute Y first and then orders the rest by
                    // absolute Y. Ties keep no defined order, since List.Sort is not stable.
                    objects.Sort(SortComparer.s_Instance);
                    // Original geometry comes from the side table because the objects' own heights
                    // may already be expressions. Example: a previous item at Y 10 mm with height
                    // 20 mm and this one at Y 35 mm give Y = PrevBottom + 5 mm; at Y 25 mm the
                    // items overlap and this one keeps its absolute Y. Only the immediately
                    // preceding item in sort order is compared.
                    for (int i = 1; i < objects.Count; i++)
                    {
                        RenderObjectProps rop_p = GetRenderObjectProps(objects[i - 1]);
                        RenderObjectProps rop = GetRenderObjectProps(objects[i]);
                        double v_p, h_p, v;
                        if (GetSize(rop_p.Y, out v_p) &&
                            GetSize(rop_p.Height, out h_p) &&
                            GetSize(rop.Y, out v) &&
                            v >= v_p + h_p)
                        {
                            objects[i].Y = new LengthExp(LengthRef.Predefined.PrevBottom, new LengthAbs(v - v_p - h_p, UnitTypeEnum.Mm), LengthExp.Add);
                        }
                    }
                    foreach (RenderObject ro in objects)
                    {
                        area.Children.Add(ro);
                    }
                    Document.Body.Children.Add(area);
                }
            }
        }

        /// <summary>
        /// Decodes a base64 EmbeddedImage into an Image and adds it to the document dictionary
        /// under its Name. A missing name or missing image data warns and skips. Data that fails to
        /// decode or to load as an image warns, quoting the data text itself.
        /// </summary>
        private void LoadEmbeddedImage(XmlNode node)
        {
            string name = GetName(node);
            if (string.IsNullOrEmpty(name))
            {
                AddWarning(WarningLevel.Medium, Strings.RdlImporter.NameNotSpecified, GetNodePath(node));
                return;
            }
            string mimeType = GetString(node, "MIMEType", null);
            string imageData = GetString(node, "ImageData", null);
            if (string.IsNullOrEmpty(imageData))
            {
                AddWarning(WarningLevel.Medium, Strings.XmlImporterBase.ChildNodeNotFound, "ImageData", GetNodePath(node));
                return;
            }
            try
            {
                Image image = Image.FromStream(new MemoryStream(Convert.FromBase64String(imageData)));
                Document.Dictionary.Add(new DictionaryImage(name, image));
            }
            catch
            {
                AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownElementValue, imageData, "ImageData", GetNodePath(node));
            }
        }

        /// <summary>
        /// Loads every EmbeddedImages/EmbeddedImage under the report element.
        /// </summary>
        private void LoadEmbeddedImages(XmlNode parentNode)
        {
            foreach (XmlNode embeddedImageNode in SelectNodes(parentNode, @"EmbeddedImages\EmbeddedImage"))
            {
                LoadEmbeddedImage(embeddedImageNode);
            }
        }

        /// <summary>
        /// Returns the BreakLocation text of the named page-break element, or null when the element
        /// or its BreakLocation is missing.
        /// </summary>
        private string GetPageBreak(XmlNode parentNode, string propName)
        {
            XmlNode node = SelectSingleNode(parentNode, propName);
            if (node == null)
            {
                return null;
            }

            string breakLocation = GetString(node, "BreakLocation", null);
            return breakLocation;
        }

        /// <summary>
        /// Maps a report item's page break to column breaks: Start breaks before the item, End
        /// after it, and StartAndEnd does both. Between has no meaning for a single item and is
        /// ignored; any other value warns.
        /// </summary>
        private void LoadPageBreak(XmlNode parentNode, string propName, RenderObject ro)
        {
            string breakLocation = GetPageBreak(parentNode, propName);
            if (string.IsNullOrEmpty(breakLocation))
                return;
            switch (breakLocation)
            {
                case "Start":
                    ro.BreakBefore = BreakEnum.Column;
                    break;
                case "End":
                    ro.BreakAfter = BreakEnum.Column;
                    break;
                case "StartAndEnd":
                    ro.BreakBefore = BreakEnum.Column;
                    ro.BreakAfter = BreakEnum.Column;
                    break;
                case "Between":
                    break;
                default:
                    AddWarning(WarningLevel.Medium, String.Format(Strings.RdlImporter.UnknownElementValue, breakLocation, "PageBreak", GetNodePath(parentNode)));
                    break;
            }
        }

        /// <summary>
        /// Clears the base importer's state and drops the data source name map.
        /// </summary>
        protected override void Clear()
        {
            base.Clear();
            _dataSources = null;
        }

        /// <summary>
        /// Matches the prefix that InternalXmlImport registers for the report's namespace.
        /// </summary>
        protected override string GetDefaultNamespace()
        {
            return "a";
        }

        /// <summary>
        /// Imports the parsed XML. The first top-level element named Report is the root. If there
        /// is none, or it carries any namespace other than the one accepted RDL schema, a fatal
        /// warning ends the import before the document is changed.
        /// </summary>
        protected override void InternalXmlImport()
        {
            XmlNode reportNode = null;
            foreach (XmlNode node in m_xmlDocument.ChildNodes)
            {
                if (node.Name == "Report")
                {
                    reportNode = node;
                    break;
                }
            }
            if (reportNode == null)
            {
                AddWarning(WarningLevel.Fatal, Strings.RdlImporter.RootNodeNotExists);
                return;
            }

            XmlAttribute xmlns = reportNode.Attributes["xmlns"];

            // The xmlns value is lower-cased before the comparison, so only its letter case may
            // differ from the accepted schema; a missing xmlns attribute is rejected as well.
            if ((xmlns == null) || (xmlns.Value.ToLower() != "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition"))
            {
                AddWarning(WarningLevel.Fatal, Strings.RdlImporter.UnsupportedRdlVersion, xmlns == null ? null : xmlns.Value);
                return;
            }

            // The prefix is bound to the attribute's original text, which is the namespace the XML
            // nodes actually carry.
            m_xmlNamespaceManager.AddNamespace("a", xmlns.Value);

            // Document-wide settings for an imported RDL layout: pages do not clip content,
            // top-level positions count from the page margins, and borders use the RDL mode.
            Document.ClipPage = false;
            Document.Origin = DocumentOriginEnum.ImportedRdl;
            Document.CompatibilityOptions.TopLevelPositionRelativeToPageMargins = true;
            Document.CompatibilityOptions.BordersMode = BordersModeEnum.Rdl;

            Document.DocumentInfo.Comment = GetString(reportNode, "Description", null);
            Document.DocumentInfo.Author = GetString(reportNode, "Author", null);

            // Data sources come before data sets, whose queries look them up by name. Data sets
            // come before the body, whose tablixes find them in the schema. Embedded images are
            // loaded before any report item is built.
            LoadDataSources(reportNode, "DataSources");
            LoadDataSets(reportNode, "DataSets");
            LoadEmbeddedImages(reportNode);
            LoadPage(reportNode, "Page");
            LoadReportParameters(reportNode, "ReportParameters");
            LoadBody(reportNode, "Body");
        }

        /// <summary>
        /// Returns the node's text with one leading "=" removed when present, so the caller cannot
        /// tell whether it was an expression.
        /// </summary>
        private string GetExpr(XmlNode node)
        {
            string s = node.InnerText;
            IsExpr(ref s);
            return s;
        }

        /// <summary>
        /// Same as the node overload, for a named child; null when the child is missing.
        /// </summary>
        private string GetExpr(XmlNode parentNode, string propName)
        {
            XmlNode node = SelectSingleNode(parentNode, propName);
            if (node == null)
            {
                return null;
            }
            return GetExpr(node);
        }

        /// <summary>
        /// Wraps an RDL expression in the document's tag delimiters and returns other text
        /// unchanged. Example: "=Fields!Name.Value" becomes TagOpenParen + "Fields!Name.Value" +
        /// TagCloseParen.
        /// </summary>
        internal string GetExprText(string s)
        {
            if (IsExpr(ref s))
            {
                return string.Format(@"{0}{1}{2}", Document.TagOpenParen, s, Document.TagCloseParen);
            }
            return s;
        }

        /// <summary>
        /// An RDL expression is text whose first character is "=". Only then is that "=" removed
        /// from s and true returned; null, empty and plain text leave s unchanged.
        /// </summary>
        internal bool IsExpr(ref string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return false;
            }
            if (s[0] != '=')
            {
                return false;
            }
            s = s.Substring(1);
            return true;
        }

        /// <summary>
        /// Looks for a nil attribute whose value is "true"; the namespace, name and value are each
        /// compared ignoring case.
        /// </summary>
        internal bool IsNull(XmlNode node)
        {
            foreach (XmlAttribute attr in node.Attributes)
            {
                if (String.Compare(attr.NamespaceURI, "xsi", true) == 0 && String.Compare(attr.Name, "nil", true) == 0 && String.Compare(attr.Value, "true", true) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only "true", ignoring case, gives true; null and every other text give false.
        /// </summary>
        internal bool GetBool(string s, bool defaultValue)
        {
            return string.Compare(s, "true", true) == 0;
        }

        /// <summary>
        /// A missing element gives defaultValue. A present one is true only for "true" ignoring
        /// case, so an empty element or "1" gives false.
        /// </summary>
        internal bool GetBool(XmlNode parentNode, string propName, bool defaultValue)
        {
            XmlNode node = SelectSingleNode(parentNode, propName);
            if (node == null)
            {
                return defaultValue;
            }

            return string.Compare(node.InnerText, "true", true) == 0;
        }

        /// <summary>
        /// Returns the value of the first attribute named "name" in any letter case, or null when
        /// there is none. An empty attribute gives an empty string, and among the callers that
        /// check the name only LoadEmbeddedImage also rejects that.
        /// </summary>
        internal string GetName(XmlNode node)
        {
            foreach (XmlAttribute attr in node.Attributes)
            {
                if (String.Compare(attr.Name, "name", true) == 0)
                {
                    return attr.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Looks s up in a table of alternating string keys and result values. An empty or
        /// odd-length table throws ArgumentException. Keys match ignoring case and the first match
        /// wins; no match adds a warning and returns defaultValue. Example: with "SQL", SQL,
        /// "OLEDB", OLEDB, the text "sql" gives SQL, while "XYZ" or a null s warns and gives the
        /// default.
        /// </summary>
        internal object GetEnum(string s, object defaultValue, params object[] table)
        {
            if ((table == null) || (table.Length == 0) || (table.Length % 2 != 0))
            {
                throw new ArgumentException();
            }

            for (int i = 0; i < table.Length; i += 2)
            {
                if (string.Compare(s, (string)table[i], true) == 0)
                {
                    return table[i + 1];
                }
            }

            AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownValue, s);
            return defaultValue;
        }

        /// <summary>
        /// Reads the named child's text first. A missing child returns defaultValue and warns only
        /// when addWarningIfNotFound is set, while present text that matches nothing always warns
        /// through the other overload.
        /// </summary>
        internal object GetEnum(XmlNode parentNode, string propName, object defaultValue, bool addWarningIfNotFound, params object[] table)
        {
            string s = GetString(parentNode, propName, null);
            if (s == null)
            {
                if (addWarningIfNotFound)
                    AddWarning(WarningLevel.Medium, C1.FenleVel.Localization.Strings.XmlImporterBase.ChildNodeNotFound, propName, GetNodePath(parentNode));
                return defaultValue;
            }
            return GetEnum(s, defaultValue, table);
        }

        /// <summary>
        /// Parses an RDL size. The leading run of digits, ".", ",", "+" and "-" is the number, read
        /// with the invariant culture; the rest, lower-cased, is the unit. Example: "2.5in" gives
        /// 2.5 inches and "10PT" gives 10 points. Null or empty returns the default silently. No
        /// number, or a unit not listed (such as " pt" in "12 pt" with its space), warns and
        /// returns the default.
        /// </summary>
        internal LengthBase GetSize(string s, LengthBase defaultValue)
        {
            if (string.IsNullOrEmpty(s))
            {
                return defaultValue;
            }

            int i = 0;
            while ((i < s.Length) && ((((s[i] >= '0') && (s[i] <= '9')) || (s[i] == '.') || (s[i] == ',') || (s[i] == '-') || (s[i] == '+'))))
            {
                i++;
            }

            double v;
            if (!double.TryParse(s.Substring(0, i), NumberStyles.Any, CultureInfo.InvariantCulture, out v))
            {
                AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownValue, s);
                return defaultValue;
            }

            switch (s.Substring(i).ToLower())
            {
                case "cm":
                    return new LengthAbs(v, UnitTypeEnum.Cm);
                case "mm":
                    return new LengthAbs(v, UnitTypeEnum.Mm);
                case "in":
                    return new LengthAbs(v, UnitTypeEnum.Inch);
                case "pt":
                    return new LengthAbs(v, UnitTypeEnum.Point);
                case "pc":
                    return new LengthAbs(v, UnitTypeEnum.Pixel);
                default:
                    AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownValue, s);
                    return defaultValue;
            }
        }

        /// <summary>
        /// Returns a size as a number in the requested units, using the default when the text is
        /// missing or invalid. The cast holds because the string overload returns either a
        /// LengthAbs or the LengthAbs default built here. The conversion passes the screen's
        /// vertical DPI for both axes. Example: "12pt" with Point gives 12.
        /// </summary>
        internal double GetSize(string s, UnitTypeEnum units, double defaultValue)
        {
            LengthAbs l = (LengthAbs)GetSize(s, new LengthAbs(defaultValue, units));
            return Utils.ConvertUnits(l.Value, l.Units, units, GraphicsUtils.ScreenDpiY, GraphicsUtils.ScreenDpiY);
        }

        /// <summary>
        /// Reads the named child's text and parses it as a size; a missing child gives
        /// defaultValue.
        /// </summary>
        internal LengthBase GetSize(XmlNode parentNode, string propName, LengthBase defaultValue)
        {
            return GetSize(GetString(parentNode, propName, null), defaultValue);
        }

        /// <summary>
        /// Parses RDL color text with GraphicsUtils.WPFTryParseRdlColor and returns defaultValue
        /// when that fails.
        /// </summary>
        internal Color GetColor(string s, Color defaultValue)
        {
            Color c;
            if (GraphicsUtils.WPFTryParseRdlColor(s, out c))
            {
                return c;
            }
            return defaultValue;
        }

        internal Color GetColor(XmlNode parentNode, string propName, Color defaultValue)
        {
            return GetColor(GetString(parentNode, propName, null), defaultValue);
        }

        /// <summary>
        /// Loads an image file from the given path; any failure warns with the path and returns
        /// null.
        /// </summary>
        internal Image GetImage(string imageUrl)
        {
            try
            {
                return Image.FromFile(imageUrl);
            }
            catch
            {
                AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownValue, imageUrl);
                return null;
            }
        }

        /// <summary>
        /// Builds an Image item. Source Embedded creates a RenderImage from the Value text.
        /// Database creates a RenderField whose Picture is set only when Value is an expression.
        /// Any other Source, including a missing one, warns and creates an empty RenderArea so the
        /// item still keeps its place. A missing Source warns twice: once as not found, and once as
        /// an unknown value, because a null string falls to the default case.
        /// </summary>
        internal RenderObject LoadImage(XmlNode node)
        {
            string source = GetString(node, "Source", null);
            if (string.IsNullOrEmpty(source))
            {
                AddWarning(WarningLevel.Medium, Strings.XmlImporterBase.ChildNodeNotFound, "Source", GetNodePath(node));
            }
            string value = GetString(node, "Value", null);
            if (string.IsNullOrEmpty(value))
            {
                AddWarning(WarningLevel.Medium, Strings.XmlImporterBase.ChildNodeNotFound, "Value", GetNodePath(node));
            }

            RenderObject ro = null;
            switch (source)
            {
                case "Embedded":
                    ro = new RenderImage(Document, value);
                    break;
                case "Database":
                    ro = new RenderField(Document);
                    if (IsExpr(ref value))
                    {
                        ((RenderField)ro).Picture = value;
                    }
                    break;
                default:
                    {
                        AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownElementValue, source, "Source", GetNodePath(node));
                        ro = new RenderArea(Document);
                        break;
                    }
            }

            // Common props are read after the object is created, so name, link, geometry and style
            // apply to every kind. The image defaults written next centre the picture with no
            // tiling.
            LoadReportItemCommonProps(ro, node);

            SetStyleProp(ro.Style, StylePropImageAlignHorz, ImageAlignHorzEnum.Center);
            SetStyleProp(ro.Style, StylePropImageAlignVert, ImageAlignVertEnum.Center);
            SetStyleProp(ro.Style, StylePropImageTileHorz, false);
            SetStyleProp(ro.Style, StylePropImageTileVert, false);

            // Sizing defaults to AutoSize, which marks the object as able to grow and shrink and
            // sets its size to Auto, replacing the Width and Height read from the RDL; the side
            // table keeps the RDL values. Fit stretches without keeping the aspect ratio,
            // FitProportional keeps it, and Clip turns stretching off. An unknown Sizing value
            // sets none of these and gives no warning.
            switch (GetString(node, "Sizing", "AutoSize"))
            {
                case "AutoSize":
                    SetRenderObjectProps(ro, true, true);
                    ro.Width = Unit.Auto;
                    ro.Height = Unit.Auto;
                    SetStyleProp(ro.Style, StylePropImageStretchHorz, true);
                    SetStyleProp(ro.Style, StylePropImageStretchVert, true);
                    SetStyleProp(ro.Style, StylePropImageKeepAspectRatio, true);
                    break;
                case "Fit":
                    SetStyleProp(ro.Style, StylePropImageStretchHorz, true);
                    SetStyleProp(ro.Style, StylePropImageStretchVert, true);
                    SetStyleProp(ro.Style, StylePropImageKeepAspectRatio, false);
                    break;
                case "FitProportional":
                    SetStyleProp(ro.Style, StylePropImageStretchHorz, true);
                    SetStyleProp(ro.Style, StylePropImageStretchVert, true);
                    SetStyleProp(ro.Style, StylePropImageKeepAspectRatio, true);
                    break;
                case "Clip":
                    SetStyleProp(ro.Style, StylePropImageStretchHorz, false);
                    SetStyleProp(ro.Style, StylePropImageStretchVert, false);
                    SetStyleProp(ro.Style, StylePropImageKeepAspectRatio, true);
                    break;
            }

            return ro;
        }

        // TalleRen does not support negative sizes
        private void CorrectSizes(ref LengthBase c, ref LengthBase s, ref bool needReflect)
        {
            // Applies only when both values are absolute. A negative size is flipped to positive
            // and the start moved back by it, so the box covers the same span. Example: x 50 mm
            // with width -20 mm becomes x 30 mm with width 20 mm, and needReflect is true.
            // needReflect is left unchanged when either value is not absolute.
            var lc = c as LengthAbs;
            if (lc == null)
            {
                return;
            }
            var ls = s as LengthAbs;
            if (ls == null)
            {
                return;
            }
            needReflect = ls.Value < 0;
            if (needReflect)
            {
                c = new LengthAbs(lc.Value + Utils.ConvertUnits(ls.Value, ls.Units, lc.Units, 1, 1), lc.Units);
                s = new LengthAbs(-ls.Value, ls.Units);
            }
        }

        /// <summary>
        /// Builds a Line item from its Left, Top, Width and Height, which default to empty lengths.
        /// The side table gets the values as written, before negative sizes are flipped. Unlike
        /// other items, a line skips LoadReportItemCommonProps, so its name, link, visibility and
        /// non-border style are not read.
        /// </summary>
        internal RenderObject LoadLine(XmlNode node)
        {
            RenderLine line = new RenderLine(Document);
            LengthBase x = GetSize(node, "Left", LengthAbs.Predefined.Empty);
            LengthBase y = GetSize(node, "Top", LengthAbs.Predefined.Empty);
            LengthBase width = GetSize(node, "Width", LengthAbs.Predefined.Empty);
            LengthBase height = GetSize(node, "Height", LengthAbs.Predefined.Empty);
            SetRenderObjectProps(line, x, y, width, height);
            bool caux = false, haux = false;
            // Both flips are used below, so that the line keeps its original direction.
            CorrectSizes(ref x, ref width, ref caux);
            CorrectSizes(ref y, ref height, ref haux);
            line.X = x;
            line.Width = width;
            line.Y = y;
            line.Height = height;
            line.ZOrder = GetInt(node, "ZIndex", 0);
            // The line runs from the top-left corner to the bottom-right one, except that each flip keeps
            // the original direction after the box was made positive: when the width was negative, the
            // line starts at the right edge and ends at the left; when the height was negative, it starts
            // at the bottom edge and ends at the top.
            if (caux)
            {
                line.Line.X1 = LengthRef.Predefined.SelfWidth;
                line.Line.X2 = LengthAbs.Predefined.Empty;
            }
            else
            {
                line.Line.X1 = LengthAbs.Predefined.Empty;
                line.Line.X2 = LengthRef.Predefined.SelfWidth;
            }
            if (haux)
            {
                line.Line.Y1 = LengthRef.Predefined.SelfHeight;
                line.Line.Y2 = LengthAbs.Predefined.Empty;
            }
            else
            {
                line.Line.Y1 = LengthAbs.Predefined.Empty;
                line.Line.Y2 = LengthRef.Predefined.SelfHeight;
            }

            // Only the Style's general Border element is read. A None, Default or missing border
            // style gives a null LineDef, and the line's style is then left as it is.
            XmlNode styleNode = SelectSingleNode(node, "Style");
            if (styleNode != null)
            {
                var b = LoadBorder(styleNode, "Border", null);
                LineDef ld = CreateBorder(b);
                if (ld != null)
                {
                    SetStyleProp(line.Style, StylePropLineStyle, ld);
                }
            }

            return line;
        }

        /// <summary>
        /// Builds a Rectangle as a container area. When its Height is Auto, because it is missing
        /// or unparsable, the area is recorded as able to grow and shrink; LoadTablixBody reads
        /// these flags when a row height applies. KeepTogether selects SplitIfLarge over
        /// SplitIfNeeded, and OmitBorderOnPageBreak selects BordersSplitMode.None over Square.
        /// </summary>
        internal RenderObject LoadRectangle(XmlNode node)
        {
            RenderArea area = new RenderArea(Document);
            LoadReportItemCommonProps(area, node);
            if (area.Height.IsAuto)
            {
                SetRenderObjectProps(area, true, true);
            }

            LoadReportItems(node, "ReportItems", area.Children);

            LoadPageBreak(node, "PageBreak", area);

            bool keepTogether = GetBool(node, "KeepTogether", false);
            area.SplitVertBehavior = keepTogether ? SplitBehaviorEnum.SplitIfLarge : SplitBehaviorEnum.SplitIfNeeded;
            area.BordersSplitVertMode = GetBool(node, "OmitBorderOnPageBreak", false) ? BordersSplitMode.None : BordersSplitMode.Square;

            return area;
        }

        /// <summary>
        /// Reads only the first Action under ActionInfo/Actions. Hyperlink becomes a file link
        /// target and BookmarkLink an anchor link target, both through GetExprText so that
        /// expressions get the tag delimiters. Any other action content warns and gives no link; a
        /// missing action gives no link silently.
        /// </summary>
        private C1LinkTarget LoadLinkTarget(XmlNode parentNode)
        {
            XmlNode node = SelectSingleNode(parentNode, @"ActionInfo\Actions\Action");
            if (node == null)
            {
                return null;
            }

            XmlNode hyper = SelectSingleNode(node, "Hyperlink");
            if (hyper != null)
            {
                return new C1LinkTargetFile(GetExprText(hyper.InnerText));
            }
            XmlNode bookmark = SelectSingleNode(node, "BookmarkLink");
            if (bookmark != null)
            {
                return new C1LinkTargetAnchor(GetExprText(bookmark.InnerText));
            }

            AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownElementContent, GetNodePath(node));
            return null;
        }

        /// <summary>
        /// An item is collapsed only when its Visibility/Hidden element reads "true". An expression
        /// such as "=Parameters!Show.Value" is not "true" and leaves the item visible.
        /// </summary>
        private VisibilityEnum LoadVisibility(XmlNode parentNode, string propName)
        {
            XmlNode node = SelectSingleNode(parentNode, propName);
            if (node == null)
            {
                return VisibilityEnum.Visible;
            }

            if (GetBool(node, "Hidden", false))
            {
                return VisibilityEnum.Collapse;
            }
            return VisibilityEnum.Visible;
        }

        /// <summary>
        /// A non-empty Bookmark becomes an anchor whose name goes through GetExprText.
        /// </summary>
        private C1Anchor LoadAnchor(XmlNode parentNode)
        {
            string bookmark = GetString(parentNode, "Bookmark", null);
            if (string.IsNullOrEmpty(bookmark))
            {
                return null;
            }
            return new C1Anchor(GetExprText(bookmark));
        }

        /// <summary>
        /// Reads what every builder except the line shares: name, first link action, geometry (Auto
        /// where missing or invalid), ZIndex (0 by default), visibility, bookmark and style. The
        /// last step stores the geometry in the side table, so builders that later replace Height
        /// still keep the original values there.
        /// </summary>
        private void LoadReportItemCommonProps(RenderObject ro, XmlNode node)
        {
            string name = GetName(node);
            if (name != null)
            {
                ro.Name = name;
            }
            C1LinkTarget linkTarget = LoadLinkTarget(node);
            if (linkTarget != null)
            {
                ro.Hyperlink = new C1Hyperlink(linkTarget);
            }

            ro.X = GetSize(node, "Left", LengthBase.Auto);
            ro.Y = GetSize(node, "Top", LengthBase.Auto);
            ro.Width = GetSize(node, "Width", LengthBase.Auto);
            ro.Height = GetSize(node, "Height", LengthBase.Auto);
            ro.ZOrder = GetInt(node, "ZIndex", 0);

            ro.Visibility = LoadVisibility(node, "Visibility");

            var anchor = LoadAnchor(node);
            if (anchor != null)
            {
                ro.Anchors.Add(anchor);
            }

            LoadStyle(ro, node, "Style");

            SetRenderObjectProps(ro, ro.X.AsUnit, ro.Y.AsUnit, ro.Width.AsUnit, ro.Height.AsUnit);
        }

        /// <summary>
        /// Sends a report item element, by its exact name, to its builder. Any other element name
        /// returns null, which callers treat as no item.
        /// </summary>
        internal RenderObject LoadReportItem(XmlNode node)
        {
            switch (node.Name)
            {
                case "Textbox":
                    return LoadTextBox(node);
                case "Rectangle":
                    return LoadRectangle(node);
                case "Line":
                    return LoadLine(node);
                case "Image":
                    return LoadImage(node);
                case "Tablix":
                    return LoadTablix(node);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Writes one style property by these rules. A null value is written only when the
        /// property's default is not null. A string is stored as an expression when it starts with
        /// "=" and as a literal otherwise, whatever the default. Any other value is written only
        /// when it differs from the default, so matching values are never stored as explicit
        /// settings.
        /// </summary>
        private void SetStyleProp(Style style, int styleProp, object value)
        {
            if (value == null)
            {
                if (style.GetDefaultPropValue(styleProp) == null)
                {
                    return;
                }
                style.SetPropValue(styleProp, null);
            }
            else
            {
                string s = value as string;
                if (s != null)
                {
                    if (IsExpr(ref s))
                    {
                        style.SetPropExpr(styleProp, s);
                    }
                    else
                    {
                        style.SetPropValue(styleProp, s);
                    }
                }
                else
                {
                    if (!value.Equals(style.GetDefaultPropValue(styleProp)))
                    {
                        style.SetPropValue(styleProp, value);
                    }
                }
            }
        }

        /// <summary>
        /// Raw text of an RDL border; a null field means the element gave no value for it.
        /// </summary>
        private class Border
        {
            public string Color;
            public string Style;
            public string Width;
        }

        /// <summary>
        /// Reads a border element and fills its missing fields from parent. Example: a Border with
        /// Style Solid and Width 2pt, plus a LeftBorder with only a Color, gives the left side that
        /// color, Solid and 2pt. When the element is missing, the parent object itself is returned,
        /// so several sides may share one instance.
        /// </summary>
        private Border LoadBorder(XmlNode styleNode, string propName, Border parent)
        {
            XmlNode node = SelectSingleNode(styleNode, propName);
            if (node != null)
            {
                return new Border()
                {
                    Color = GetString(node, "Color", parent == null ? null : parent.Color),
                    Style = GetString(node, "Style", parent == null ? null : parent.Style),
                    Width = GetString(node, "Width", parent == null ? null : parent.Width)
                };
            }
            else
            {
                return parent;
            }
        }

        private LineDef CreateBorder(Border border)
        {
            // "None", "Default" and a missing style (the format's default, None) produce no line,
            // so the border property is left unset rather than forced off.
            if ((border == null) || (border.Style == null) || (border.Style == "None") || (border.Style == "Default"))
            {
                return null;
            }
            // Black and 1 point are used when Color or Width is missing or invalid. Double maps to
            // a solid line, since DashStyle has no double style, and an unknown style warns and
            // becomes solid.
            Color color = GetColor(border.Color, Utils.BlackColor.ToWpfColor());
            DashStyle dashStyle = (DashStyle)GetEnum(border.Style, DashStyle.Solid,
                "Dotted", DashStyle.Dot, "Dashed", DashStyle.Dash, "Solid", DashStyle.Solid,
                "Double", DashStyle.Solid, "DashDot", DashStyle.DashDot, "DashDotDot", DashStyle.DashDotDot);
            return new LineDef(GetSize(border.Width, new LengthAbs(1.0, UnitTypeEnum.Point)), color.FromWpfColor(), dashStyle);
        }

        /// <summary>
        /// Unlike SetStyleProp, this writes the line even when it equals the default; when there is
        /// no line, the property is left unchanged.
        /// </summary>
        private void SetBorder(Style style, int styleProp, Border border)
        {
            LineDef ld = CreateBorder(border);
            if (ld != null)
            {
                style.SetPropValue(styleProp, ld);
            }
        }

        private void LoadBorders(Style style, XmlNode styleNode)
        {
            // Each side starts from the shared Border element and may override it with its own
            // side element.
            Border b = LoadBorder(styleNode, "Border", null);
            Border l = LoadBorder(styleNode, "LeftBorder", b);
            Border t = LoadBorder(styleNode, "TopBorder", b);
            Border r = LoadBorder(styleNode, "RightBorder", b);
            Border u = LoadBorder(styleNode, "BottomBorder", b);
            SetBorder(style, StylePropBordersLeft, l);
            SetBorder(style, StylePropBordersTop, t);
            SetBorder(style, StylePropBordersRight, r);
            SetBorder(style, StylePropBordersBottom, u);
        }

        /// <summary>
        /// An expression is stored as such. Otherwise the text is parsed, with defaultValue used
        /// when it is missing or invalid, and written through SetStyleProp, so a color equal to the
        /// style default is not stored.
        /// </summary>
        private void SetStyleColor(Style style, int styleProp, XmlNode styleNode, string colorProp, Color defaultValue)
        {
            string s = GetString(styleNode, colorProp, null);
            if (IsExpr(ref s))
            {
                style.SetPropExpr(styleProp, s);
            }
            else
            {
                SetStyleProp(style, styleProp, GetColor(s, defaultValue));
            }
        }

        /// <summary>
        /// Applies one of three background forms. A hatch type other than Default or None is not
        /// drawn, and the plain background color is used instead. A gradient type gives a linear
        /// gradient brush. Otherwise only the plain color is set. Missing colors default to
        /// transparent.
        /// </summary>
        private void LoadBackground(Style style, XmlNode styleNode)
        {
            string backgroundHatchType = GetString(styleNode, "BackgroundHatchType", null);
            if (backgroundHatchType != null && backgroundHatchType != "Default" && backgroundHatchType != "None")
            {
                SetStyleColor(style, StylePropBackColor, styleNode, "BackgroundColor", Utils.TransparentColor.ToWpfColor());
                return;
            }
            string backgroundGradientType = GetString(styleNode, "BackgroundGradientType", null);
            if (backgroundGradientType != null && backgroundGradientType != "Default" && backgroundGradientType != "None")
            {
                Color backgroundColor = GetColor(styleNode, "BackgroundColor", Utils.TransparentColor.ToWpfColor());
                Color backgroundGradientEndColor = GetColor(styleNode, "BackgroundGradientEndColor", Utils.TransparentColor.ToWpfColor());
                // A gradient whose two colors are both transparent sets nothing at all, not even
                // the back color.
                if (Utils.IsColorTransparent(backgroundColor.FromWpfColor()) && Utils.IsColorTransparent(backgroundGradientEndColor.FromWpfColor()))
                {
                    return;
                }

                // LeftRight gives 0 degrees and TopBottom gives 90; any other gradient type warns
                // and uses 0.
                float angle = (float)GetEnum(backgroundGradientType, 0F, "LeftRight", 0F, "TopBottom", 90F);
                SetStyleProp(style, StylePropBackGradientBrush,
                    new LinearGradientBrush(backgroundColor, backgroundGradientEndColor, angle));
                return;
            }
            SetStyleColor(style, StylePropBackColor, styleNode, "BackgroundColor", Utils.TransparentColor.ToWpfColor());
        }

        /// <summary>
        /// Reads a BackgroundImage element. An External value is loaded from that file at import
        /// time, and an Embedded value is kept as an image name; an expression in either case goes
        /// to BackgroundImageExpr. A missing or empty Source or Value, or an unknown Source, warns
        /// and returns before any repeat or position setting is written.
        /// </summary>
        private void LoadBackgroundImage(Style style, XmlNode styleNode)
        {
            XmlNode node = SelectSingleNode(styleNode, "BackgroundImage");
            if (node == null)
            {
                return;
            }

            string source = GetString(node, "Source", null);
            if (string.IsNullOrEmpty(source))
            {
                AddWarning(WarningLevel.Medium, Strings.XmlImporterBase.ChildNodeNotFound, "Source", GetNodePath(node));
                return;
            }
            string value = GetString(node, "Value", null);
            if (string.IsNullOrEmpty(value))
            {
                AddWarning(WarningLevel.Medium, Strings.XmlImporterBase.ChildNodeNotFound, "Value", GetNodePath(node));
                return;
            }

            switch (source)
            {
                case "External":
                    if (IsExpr(ref value))
                    {
                        style.BackgroundImageExpr = value;
                    }
                    else
                    {
                        SetStyleProp(style, StylePropBackImage, GetImage(value));
                    }
                    break;
                case "Embedded":
                    if (IsExpr(ref value))
                    {
                        style.BackgroundImageExpr = value;
                    }
                    else
                    {
                        style.BackgroundImageName = value;
                    }
                    break;
                default:
                    AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownElementValue, source, "Source", GetNodePath(node));
                    return;
            }

            // Each repeat mode sets all five tiling and stretch flags together, so nothing from an
            // earlier setting mixes with the chosen mode. A missing BackgroundRepeat counts as
            // Repeat, and an unknown value warns and then tiles in both directions.
            string repeat = GetString(node, "BackgroundRepeat", "Repeat");
            switch (repeat)
            {
                case "Default":
                case "Repeat":
                    SetStyleProp(style, StylePropBackImageTileHorz, true);
                    SetStyleProp(style, StylePropBackImageTileVert, true);
                    SetStyleProp(style, StylePropBackImageStretchHorz, false);
                    SetStyleProp(style, StylePropBackImageStretchVert, false);
                    SetStyleProp(style, StylePropBackImageKeepAspectRatio, false);
                    break;
                case "RepeatX":
                    SetStyleProp(style, StylePropBackImageTileHorz, true);
                    SetStyleProp(style, StylePropBackImageTileVert, false);
                    SetStyleProp(style, StylePropBackImageStretchHorz, false);
                    SetStyleProp(style, StylePropBackImageStretchVert, false);
                    SetStyleProp(style, StylePropBackImageKeepAspectRatio, false);
                    break;
                case "RepeatY":
                    SetStyleProp(style, StylePropBackImageTileHorz, false);
                    SetStyleProp(style, StylePropBackImageTileVert, true);
                    SetStyleProp(style, StylePropBackImageStretchHorz, false);
                    SetStyleProp(style, StylePropBackImageStretchVert, false);
                    SetStyleProp(style, StylePropBackImageKeepAspectRatio, false);
                    break;
                case "Fit":
                    SetStyleProp(style, StylePropBackImageTileHorz, false);
                    SetStyleProp(style, StylePropBackImageTileVert, false);
                    SetStyleProp(style, StylePropBackImageStretchHorz, true);
                    SetStyleProp(style, StylePropBackImageStretchVert, true);
                    SetStyleProp(style, StylePropBackImageKeepAspectRatio, false);
                    break;
                case "Clip":
                    SetStyleProp(style, StylePropBackImageTileHorz, false);
                    SetStyleProp(style, StylePropBackImageTileVert, false);
                    SetStyleProp(style, StylePropBackImageStretchHorz, true);
                    SetStyleProp(style, StylePropBackImageStretchVert, true);
                    SetStyleProp(style, StylePropBackImageKeepAspectRatio, true);
                    break;
                default:
                    AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownElementValue, repeat, "BackgroundRepeat", GetNodePath(node));
                    SetStyleProp(style, StylePropBackImageTileHorz, true);
                    SetStyleProp(style, StylePropBackImageTileVert, true);
                    SetStyleProp(style, StylePropBackImageStretchHorz, false);
                    SetStyleProp(style, StylePropBackImageStretchVert, false);
                    SetStyleProp(style, StylePropBackImageKeepAspectRatio, false);
                    break;
            }

            // A missing Position counts as Center. A single side name centres the other axis; for
            // example, Left gives left and vertically centred. An unknown value warns and centres
            // both axes.
            string position = GetString(node, "Position", "Center");
            switch (position)
            {
                case "Left":
                    SetStyleProp(style, StylePropBackImageAlignHorz, ImageAlignHorzEnum.Left);
                    SetStyleProp(style, StylePropBackImageAlignVert, ImageAlignVertEnum.Center);
                    break;
                case "Default":
                case "Center":
                    SetStyleProp(style, StylePropBackImageAlignHorz, ImageAlignHorzEnum.Center);
                    SetStyleProp(style, StylePropBackImageAlignVert, ImageAlignVertEnum.Center);
                    break;
                case "Right":
                    SetStyleProp(style, StylePropBackImageAlignHorz, ImageAlignHorzEnum.Right);
                    SetStyleProp(style, StylePropBackImageAlignVert, ImageAlignVertEnum.Center);
                    break;
                case "Top":
                    SetStyleProp(style, StylePropBackImageAlignHorz, ImageAlignHorzEnum.Center);
                    SetStyleProp(style, StylePropBackImageAlignVert, ImageAlignVertEnum.Top);
                    break;
                case "TopLeft":
                    SetStyleProp(style, StylePropBackImageAlignHorz, ImageAlignHorzEnum.Left);
                    SetStyleProp(style, StylePropBackImageAlignVert, ImageAlignVertEnum.Top);
                    break;
                case "TopRight":
                    SetStyleProp(style, StylePropBackImageAlignHorz, ImageAlignHorzEnum.Right);
                    SetStyleProp(style, StylePropBackImageAlignVert, ImageAlignVertEnum.Top);
                    break;
                case "Bottom":
                    SetStyleProp(style, StylePropBackImageAlignHorz, ImageAlignHorzEnum.Center);
                    SetStyleProp(style, StylePropBackImageAlignVert, ImageAlignVertEnum.Bottom);
                    break;
                case "BottomLeft":
                    SetStyleProp(style, StylePropBackImageAlignHorz, ImageAlignHorzEnum.Left);
                    SetStyleProp(style, StylePropBackImageAlignVert, ImageAlignVertEnum.Bottom);
                    break;
                case "BottomRight":
                    SetStyleProp(style, StylePropBackImageAlignHorz, ImageAlignHorzEnum.Right);
                    SetStyleProp(style, StylePropBackImageAlignVert, ImageAlignVertEnum.Bottom);
                    break;
                default:
                    AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownElementValue, position, "Position", GetNodePath(node));
                    SetStyleProp(style, StylePropBackImageAlignHorz, ImageAlignHorzEnum.Center);
                    SetStyleProp(style, StylePropBackImageAlignVert, ImageAlignVertEnum.Center);
                    break;
            }
        }

        /// <summary>
        /// Reads font settings. Only Italic is applied from FontStyle, and styles other than
        /// Default and Normal warn. FontFamily defaults to Arial and, being a string, is always
        /// written. FontSize defaults to 10pt and is either kept as an expression or converted to
        /// points. SemiBold and heavier weights set bold, lighter ones set nothing, and
        /// TextDecoration supports underline and strikeout.
        /// </summary>
        private void LoadFont(Style style, XmlNode styleNode)
        {
            string fontStyle = GetString(styleNode, "FontStyle", "Default");
            if (fontStyle != "Default" && fontStyle != "Normal")
            {
                if (fontStyle == "Italic")
                {
                    SetStyleProp(style, StylePropFontItalic, true);
                }
                else
                {
                    AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownElementValue, fontStyle, "FontStyle", GetNodePath(styleNode));
                }
            }

            SetStyleProp(style, StylePropFontFamily, GetString(styleNode, "FontFamily", "Arial"));
            string fontSizeString = GetString(styleNode, "FontSize", "10pt");
            if (IsExpr(ref fontSizeString))
            {
                style.FontSizeExpr = fontSizeString;
            }
            else
            {
                // Example: "12pt" stores 12, and a size that fails to parse warns and stores 10.
                SetStyleProp(style, StylePropFontSize, (float)GetSize(fontSizeString, UnitTypeEnum.Point, 10.0));
            }

            string fontWeight = GetString(styleNode, "FontWeight", "Default");
            switch (fontWeight)
            {
                case "Default":
                case "Thin":
                case "ExtraLight":
                case "Normal":
                case "Medium":
                    break;
                case "SemiBold":
                case "Bold":
                case "ExtraBold":
                case "Heavy":
                    SetStyleProp(style, StylePropFontBold, true);
                    break;
                default:
                    AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownElementValue, fontWeight, "FontWeight", GetNodePath(styleNode));
                    break;
            }

            string textDecoration = GetString(styleNode, "TextDecoration", "Default");
            switch (textDecoration)
            {
                case "Underline":
                    SetStyleProp(style, StylePropFontUnderline, true);
                    break;
                case "LineThrough":
                    SetStyleProp(style, StylePropFontStrikeout, true);
                    break;
                case "Default":
                case "None":
                    break;
                default:
                    AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownElementValue, textDecoration, "TextDecoration", GetNodePath(styleNode));
                    break;
            }
        }

        /// <summary>
        /// Shadow color used when ShadowColor is missing or cannot be parsed.
        /// </summary>
        private static readonly Color s_DefShadowColor = Color.FromRgb(0, 0, 127);

        /// <summary>
        /// A shadow is applied only when ShadowOffset parses to a non-empty absolute length, and
        /// its color is read only in that case.
        /// </summary>
        private void LoadShadow(Style style, XmlNode prop)
        {
            LengthAbs shadow = GetSize(prop, "ShadowOffset", LengthAbs.Predefined.Empty) as LengthAbs;
            if ((shadow != null) && (!shadow.IsEmpty))
            {
                SetStyleProp(style, StylePropShadowSize, shadow);
                SetStyleColor(style, StylePropShadowColor, prop, "ShadowColor", s_DefShadowColor);
            }
        }

        /// <summary>
        /// Applies each part of an RDL Style element to a style, in a fixed order. The foreground
        /// color defaults to black. A missing padding gives null, which SetStyleProp writes only
        /// when the padding default is not null.
        /// </summary>
        private void LoadStyle(Style style, XmlNode prop)
        {
            LoadBorders(style, prop);
            LoadBackground(style, prop);
            LoadBackgroundImage(style, prop);
            LoadFont(style, prop);
            SetStyleColor(style, StylePropForeColor, prop, "Color", Utils.BlackColor.ToWpfColor());
            SetStyleProp(style, StylePropPaddingLeft, GetSize(prop, "PaddingLeft", null));
            SetStyleProp(style, StylePropPaddingTop, GetSize(prop, "PaddingTop", null));
            SetStyleProp(style, StylePropPaddingRight, GetSize(prop, "PaddingRight", null));
            SetStyleProp(style, StylePropPaddingBottom, GetSize(prop, "PaddingBottom", null));

            // General and Default map to left and top; a missing TextAlign or VerticalAlign gives
            // left or top without a warning.
            AlignHorzEnum horzAlign = (AlignHorzEnum)
                GetEnum(prop, "TextAlign", AlignHorzEnum.Left, false, "Default", AlignHorzEnum.Left, "General", AlignHorzEnum.Left, "Left", AlignHorzEnum.Left, "Center", AlignHorzEnum.Center, "Right", AlignHorzEnum.Right);
            AlignVertEnum vertAlign = (AlignVertEnum)
                GetEnum(prop, "VerticalAlign", AlignVertEnum.Top, false, "Default", AlignVertEnum.Top, "Top", AlignVertEnum.Top, "Middle", AlignVertEnum.Center, "Bottom", AlignVertEnum.Bottom);
            // Vertical text is rotated by 270 degrees, and its vertical alignment is swapped: Top
            // becomes Bottom, Bottom becomes Top, and Middle stays. Any writing mode other than
            // Horizontal, Default and Vertical is treated as horizontal without a warning.
            string writingMode = GetString(prop, "WritingMode", "Default");
            switch (writingMode)
            {
                case "Horizontal":
                case "Default":
                    break;
                case "Vertical":
                    SetStyleProp(style, StylePropTextAlignHorz, horzAlign);
                    switch (vertAlign)
                    {
                        case AlignVertEnum.Top:
                            vertAlign = AlignVertEnum.Bottom;
                            break;
                        case AlignVertEnum.Bottom:
                            vertAlign = AlignVertEnum.Top;
                            break;
                        default:
                            break;
                    }
                    style.TextAngle = 270;
                    break;
            }

            SetStyleProp(style, StylePropTextAlignHorz, horzAlign);
            SetStyleProp(style, StylePropTextAlignVert, vertAlign);

            LoadShadow(style, prop);
        }

        /// <summary>
        /// The three overloads look up the named Style child and apply it when present. A missing
        /// child leaves the style untouched, and each overload returns true.
        /// </summary>
        private bool LoadStyle(RenderObject ro, XmlNode parentNode, string propName)
        {
            XmlNode node = SelectSingleNode(parentNode, propName);
            if (node != null)
            {
                LoadStyle(ro.Style, node);
            }
            return true;
        }

        private bool LoadStyle(ParagraphObject po, XmlNode parentNode, string propName)
        {
            XmlNode node = SelectSingleNode(parentNode, propName);
            if (node != null)
            {
                LoadStyle(po.Style, node);
            }
            return true;
        }

        private bool LoadStyle(Style style, XmlNode parentNode, string propName)
        {
            XmlNode node = SelectSingleNode(parentNode, propName);
            if (node != null)
            {
                LoadStyle(style, node);
            }
            return true;
        }

        /// <summary>
        /// Adds each SortExpression under the member's SortExpressions. The Value has its leading
        /// "=" removed, and an empty or missing Value warns and is skipped. Direction defaults to
        /// Ascending without a warning.
        /// </summary>
        private void LoadSorting(C1DataBinding dataBinding, XmlNode parentNode, string propName)
        {
            XmlNode node = SelectSingleNode(parentNode, propName);
            if (node == null)
            {
                return;
            }

            foreach (XmlNode sortNode in SelectNodes(node, "SortExpression"))
            {
                string expression = GetExpr(sortNode, "Value");
                if (string.IsNullOrEmpty(expression))
                {
                    AddWarning(WarningLevel.Medium, Strings.XmlImporterBase.ChildNodeNotFound, "Value", GetNodePath(sortNode));
                    continue;
                }
                SortDirectionEnum direction = (SortDirectionEnum)GetEnum(sortNode, "Direction", SortDirectionEnum.Ascending, false, "Ascending", SortDirectionEnum.Ascending, "Descending", SortDirectionEnum.Descending);
                dataBinding.Sorting.Expressions.Add(expression, direction);
            }
        }

        /// <summary>
        /// Maps a group's page break to GroupPageBreakBehavior. An unknown value warns and gives
        /// None, and a missing break leaves the behavior unchanged.
        /// </summary>
        private void LoadTablixPageBreak(XmlNode parentNode, string propName, TableVectorGroup tvg)
        {
            string pageBreak = GetPageBreak(parentNode, propName);
            if (string.IsNullOrEmpty(pageBreak))
                return;

            tvg.PageBreakBehavior = (GroupPageBreakBehavior)GetEnum(pageBreak, GroupPageBreakBehavior.None, "Start", GroupPageBreakBehavior.Start, "StartAndEnd", GroupPageBreakBehavior.StartAndEnd, "Between", GroupPageBreakBehavior.Between, "End", GroupPageBreakBehavior.End);
        }

        /// <summary>
        /// Walks one member of the row or column hierarchy recursively. curPos is the next table
        /// vector (row or column index) to assign and advances as leaves are placed. curHeaderPos
        /// is the header slot for this depth, where the member's header cell goes. A leaf takes one
        /// vector, and a parent covers the vectors taken by all its children. That range becomes a
        /// TableVectorGroup, which a Group element binds to the data set.
        /// </summary>
        private void LoadTablixMember(XmlNode memberNode, TableVectorCollection vectors, ref int curPos, int curHeaderPos, int curLevel, DataSet dataSet)
        {
            // An empty member element (a static member) takes one position but has no header and
            // no group.
            if (memberNode.ChildNodes.Count == 0)
            {
                curPos++;
                return;
            }
            // startPos marks the first vector of this member's range.
            int startPos = curPos;

            XmlNode headerNode = SelectSingleNode(memberNode, "TablixHeader");
            if (headerNode != null)
            {
                // Only the first report item inside CellContents becomes the header cell, placed
                // at vector curPos and header slot curHeaderPos.
                XmlNodeList cellContentsNodeList = SelectNodes(headerNode, "CellContents\\*");
                if (cellContentsNodeList != null && cellContentsNodeList.Count > 0)
                {
                    RenderObject ro = LoadReportItem(cellContentsNodeList[0]);
                    if (ro != null)
                        vectors.FindOrCreateVector(curPos).GetCell(curHeaderPos).RenderObject = ro;
                }
                // Nested members put their headers one slot further in.
                curHeaderPos++;
            }

            XmlNodeList nestedMemberNodeList = SelectNodes(memberNode, @"TablixMembers\TablixMember");
            if (nestedMemberNodeList.Count > 0)
            {
                foreach (XmlNode nestedMemberNode in nestedMemberNodeList)
                {
                    LoadTablixMember(nestedMemberNode, vectors, ref curPos, curHeaderPos, curLevel + 1, dataSet);
                }
            }
            else
                curPos++;

            TableVectorGroup tvg;
            // Each member needs its own group, but its range may already be taken, for instance by
            // a single child covering the same vectors. Example: a child group at position 2 with
            // count 1 exists, so the parent adds a hidden vector at 3 and gets position 2 with
            // count 2.
            if (vectors.Groups.FindGroup(startPos, curPos - startPos) == null)
                tvg = vectors.Groups[startPos, curPos - startPos];
            else
            {
                // Before the end of the collection a vector is inserted first; at the end
                // FindOrCreateVector creates it.
                if (curPos < vectors.Count)
                    vectors.Insert(curPos);
                vectors.FindOrCreateVector(curPos).Visible = false;
                curPos++;
                tvg = vectors.Groups[startPos, curPos - startPos];
            }

            // A Group without GroupExpressions still gets the data set and its name, so it binds
            // data without grouping.
            XmlNode groupNode = SelectSingleNode(memberNode, "Group");
            if (groupNode != null)
            {
                tvg.DataBinding.DataSource = dataSet;
                tvg.DataBinding.Name = GetName(groupNode);
                XmlNodeList groupExpressionNodeList = SelectNodes(groupNode, @"GroupExpressions\GroupExpression");
                if (groupExpressionNodeList != null && groupExpressionNodeList.Count > 0)
                {
                    foreach (XmlNode groupExpressionNode in groupExpressionNodeList)
                    {
                        tvg.DataBinding.Grouping.Expressions.Add(GetExpr(groupExpressionNode));
                    }
                    // When the grouped member has a header, the header slot it used becomes the
                    // group's span vector. The first cell in that slot within the group's range
                    // that has content is set to Copy on a split: vertical splits for row groups,
                    // horizontal splits for column groups.
                    if (headerNode != null)
                    {
                        int index = curHeaderPos - 1;
                        tvg.SpanVectors = new int[] { index };
                        // Rows and columns swap cell coordinates: for row groups the group
                        // position is the row and the header slot the column; for column groups it
                        // is the reverse.
                        if (vectors == vectors.Owner.Rows)
                        {
                            for (int i = 0; i < tvg.Count; i++)
                            {
                                TableCell tc = vectors.Owner.Cells.FindCell(tvg.Position + i, index);
                                if (tc != null && tc.RenderObject != null)
                                {
                                    tc.VertSplitBehavior = CellSplitBehaviorEnum.Copy;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < tvg.Count; i++)
                            {
                                TableCell tc = vectors.Owner.Cells.FindCell(index, tvg.Position + i);
                                if (tc != null && tc.RenderObject != null)
                                {
                                    tc.HorzSplitBehavior = CellSplitBehaviorEnum.Copy;
                                    break;
                                }
                            }
                        }
                    }
                }
                // The page break and label come from the Group element, but sorting comes from the
                // member itself. DocumentMapLabel becomes outline text through GetExprText.
                LoadTablixPageBreak(groupNode, "PageBreak", tvg);
                LoadSorting(tvg.DataBinding, memberNode, "SortExpressions");
                string outlineText = GetString(groupNode, "DocumentMapLabel", null);
                if (!string.IsNullOrEmpty(outlineText))
                    tvg.DataBinding.OutlineText = GetExprText(outlineText);
            }
        }

        private static readonly LengthAbs s_DefColumnWidth = new LengthAbs(25, UnitTypeEnum.Mm);
        private static readonly LengthAbs s_DefRowHeight = new LengthAbs(15, UnitTypeEnum.Mm);

        /// <summary>
        /// Column members are numbered after the header columns made by the row hierarchy, so
        /// headerCount here is the count returned by LoadHeaderRows. Every top member starts at
        /// header slot 0.
        /// </summary>
        private void LoadColumnTablixMembers(RenderTable table, XmlNode tableNode, DataSet dataSet, int headerCount)
        {
            XmlNodeList memberNodeList = SelectNodes(tableNode, @"TablixColumnHierarchy\TablixMembers\TablixMember");
            int curPos = headerCount;

            foreach (XmlNode memberNode in memberNodeList)
            {
                LoadTablixMember(memberNode, table.Cols, ref curPos, 0, 1, dataSet);
            }
        }

        /// <summary>
        /// Row members are numbered after the header rows made by the column hierarchy, as counted
        /// by LoadHeaderCols.
        /// </summary>
        private void LoadRowTablixMembers(RenderTable table, XmlNode tableNode, DataSet dataSet, int headerCount)
        {
            XmlNodeList memberNodeList = SelectNodes(tableNode, @"TablixRowHierarchy\TablixMembers\TablixMember");

            int curPos = headerCount;
            foreach (XmlNode memberNode in memberNodeList)
            {
                LoadTablixMember(memberNode, table.Rows, ref curPos, 0, 1, dataSet);
            }
        }

        /// <summary>
        /// Copies the TablixBody into the table, offset by the header counts: body row i goes to
        /// table row i + colHeaderCount, and body column j to table column j + rowHeaderCount.
        /// Example: two column header rows and one row header column put body cell (0, 0) at table
        /// cell (2, 1). Column widths come from TablixColumn and default to Auto.
        /// </summary>
        private void LoadTablixBody(RenderTable table, XmlNode parentNode, string propName, int rowHeaderCount, int colHeaderCount)
        {
            XmlNode node = SelectSingleNode(parentNode, propName);
            if (node == null)
            {
                return;
            }

            XmlNodeList columnNodes = SelectNodes(node, @"TablixColumns\TablixColumn");
            int cols = columnNodes.Count;
            for (int j = 0; j < cols; j++)
            {
                table.Cols[rowHeaderCount + j].Width = GetSize(columnNodes[j], "Width", LengthBase.Auto);
            }

            XmlNodeList rowNodes = SelectNodes(node, @"TablixRows\TablixRow");
            int rows = rowNodes.Count;
            for (int i = 0; i < rows; i++)
            {
                XmlNodeList cellNodes = SelectNodes(rowNodes[i], @"TablixCells\TablixCell");

                RenderObject ro = null;

                // Cell j goes to body column j, whatever spans the earlier cells had. Within
                // CellContents, ColSpan and RowSpan elements set the spans (read with 1 as the
                // default), and the last report item element wins.
                for (int j = 0; j < cellNodes.Count; j++)
                {
                    int curRowSpan = 1;
                    int curColSpan = 1;
                    ro = null;

                    foreach (XmlNode curCellNode in SelectNodes(cellNodes[j], @"CellContents\*"))
                    {
                        switch (curCellNode.Name)
                        {
                            case "ColSpan":
                                curColSpan = GetInt(curCellNode, 1);
                                break;
                            case "RowSpan":
                                curRowSpan = GetInt(curCellNode, 1);
                                break;
                            default:
                                ro = LoadReportItem(curCellNode);
                                break;
                        }
                    }

                    // A table cell is touched only when there is content or a span, so empty body
                    // cells are left alone.
                    if (ro != null || curRowSpan != 1 || curColSpan != 1)
                    {
                        TableCell curTableCell = table.Cells[i + colHeaderCount, j + rowHeaderCount];
                        curTableCell.RenderObject = ro;
                        curTableCell.SpanCols = curColSpan;
                        curTableCell.SpanRows = curRowSpan;
                    }
                }
            }

            // Row heights are applied after all cells exist, and only an absolute row height is
            // used. Each content object's height becomes BuildSize of that height with the flags
            // in the side table. Example: a text box with default flags in a 6 mm row gets Max(6
            // mm, Auto), while an object with no recorded flags gets a fixed 6 mm.
            for (int i = 0; i < rows; i++)
            {
                LengthBase height = GetSize(rowNodes[i], "Height", LengthBase.Auto);
                if (height.IsAbs)
                {
                    for (int j = 0; j < cols; j++)
                    {
                        TableCell tc = table.Cells.FindCell(i + colHeaderCount, j + rowHeaderCount);
                        if (tc != null && tc.RenderObject != null)
                        {
                            RenderObjectProps rop = GetRenderObjectProps(tc.RenderObject);
                            tc.RenderObject.Height = BuildSize(height, rop.CanGrow, rop.CanShrink);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts header rows by following the first member at each level of the column hierarchy.
        /// Each level with a TablixHeader is one header row, sized from its Size. Only that first
        /// branch is followed, so the count is its header depth.
        /// </summary>
        private int LoadHeaderCols(RenderTable table, XmlNode tableNode)
        {
            int idx = 0;
            XmlNode node = SelectSingleNode(tableNode, @"TablixColumnHierarchy\TablixMembers\TablixMember");
            while (node != null)
            {
                XmlNode headerNode = SelectSingleNode(node, "TablixHeader");
                if (headerNode != null)
                {
                    table.Rows[idx].Height = GetSize(headerNode, "Size", LengthBase.Auto);
                    idx++;
                }
                node = SelectSingleNode(node, @"TablixMembers\TablixMember");
            }
            return idx;
        }

        /// <summary>
        /// Same walk for the row hierarchy: each header level is one header column whose width
        /// comes from Size.
        /// </summary>
        private int LoadHeaderRows(RenderTable table, XmlNode tableNode)
        {
            int idx = 0;
            XmlNode node = SelectSingleNode(tableNode, @"TablixRowHierarchy\TablixMembers\TablixMember");
            while (node != null)
            {
                XmlNode headerNode = SelectSingleNode(node, "TablixHeader");
                if (headerNode != null)
                {
                    table.Cols[idx].Width = GetSize(headerNode, "Size", LengthBase.Auto);
                    idx++;
                }
                node = SelectSingleNode(node, @"TablixMembers\TablixMember");
            }
            return idx;
        }

        /// <summary>
        /// Builds a Tablix as an unclipped table. The RDL width and height are read as common props
        /// and then replaced by Auto; the side table keeps the originals. Header counts come first
        /// because both the body and the members use them as offsets. A missing or unknown
        /// DataSetName warns, and the groups are then bound to null.
        /// </summary>
        internal RenderObject LoadTablix(XmlNode node)
        {
            RenderTable result = new RenderTable(Document);
            result.Clip = false;

            LoadReportItemCommonProps(result, node);

            result.Width = Unit.Auto;
            result.Height = Unit.Auto;
            int headerColsCount = LoadHeaderCols(result, node);
            int headerRowsCount = LoadHeaderRows(result, node);
            LoadTablixBody(result, node, "TablixBody", headerRowsCount, headerColsCount);

            DataSet dataSet = null;
            string s = GetString(node, "DataSetName", null);
            if (!string.IsNullOrEmpty(s))
            {
                dataSet = Document.DataSchema.DataSets.FindByName(s);
                if (dataSet == null)
                    AddWarning(WarningLevel.Medium, Strings.RdlImporter.ObjectNotFound, s);
            }
            else
                AddWarning(WarningLevel.Medium, Strings.XmlImporterBase.ChildNodeNotFound, "DataSetName", GetNodePath(node));

            LoadColumnTablixMembers(result, node, dataSet, headerRowsCount);
            LoadRowTablixMembers(result, node, dataSet, headerColsCount);

            return result;
        }

        /// <summary>
        /// Shared set-up for each text box form. CanGrow defaults to true and CanShrink to false;
        /// both go into the side table, and the height read from the RDL is rebuilt with BuildSize.
        /// Example: Height 6 mm with the defaults becomes Max(6 mm, Auto). KeepTogether selects
        /// SplitIfLarge over SplitIfNeeded.
        /// </summary>
        private void LoadTextBoxCommonProps(RenderObject ro, XmlNode node)
        {
            LoadReportItemCommonProps(ro, node);
            bool canGrow = GetBool(node, "CanGrow", true);
            bool canShrink = GetBool(node, "CanShrink", false);
            SetRenderObjectProps(ro, canGrow, canShrink);
            ro.Height = BuildSize(ro.Height.AsUnit, canGrow, canShrink);
            bool keepTogether = GetBool(node, "KeepTogether", false);
            ro.SplitVertBehavior = keepTogether ? SplitBehaviorEnum.SplitIfLarge : SplitBehaviorEnum.SplitIfNeeded;
        }

        /// <summary>
        /// Maps paragraph indents and spacing onto the text object's style, skipping each one that
        /// is missing. LeftIndent and RightIndent become padding, HangingIndent becomes the text
        /// indent, and SpaceBefore and SpaceAfter become top and bottom spacing. The paragraph's
        /// Style is applied afterwards, so a padding it sets replaces an indent.
        /// </summary>
        private void LoadTextBoxParagraphProps(RenderTextBase rt, XmlNode node)
        {
            LengthBase leftIndent = GetSize(node, "LeftIndent", LengthAbs.Predefined.Empty);
            if (!leftIndent.IsEmpty)
            {
                rt.Style.Padding.Left = leftIndent;
            }
            LengthBase rightIndent = GetSize(node, "RightIndent", LengthAbs.Predefined.Empty);
            if (!rightIndent.IsEmpty)
            {
                rt.Style.Padding.Right = rightIndent;
            }
            LengthBase hangingIndent = GetSize(node, "HangingIndent", LengthAbs.Predefined.Empty);
            if (!hangingIndent.IsEmpty)
            {
                rt.Style.TextIndent = hangingIndent;
            }
            LengthBase spaceBefore = GetSize(node, "SpaceBefore", LengthAbs.Predefined.Empty);
            if (!spaceBefore.IsEmpty)
            {
                rt.Style.Spacing.Top = spaceBefore;
            }
            LengthBase spaceAfter = GetSize(node, "SpaceAfter", LengthAbs.Predefined.Empty);
            if (!spaceAfter.IsEmpty)
            {
                rt.Style.Spacing.Bottom = spaceAfter;
            }

            LoadStyle(rt, node, "Style");
        }

        /// <summary>
        /// Produces the text and link of a text run. EvaluationMode Expression wraps the value in
        /// tag delimiters as written. Constant keeps it literal, even when it starts with "=". With
        /// no attribute, GetExprText decides by a leading "=". Example: "=Fields!Name.Value" with
        /// no attribute gives TagOpenParen + "Fields!Name.Value" + TagCloseParen.
        /// </summary>
        private void LoadTextBoxTextRunProps(XmlNode node, out string text, out C1LinkTarget linkTarget)
        {
            linkTarget = LoadLinkTarget(node);
            string value = GetString(node, "Value", null);
            XmlAttribute evalModeAttr = node.Attributes["EvaluationMode"];
            string mode = evalModeAttr == null ? null : evalModeAttr.Value;
            if (mode == "Expression")
            {
                text = string.Format(@"{0}{1}{2}", Document.TagOpenParen, value, Document.TagCloseParen);
            }
            else if (mode == "Constant")
            {
                text = value;
            }
            else
            {
                text = GetExprText(value);
            }
        }

        /// <summary>
        /// Used for at most one paragraph with at most one run. Styles are applied in layers to the
        /// same object: text box, then paragraph, then run. Each layer runs the full LoadStyle,
        /// which also writes its own defaults such as the Arial font family, so a later layer can
        /// reset values an earlier one set. A run's link replaces any link from the text box's
        /// actions.
        /// </summary>
        private RenderObject LoadTextBoxAsRenderText(XmlNode node, XmlNode paragraphNode, XmlNode textRunNode)
        {
            RenderText rt = new RenderText(Document);
            LoadTextBoxCommonProps(rt, node);
            if (paragraphNode != null)
            {
                LoadTextBoxParagraphProps(rt, paragraphNode);
            }
            if (textRunNode != null)
            {
                string text;
                C1LinkTarget linkTarget;
                LoadTextBoxTextRunProps(textRunNode, out text, out linkTarget);
                rt.Text = text;
                if (linkTarget != null)
                {
                    rt.Hyperlink = new C1Hyperlink(linkTarget);
                }
                LoadStyle(rt, textRunNode, "Style");
            }
            return rt;
        }

        /// <summary>
        /// Used for one paragraph with several runs: each run becomes a ParagraphText with its own
        /// text, link and style, added in document order.
        /// </summary>
        private RenderObject LoadTextBoxAsRenderParagraph(XmlNode node, XmlNode paragraphNode, XmlNodeList textRuns)
        {
            RenderParagraph rp = new RenderParagraph(Document);
            LoadTextBoxCommonProps(rp, node);
            if (paragraphNode != null)
            {
                LoadTextBoxParagraphProps(rp, paragraphNode);
            }
            if (textRuns != null)
            {
                foreach (XmlNode textRunNode in textRuns)
                {
                    string text;
                    C1LinkTarget linkTarget;
                    ParagraphText pt = new ParagraphText();
                    LoadTextBoxTextRunProps(textRunNode, out text, out linkTarget);
                    pt.Text = text;
                    if (linkTarget != null)
                    {
                        pt.Hyperlink = new C1Hyperlink(linkTarget);
                    }
                    LoadStyle(pt, textRunNode, "Style");
                    rp.Content.Add(pt);
                }
            }
            return rp;
        }

        /// <summary>
        /// Used for several paragraphs: an area holds one paragraph object per Paragraph, each
        /// allowed to split and each built the same way as the single-paragraph form.
        /// </summary>
        private RenderObject LoadTextBoxAsRenderArea(XmlNode node, XmlNodeList paragraphs)
        {
            RenderArea ra = new RenderArea(Document);
            LoadTextBoxCommonProps(ra, node);
            foreach (XmlNode paragraphNode in paragraphs)
            {
                RenderParagraph rp = new RenderParagraph(Document);
                rp.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
                LoadTextBoxParagraphProps(rp, paragraphNode);
                XmlNodeList textRuns = SelectNodes(paragraphNode, @"TextRuns\TextRun");
                if (textRuns != null)
                {
                    foreach (XmlNode textRunNode in textRuns)
                    {
                        string text;
                        C1LinkTarget linkTarget;
                        ParagraphText pt = new ParagraphText();
                        LoadTextBoxTextRunProps(textRunNode, out text, out linkTarget);
                        pt.Text = text;
                        if (linkTarget != null)
                        {
                            pt.Hyperlink = new C1Hyperlink(linkTarget);
                        }
                        LoadStyle(pt, textRunNode, "Style");
                        rp.Content.Add(pt);
                    }
                }
                ra.Children.Add(rp);
            }
            return ra;
        }

        /// <summary>
        /// Chooses a form from the text box's shape. More than one paragraph gives an area; one
        /// paragraph with at most one run gives a RenderText; one paragraph with several runs gives
        /// a RenderParagraph; no paragraphs gives an empty RenderText with only the common props.
        /// </summary>
        internal RenderObject LoadTextBox(XmlNode node)
        {
            XmlNodeList paragraphs = SelectNodes(node, @"Paragraphs\Paragraph");
            if (paragraphs.Count > 1)
            {
                return LoadTextBoxAsRenderArea(node, paragraphs);
            }
            else if (paragraphs.Count > 0)
            {
                XmlNodeList textRuns = SelectNodes(paragraphs[0], @"TextRuns\TextRun");
                if (textRuns.Count <= 1)
                {
                    return LoadTextBoxAsRenderText(node, paragraphs[0], textRuns.Count > 0 ? textRuns[0] : null);
                }
                return LoadTextBoxAsRenderParagraph(node, paragraphs[0], textRuns);
            }
            return LoadTextBoxAsRenderText(node, null, null);
        }

        /// <summary>
        /// Orders items for LoadBody by vertical position. A non-absolute Y sorts before any
        /// absolute one, and absolute values are compared in inches, with Math.Sign giving -1, 0 or
        /// 1. LoadBody sorts before it rewrites Y, so this compares the positions read from the
        /// RDL.
        /// </summary>
        private class SortComparer : IComparer<RenderObject>
        {
            public static readonly SortComparer s_Instance = new SortComparer();

            int IComparer<RenderObject>.Compare(RenderObject x, RenderObject y)
            {
                if (!x.Y.IsAbs)
                {
                    if (!y.Y.IsAbs)
                    {
                        return 0;
                    }
                    return -1;
                }
                if (!y.Y.IsAbs)
                {
                    return 1;
                }
                double vx = x.Document.ConvertUnit(x.Y, UnitTypeEnum.Inch);
                double vy = y.Document.ConvertUnit(y.Y, UnitTypeEnum.Inch);
                return Math.Sign(vx - vy);
            }
        }

        /// <summary>
        /// Mutable record of one object's RDL geometry and grow/shrink flags; new instances hold
        /// Auto geometry and both flags false.
        /// </summary>
        private class RenderObjectProps
        {
            public bool CanGrow = false;
            public bool CanShrink = false;
            public LengthBase X = LengthBase.Auto;
            public LengthBase Y = LengthBase.Auto;
            public LengthBase Width = LengthBase.Auto;
            public LengthBase Height = LengthBase.Auto;
        }
        /// <summary>
        /// The single default instance that GetRenderObjectProps returns for unknown objects; it is
        /// shared, so it must not be changed.
        /// </summary>
        private static readonly RenderObjectProps s_DefRenderObjectProps = new RenderObjectProps();

    }
}
