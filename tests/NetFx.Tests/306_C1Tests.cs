using System;
using System.ComponentModel;
using System.Reflection;
using System.Web.UI;
using PagerMode = C1.Web.Wijmo.Extenders.PagerMode;
using C1.Web.Wijmo.Extenders;
using C1.Web.Wijmo.Extenders.C1Carousel;
using C1.Web.Wijmo.Extenders.C1ComboBox;
using C1.Web.Wijmo.Extenders.C1List;
using C1.Web.Wijmo.Extenders.C1Gauge;
using C1.Web.Wijmo.Extenders.DorviRo;
using C1.Web.Wijmo.Extenders.C1Menu;
using C1.Web.Wijmo.Extenders.C1Pager;
using C1.Web.Wijmo.Extenders.Menu;
using Xunit;

namespace NetFx.Tests
{
	public class WijmoExtendersTests
	{
		static object Call(object target, string method, params object[] args)
		{
			return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
				null, Array.ConvertAll(args, a => a == null ? typeof(object) : a.GetType()), null).Invoke(target, args);
		}

		[Fact]
		public void PagerExtenderWritesItsWidgetScriptWithChangedOptionsOnly()
		{
			var pager = new C1PagerExtender { ID = "pager", TargetControlID = "panel", Mode = PagerMode.NextPreviousFirstLast,
				PageCount = 12, PageIndex = 3, OnClientPageIndexChanged = "pageChanged" };
			string script = pager.GetWidgetScript("panel");
			Assert.StartsWith("jQuery(document).ready(function(){jQuery('#panel').wijpager({", script);
			Assert.Contains("\"mode\":\"nextPreviousFirstLast\"", script);
			Assert.Contains("\"pageCount\":12", script);
			Assert.Contains("\"pageIndex\":3", script);
			// a client event handler is the widget's event option, the function itself, not a string
			Assert.Contains("\"pageIndexChanged\":pageChanged", script);
			// options left at their defaults are not written
			Assert.DoesNotContain("firstPageClass", script);
			Assert.DoesNotContain("pageIndexChanging", script);
		}

		[Fact]
		public void CarouselExtenderWritesItsPagerPositionOnlyWhenMoved()
		{
			var carousel = new C1CarouselExtender { AutoPlay = true, Display = 3, ButtonPosition = ButtonPosition.Outside,
				PagerType = PagerType.Thumbnails, OnClientAfterScroll = "scrolled" };
			string script = carousel.GetWidgetScript("photos");
			Assert.Contains("jQuery('#photos').wijcarousel({", script);
			// AutoPlay is written under the widget's option name
			Assert.Contains("\"auto\":true", script);
			Assert.Contains("\"display\":3", script);
			Assert.Contains("\"buttonPosition\":\"outside\"", script);
			Assert.Contains("\"pagerType\":\"thumbnails\"", script);
			Assert.Contains("\"afterScroll\":scrolled", script);
			// the pager's default place (its right top at the target's right bottom) is not written
			Assert.False(carousel.ShouldSerializePagerPosition());
			Assert.DoesNotContain("pagerPosition", script);
			carousel.PagerPosition.At.Top = PositionVertical.Top;
			Assert.True(carousel.ShouldSerializePagerPosition());
			Assert.Contains("\"pagerPosition\":{\"my\":\"right top\",\"at\":\"right top\"", carousel.GetWidgetScript("photos"));
		}

		[Fact]
		public void MenuExtenderWritesItsPositionAndOnlyTheChangedAnimations()
		{
			var menu = new C1MenuExtender { Mode = MenuMode.Sliding, TriggerEvent = TriggerEvent.MouseEnter };
			menu.Position.At.Top = PositionVertical.Bottom;
			menu.HideAnimation.Duration = 100;
			string script = menu.GetWidgetScript("nav");
			Assert.Contains("jQuery('#nav').wijmenu({", script);
			Assert.Contains("\"mode\":\"sliding\"", script);
			Assert.Contains("\"triggerEvent\":\"mouseEnter\"", script);
			Assert.Contains("\"position\":{\"my\":\"left top\",\"at\":\"left bottom\",\"collision\":\"flip fit\",\"offset\":\"0 0\"}", script);
			Assert.Contains("\"hideAnimation\":{", script);
			Assert.DoesNotContain("showAnimation", script);
			Assert.DoesNotContain("slidingAnimation", script);
		}

		[Fact]
		public void GaugeExtendersWriteTheirPointerAndTicksOnlyWhenChanged()
		{
			var linear = new C1LinearGaugeExtender { Width = 300, Orientation = C1.Web.Wijmo.Extenders.Orientation.Vertical };
			string script = linear.GetWidgetScript("g");
			Assert.Contains("jQuery('#g').wijlineargauge({", script);
			Assert.Contains("\"width\":300", script);
			Assert.Contains("\"orientation\":\"vertical\"", script);
			Assert.DoesNotContain("pointer", script);
			linear.Pointer.Length = 0.7;
			Assert.Contains("\"pointer\":{", linear.GetWidgetScript("g"));
			var radial = new C1RadialGaugeExtender();
			string radialScript = radial.GetWidgetScript("r");
			Assert.Contains("wijradialgauge", radialScript);
			// the radial gauge sets its tick offsets (27, 30) the other way round from those its ShouldSerialize
			// methods take for defaults (30, 27), so both ticks are written
			Assert.Contains("\"tickMajor\":{", radialScript);
			Assert.Contains("\"tickMinor\":{", radialScript);
			Assert.Contains("\"offset\":27", radialScript);
		}

		[Fact]
		public void ChartAnnotationWritesItsDataPointOnlyWhenSet()
		{
			var note = new TextAnnotation { Text = "peak", Attachment = AnnotationAttachment.DataCoordinate };
			Assert.DoesNotContain("\"point\"", note.ToString());
			note.Point.X.Value = 3;
			note.Point.Y.Value = 12.5;
			string json = note.ToString();
			Assert.Contains("\"attachment\":\"dataCoordinate\"", json);
			Assert.Contains("\"point\":{\"x\":3,\"y\":12.5}", json);
			Assert.Contains("\"text\":\"peak\"", json);
		}

		[Fact]
		public void PagerExtenderRestoresItsOptionsFromViewStateOnPostback()
		{
			var pager = new C1PagerExtender();
			Call(pager, "TrackViewState");
			pager.PageIndex = 4;
			pager.Mode = PagerMode.NextPrevious;
			object state = Call(pager, "SaveViewState");
			var posted = new C1PagerExtender();
			Call(posted, "LoadViewState", state);
			Assert.Equal(4, posted.PageIndex);
			Assert.Equal(PagerMode.NextPrevious, posted.Mode);
		}

		[Fact]
		public void PagerExtenderRejectsBadPagesAndIsRefusedUnlicensedOnAServedPage()
		{
			var pager = new C1PagerExtender();
			Assert.Throws<ArgumentOutOfRangeException>(() => pager.PageCount = 0);
			Assert.Throws<ArgumentOutOfRangeException>(() => pager.PageIndex = -1);
			var page = new Page();
			page.Controls.Add(pager);
			var e = Assert.Throws<TargetInvocationException>(() => Call(pager, "OnPreRender", EventArgs.Empty));
			Assert.IsType<LicenseException>(e.InnerException);
		}

		[Fact]
		public void ComboBoxExtenderWritesItsItemsListAndChangedOptions()
		{
			var combo = new C1ComboBoxExtender { TriggerPosition = TriggerPosition.Left, SelectionMode = SelectionMode.Multiple };
			combo.Data.Items.Add(new C1ComboBoxItem("Red", "r"));
			combo.Data.Items.Add(new C1ComboBoxItem("Green", "g"));
			combo.ListOptions.ListItems.Add(new System.Web.UI.WebControls.ListItem("Blue", "b"));
			combo.SelectedValue = "g";
			string script = combo.GetWidgetScript("colors");
			Assert.Contains("jQuery('#colors').wijcombobox({", script);
			Assert.Contains("\"data\":[{\"label\":\"Red\",\"value\":\"r\"},{\"label\":\"Green\",\"value\":\"g\"}]", script);
			Assert.Contains("\"listOptions\":{\"listItems\":[{\"label\":\"Blue\",\"value\":\"b\"}]}", script);
			Assert.Contains("\"selectedIndex\":1", script);
			Assert.Contains("\"triggerPosition\":\"left\"", script);
			Assert.Contains("\"selectionMode\":\"multiple\"", script);
			Assert.DoesNotContain("columns", script);
		}

		[Fact]
		public void ComboBoxExtenderClearsItsSelectionForAnUnknownValueAndSendsADataSourceIdBare()
		{
			var combo = new C1ComboBoxExtender();
			combo.SelectedValue = "x";
			// no items: the value is ignored
			Assert.Equal(-1, combo.SelectedIndex);
			combo.Data.Items.Add(new C1ComboBoxItem("One", "1"));
			combo.SelectedValue = "1";
			Assert.Equal("1", combo.SelectedValue);
			combo.SelectedValue = "nine";
			Assert.Equal(-1, combo.SelectedIndex);
			Assert.Null(combo.SelectedValue);
			// an index past the items selects nothing
			combo.SelectedIndex = 3;
			Assert.Null(combo.SelectedValue);
			var bound = new C1ComboBoxExtender();
			bound.Data.DataSourceID = "source";
			Assert.Contains("\"data\":source", bound.GetWidgetScript("c"));
		}
	}
}
