using C1.Web.Mvc.Serialization;
using System;
namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides one method to extend FlexChart to AnnotationLayer mode.
    /// </summary>
    public static class AnnotationLayerExtension
    {
        /// <summary>
        /// Extends <see cref="FlexChart{T}"/> to AnnotationLayer mode.
        /// </summary>
        /// <typeparam name="T">The type of data source item object.</typeparam>
        /// <param name="flexChartBuilder">The chart builder object.</param>
        /// <param name="annotationLayerBuilder">The buildAnnotationLayer` delegate.</param>
        /// <returns>The <see cref="C1.Web.Mvc.Fluent.FlexChartBuilder{T}" />.</returns>
        /// <example>
        /// 	<para>The following example shows how to extend the <see cref="FlexChart{T}"/> to AnnotationLayer.</para>
        /// 	<para>AnnotationLayer Razor</para>
        /// 	<code lang="CS">
        /// @(Html.C1().FlexChart&lt;SaleItem&gt;()
        ///		.Bind(Model)
        ///		.ChartType(ChartType.Scatter)
        ///		.AddAnnotationLayer(LayerObject =>
        ///		{
        ///			LayerObject.AddText(text =>
        ///			{
        ///				text.Id("TextAnnotation");
        ///				text.Point(350,1250);
        ///				text.Content("Text Annotation");
        ///				text.Style(c => c.Fill("blue").FontFamily("\"宋体\",\"SimSun\",sans-serif"));
        ///			});
        ///			LayerObject.AddCircle(circle =>
        ///			{
        ///				circle.Id("CircleAnnotation");
        ///				circle.Point(349, 1120);
        ///				circle.Radius(100);
        ///				circle.Style(c => c.StrokeDashArray("5").StrokeWidth("2").Stroke("pink"));
        ///			});
        ///			LayerObject.AddEllipse(ellipse =>
        ///			{
        ///				ellipse.Id("EllipseAnnotation");
        ///				ellipse.Point(665, 1120);
        ///				ellipse.Radius(50, 100);
        ///				ellipse.Style(c => c.StrokeDashArray("5").StrokeWidth("2").Stroke("pink"));
        ///			});
        ///			LayerObject.AddRectangle(rect =>
        ///			{
        ///				rect.Id("RectangleAnnotation");
        ///				rect.Point(520, 1190);
        ///				rect.Size(1, 70, true);
        ///				rect.Style(c => c.StrokeDashArray("5").StrokeWidth("2").Stroke("pink").FontFamily("Microsft YaHei"));
        ///			});
        ///			LayerObject.AddImage(image =>
        ///			{
        ///				image.Id("ImageAnnotation");
        ///				image.Href("https://images.example/annotation.png");
        ///				image.Attachment(DorviRo.AnnotationAttachment.Relative);
        ///				image.Point(200,10);
        ///				image.Size(100, 100);
        ///			});
        ///			LayerObject.AddLine(line =>
        ///			{
        ///				line.Id("LineAnnotation");
        ///				line.Start(300,1050);
        ///				line.End(100, 100, true);
        ///				line.Style(c => c.StrokeDashArray("5").StrokeWidth("2").Stroke("pink"));
        ///			});
        ///			LayerObject.AddPolygon(poly =>
        ///			{
        ///				poly.Id("PolygonAnnotation");
        ///				poly.AddPoint(500, 1045);
        ///				poly.AddPoint(400, 1045);
        ///				poly.AddPoint(400, 1220);
        ///				poly.AddPoint(500, 1220);
        ///				poly.Style(c => c.StrokeDashArray("5").StrokeWidth("2").Stroke("pink"));
        ///			});
        ///			LayerObject.AddSquare(sq =>
        ///			{
        ///				sq.Id("SquareAnnotation");
        ///				sq.Point(165, 1080);
        ///				sq.Size(100);
        ///				sq.Style(c => c.StrokeDashArray("5").StrokeWidth("2").Stroke("pink"));
        ///			});
        ///		})
        /// )
        /// </code>
        /// </example>
        public static FlexChartBuilder<T> AddAnnotationLayer<T>(this FlexChartBuilder<T> flexChartBuilder, Action<AnnotationLayerBuilder<T>> annotationLayerBuilder)
        {
            FlexChart<T> chart = flexChartBuilder.Object;
            C1.Web.Mvc.AnnotationLayer<T> animation = new C1.Web.Mvc.AnnotationLayer<T>(chart);
            // The delegate is required here; passing null throws before the layer is added to the
            // chart.
            annotationLayerBuilder(new AnnotationLayerBuilder<T>(animation));

            // The layer is added only after configuration; each call adds a further annotation
            // layer.
            chart.Extenders.Add(animation);

            return flexChartBuilder;
        }
    }
}
