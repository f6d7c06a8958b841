/*
 * Turns a box object into a shape field. A box that starts and ends in one section becomes a
 * rectangle, or a rounded border when a corner ellipse is set. A box spanning sections becomes a
 * line-type shape per section, with side borders in each piece, a top border only in the start
 * section and a bottom border only in the end section. Both paths fill, outline and may add a
 * shadow field.
 */
using BeldaTor;
using TalleRen;
using C1.Win.FlexReport;
using System;
using System.Drawing;
using System.Runtime.InteropServices;

internal class BoxFieldBuilder : ReportObjectConverter
{
	internal BoxFieldBuilder(ReportSourceBase info, CrystalDecisions.ReportAppServer.ReportDefModel.ISCRReportObject rptObject)
		: base(info, rptObject)
	{
	}

	public override FieldBase CreateField()
	{
		return new ShapeField();
	}

	public override void ApplyObjectFormat(SubSection section, FieldBase field)
	{
		CrystalDecisions.ReportAppServer.ReportDefModel.BoxObject fmt = ReportObject as CrystalDecisions.ReportAppServer.ReportDefModel.BoxObject;

		// Only the split path registers the box in Context.ReportObjects.
		if (fmt.SectionName != fmt.EndSectionName)
		{
			PopulateSplitSectionBox(section, field);
			return;
		}

		ConvertLineBox(section, field);
	}

	private void ConvertLineBox(SubSection section, FieldBase field)
	{
		base.ApplyObjectFormat(section, field);

		CrystalDecisions.ReportAppServer.ReportDefModel.BoxObject boxObj = ReportObject as CrystalDecisions.ReportAppServer.ReportDefModel.BoxObject;

		// set the ShapeField properties
		ShapeField shape = field as ShapeField;
		shape.ZOrder = -1;

		System.Drawing.Color color = ReportConverter.ToColor(boxObj.FillColor);
		// Comparing ARGB values means a transparent fill leaves BackColor untouched.
		if (color.ToArgb() != System.Drawing.Color.Transparent.ToArgb())
		{
			shape.BackColor = color;
		}

		if (boxObj.EnableExtendToBottomOfSection)
		{
			shape.Anchor = AnchorEnum.Bottom;
		}

		// set the border styles
		System.Drawing.Color lnColor = ReportConverter.ToColor(boxObj.LineColor);
		// A zero line thickness falls back to 5.
		int lnThickness = (boxObj.LineThickness == 0 ? 5 : boxObj.LineThickness);
		DashStyle lnStyle = ReportConverter.ToDashStyle(boxObj.LineStyle);

		// With no corner ellipse the outline is drawn through Line and Border is cleared;
		// otherwise the outline goes on Border so CornerRadius can round it.
		if (boxObj.CornerEllipseHeight == 0 && boxObj.CornerEllipseWidth == 0)
		{
			shape.ShapeType = ShapeType.Rectangle;
			shape.Border.Width = 0;
			shape.Border.Style = DashStyle.None;

			// box
			shape.Line.Color = lnColor;
			shape.Line.Width = lnThickness;
			shape.Line.Style = lnStyle;
		}
		else
		{
			// round corners
			shape.Border.Color = lnColor;
			shape.Border.Width = lnThickness;
			// The radius is half the smaller of box size and ellipse size, floored: width 1000
			// with ellipse width 301 gives 150.
			shape.Border.Style = lnStyle;

			// a single corner radius applies to all corners
			shape.Border.CornerRadius = new CornerRadius(
				Math.Floor(Math.Min(boxObj.Width, boxObj.CornerEllipseWidth) / 2d),
				Math.Floor(Math.Min(boxObj.Height, boxObj.CornerEllipseHeight) / 2d));
		}

		//shadow
		if (boxObj.Border.HasDropShadow)
		{
			// The shadow is a separate field from CreateShadow, added to the same section.
			section.Fields.Add(CreateShadow(field, lnColor));
		}
	}

	public void PopulateSplitSectionBox(SubSection section, FieldBase field)
	{
		base.ApplyObjectFormat(section, field);

		CrystalDecisions.ReportAppServer.ReportDefModel.BoxObject boxObj = ReportObject as CrystalDecisions.ReportAppServer.ReportDefModel.BoxObject;

		ShapeField shape = field as ShapeField;
		shape.ZOrder = -1;

		System.Drawing.Color color = ReportConverter.ToColor(boxObj.FillColor);
		if (color.ToArgb() != System.Drawing.Color.Transparent.ToArgb())
		{
			shape.BackColor = color;
		}

		System.Drawing.Color borderColor = ReportConverter.ToColor(boxObj.LineColor);
		int borderThickness = (boxObj.LineThickness == 0 ? 5 : boxObj.LineThickness);
		DashStyle borderStyle = ReportConverter.ToDashStyle(boxObj.LineStyle);

		shape.ShapeType = ShapeType.Line;

		BeldaTor.Line line = new BeldaTor.Line(borderThickness, borderColor, borderStyle);
		shape.Border.Left = line;
		shape.Border.Right = line;

		// Start section: top border, height stretched from Top to the section bottom. End section:
		// starts at 0 with height boxObj.Bottom. Any other section: full height, side borders
		// only.
		if (boxObj.SectionName == section.Name)
		{
			shape.Border.Top = line;
			shape.Height = section.Height - shape.Top;
			shape.Anchor = AnchorEnum.Horizontal;
		}
		else if (boxObj.EndSectionName == section.Name)
		{
			shape.Border.Bottom = line;
			shape.Top = 0;
			shape.Height = boxObj.Bottom;
			shape.Anchor = (boxObj.EnableExtendToBottomOfSection ? AnchorEnum.Bottom : AnchorEnum.None);
		}
		else
		{
			shape.Top = 0;
			shape.Height = section.Height;
			shape.Anchor = AnchorEnum.Bottom;
		}

		//shadow
		if (boxObj.Border.HasDropShadow)
		{
			FieldBase shadow = CreateShadow(field, borderColor);
			shadow.Name = shadow.Name + "_" + section.Name;
			if (boxObj.SectionName == section.Name)
			{
				// The shadow is 30 shorter in the start section and 30 taller in the end section;
				// its bottom edge is hidden except in the end section.
				shadow.Height = shape.Height - 30;
				shadow.Anchor = AnchorEnum.Horizontal;
				shadow.Border.Bottom.Style = DashStyle.None;
			}
			else if (boxObj.EndSectionName == section.Name)
			{
				shadow.Top = 0;
				shadow.Height = shape.Height + 30;
				shadow.Anchor = (boxObj.EnableExtendToBottomOfSection ? AnchorEnum.Bottom : AnchorEnum.None);
			}
			else
			{
				shadow.Top = 0;
				shadow.Height = section.Height;
				shadow.Anchor = AnchorEnum.Bottom;
				shadow.Border.Bottom.Style = DashStyle.None;
			}
			section.Fields.Add(shadow);
		}

		// Suffixing the section name keeps the pieces' names distinct, e.g. Box1 in Details
		// becomes Box1_Details.
		shape.Name = shape.Name + "_" + section.Name;
		// Later pieces of the same box find it already recorded and return early, so it is added
		// only once.
		if (Context.ReportObjects.Contains(boxObj))
		{
			return;
		}

		Context.ReportObjects.Add(boxObj);
	}
}
