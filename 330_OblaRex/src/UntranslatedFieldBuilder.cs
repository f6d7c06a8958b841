/*
 * Stands in for objects with no converter: a text field such as "Untranslated
 * crReportObjectKindSubreport: Sub1", keeping the object's horizontal alignment, with a fixed
 * background color and a solid black border.
 */
using CrystalDecisions.ReportAppServer.ReportDefModel;
using System;
using BeldaTor;
using TalleRen;

internal class UntranslatedFieldBuilder : ReportObjectConverter
{
    internal UntranslatedFieldBuilder(ReportSourceBase info, ISCRReportObject rptObject)
        : base(info, rptObject)
    {
    }

    public override FieldBase CreateField()
    {
        return new TextField();
    }

    public override void ApplyObjectFormat(SubSection section, FieldBase field)
    {
        base.ApplyObjectFormat(section, field);
        TextField textField = field as TextField;
        Console.WriteLine(ReportObject.Kind);
        textField.Align = ReportConverter.ToFieldAlign(((ISCRObjectFormat)ReportObject.Format).HorizontalAlignment);
        textField.Text = "Untranslated " + ReportObject.Kind.ToString() + ": " + ReportObject.Name;
        textField.BackColor = C1.Win.Interop.C1Colors.FromRgb(173, 216, 230);
        textField.Border.Style = DashStyle.Solid;
        textField.Border.Color = C1.Win.Interop.C1Colors.Black;
    }
}
