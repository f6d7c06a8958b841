/*
 * Converts a source report's chart object into a FlexReport ChartField. ApplyObjectFormat is the
 * entry point: after base formatting it decides once whether the chart is 3D, keeps that in _is3D,
 * then calls SetChartData, SetText and SetGrid in that order. Each later helper reads _is3D to
 * pick the 2D or 3D group, area or axes. SetChartData builds category groups, series groups and
 * series from the chart definition's condition and data fields, and GuessFormula turns summary
 * fields into aggregate expressions plus label text. SetGrid then applies chart type, grid lines,
 * legend, colors, view angle and data labels, and the static helpers at the end map source enums
 * to target values.
 */
using System;
using CrystalDecisions.ReportAppServer.ReportDefModel;
using TalleRen;
using CrystalDecisions.ReportAppServer.DataDefModel;
using C1.Win.FlexReport;
using C1.Win.FlexReport.Chart;
using C1.Win.OblaRex;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Its only state is _is3D, so an instance serves one chart object. ApplyObjectFormat must run
/// before any other private method here, because they all read that flag.
/// </summary>
internal class ChartFieldConverter : ReportObjectConverter
{
    /// <summary>
    /// Set in ApplyObjectFormat from the source chart type. Is3DChart makes it true only for the
    /// riser and surface 3D types, and it stays false until ApplyObjectFormat runs.
    /// </summary>
    private bool _is3D;

    /// <summary>
    /// Both arguments go straight to the base converter; this class sets no state of its own here.
    /// </summary>
    internal ChartFieldConverter(ReportSourceBase c, ISCRReportObject e) : base(c, e) { }
    /// <summary>
    /// Returns a new, empty ChartField. ApplyObjectFormat later casts the field it is given back to
    /// ChartField, so it expects a field made here.
    /// </summary>
    public override FieldBase CreateField() { return new ChartField(); }

    /// <summary>
    /// Order matters. _is3D is set before SetChartData, SetText and SetGrid because each of them
    /// picks 2D or 3D members from it. SetChartData runs before SetGrid because the per-series
    /// helpers reached from SetGrid (markers, line styles, data labels) loop over the series
    /// SetChartData adds. With no series, those loops change nothing.
    /// </summary>
    public override void ApplyObjectFormat(SubSection ss, FieldBase field)
    {
        base.ApplyObjectFormat(ss, field);
        // ReportObject must be a ChartObject, field must be a ChartField, and the style must
        // implement ISCRChartStyleInternal. Otherwise "as" yields null and the member access that
        // follows throws.
        ChartObject chart = ReportObject as ChartObject;
        ChartField fld = field as ChartField;
        ISCRChartStyleInternal chartStyle = chart.ChartStyle as ISCRChartStyleInternal;

        // Only the 3D case sets VisualizationType here; a 2D chart keeps whatever value the new
        // field already had.
        _is3D = Is3DChart(chartStyle.Type);
        if (_is3D) { fld.VisualizationType = ChartVisualizationType.Chart3D; }

        SetChartData(chart, fld);
        SetText(chart, fld);
        SetGrid(chart, fld);
    }

    // 設定 Chart 物件裡的資料來源、類別顯示、序列顯示、數值顯示等
    private void SetChartData(ChartObject chart, ChartField fld)
    {
        // 用來描述圖表的外觀（例如，間隔線的顏色，背景顏色，陰影等）
        ISCRChartStyleInternal chartStyle = chart.ChartStyle as ISCRChartStyleInternal;

        // 2D Chart
        C1.Win.FlexReport.Chart.ChartData chartData;
        // All groups and series below are added to this one container, the first group of either
        // the 2D or the 3D collection.
        if (_is3D == false)
        {
            chartData = fld.ChartGroups2D.Group0.ChartData;
        }
        else
        { // 3D Chart
            chartData = fld.ChartGroups3D.Group0.ChartData;
        }

        // 獲取為計算圖表而輸入到圖表對象中的定義字串，ChartDefinitions
        ChartDefinition chartDefinition = chart.ChartDefinition;
        // The counts set the layout below. Condition fields become groups, and data fields are
        // split into series of numDisplayField values each.
        int nConditionFields = chartDefinition.ConditionFields.Count; // ChartDefinitions 中包含條件字段
        int numDisplayField = GetNumSeriesDisplayed(chartStyle);  // 返回要在圖表上顯示的序列數
        // Integer division drops any remainder. For a bubble chart (3 values per point), 6 or 7
        // data fields both give 2 series. GetNumSeriesDisplayed returns 1 to 4, so the divisor is
        // never zero.
        int numDataField = chartDefinition.DataFields.Count / numDisplayField;  // 資料字段數
        // True only with exactly one condition field and more than one series. For example, a bar
        // chart with 1 condition field and 3 data fields gives numDataField 3, so the series take
        // their labels from the summary text.
        bool isAutoLabel = (nConditionFields == 1 && numDataField > 1);

        // 處理沒有按照記錄來進行分類的資料
        if (nConditionFields == 0 && Context.LocaleId > 0)
        {
            // Runs only when the chart has no condition fields and Context.LocaleId is positive.
            // It asks the print engine for this object's graph data info; a nonzero column count
            // switches the data to one point per record. Any exception from the native call is
            // swallowed, leaving IsForEachRecord as it was.
            try
            {
                PrintEngine.GraphDataInfo param;
                param = new PrintEngine.GraphDataInfo();
                // The structure's Version member carries its own marshalled size, computed from
                // the structure before the call fills it.
                param.Version = (short)Marshal.SizeOf(param);

                // When the call returns false, IsForEachRecord keeps its previous value.
                if (PrintEngine.PEGetGraphDataInfo(Context.LocaleId, (short)chart.SectionCode, ReportConverter.GetObjectIndex(Context, chart), ref param))
                { chartData.IsForEachRecord = (param.ColumnCount != 0); }
            }
            catch
            {
            }
        }

        // 定義類別群組就是 Categories（例如：豬、狗、兔、乳牛……）
        if (nConditionFields > 0)
        {
            // 如果沒有條件欄位，則表明未進行分類，因此所有序列都存儲在系列 0 中。
            // 如果至少有一個條件字段，則第 1 個條件字段是類別字段，因此創建一個類別組來顯示類別字段的值。
            ChartDataGroup ctgGrp = chartData.CategoryGroups.AddNewGroup();
            // Only the first condition field forms a category group. Its formula is translated
            // into the target expression syntax, and the source field name becomes the group name.
            ISCRField grpField = chartDefinition.ConditionFields[0]; // 獲取欄位
            ctgGrp.GroupExpression = Context.TranslateFormula(grpField.FormulaForm);
            ctgGrp.Name = grpField.Name;
        }

        // 定義序列群組，各種"分類"的序列（例如:西安市、天津市、深圳市、上海市、…等等）
        // 如果 ConditionFields < 2，表示沒有條件欄位或只有一個條件欄位，以下代碼不會執行。
        // 如果 ConditionFields >= 2，從第二個條件欄位起，每個條件欄位都會建立一個序列群組。
        for (int i = 1; i < nConditionFields; ++i)
        {
            ISCRField grpField = chartDefinition.ConditionFields[i];
            ChartDataGroup serGrp = chartData.SeriesGroups.AddNewGroup();
            // Series groups get their expression and name the same way as the category group. For
            // example, three condition fields give one category group and two series groups.
            serGrp.GroupExpression = Context.TranslateFormula(grpField.FormulaForm);
            serGrp.Name = grpField.Name;
        }

        for (int i = 0; i < numDataField; i++)  // 因為會顯示多個帶有不同序列的圖表，所以使用 numDataFields
        {
            // One series per block of numDisplayField consecutive data fields.
            ChartDataSeries series = chartData.SeriesValues.AddNewSeries();

            // 如果圖表風格是圓餅圖或環狀圖，或者有多個條件欄位但只有一個序列，那麼它無法提供自動標籤。必須設置為空
            // 否則，提供數值表達式
            bool isAutoLabelNotStatistics = (chartStyle.Type == CrChartStyleTypeEnum.crChartStyleTypePie ||
                                             chartStyle.Type == CrChartStyleTypeEnum.crChartStyleTypeDoughnut ||
                                             (nConditionFields > 1 && numDataField == 1));

            // The flag depends only on the chart type and the two counts, so every series in the
            // loop gets the same outcome.
            if (isAutoLabelNotStatistics)
            {
                series.Label = " "; // 為了不顯示預設的 label 必須設置為空。
            }

            // Every series gets the same display mode whatever the chart type.
            series.Display = ChartSeriesDisplay.ExcludeHoles;

            for (int j = 0; j < numDisplayField; j++)
            {
                // Series i reads data fields i*numDisplayField through
                // i*numDisplayField+numDisplayField-1. With four values per point, series 1 reads
                // fields 4, 5, 6 and 7 as its four data points.
                ISCRField dataField = chartDefinition.DataFields[(i * numDisplayField) + j];
                ChartDataPoint dp = series.DataValues.AddNewValue();
                string autoLabel;
                // GuessFormula fills autoLabel only for a summary field when points are not per
                // record; otherwise it stays empty and sets no label.
                dp.ValueExpression = GuessFormula(dataField, chartData.IsForEachRecord, out autoLabel);

                if (isAutoLabelNotStatistics == false)
                {
                    // Only the first data point of a series can supply its label, so a multi-value
                    // series is named after its first field.
                    if (isAutoLabel && j == 0 && string.IsNullOrEmpty(autoLabel) == false)
                    {
                        series.Label = autoLabel;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A non-summary field returns its own translated formula. A summary field with per-record data
    /// returns the summarized field's formula, so each record is plotted raw. Any other summary
    /// builds an aggregate call and a readable label. Example: Sum over a field translated as
    /// "[Amount]" gives "Sum([Amount])" and text "Sum of Amount".
    /// </summary>
    private string GuessFormula(ISCRField field, bool isForEachRecord, out string text)
    {
        // Starting empty means both early returns hand back an empty label, which SetChartData
        // treats as "no label".
        text = "";

        ISCRSummaryField summaryField = field as ISCRSummaryField;
        if (summaryField == null)
        {
            return Context.TranslateFormula(field.FormulaForm);
        }
        if (isForEachRecord)
        {
            return Context.TranslateFormula(summaryField.SummarizedField.FormulaForm);
        }

        StringBuilder sb = new StringBuilder();
        int paramNum = 1;
        CrSummaryOperationEnum sumEnum = summaryField.Operation;
        // paramNum decides the expression shape: one argument, or the field plus a second
        // argument.
        string summaryFunc = GetSummaryFunc(sumEnum, out paramNum, out text);
        string fldName = Context.TranslateFormula(summaryField.SummarizedField.FormulaForm);
        string grpName = fldName;
        // Brackets are stripped only for the label text, not for the expression. "[Amount]"
        // becomes "Amount", and a name without brackets is kept as is.
        if (grpName.StartsWith("[") && grpName.EndsWith("]"))
        {
            grpName = grpName.Substring(1, grpName.Length - 2);
        }

        if (paramNum == 1)
        {
            sb.AppendFormat("{0}({1})", summaryFunc, fldName);
            // A percentage divides the aggregate by the same aggregate over a named group and
            // multiplies by 100. Example: "Sum([Amount])/Sum([Amount], \"Region\")*100". The group
            // is the second group's condition field, or the chart object's own name when
            // SecondGroup is null.
            if (summaryField.IsPercentageSummary)
            {
                text = "Percentage of " + text;
                sb.Append("/");
                string grpField = summaryField.SecondGroup == null ? ReportObject.Name : summaryField.SecondGroup.ConditionField.Name;
                sb.AppendFormat("{0}({1}, \"{2}\")", summaryFunc, fldName, grpField);
                sb.Append("*100");
            }
            // " of " is added after any percentage prefix, so the label reads "Percentage of Sum
            // of Amount".
            text = text + " of " + grpName;
        }
        else if (paramNum == 2)
        {
            if (sumEnum == CrSummaryOperationEnum.crSummaryOperationNthLargest ||
                sumEnum == CrSummaryOperationEnum.crSummaryOperationNthMostFrequent ||
                sumEnum == CrSummaryOperationEnum.crSummaryOperationNthSmallest ||
                sumEnum == CrSummaryOperationEnum.crSummaryOperationPercentile)
            {
                // The N or P argument comes from OperationParameter. NthLargest with 3 on
                // "[Amount]" gives "NthLargest([Amount], 3)" and label "Nth largest (N = 3) of
                // Amount". Percentile uses "P" in the label instead of "N".
                int extraParam = summaryField.OperationParameter;
                text = text + string.Format(" ({0} = {1}) of {2}",
                    sumEnum == CrSummaryOperationEnum.crSummaryOperationPercentile ? "P" : "N", extraParam, grpName);
                sb.AppendFormat("{0}({1}, {2})", summaryFunc, fldName, extraParam);
            }
            else if (sumEnum == CrSummaryOperationEnum.crSummaryOperationCovariance ||
                     sumEnum == CrSummaryOperationEnum.crSummaryOperationCorrelation ||
                     sumEnum == CrSummaryOperationEnum.crSummaryOperationWeightedAvg)
            {
                // These operations take a second field that is not read here. The converter logs a
                // warning to the import messages and passes the same field twice, e.g.
                // "Covariance([Amount], [Amount])".
                Context.Filter.Messages.Add(ImportMessageType.Warning, string.Format("Cannot get the second field for {0}\'s {1} summary value.", ReportObject.Name, summaryFunc));
                text = text + string.Format(" of {0} with {1}", grpName, grpName);
                sb.AppendFormat("{0}({1}, {2})", summaryFunc, fldName, fldName);
            }
        }

        return sb.ToString();
    }

    /// <summary>
    /// Header text comes from the title and subtitle, and the footer from the footnote aligned
    /// right. Axis titles and fonts then come from the 2D or 3D variant, and the legend font and
    /// color are set last, for both kinds.
    /// </summary>
    private void SetText(ChartObject chart, ChartField chartField)
    {
        ChartTextOptions chartTextOptions = chart.ChartStyle.TextOptions;

        // SetTitle returns early on empty text, so a chart without a title leaves the header
        // untouched at this step.
        SetTitle(chartField, chartField.Header, chartTextOptions.Title, chartTextOptions.TitleFont, ChartAlignHorz.Center);
        if (string.IsNullOrEmpty(chartTextOptions.Subtitle) == false)
        {
            // With only a subtitle, the subtitle takes the title's place with its own font. With
            // both, it is appended to the plain header text on a new line and shares the title's
            // font.
            if (string.IsNullOrEmpty(chartTextOptions.Title))
            {
                SetTitle(chartField, chartField.Header, chartTextOptions.Subtitle, chartTextOptions.SubtitleFont, ChartAlignHorz.Center);
            }
            else
            {
                chartField.Header.Text = chartField.Header.Text + "\r\n" + chartTextOptions.Subtitle;
            }
        }
        // AppendTitle writes the title and then the subtitle into the header's RTF. Each goes on
        // its own line with its own font and color, and empty strings are skipped.
        AppendTitle(chartField.Header, chartTextOptions.Title, chartTextOptions.TitleFont, HorizontalAlignment.Center);
        AppendTitle(chartField.Header, chartTextOptions.Subtitle, chartTextOptions.SubtitleFont, HorizontalAlignment.Center);
        SetTitle(chartField, chartField.Footer, chartTextOptions.Footnote, chartTextOptions.FootnoteFont, ChartAlignHorz.Right);

        if (_is3D == false)
        {
            SetText2D(chart, chartField);
        }
        else
        {
            SetText3D(chart, chartField);
        }

        // 設置 Chart Text 共同的部分
        C1.Win.FlexReport.Chart.ChartStyle legendStyle = chartField.Legend.Style;
        // Every font in this file follows the same steps: take the current font via Clone, change
        // it with ApplyFont, then assign it back to the style.
        FontHolder f = legendStyle.Font.Clone();
        ReportConverter.ApplyFont(chartTextOptions.LegendFont.Font, f);
        legendStyle.Font = f;
        legendStyle.ForeColor = ReportConverter.ToColor(chartTextOptions.LegendFont.Color);
    }

    /// <summary>
    /// Maps the source's three text sets onto the 2D axes: group title and label font go to X, data
    /// to the left Y axis, and series to the right Y2 axis.
    /// </summary>
    private void SetText2D(ChartObject chart, ChartField chartField)
    {
        ChartTextOptions chartTextOptions = chart.ChartStyle.TextOptions;

        Chart2DAxis axis;

        axis = chartField.ChartArea2D.AxisX;
        axis.Title = chartTextOptions.GroupTitle;
        FontHolder fh = axis.Font.Clone();
        ReportConverter.ApplyFont(chartTextOptions.GroupLabelFont.Font, fh);
        axis.Font = fh;
        axis.ForeColor = ReportConverter.ToColor(chartTextOptions.GroupLabelFont.Color);

        // The same clone, apply and assign steps repeat for each axis, with that axis's own source
        // font and color.
        axis = chartField.ChartArea2D.AxisY;
        axis.Title = chartTextOptions.DataTitle;
        fh = axis.Font.Clone();
        ReportConverter.ApplyFont(chartTextOptions.DataLabelFont.Font, fh);
        axis.Font = fh;
        axis.ForeColor = ReportConverter.ToColor(chartTextOptions.DataLabelFont.Color);

        axis = chartField.ChartArea2D.AxisY2;
        axis.Title = chartTextOptions.SeriesTitle;
        fh = axis.Font.Clone();
        ReportConverter.ApplyFont(chartTextOptions.SeriesLabelFont.Font, fh);
        axis.Font = fh;
        axis.ForeColor = ReportConverter.ToColor(chartTextOptions.SeriesLabelFont.Color);
    }

    /// <summary>
    /// Sets titles only, with no fonts or colors. The series title goes to Y and the data title to
    /// Z, whereas the 2D mapping puts data on Y.
    /// </summary>
    private void SetText3D(ChartObject chart, ChartField chartField)
    {
        ChartTextOptions chartTextOptions = chart.ChartStyle.TextOptions;
        chartField.ChartArea3D.AxisX.Title = chartTextOptions.GroupTitle;
        chartField.ChartArea3D.AxisY.Title = chartTextOptions.SeriesTitle;
        chartField.ChartArea3D.AxisZ.Title = chartTextOptions.DataTitle;
    }

    /// <summary>
    /// Returns early if the style lacks the internal interface. SetChartType must come first:
    /// SetSymbolGenerator reads Group0's ChartType and Is100Percent, which the chart-type setup
    /// fills in.
    /// </summary>
    private void SetGrid(ChartObject chart, ChartField fld)
    {
        ISCRChartStyleInternal chartStyle = chart.ChartStyle as ISCRChartStyleInternal;

        if (chartStyle == null)
        {
            return;
        }

        SetChartType(chartStyle, fld);
        SetGridOption(chart, fld);
        SetLegends(chartStyle, fld);
        SetBaseChartColor(chartStyle, fld);
        SetViewAngle(chartStyle, fld);
        SetSymbolGenerator(chartStyle, fld);
    }

    private void SetGridOption(ChartObject chart, ChartField chartField)
    {
        if (_is3D == false)
        {
            Set2DGridOption(chart, chartField);
        }
        else
        {
            Set3DGridOption(chart, chartField);
        }
    }

    /// <summary>
    /// Both Y axes get grid lines, scale and number format from their own style properties. The X
    /// axis gets grid lines only, plus fixes for radar and Gantt types.
    /// </summary>
    private void Set2DGridOption(ChartObject chart, ChartField chartField)
    {
        ISCRChartStyleInternal chartStyle = chart.ChartStyle as ISCRChartStyleInternal;

        if (chartStyle == null)
        {
            return;
        }

        // AxisX
        Chart2DAxis axisX = chartField.ChartArea2D.AxisX;
        this.SetGridStyle(axisX, chartStyle.GroupAxisXGridLine); // 刻度線
        axisX.NoAnnoOverlap = true;

        // Radar charts always show the major X grid, whatever GroupAxisXGridLine says.
        if (chartStyle.Type == CrChartStyleTypeEnum.crChartStyleTypeRadar) // 雷達圖
        {
            axisX.GridMajor.Visible = true;
        }

        // AxisY (左邊軸)
        Chart2DAxis axisY = chartField.ChartArea2D.AxisY;
        this.SetGridStyle(axisY, chartStyle.AxisYGridLine);
        this.SetAxisScale(axisY, chartStyle.YAutoRange, chartStyle.YAutoScale,
                          chartStyle.YMaxValue, chartStyle.YMinValue, chartStyle.YNumberFormat);

        // Gantt Y annotations switch to a date format. This replaces the user format that
        // SetAxisScale set just above, which is always applied because GetValueFormat never
        // returns empty.
        if (chartStyle.Type == CrChartStyleTypeEnum.crChartStyleTypeGantt) // 甘特圖
        {
            axisY.AnnoFormat = ChartFormat.DateGeneral;
        }
        else if (chartStyle.Type == CrChartStyleTypeEnum.crChartStyleTypeRadar) // 雷達圖
        {
            // Radar charts pin the Y minimum at zero, overriding the Min that SetAxisScale just
            // set.
            axisY.Min = 0;
        }

        // AxisY2 (右邊軸)
        Chart2DAxis axisY2 = chartField.ChartArea2D.AxisY2;
        this.SetGridStyle(axisY2, chartStyle.AxisY2GridLine);
        this.SetAxisScale(axisY2, chartStyle.Y2AutoRange, chartStyle.Y2AutoScale,
                          chartStyle.Y2MaxValue, chartStyle.Y2MinValue, chartStyle.Y2NumberFormat);
    }

    /// <summary>
    /// X uses the group grid line and Y the series grid line. Z uses the Y-value grid line and
    /// scale, matching SetText3D, which puts data on Z.
    /// </summary>
    private void Set3DGridOption(ChartObject chart, ChartField chartField)
    {
        ISCRChartStyleInternal chartStyle = chart.ChartStyle as ISCRChartStyleInternal;

        if (chartStyle == null)
        {
            return;
        }

        Chart3DAxis axisX = chartField.ChartArea3D.AxisX;
        SetGridStyle3(axisX, chartStyle.GroupAxisXGridLine);

        Chart3DAxis axisY = chartField.ChartArea3D.AxisY;
        SetGridStyle3(axisY, chartStyle.SeriesAxisGridLine);

        Chart3DAxis axisZ = chartField.ChartArea3D.AxisZ;
        SetGridStyle3(axisZ, chartStyle.AxisYGridLine);
        // The 3D overload takes a single auto flag, and both ends of the Z range follow it.
        SetAxisScale(axisZ, chartStyle.YAutoRange, chartStyle.YMaxValue, chartStyle.YMinValue, chartStyle.YNumberFormat);
    }

    // 啟用 2D 在 Min、Max 軸格子線
    private void SetAxisScale(Chart2DAxis axis, bool isAutoScale, bool isAutoRange, double maxValue, double minValue,
                              CrNumberFormatEnum fmt)
    {
        axis.NoAnnoOverlap = true;

        axis.Max = maxValue;
        axis.Min = minValue;
        axis.AutoMax = isAutoScale;
        axis.AutoMin = isAutoScale && minValue != 0;
        if (isAutoRange == false)
        {
            axis.AutoMin = false;
            axis.Min = 0;
        }

        // NumberFormat
        string valFormat = GetValueFormat(fmt);
        // GetValueFormat returns "0" at worst, so this branch always runs and the annotation
        // format always becomes User.
        if (string.IsNullOrEmpty(valFormat) == false)
        {
            axis.AnnoFormat = ChartFormat.User;
            axis.AnnoFormatString = valFormat;
        }
    }

    /// <summary>
    /// Only turns grids on; any other grid type leaves the axis's current grid visibility as it is.
    /// </summary>
    private void SetGridStyle(Chart2DAxis axis, CrGridTypeEnum gridType)
    {
        switch (gridType)
        {
            case CrGridTypeEnum.crGridTypeMajor:
                axis.GridMajor.Visible = true;
                break;
            case CrGridTypeEnum.crGridTypeMinor:
                axis.GridMinor.Visible = true;
                break;
            case CrGridTypeEnum.crGridTypeMajorAndMinor:
                axis.GridMajor.Visible = true;
                axis.GridMinor.Visible = true;
                break;
        }
    }

    /// <summary>
    /// Unlike the 2D overload, a zero minimum gets no special case: AutoMin simply copies
    /// isAutoRange.
    /// </summary>
    private void SetAxisScale(Chart3DAxis axis, bool isAutoRange, double maxValue, double minValue, CrNumberFormatEnum fmt)
    {
        axis.Max = maxValue;
        axis.Min = minValue;
        axis.AutoMax = isAutoRange;
        axis.AutoMin = isAutoRange;

        // NumberFormat
        string valFormat = GetValueFormat(fmt);
        if (string.IsNullOrEmpty(valFormat) == false)
        {
            axis.AnnoFormat = ChartFormat.User;
            axis.AnnoFormatString = valFormat;
        }
    }

    /// <summary>
    /// Only the major grid is handled, drawn on all three planes; a minor-only setting leaves the
    /// 3D axis unchanged.
    /// </summary>
    private void SetGridStyle3(Chart3DAxis axis, CrGridTypeEnum gridType)
    {
        if (gridType == CrGridTypeEnum.crGridTypeMajor || gridType == CrGridTypeEnum.crGridTypeMajorAndMinor)
        {
            axis.MajorGrid.IsOnXYPlane = true;
            axis.MajorGrid.IsOnXZPlane = true;
            axis.MajorGrid.IsOnYZPlane = true;
        }
    }

    /// <summary>
    /// The pie legend layout is written to the 2D group for every chart, including 3D and non-pie
    /// charts. A custom legend position lands at North through GetLegendCompass.
    /// </summary>
    private void SetLegends(ISCRChartStyleInternal chartStyle, ChartField fld)
    {
        ChartLegend legend = fld.Legend;
        legend.Visible = chartStyle.ShowLegend;

        CrLegendPositionEnum pos = chartStyle.LegendPosition;
        legend.Compass = GetLegendCompass(pos);

        CrLegendLayoutEnum layout = chartStyle.LegendLayout;
        fld.ChartGroups2D.Group0.Pie.LegendLayout = GetLayout(layout);
    }

    /// <summary>
    /// Only the black-and-white setting turns on grayscale; every other color setting leaves it
    /// off.
    /// </summary>
    private void SetBaseChartColor(ISCRChartStyleInternal chartStyle, ChartField fld)
    {
        // Chart Color
        CrChartColorEnum color = chartStyle.ChartColor; // 接收序列顏色設定
        fld.UseGrayscale = GetGrayscale(color);

        // Color generation depends on the source's major version: 10 or lower uses Compatible,
        // anything later uses ClassicColoring.
        fld.ColorGeneration = (Context.MajorVersion <= 10) ? ChartColorGeneration.Compatible : ChartColorGeneration.ClassicColoring;

        Chart2DGroup group = fld.ChartGroups2D.Group0;
        group.ChartData.ColorMode = ChartColorMode.Series; // 不同的資料序列會用不同色票顯示（3D 也會設定）

        // Pie Size
        group.Pie.OtherOffset = GetPieSizeOffset(chartStyle.PieSize);

        // Bar Size
        group.Bar.ClusterWidth = GetBarSizeWidth(chartStyle.BarSize);
        // Numeric-axis charts always get overlap 100. Other types take width and gap from the bar
        // size: Small gives width 50 and overlap -60, and an unlisted size gives 70 and -40.
        group.Bar.ClusterOverlap = (chartStyle.Type == CrChartStyleTypeEnum.crChartStyleTypeNumericAxis) ? 100 : GetBarSizeGap(chartStyle.BarSize);

        // 3D Chart Color
        // 3D（統一用 Series Color 設定顏色）
        fld.ChartGroups3D.Group0.ChartData.ColorMode = ChartColorMode.Series;
    }

    // 設定圖表的觀看角度
    private void SetViewAngle(ISCRChartStyleInternal chartStyle, ChartField fld)
    {
        ChartViewPreset viewing = GetViewAngle(chartStyle.ViewingAngle); // 拿外部定義的角度來轉換
        Chart3DView viewing_view = fld.ChartArea3D.View;

        viewing_view.RotationX = viewing.RotationAngle;
        viewing_view.RotationY = viewing.TiltAngle;
        viewing_view.RotationZ = viewing.SpinAngle;

        viewing_view.XScale = viewing.ScaleX;
        viewing_view.YScale = viewing.ScaleX;

        viewing_view.Perspective = viewing.Distance;
    }

    // 依圖表類型設定 2D 或 3D 圖表
    private void SetChartType(ISCRChartStyleInternal chartStyle, ChartField fld)
    {
        if (_is3D)
        {
            Set3DChartType(chartStyle, fld);
        }
        else
        {
            Set2DChartType(chartStyle, fld);
        }
    }

    /// <summary>
    /// The X axis starts as text. The bubble, scatter and numeric-axis helpers later switch it to
    /// numeric. Stock and numeric-axis charts leave ChartType to their own helpers, and a type with
    /// no case keeps its current ChartType.
    /// </summary>
    private void Set2DChartType(ISCRChartStyleInternal chartStyle, ChartField fld)
    {
        Chart2DGroup group = fld.ChartGroups2D.Group0;
        group.AxisXType = ChartAxisType.Text;

        switch (chartStyle.Type)
        {
            case CrChartStyleTypeEnum.crChartStyleTypeBar:
                group.ChartType = Chart2DType.Bar;
                SetBarChart(chartStyle, fld);
                break;

            case CrChartStyleTypeEnum.crChartStyleTypeLine:
                // Line charts are drawn as XY plots while the X axis stays text.
                group.ChartType = Chart2DType.XYPlot;
                SetLineChart(chartStyle, fld);
                break;

            case CrChartStyleTypeEnum.crChartStyleTypeArea:
                group.ChartType = Chart2DType.Area;
                SetAreaChart(chartStyle, fld);
                break;

            case CrChartStyleTypeEnum.crChartStyleTypePie:
                group.ChartType = Chart2DType.Pie;
                SetPieChart(chartStyle, fld);
                break;

            case CrChartStyleTypeEnum.crChartStyleTypeDoughnut:
                group.ChartType = Chart2DType.Pie;
                SetDoughnutChart(chartStyle, fld);
                break;

            case CrChartStyleTypeEnum.crChartStyleTypeXYScatter:
                group.ChartType = Chart2DType.XYPlot;
                SetXYScatterChart(chartStyle, fld);
                break;

            case CrChartStyleTypeEnum.crChartStyleTypeRadar:
                group.ChartType = Chart2DType.Radar;
                SetRadarChart(chartStyle, fld);
                break;

            case CrChartStyleTypeEnum.crChartStyleTypeBubble:
                group.ChartType = Chart2DType.Bubble;
                SetBubbleChart(chartStyle, fld);
                break;

            case CrChartStyleTypeEnum.crChartStyleTypeStock:
                SetStockChart(chartStyle, fld);
                break;

            case CrChartStyleTypeEnum.crChartStyleTypeNumericAxis:
                SetNumericAxisChart(chartStyle, fld);
                break;

            case CrChartStyleTypeEnum.crChartStyleTypeGantt:
                group.ChartType = Chart2DType.Gantt;
                group.Gantt.AxisLabelsSource = ChartAxisLabelsSource.Categories;
                // Gantt bars take their axis labels from the categories and are drawn
                // horizontally.
                SetHorizontal(fld);
                break;

            case CrChartStyleTypeEnum.crChartStyleTypeHistogram:
                group.ChartType = Chart2DType.Histogram;
                break;

            case CrChartStyleTypeEnum.crChartStyleTypeFunnel:
                // Funnel charts are drawn as pies, with no subtype handling.
                group.ChartType = Chart2DType.Pie;
                break;

            case CrChartStyleTypeEnum.crChartStyleTypeGauge:
            case CrChartStyleTypeEnum.crChartStyleTypeTreemap:
            case CrChartStyleTypeEnum.crChartStyleTypeUserDefined:
            case CrChartStyleTypeEnum.crChartStyleTypeUnknown:
                // Types with no direct match fall back to a plain bar chart.
                group.ChartType = Chart2DType.Bar;
                break;
        }
    }

    /// <summary>
    /// Rotation, elevation colors and linear contours are set for both 3D types before the switch;
    /// the colors are given as RGB byte triples.
    /// </summary>
    private void Set3DChartType(ISCRChartStyleInternal chartStyle, ChartField fld)
    {
        Chart3DGroup group = fld.ChartGroups3D.Group0;
        fld.ChartArea3D.View.RotationZ = 315;

        Chart3DElevation elevation = fld.ChartGroups3D.Group0.Elevation;
        elevation.ShadedBottomColor = C1.Interop.C1Colors.FromRgb((byte)173, (byte)216, (byte)230);
        elevation.ShadedTopColor = C1.Interop.C1Colors.FromRgb((byte)255, (byte)228, (byte)225);
        fld.ChartGroups3D.Group0.Contour.ContourMethod = Chart3DContourMethod.Linear;

        switch (chartStyle.Type)
        {
            case CrChartStyleTypeEnum.crChartStyleType3DRiser:
                group.ChartType = Chart3DType.Bar;
                break;

            case CrChartStyleTypeEnum.crChartStyleType3DSurface:
                group.ChartType = Chart3DType.Surface;
                SetSurfaceStyle(chartStyle, fld);
                break;
        }
    }

    private void SetSurfaceStyle(ISCRChartStyleInternal chartStyle, ChartField fld)
    {
        Chart3DGroup group = fld.ChartGroups3D.Group0;
        // Only this one surface subtype value turns on rainbow, cell-zoned contours; any other
        // subtype keeps the defaults.
        if (chartStyle.Subtype == 62)
        {
            fld.ChartGroups3D.ContourStyles.ColorSet = ChartColorSet.Rainbow;
            group.Contour.IsZoned = true;
            group.Contour.ZoneMethod = Chart3DZoneMethod.CellZoning;
        }
    }

    /// <summary>
    /// The X axis is numeric. Subtype is cast to MessageCode, and each listed member picks a chart
    /// type and an X annotation format. The XY plot cases also add markers and solid lines. Any
    /// other subtype becomes a bar chart with numeric annotations.
    /// </summary>
    private void SetNumericAxisChart(ISCRChartStyleInternal chartStyle, ChartField fld)
    {
        Chart2DAxis axisX = fld.ChartArea2D.AxisX;
        Chart2DGroup group = fld.ChartGroups2D.Group0;
        group.AxisXType = ChartAxisType.Numeric;

        switch ((MessageCode)chartStyle.Subtype)
        {
            case MessageCode.Brisaren14:
                group.ChartType = Chart2DType.XYPlot;
                SetMarkers(chartStyle, fld);
                ShowSeriesLines(fld);
                axisX.AnnoFormat = ChartFormat.DateManual;
                break;

            case MessageCode.Brisaren11:
                group.ChartType = Chart2DType.XYPlot;
                SetMarkers(chartStyle, fld);
                ShowSeriesLines(fld);
                axisX.AnnoFormat = ChartFormat.NumericGeneral;
                break;

            case MessageCode.Brisaren15:
                group.ChartType = Chart2DType.Area;
                axisX.AnnoFormat = ChartFormat.DateManual;
                break;

            case MessageCode.Brisaren12:
                group.ChartType = Chart2DType.Area;
                axisX.AnnoFormat = ChartFormat.NumericGeneral;
                break;

            case MessageCode.Brisaren13:
                group.ChartType = Chart2DType.Bar;
                axisX.AnnoFormat = ChartFormat.DateManual;
                break;

            default:
                group.ChartType = Chart2DType.Bar;
                axisX.AnnoFormat = ChartFormat.NumericGeneral;
                break;
        }
    }

    /// <summary>
    /// Line style is applied before the type is chosen. Subtype 101 gives HiLoOpenClose and
    /// anything else gives HiLo, matching GetNumSeriesDisplayed, which reads 4 values per point for
    /// that subtype and 2 otherwise.
    /// </summary>
    private void SetStockChart(ISCRChartStyleInternal chartStyle, ChartField fld)
    {
        Chart2DGroup group = fld.ChartGroups2D.Group0;
        SetStockLineStyle(fld);
        if (chartStyle.Subtype == 101)
        {
            group.ChartType = Chart2DType.HiLoOpenClose;
        }
        else
        {
            group.ChartType = Chart2DType.HiLo;
        }
    }

    /// <summary>
    /// Bubble charts get a numeric X axis, sizes derived from the marker size, and no connecting
    /// lines.
    /// </summary>
    private void SetBubbleChart(ISCRChartStyleInternal chartStyle, ChartField fld)
    {
        fld.ChartGroups2D.Group0.AxisXType = ChartAxisType.Numeric;
        SetBubbleSize(chartStyle, fld);
        HideSeriesLines(fld);
    }

    private void SetRadarChart(ISCRChartStyleInternal chartStyle, ChartField fld)
    {
        Chart2DGroup group = fld.ChartGroups2D.Group0;
        // Only this one radar subtype value stacks the series and fills the radar area.
        if (chartStyle.Subtype == 81)
        {
            group.Stacked = true;
            group.Radar.Filled = true;
        }
    }

    /// <summary>
    /// Scatter charts get a numeric X axis, markers and no lines. The two labelled subtypes call
    /// SetSymbolGenerator here, and SetGrid calls it again afterwards with the same inputs.
    /// </summary>
    private void SetXYScatterChart(ISCRChartStyleInternal chartStyle, ChartField fld)
    {
        fld.ChartGroups2D.Group0.AxisXType = ChartAxisType.Numeric;
        SetMarkers(chartStyle, fld);
        HideSeriesLines(fld);

        CrXYScatterChartStyleSubtypeEnum subtype = (CrXYScatterChartStyleSubtypeEnum)chartStyle.Subtype;
        if (subtype == CrXYScatterChartStyleSubtypeEnum.crXYScatterChartStyleSubtypeWithLabels ||
            subtype == CrXYScatterChartStyleSubtypeEnum.crXYScatterChartStyleSubtypeDualAxesWithLabels)
        {
            SetSymbolGenerator(chartStyle, fld);
        }
    }

    private void SetDoughnutChart(ISCRChartStyleInternal chartStyle, ChartField fld)
    {
        // Inner radius 70 turns the pie into a ring. The multiple-doughnut subtypes also get the
        // faked 3D pie view.
        fld.ChartGroups2D.Group0.Pie.InnerRadius = 70;

        CrDoughnutChartStyleSubtypeEnum subtype = (CrDoughnutChartStyleSubtypeEnum)chartStyle.Subtype;
        if (subtype == CrDoughnutChartStyleSubtypeEnum.crDoughnutChartStyleSubtypeMultipleDoughnut ||
            subtype == CrDoughnutChartStyleSubtypeEnum.crDoughnutChartStyleSubtypeMultipleProportionalDoughnut)
        {
            SetFaked3DPie(fld);
        }
    }

    private void SetPieChart(ISCRChartStyleInternal chartStyle, ChartField fld)
    {
        // Three pie subtypes get the faked 3D pie view; any other pie stays flat.
        CrPieChartStyleSubtypeEnum subtype = (CrPieChartStyleSubtypeEnum)chartStyle.Subtype;
        if (subtype == CrPieChartStyleSubtypeEnum.crPieChartStyleSubtypeFaked3DRegular ||
            subtype == CrPieChartStyleSubtypeEnum.crPieChartStyleSubtypeMultiplePie ||
            subtype == CrPieChartStyleSubtypeEnum.crPieChartStyleSubtypeMultipleProportionalPie)
        {
            SetFaked3DPie(fld);
        }
    }

    /// <summary>
    /// Stacked and percent subtypes set Stacked, percent also sets Is100Percent, and the faked 3D
    /// subtypes add the 3D view. Any other subtype leaves the group unstacked and flat.
    /// </summary>
    private void SetAreaChart(ISCRChartStyleInternal chartStyle, ChartField fld)
    {
        Chart2DGroup group = fld.ChartGroups2D.Group0;
        switch ((CrAreaChartStyleSubtypeEnum)chartStyle.Subtype)
        {
            case CrAreaChartStyleSubtypeEnum.crAreaChartStyleSubtypeStacked:
                group.Stacked = true;
                break;

            case CrAreaChartStyleSubtypeEnum.crAreaChartStyleSubtypePercent:
                group.Stacked = true;
                group.Is100Percent = true;
                break;

            case CrAreaChartStyleSubtypeEnum.crAreaChartStyleSubtypeFaked3DAbsolute:
                SetFaked3D(fld);
                break;

            case CrAreaChartStyleSubtypeEnum.crAreaChartStyleSubtypeFaked3DStacked:
                group.Stacked = true;
                SetFaked3D(fld);
                break;

            case CrAreaChartStyleSubtypeEnum.crAreaChartStyleSubtypeFaked3DPercent:
                group.Stacked = true;
                group.Is100Percent = true;
                SetFaked3D(fld);
                break;
        }
    }

    /// <summary>
    /// Bars are horizontal unless the style says vertical. Subtypes map to Stacked, Is100Percent
    /// and faked 3D the same way as for area charts.
    /// </summary>
    private void SetBarChart(ISCRChartStyleInternal chartStyle, ChartField fld)
    {
        Chart2DGroup group = fld.ChartGroups2D.Group0;
        if (!chartStyle.IsVerticalBar)
        {
            SetHorizontal(fld);
        }

        switch ((CrBarChartStyleSubtypeEnum)chartStyle.Subtype)
        {
            case CrBarChartStyleSubtypeEnum.crBarChartStyleSubtypeStacked:
                group.Stacked = true;
                break;

            case CrBarChartStyleSubtypeEnum.crBarChartStyleSubtypePercent:
                group.Stacked = true;
                group.Is100Percent = true;
                break;

            case CrBarChartStyleSubtypeEnum.crBarChartStyleSubtypeFaked3DSideBySide:
                SetFaked3D(fld);
                break;

            case CrBarChartStyleSubtypeEnum.crBarChartStyleSubtypeFaked3DStacked:
                group.Stacked = true;
                SetFaked3D(fld);
                break;

            case CrBarChartStyleSubtypeEnum.crBarChartStyleSubtypeFaked3DPercent:
                group.Stacked = true;
                group.Is100Percent = true;
                SetFaked3D(fld);
                break;
        }
    }

    private void SetLineChart(ISCRChartStyleInternal chartStyle, ChartField fld)
    {
        Chart2DGroup group = fld.ChartGroups2D.Group0;
        // Variants without markers, including any unlisted subtype, hide the symbols. The marker
        // variants set shape and size from the style.
        switch ((CrLineChartStyleSubtypeEnum)chartStyle.Subtype)
        {
            case CrLineChartStyleSubtypeEnum.crLineChartStyleSubtypeStacked:
                group.Stacked = true;
                HideSymbols(fld);
                break;

            case CrLineChartStyleSubtypeEnum.crLineChartStyleSubtypePercent:
                group.Stacked = true;
                group.Is100Percent = true;
                HideSymbols(fld);
                break;

            case CrLineChartStyleSubtypeEnum.crLineChartStyleSubtypeRegularWithMarkers:
                SetMarkers(chartStyle, fld);
                break;

            case CrLineChartStyleSubtypeEnum.crLineChartStyleSubtypeStackedWithMarkers:
                group.Stacked = true;
                SetMarkers(chartStyle, fld);
                break;

            case CrLineChartStyleSubtypeEnum.crLineChartStyleSubtypePercentWithMarkers:
                group.Stacked = true;
                group.Is100Percent = true;
                SetMarkers(chartStyle, fld);
                break;

            default:
                HideSymbols(fld);
                break;
        }
    }

    /// <summary>
    /// Returns with no labels when data points are off. By default only the value is shown. The
    /// value cast to OptionFlags selects tag only (Option1) or tag plus value (Option4). Example:
    /// tag plus value on a bar chart with format "0.0" gives "{#TEXT} {#YVAL:0.0}".
    /// </summary>
    private void SetSymbolGenerator(ISCRChartStyleInternal chartStyle, ChartField fld)
    {
        if (chartStyle.ChartDataPoint == CrChartDataPointEnum.crChartDataPointNone)
            return;

        bool genTag = false;
        bool genVal = true;

        switch ((OptionFlags)chartStyle.ChartDataPoint)
        {
            case OptionFlags.Option1:
                genTag = true;
                genVal = false;
                break;
            case OptionFlags.Option4:
                genTag = true;
                break;
        }

        Chart2DGroup group = fld.ChartGroups2D.Group0;
        bool is100 = group.Is100Percent;

        StringBuilder sb = new StringBuilder();
        if (genTag)
        {
            sb.Append("{#TEXT} ");
        }
        if (genVal)
        {
            string fmt = GetValueFormat(chartStyle.DataValueNumberFormat);

            // XY plots show the X and Y values and bubbles add Y1. Other types show Y, or the
            // percent form when the group is 100 percent. Doubled braces in the format strings
            // become single braces.
            if (group.ChartType == Chart2DType.XYPlot)
            {
                sb.Append(string.Format("({{#XVAL}}, {{#YVAL:{0}}})", fmt));
            }
            else if (group.ChartType == Chart2DType.Bubble)
            {
                sb.Append(string.Format("({{#XVAL}}, {{#YVAL}}, {{#Y1VAL:{0}}})", fmt));
            }
            else
            {
                string tag = is100 ? "%YVAL" : "#YVAL";
                sb.Append(string.Format("{{{0}:{1}}}", tag, fmt));
            }
        }

        // Every series in the 2D group gets the same label text; series in the 3D group are not
        // touched here.
        foreach (ChartDataSeries ser in group.ChartData.SeriesValues)
        {
            ser.DataLabel.Visible = true;
            ser.DataLabel.Text = sb.ToString();
        }
    }

    #region ** model helper

    /// <summary>
    /// Swaps the axes and rotates the X labels so bars and Gantt bars run horizontally.
    /// </summary>
    private static void SetHorizontal(ChartField fld)
    {
        Chart2DArea area = fld.ChartArea2D;
        area.Inverted = true;
        area.AxisX.Rotation = ChartRotation.Rotate270;
        area.AxisY.Rotation = ChartRotation.Rotate0;
    }

    /// <summary>
    /// Every series gets solid lines, thickness 75 and symbol size 75.
    /// </summary>
    private static void SetStockLineStyle(ChartField fld)
    {
        foreach (ChartDataSeries ser in fld.ChartGroups2D.Group0.ChartData.SeriesValues)
        {
            ser.LineStyle.Pattern = ChartLinePattern.Solid;
            ser.LineStyle.Thickness = 75;
            ser.SymbolStyle.Size = 75;
        }
    }

    private static void HideSeriesLines(ChartField fld)
    {
        foreach (ChartDataSeries ser in fld.ChartGroups2D.Group0.ChartData.SeriesValues)
        {
            ser.LineStyle.Pattern = ChartLinePattern.None;
        }
    }

    private static void ShowSeriesLines(ChartField fld)
    {
        foreach (ChartDataSeries ser in fld.ChartGroups2D.Group0.ChartData.SeriesValues)
        {
            ser.LineStyle.Pattern = ChartLinePattern.Solid;
        }
    }

    private static void HideSymbols(ChartField fld)
    {
        foreach (ChartDataSeries ser in fld.ChartGroups2D.Group0.ChartData.SeriesValues)
        {
            ser.SymbolStyle.Shape = ChartSymbolShape.None;
        }
    }

    /// <summary>
    /// Every series gets the same marker shape and size, taken from the style.
    /// </summary>
    private static void SetMarkers(ISCRChartStyleInternal chartStyle, ChartField fld)
    {
        foreach (ChartDataSeries ser in fld.ChartGroups2D.Group0.ChartData.SeriesValues)
        {
            ser.SymbolStyle.Shape = GetMarkerShape(chartStyle.MarkerShape);
            ser.SymbolStyle.Size = GetMarkerSize(chartStyle.MarkerSize);
        }
    }

    private static void SetBubbleSize(ISCRChartStyleInternal chartStyle, ChartField fld)
    {
        Chart2DGroup group = fld.ChartGroups2D.Group0;
        // Maximum size is the marker size as a percentage of the field's smaller side. Medium
        // (180) on a field 3600 wide and 2400 high gives 180*100/2400 = 7.5. The minimum is a
        // quarter of that, 1.875.
        group.Bubble.MaximumSize = (float)(GetMarkerSize(chartStyle.MarkerSize) * 100f / Math.Min(fld.Width, fld.Height));
        group.Bubble.MinimumSize = group.Bubble.MaximumSize / 4f;
        foreach (ChartDataSeries ser in group.ChartData.SeriesValues)
        {
            ser.SymbolStyle.Shape = GetMarkerShape(chartStyle.MarkerShape);
        }
    }

    /// <summary>
    /// Fixed depth, elevation and rotation, plus Use3D on the 2D group, give a 2D chart a 3D look.
    /// </summary>
    private static void SetFaked3D(ChartField fld)
    {
        Chart2DView3D view = fld.ChartArea2D.PlotArea.View3D;
        view.Depth = 20;
        view.Elevation = 10;
        view.Rotation = 10;
        fld.ChartGroups2D.Group0.Use3D = true;
    }

    /// <summary>
    /// Same as SetFaked3D with the fixed values used for pies.
    /// </summary>
    private static void SetFaked3DPie(ChartField fld)
    {
        Chart2DView3D view = fld.ChartArea2D.PlotArea.View3D;
        view.Depth = 10;
        view.Elevation = 40;
        view.Rotation = 45;
        fld.ChartGroups2D.Group0.Use3D = true;
    }

    /// <summary>
    /// Empty text leaves the title unchanged. Centered and right-aligned titles are given the
    /// field's full width; General and Left titles keep their size.
    /// </summary>
    private static void SetTitle(ChartField field, ChartTitle title, string titleText, FontColor fontColor, ChartAlignHorz align)
    {
        if (string.IsNullOrEmpty(titleText))
        {
            return;
        }
        title.Text = titleText;
        FontHolder f = title.Style.Font.Clone();
        ReportConverter.ApplyFont(fontColor.Font, f);
        title.Style.Font = f;
        title.Style.ForeColor = ReportConverter.ToColor(fontColor.Color);
        title.Style.HorizontalAlignment = align;
        if (align != ChartAlignHorz.General && align != ChartAlignHorz.Left)
        {
            title.Size = new C1.Interop.Size(field.Width, -1);
        }
    }

    /// <summary>
    /// Goes through a RichTextBox: it loads the title's RTF, adds a line break if there is already
    /// text, puts the selection at the end, sets alignment, color and font, then appends and writes
    /// the RTF back. A transparent color becomes black, and any partly transparent color becomes
    /// fully opaque with the same RGB.
    /// </summary>
    private static void AppendTitle(ChartTitle title, string subtitle, FontColor subtitleFont, HorizontalAlignment subtitleAlign)
    {
        if (string.IsNullOrEmpty(subtitle))
        {
            return;
        }
        Font font = ReportConverter.ToFont(subtitleFont.Font);
        Color color = ReportConverter.ToColor(subtitleFont.Color);
        if (color == C1.Interop.C1Colors.Transparent)
        {
            color = C1.Interop.C1Colors.Black;
        }
        else if (color.A != 255)
        {
            color = C1.Interop.C1Colors.FromArgb((byte)255, color.R, color.G, color.B);
        }

        RichTextBox tb = new RichTextBox();
        tb.Rtf = title.Rtf;
        if (tb.TextLength > 0)
        {
            tb.AppendText("\r\n");
        }
        tb.SelectionStart = tb.TextLength;
        tb.SelectionAlignment = subtitleAlign;
        tb.SelectionColor = color;
        tb.SelectionFont = font;
        tb.AppendText(subtitle);
        title.Rtf = tb.Rtf;
    }

    /// <summary>
    /// Sizes rise in steps of 60, from 60 for small to 300 for large. An unlisted size gets 180,
    /// the medium value.
    /// </summary>
    private static int GetMarkerSize(CrMarkerSizeEnum sz)
    {
        switch (sz)
        {
            case CrMarkerSizeEnum.crMarkerSizeSmall: return 60;
            case CrMarkerSizeEnum.crMarkerSizeMediumSmall: return 120;
            case CrMarkerSizeEnum.crMarkerSizeMedium: return 180;
            case CrMarkerSizeEnum.crMarkerSizeMediumLarge: return 240;
            case CrMarkerSizeEnum.crMarkerSizeLarge: return 300;
            default: return 180;
        }
    }

    /// <summary>
    /// Rectangle maps to square, and an unlisted shape also becomes a square.
    /// </summary>
    private static ChartSymbolShape GetMarkerShape(CrMarkerShapeEnum markerShape)
    {
        switch (markerShape)
        {
            case CrMarkerShapeEnum.crMarkerShapeCircle: return ChartSymbolShape.Circle;
            case CrMarkerShapeEnum.crMarkerShapeDiamond: return ChartSymbolShape.Diamond;
            case CrMarkerShapeEnum.crMarkerShapeRectangle: return ChartSymbolShape.Square;
            case CrMarkerShapeEnum.crMarkerShapeTriangle: return ChartSymbolShape.Triangle;
            default: return ChartSymbolShape.Square;
        }
    }

    /// <summary>
    /// Returns the function name for the expression and, through operText, the label text; some
    /// differ, such as "StDev" against "StdDev" and "VarP" against "PopVar". An unlisted operation
    /// returns "" with paramNum 1, so GuessFormula emits just "(field)".
    /// </summary>
    private static string GetSummaryFunc(CrSummaryOperationEnum oper, out int paramNum, out string operText)
    {
        paramNum = 1;
        operText = "";

        switch (oper)
        {
            case CrSummaryOperationEnum.crSummaryOperationSum:// 0, Sum 總數的統計（例如，總收益）
                operText = "Sum";
                return "Sum";

            case CrSummaryOperationEnum.crSummaryOperationAverage:// 1, Average（例如，平均價格)
                operText = "Avg";
                return "Avg";

            case CrSummaryOperationEnum.crSummaryOperationSampleVariance: // 2, Sampling Variance（樣本的差異）
                operText = "Var";
                return "Var";

            case CrSummaryOperationEnum.crSummaryOperationSampleStandardDeviation: // 3， 樣本的標準差
                operText = "StdDev";
                return "StDev";

            case CrSummaryOperationEnum.crSummaryOperationMaximum: // 4
                operText = "Max";
                return "Max";

            case CrSummaryOperationEnum.crSummaryOperationMinimum: // 5
                operText = "Min";
                return "Min";

            case CrSummaryOperationEnum.crSummaryOperationCount: // 6
                operText = "Count";
                return "Count";

            case CrSummaryOperationEnum.crSummaryOperationPopVariance: // 7, 母體變異數
                operText = "PopVar";
                return "VarP";

            case CrSummaryOperationEnum.crSummaryOperationPopStandardDeviation: // 8
                operText = "PopStdDev";
                return "StDevP";

            case CrSummaryOperationEnum.crSummaryOperationMedian: // 13 中位數
                operText = "Median";
                return "Median";

            case CrSummaryOperationEnum.crSummaryOperationDistinctCount:// 9
                operText = "DistinctCount";
                return "CountDistinct";

            case CrSummaryOperationEnum.crSummaryOperationMode: //17
                operText = "Mode";
                return "Mode";

            // 以下為 2 引數操作
            case CrSummaryOperationEnum.crSummaryOperationCorrelation: //10
                operText = "Cor";
                paramNum = 2;
                return "Correlation";

            case CrSummaryOperationEnum.crSummaryOperationCovariance:// 11
                operText = "Cov";
                paramNum = 2;
                return "Covariance";

            case CrSummaryOperationEnum.crSummaryOperationWeightedAvg: // 12
                operText = "Weighted avg";
                paramNum = 2;
                return "WeightedAvg";

            case CrSummaryOperationEnum.crSummaryOperationPercentile:// 14
                operText = "Pth percentile";
                paramNum = 2;
                return "Percentile";

            case CrSummaryOperationEnum.crSummaryOperationNthLargest:// 15
                operText = "Nth largest";
                paramNum = 2;
                return "NthLargest";

            case CrSummaryOperationEnum.crSummaryOperationNthSmallest:// 16
                operText = "Nth smallest";
                paramNum = 2;
                return "NthSmallest";

            case CrSummaryOperationEnum.crSummaryOperationNthMostFrequent:// 18
                operText = "Nth most freq";
                paramNum = 2;
                return "NthMostFrequent";

            default:
                return "";
        }
    }

    /// <summary>
    /// Small, average, large and maximum map to 20, 40, 80 and 100; any other size gives 0.
    /// </summary>
    private static int GetPieSizeOffset(CrPieSizeEnum sz)
    {
        switch (sz)
        {
            case CrPieSizeEnum.crPieSizeSmall:
                return 20;

            case CrPieSizeEnum.crPieSizeAverage:
                return 40;

            case CrPieSizeEnum.crPieSizeLarge:
                return 80;

            case CrPieSizeEnum.crPieSizeMaximum:
                return 100;

            default:
                return 0;
        }
    }

    /// <summary>
    /// Widths run from 40 (minimum) to 95 (maximum), with 70 for any unlisted size; GetBarSizeGap
    /// supplies the matching overlap.
    /// </summary>
    private static int GetBarSizeWidth(CrBarSizeEnum sz)
    {
        switch (sz)
        {
            case CrBarSizeEnum.crBarSizeMinimum:
                return 40;

            case CrBarSizeEnum.crBarSizeSmall:
                return 50;

            case CrBarSizeEnum.crBarSizeLarge:
                return 85;

            case CrBarSizeEnum.crBarSizeMaximum:
                return 95;

            default:
                return 70;
        }
    }

    /// <summary>
    /// Gaps run from -100 (minimum) to 0 (maximum), with -40 for an unlisted size; wider bars pair
    /// with overlap closer to 0.
    /// </summary>
    private static int GetBarSizeGap(CrBarSizeEnum sz)
    {
        switch (sz)
        {
            case CrBarSizeEnum.crBarSizeMinimum:
                return -100;

            case CrBarSizeEnum.crBarSizeSmall:
                return -60;

            case CrBarSizeEnum.crBarSizeLarge:
                return -20;

            case CrBarSizeEnum.crBarSizeMaximum:
                return 0;

            default:
                return -40;
        }
    }

    private static bool GetGrayscale(CrChartColorEnum color)
    {
        return (color == CrChartColorEnum.crChartColorBlackAndWhite);
    }

    /// <summary>
    /// Only the riser and surface types count as 3D; every other type goes down the 2D path.
    /// </summary>
    private bool Is3DChart(CrChartStyleTypeEnum chartType)
    {
        if (chartType == CrChartStyleTypeEnum.crChartStyleType3DRiser ||
            chartType == CrChartStyleTypeEnum.crChartStyleType3DSurface)
        {
            return true;
        }

        return false;
    }

    // 獲取每個序列要顯示的資料欄位數量
    private int GetNumSeriesDisplayed(ISCRChartStyleInternal chartStyle)
    {
        // The result is how many data fields make one point. Scatter and Gantt use 2, bubble uses
        // 3 (matching XVAL, YVAL and Y1VAL in SetSymbolGenerator), stock uses 4 or 2 by subtype,
        // and every other type uses 1.
        switch (chartStyle.Type)
        {
            case CrChartStyleTypeEnum.crChartStyleTypeXYScatter:
            case CrChartStyleTypeEnum.crChartStyleTypeGantt:
                return 2;

            case CrChartStyleTypeEnum.crChartStyleTypeBubble:
                return 3;

            case CrChartStyleTypeEnum.crChartStyleTypeStock:
                if (chartStyle.Subtype == 101)
                {
                    return 4;
                }
                else
                {
                    return 2;
                }

            default:
                return 1;
        }
    }

    /// <summary>
    /// Each source viewing angle maps to one preset, and any unlisted angle falls back to the
    /// default view.
    /// </summary>
    private ChartViewPreset GetViewAngle(CrViewingAngleEnum viewing)
    {
        switch (viewing)
        {
            case CrViewingAngleEnum.crViewingAngleStandardView:
                return ChartViewPreset.DefaultView;

            case CrViewingAngleEnum.crViewingAngleTallView:
                return ChartViewPreset.CompressedView;

            case CrViewingAngleEnum.crViewingAngleTopView:
                return ChartViewPreset.LowAngleView;

            case CrViewingAngleEnum.crViewingAngleDistortedView:
                return ChartViewPreset.CompactView;

            case CrViewingAngleEnum.crViewingAngleShortView:
                return ChartViewPreset.StretchedView;

            case CrViewingAngleEnum.crViewingAngleGroupEyeView:
                return ChartViewPreset.TiltedView;

            case CrViewingAngleEnum.crViewingAngleGroupEmphasisView:
                return ChartViewPreset.SteepTiltedView;

            case CrViewingAngleEnum.crViewingAngleFewSeriesView:
                return ChartViewPreset.SteepWideView;

            case CrViewingAngleEnum.crViewingAngleFewGroupsView:
                return ChartViewPreset.SteepTallView;

            case CrViewingAngleEnum.crViewingAngleDistortedStdView:
                return ChartViewPreset.CloseView;

            case CrViewingAngleEnum.crViewingAngleThickGroupsView:
                return ChartViewPreset.SteepReverseView;

            case CrViewingAngleEnum.crViewingAngleShorterView:
                return ChartViewPreset.CloseStretchedView;

            case CrViewingAngleEnum.crViewingAngleThickSeriesView:
                return ChartViewPreset.MediumTiltedView;

            case CrViewingAngleEnum.crViewingAngleThickStdView:
                return ChartViewPreset.SlightlyCompressedView;

            case CrViewingAngleEnum.crViewingAngleBirdsEyeView:
                return ChartViewPreset.ShallowAngledView;

            case CrViewingAngleEnum.crViewingAngleMaxView:
                return ChartViewPreset.MediumView;

            default:
                return ChartViewPreset.DefaultView;
        }
    }

    /// <summary>
    /// Custom and top positions both map to North; any unlisted position goes East.
    /// </summary>
    private static ChartCompass GetLegendCompass(CrLegendPositionEnum legendPosition)
    {
        switch (legendPosition)
        {
            case CrLegendPositionEnum.crLegendPositionPlaceLeft:
                return ChartCompass.West;

            case CrLegendPositionEnum.crLegendPositionPlaceRight:
                return ChartCompass.East;

            case CrLegendPositionEnum.crLegendPositionPlaceBottom:
                return ChartCompass.South;

            case CrLegendPositionEnum.crLegendPositionPlaceCustom:
            case CrLegendPositionEnum.crLegendPositionPlaceTop:
                return ChartCompass.North;

            default:
                return ChartCompass.East;
        }
    }

    /// <summary>
    /// Any unlisted layout gives no pie legend layout.
    /// </summary>
    private static ChartPieLegendLayout GetLayout(CrLegendLayoutEnum layout)
    {
        switch (layout)
        {
            case CrLegendLayoutEnum.crLegendLayoutPercentage:
                return ChartPieLegendLayout.Percentage;

            case CrLegendLayoutEnum.crLegendLayoutAmount:
                return ChartPieLegendLayout.Amount;

            case CrLegendLayoutEnum.crLegendLayoutCustom:
                return ChartPieLegendLayout.Custom;

            default:
                return ChartPieLegendLayout.None;
        }
    }

    /// <summary>
    /// The format enum is cast to ReportObjectKind before matching. An unlisted value falls back to
    /// "0", so the result is never empty.
    /// </summary>
    private static string GetValueFormat(CrNumberFormatEnum fmt)
    {
        switch ((ReportObjectKind)fmt)
        {
            case ReportObjectKind.Value3:
                return "$0";

            case ReportObjectKind.Value4:
                return "$0.00";

            case ReportObjectKind.Value0:
                return "0";

            case ReportObjectKind.Value1:
                return "0.0";

            case ReportObjectKind.Value2:
                return "0.00";

            case ReportObjectKind.Value5:
                return "0%";

            case ReportObjectKind.Value6:
                return "0.0%";

            case ReportObjectKind.Value7:
                return "0.00%";

            case ReportObjectKind.Value9:
                return "0,K";

            case ReportObjectKind.Value10:
                return "0,,M";

            case ReportObjectKind.Value11:
                return "$0,K";

            case ReportObjectKind.Value12:
                return "$0,,M";

            default:
                return "0";
        }
    }
    #endregion
}
