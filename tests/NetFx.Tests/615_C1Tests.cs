using System.ComponentModel;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.UI.Controls.C1Calendar;
using C1.Web.UI.Controls.C1GridView;
using C1.Web.UI.Controls.C1MultiPage;
using C1.Web.UI.Controls.C1TabStrip;
using Xunit;

namespace NetFx.Tests
{
	public class WebUIDesignTests
	{
		// the property grid's part: the converter named on the control's property, found by its type name
		static TypeConverter ConverterOf(object control, string property)
		{
			var converter = TypeDescriptor.GetProperties(control)[property].Converter;
			Assert.Equal("C1.Web.UI.Design.3", converter.GetType().Assembly.GetName().Name);
			return converter;
		}

		[Fact]
		public void TabStripOffersTheMultiPagesBesideIt()
		{
			// the controls of one naming container, as a designed page holds them
			var page = new Page();
			var strip = new C1TabStrip { ID = "tabs" };
			page.Controls.Add(new C1MultiPage { ID = "pages1" });
			page.Controls.Add(new Label { ID = "label" });
			page.Controls.Add(strip);
			page.Controls.Add(new C1MultiPage { ID = "pages2" });

			var converter = ConverterOf(strip, "MultiPageID");
			// the designers' own context over the selected control
			var context = (ITypeDescriptorContext)System.Activator.CreateInstance(converter.GetType().Assembly.GetType("C1.Web.UI.Design.TypeDescriptorContext"), strip);
			Assert.True(converter.GetStandardValuesSupported(context));
			Assert.False(converter.GetStandardValuesExclusive(context));
			Assert.Equal(new[] { "pages1", "pages2" }, converter.GetStandardValues(context).Cast<string>().ToArray());
			// no context (no selected control): no list
			Assert.False(converter.GetStandardValuesSupported(null));
			Assert.Null(converter.GetStandardValues(null));
		}

		[Fact]
		public void FormatPropertiesOfferTheirFormatsAndAcceptOthers()
		{
			var title = ConverterOf(new C1Calendar(), "CalendarTitle");
			Assert.True(title.GetStandardValuesSupported(null));
			Assert.False(title.GetStandardValuesExclusive(null));
			Assert.Contains("{0:MMMM yyyy}", title.GetStandardValues(null).Cast<string>());

			var format = ConverterOf(new C1BoundField(), "DataFormatString");
			Assert.False(format.GetStandardValuesExclusive(null));
			Assert.Equal(new[] { "{0:c}", "{0:#}", "{0:0}", "{0:0.00}", "{0:#,##0.00}", "{0:0%}", "{0:0.00%}" },
				format.GetStandardValues(null).Cast<string>().ToArray());
		}
	}
}
