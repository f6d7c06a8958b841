/*
 * Holds a gauge control's whole model and renders it onto a Graphics. The model is the shared
 * common style collections, the face and cover shapes, the gauges, the viewport, the shadow and
 * the hot brush. Definitions and views are read from and written to XML through paired load and
 * write methods wrapped in BeginUpdate/EndUpdate, so setters do not repaint halfway through.
 * Repaint requests go through Invalidate, which either sets a pending flag polled by a
 * UI-synchronised timer or invalidates the owner at once; the timer also drives pointer
 * interpolation and transitions. PaintCore splits painters between a cached background bitmap,
 * per-frame drawing and a cached foreground bitmap, and keeps a hit-test list in step with each.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System.IO;
using System.Text;
using System.Drawing.Text;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Implements IShapeRenderer so shapes and gauges can call back for painting, clip regions,
	/// shape lookup and item events; the owner passed to the constructor supplies the font,
	/// colours, site and Invalidate used throughout.
	/// </summary>
	internal class GaugeContainer2 : IShapeRenderer
	{
		private IStyledElement owner;
		/// <summary>
		/// Written as the view tag; LoadViewDocument refuses a view whose tag differs. It starts
		/// unique per instance and is replaced by the tag read in ReadContainerAttributes.
		/// </summary>
		private long containerId;
		GaugeCollection gaugeItems;
		ShapeCollection faceShapes;
		ShapeCollection coverShapes;
		CommonBorderCollection commonBorders;
		CommonFillingCollection commonFillings;
		CommonFontCollection commonFonts;
		CommonGradientCollection commonGradients;
		CommonImageCollection commonImages;
		CommonShadowCollection commonShadows;
		CommonShapeCollection commonShapes;
		C1GaugeShadow shadow;
		C1GaugeViewport viewport;
		C1GaugeHotBrush hotBrush;
		System.Timers.Timer timer;
		/// <summary>
		/// Timer rate; the interval in milliseconds is 1000 divided by this, so 30 gives about 33.3
		/// ms. Its setter keeps it inside the open range (0, 1000).
		/// </summary>
		double framesPerSecond = 30;
		/// <summary>
		/// Deferred QueuePaint requests, at most one per item, drained by FlushPendingPaints once
		/// no repaint is pending.
		/// </summary>
		List<ItemClickHandler> pendingPaints = new List<ItemClickHandler>();
		/// <summary>
		/// Gauges awaiting hit notifications, held without duplicates and drained by
		/// FlushGaugeQueue.
		/// </summary>
		List<C1GaugeBase> dirtyGauges = new List<C1GaugeBase>();
		/// <summary>
		/// Two separate scratch boxes, so GetShapeRegion and IShapeRenderer.Paint never write into
		/// the same box while computing layouts.
		/// </summary>
		LayoutBox shapeBox = new LayoutBox();
		LayoutBox clipBox = new LayoutBox();
		/// <summary>
		/// Transition timing in DateTime ticks of 100 ns, set by EndUpdateWithTransition.
		/// </summary>
		private double transitionDuration;
		private double transitionStart;
		/// <summary>
		/// Pre-rendered background and trailing cover-shape bitmaps; each is paired with a hit-test
		/// list that is cleared whenever the bitmap is disposed.
		/// </summary>
		private System.Drawing.Image backgroundCache;
		private System.Drawing.Image foregroundCache;
		private Bitmap cacheBitmap;
		/// <summary>
		/// Pixel buffers used only while transitioning; they are dropped whenever the transition
		/// ends.
		/// </summary>
		private int[] backgroundPixels;
		private int[] foregroundPixels;
		private HitTester hitTester;
		/// <summary>
		/// Item under the hot brush; FillHotBrush fills the hit region recorded for it.
		/// </summary>
		private IHitTarget activeStyle;
		private IHitTarget primaryStyle;
		private IHitTarget secondaryStyle;
		private double frameDelay;
		private int focusIndex;
		private int orderIndex;
		private System.Windows.Forms.BindingContext bindingContext;
		private ViewportLayout layout;
		private Region savedClip;
		/// <summary>
		/// Nesting depth of BeginUpdate; while it is above zero, Invalidate and Timer_Tick do not
		/// repaint.
		/// </summary>
		private int updateCount;
		/// <summary>
		/// Defaults to AntiAlias, the same value the XML readers use when the attribute is absent.
		/// </summary>
		System.Drawing.Text.TextRenderingHint textRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
		/// <summary>
		/// hostEnabled is refreshed from the owner control's Enabled on each PaintCore;
		/// backgroundCached is cleared on every path that asks the owner to repaint.
		/// </summary>
		bool useAntiAliasing = true, usePixelOffset = false, cacheBackground = true, cacheForeground = true, supportsTransitionEffect = false, transitioning = false, backgroundCached = false, forceRepaint = false, locked = false, hostEnabled = false;
		/// <summary>
		/// suspendPaint starts true, so Invalidate and Timer_Tick do nothing until
		/// IsRepaintEnabled(false) clears it. repaintPending marks a repaint waiting for the next
		/// timer tick or a pointer still interpolating.
		/// </summary>
		bool skipFirstPass = false, useAutoScale = false, scaling, batched = false, suspendPaint = true, repaintPending = false; // QDR #16101

		internal GaugeContainer2(IStyledElement component)
		{
			this.owner = component;
			this.containerId = GaugeUtils.NextUniqueId();
			// Only a Control owner gets a timer; for any other owner, Invalidate repaints the
			// owner immediately instead of setting repaintPending.
			if (component is Control)
			{
				timer = new System.Timers.Timer();
				// SynchronizingObject makes Elapsed run on the thread that owns the control, so
				// Timer_Tick runs on the same thread as painting.
				timer.SynchronizingObject = (ISynchronizeInvoke)component;
				timer.Elapsed += new System.Timers.ElapsedEventHandler(Timer_Tick);
				// 1000 / 30 gives an interval of about 33.3 ms.
				timer.Interval = 1000 / framesPerSecond;
				timer.Enabled = true;
			}

			// The collections and helpers created after the layout all receive this container as
			// their owner.
			this.layout = new ViewportLayout(); // QDR #38529
			this.hotBrush = new C1GaugeHotBrush(this);
			this.hitTester = new HitTester(this);
			viewport = new C1GaugeViewport(this);
			shadow = new C1GaugeShadow(this, true);
			commonBorders = new CommonBorderCollection(this);
			commonFillings = new CommonFillingCollection(this);
			commonFonts = new CommonFontCollection(this);
			commonGradients = new CommonGradientCollection(this);
			commonImages = new CommonImageCollection(this);
			commonShadows = new CommonShadowCollection(this);
			commonShapes = new CommonShapeCollection(this);
			faceShapes = new ShapeCollection(this);
			coverShapes = new ShapeCollection(this);
			gaugeItems = new GaugeCollection(this);
		}

		/// <summary>
		/// Tears the container down: stops the timer, empties and disposes every collection, and
		/// frees each cached bitmap and pixel buffer together with its hit-test list.
		/// </summary>
		internal void Reset()
		{
			// A huge update count makes Invalidate a no-op and HasPendingWork true, so nothing
			// repaints during or after the teardown; a later EndUpdate only decrements it.
			this.updateCount = 100000000;
			if (this.timer != null)
			{
				// The timer is disposed first so no tick can fire against half-cleared state.
				this.timer.Dispose();
				this.timer = null;
			}

			// avoid "collection was modified" exception in the dispose method
			this.gaugeItems.ClearAndDispose();
			this.faceShapes.ClearAndDispose();
			this.coverShapes.ClearAndDispose();
			this.commonBorders.ClearAndDispose();
			this.commonFillings.ClearAndDispose();
			this.commonFonts.ClearAndDispose();
			this.commonGradients.ClearAndDispose();
			this.commonImages.ClearAndDispose();
			this.commonShadows.ClearAndDispose();
			this.commonShapes.ClearAndDispose();
			this.backgroundCached = false;
			this.transitioning = false;
			this.backgroundPixels = null;
			this.foregroundPixels = null;
			if (this.cacheBitmap != null)
			{
				this.cacheBitmap.Dispose();
				this.cacheBitmap = null;
			}

			if (this.backgroundCache != null)
			{
				this.hitTester.ClearList(GaugeMenuCommand.Categorized);
				this.backgroundCache.Dispose();
				this.backgroundCache = null;
			}

			if (this.foregroundCache != null)
			{
				this.hitTester.ClearList(GaugeMenuCommand.Alphabetical);
				this.foregroundCache.Dispose();
				this.foregroundCache = null;
			}

			// The list for directly drawn items is cleared unconditionally, while the two cache
			// lists are cleared only together with their bitmaps.
			this.hitTester.ClearList(GaugeMenuCommand.Reset2);
		}

		/// <summary>
		/// Loads a full definition from a document whose root must be gaugeContainer; any other
		/// root throws an XmlException before anything changes.
		/// </summary>
		internal void LoadContainer(XmlDocument document)
		{
			XmlNode node = document.SelectSingleNode("gaugeContainer"); // 77857
			if (node == null)
			{
				throw new XmlException(C1.Win.C1Gauge.Localization.Strings.Common.DefinitionOfContainerNotFound);
			}

			this.LoadContainerNode(node);
		}

		private void LoadContainerNode(XmlNode node)
		{
			// BeginUpdate suppresses the repaints triggered by every setter below; EndUpdate in
			// finally repaints once with fresh caches when the outermost update closes, even if
			// reading throws halfway.
			BeginUpdate();
			try
			{
				this.ReadContainerAttributes(node);
				LoadCollections(node);
			}
			finally
			{
				EndUpdate();
			}
		}

		/// <summary>
		/// Writes the definition as indented XML to a file in the given encoding; the writer is
		/// closed in finally even when writing fails.
		/// </summary>
		internal void SaveContainerToFile(string fileName, Encoding encoding)
		{
			XmlWriter writer = null;
			try
			{
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Encoding = encoding;
				settings.Indent = true;
				writer = XmlWriter.Create(fileName, settings);
				WriteContainer(writer);
				writer.Flush();
			}
			finally
			{
				if (writer != null)
				{
					writer.Close();
				}
			}
		}

		/// <summary>
		/// Stream variant of SaveContainerToFile; with default settings CloseOutput is false, so
		/// closing the writer leaves the caller's stream open.
		/// </summary>
		internal void SaveContainerToStream(Stream stream, Encoding encoding)
		{
			XmlWriter writer = null;
			try
			{
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Encoding = encoding;
				settings.Indent = true;
				writer = XmlWriter.Create(stream, settings);
				WriteContainer(writer);
				writer.Flush();
			}
			finally
			{
				if (writer != null)
				{
					writer.Close();
				}
			}
		}

		/// <summary>
		/// Writes a single gaugeContainer element in the layout that LoadContainer expects, so
		/// attribute and element names here must match ReadContainerAttributes and LoadCollections.
		/// </summary>
		internal void WriteContainer(XmlWriter writer)
		{
			writer.WriteStartElement("gaugeContainer");
			WriteContainerAttributes(writer);
			WriteContainerElements(writer);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Reads the container settings; an absent attribute falls back to the same default that
		/// the writer omits, so a save and load round trip restores every value.
		/// </summary>
		private void ReadContainerAttributes(XmlNode node)
		{
			// The id stored in the file replaces the one generated in the constructor, so views
			// saved against this definition still match after a reload.
			this.ContainerId(GaugeXmlHelper.ReadViewTag(node));
			this.BackgroundCacheEnabled(GaugeXmlHelper.ReadBoolAttribute(node, "cacheBackground", true));
			this.ForegroundCacheEnabled(GaugeXmlHelper.ReadBoolAttribute(node, "cacheForeground", true));
			this.FramesPerSecond(GaugeXmlHelper.ReadDoubleAttribute(node, "framesPerSecond", 30.0));
			this.SupportsTransitionEffect(GaugeXmlHelper.ReadBoolAttribute(node, "supportsTransitionEffect", false));
			string hintString = GaugeXmlHelper.ReadStringAttribute(node, "textRenderingHint", string.Empty);
			// An empty string means the attribute was not written, which the writer does only for
			// AntiAlias; a non-empty name goes to Enum.Parse, which throws ArgumentException for
			// an unknown name.
			if (hintString.Length > 0)
			{
				this.TextRenderingHint((System.Drawing.Text.TextRenderingHint)Enum.Parse(typeof(System.Drawing.Text.TextRenderingHint), hintString));
			}
			else
			{
				this.TextRenderingHint(System.Drawing.Text.TextRenderingHint.AntiAlias);
			}

			this.UseAntiAliasing(GaugeXmlHelper.ReadBoolAttribute(node, "useAntiAliasing", true));
			this.UsePixelOffset(GaugeXmlHelper.ReadBoolAttribute(node, "usePixelOffset", false));
		}

        /// <summary>
        /// Loads the collections.
        /// </summary>
        /// <param name="node">The node.</param>
		private void LoadCollections(XmlNode node)
		{
			// Every part is reloaded from scratch: each collection is cleared and disposed first,
			// so an element missing from the node leaves that collection empty instead of keeping
			// old items.
			this.HotBrush().LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(
                node, "hotBrush")); // 128256

			this.Viewport().ReadXml(GaugeXmlHelper.SelectNodeOrDummy(node, "viewport"));
			this.Shadow().LoadXml(GaugeXmlHelper.SelectNodeOrDummy(node, "shadow"));

			this.CommonBorders().ClearAndDispose();
			// Each item is added to its collection before Load reads its node, so it is already
			// attached to this container while loading.
			foreach (XmlNode n in node.SelectNodes("commonBorders/commonBorder")) // 77857
			{
				CommonBorder item = new CommonBorder();
				this.CommonBorders().Add(item);
				item.Load(n);
			}

			this.CommonFillings().ClearAndDispose();
			foreach (XmlNode n in node.SelectNodes("commonFillings/commonFilling")) // 77857
			{
				CommonFilling item = new CommonFilling();
				this.CommonFillings().Add(item);
				item.Load(n);
			}

			this.CommonFonts().ClearAndDispose();
			foreach (XmlNode n in node.SelectNodes("commonFonts/commonFont")) // 77857
			{
				CommonFont item = new CommonFont();
				this.CommonFonts().Add(item);
				item.Load(n);
			}

			this.CommonGradients().ClearAndDispose();
			foreach (XmlNode n in node.SelectNodes("commonGradients/commonGradient")) // 77857
			{
				CommonGradient item = new CommonGradient();
				this.CommonGradients().Add(item);
				item.Load(n);
			}

			this.CommonImages().ClearAndDispose();
			foreach (XmlNode n in node.SelectNodes("commonImages/commonImage")) // 77857
			{
				CommonImage item = new CommonImage();
				this.CommonImages().Add(item);
				item.Load(n);
			}

			this.CommonShadows().ClearAndDispose();
			foreach (XmlNode n in node.SelectNodes("commonShadows/commonShadow")) // 77857
			{
				CommonShadow item = new CommonShadow();
				this.CommonShadows().Add(item);
				item.Load(n);
			}

			this.CommonShapes().ClearAndDispose();
			foreach (XmlNode n in node.SelectNodes("commonShapes/commonShape")) // 77857
			{
				CommonShape item = new CommonShape();
				this.CommonShapes().Add(item);
				item.Load(n);
			}

			// All common collections are filled before the face shapes, cover shapes and gauges
			// are loaded.
			this.FaceShapes().ClearAndDispose();
			GaugeUtils.LoadShapes(node, this.FaceShapes(), "faceShapes");

			this.CoverShapes().ClearAndDispose();
			GaugeUtils.LoadShapes(node, this.CoverShapes(), "coverShapes");

			this.Gauges().ClearAndDispose();
			GaugeUtils.LoadGauges(node, this.Gauges(), "gauges");
		}

		private void WriteContainerAttributes(XmlWriter writer)
		{
			GaugeXmlHelper.WriteViewTag(writer, ContainerId());

			GaugeXmlHelper.WriteBoolAttribute(writer, "cacheBackground", BackgroundCacheEnabled(), true);
			GaugeXmlHelper.WriteBoolAttribute(writer, "cacheForeground", ForegroundCacheEnabled(), true);

			GaugeXmlHelper.WriteDoubleAttribute(writer, "framesPerSecond", FramesPerSecond(), 30.0);
			GaugeXmlHelper.WriteBoolAttribute(writer, "supportsTransitionEffect", SupportsTransitionEffect(), false);

			// AntiAlias is left out, matching the empty-string default in ReadContainerAttributes.
			if (this.TextRenderingHint() != System.Drawing.Text.TextRenderingHint.AntiAlias)
			{
				writer.WriteAttributeString("textRenderingHint", this.TextRenderingHint().ToString());
			}
			
	    GaugeXmlHelper.WriteBoolAttribute(writer, "useAntiAliasing", UseAntiAliasing(), true);
			GaugeXmlHelper.WriteBoolAttribute(writer, "usePixelOffset", UsePixelOffset(), false);
		}

		/// <summary>
		/// Child elements are written only when there is something to save: the hot brush, viewport
		/// and shadow when they have serializable properties, and each collection when it is
		/// non-empty. The loaders clear every collection regardless, so an omitted collection comes
		/// back empty.
		/// </summary>
		private void WriteContainerElements(XmlWriter writer)
		{
			if (this.HasHotBrush())
			{
				this.HotBrush().SaveToXml(writer, "hotBrush");
			}

			if (this.HasViewport())
			{
				this.Viewport().WriteXml(writer, "viewport");
			}

			if (this.HasShadow())
			{
				this.Shadow().SaveXml(writer, "shadow");
			}

			if (this.HasCommonBorders())
			{
				writer.WriteStartElement("commonBorders");
				foreach (CommonBorder item in this.CommonBorders())
				{
					item.Save(writer);
				}

				writer.WriteEndElement();
			}

			if (this.HasCommonFillings())
			{
				writer.WriteStartElement("commonFillings");
				foreach (CommonFilling item in this.CommonFillings())
				{
					item.Save(writer);
				}

				writer.WriteEndElement();
			}

			if (this.HasCommonFonts())
			{
				writer.WriteStartElement("commonFonts");
				foreach (CommonFont item in this.CommonFonts())
				{
					item.Save(writer);
				}

				writer.WriteEndElement();
			}

			if (this.HasCommonGradients())
			{
				writer.WriteStartElement("commonGradients");
				foreach (CommonGradient item in this.CommonGradients())
				{
					item.Save(writer);
				}

				writer.WriteEndElement();
			}

			if (this.HasCommonImages())
			{
				writer.WriteStartElement("commonImages");
				foreach (CommonImage item in this.CommonImages())
				{
					item.Save(writer);
				}

				writer.WriteEndElement();
			}

			if (this.HasCommonShadows())
			{
				writer.WriteStartElement("commonShadows");
				foreach (CommonShadow item in this.CommonShadows())
				{
					item.Save(writer);
				}

				writer.WriteEndElement();
			}

			if (this.HasCommonShapes())
			{
				writer.WriteStartElement("commonShapes");
				foreach (CommonShape item in this.CommonShapes())
				{
					item.Save(writer);
				}

				writer.WriteEndElement();
			}

			if (this.HasFaceShapes())
			{
				writer.WriteStartElement("faceShapes");
				foreach (C1GaugeBaseShape item in this.FaceShapes())
				{
					item.Save(writer);
				}

				writer.WriteEndElement();
			}

			if (this.HasCoverShapes())
			{
				writer.WriteStartElement("coverShapes");
				foreach (C1GaugeBaseShape item in this.CoverShapes())
				{
					item.Save(writer);
				}

				writer.WriteEndElement();
			}

			// Gauges are saved in full here, whereas WriteViewElements calls SaveView instead.
			if (this.HasGauges())
			{
				writer.WriteStartElement("gauges");
				foreach (C1GaugeBase item in this.Gauges())
				{
					item.Save(writer);
				}

				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Applies a saved view to the existing gauges instead of rebuilding them. The root must be
		/// gaugeContainerView and its view tag must equal ContainerId, otherwise an XmlException is
		/// thrown.
		/// </summary>
		internal void LoadViewDocument(XmlDocument document)
		{
			XmlNode node = document.SelectSingleNode("gaugeContainerView"); // 77857
			if (node == null)
			{
				throw new XmlException(C1.Win.C1Gauge.Localization.Strings.Common.ContainerViewNotFound);
			}

			if (GaugeXmlHelper.ReadViewTag(node) != ContainerId())
			{
				throw new XmlException(C1.Win.C1Gauge.Localization.Strings.Common.ViewCreatedForOtherContainer);
			}

			System.ComponentModel.Design.IComponentChangeService changeService = null;
			// When the owner is sited, a change service is fetched so each gauge touched below is
			// reported; without a site changeService stays null and no notifications are sent.
			if (this.OwnerSite() != null)
			{
				changeService = (IComponentChangeService)this.OwnerSite().GetService(typeof(System.ComponentModel.Design.IComponentChangeService));
			}

			BeginUpdate();
			try
			{
				this.ReadViewAttributes(node);
				this.ReadViewElements(node, changeService);
			}
			finally
			{
				EndUpdate();
			}
		}

		internal void SaveViewToFile(string fileName, Encoding encoding)
		{
			XmlWriter writer = null;
			try
			{
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Encoding = encoding;
				settings.Indent = true;
				writer = XmlWriter.Create(fileName, settings);
				WriteView(writer);
				writer.Flush();
			}
			finally
			{
				if (writer != null)
				{
					writer.Close();
				}
			}
		}

		/// <summary>
		/// Stream variant of SaveViewToFile; the caller's stream stays open afterwards under the
		/// default writer settings.
		/// </summary>
		internal void SaveViewToStream(Stream stream, Encoding encoding)
		{
			XmlWriter writer = null;
			try
			{
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Encoding = encoding;
				settings.Indent = true;
				writer = XmlWriter.Create(stream, settings);
				WriteView(writer);
				writer.Flush();
			}
			finally
			{
				if (writer != null)
				{
					writer.Close();
				}
			}
		}

		/// <summary>
		/// Writes a gaugeContainerView element; the view tag written by WriteViewAttributes is the
		/// value LoadViewDocument checks against ContainerId.
		/// </summary>
		internal void WriteView(XmlWriter writer)
		{
			writer.WriteStartElement("gaugeContainerView");
			WriteViewAttributes(writer);
			WriteViewElements(writer);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Reads the same settings as ReadContainerAttributes except the id: a view never changes
		/// ContainerId, which LoadViewDocument has only checked.
		/// </summary>
		private void ReadViewAttributes(XmlNode node)
		{
			this.BackgroundCacheEnabled(GaugeXmlHelper.ReadBoolAttribute(node, "cacheBackground", true));
			this.ForegroundCacheEnabled(GaugeXmlHelper.ReadBoolAttribute(node, "cacheForeground", true));
			this.FramesPerSecond(GaugeXmlHelper.ReadDoubleAttribute(node, "framesPerSecond", 30.0));
			this.SupportsTransitionEffect(GaugeXmlHelper.ReadBoolAttribute(node, "supportsTransitionEffect", false));
			string hintString = GaugeXmlHelper.ReadStringAttribute(node, "textRenderingHint", string.Empty);
			if (hintString.Length > 0)
			{
				this.TextRenderingHint((System.Drawing.Text.TextRenderingHint)Enum.Parse(typeof(System.Drawing.Text.TextRenderingHint), hintString));
			}
			else
			{
				this.TextRenderingHint(System.Drawing.Text.TextRenderingHint.AntiAlias);
			}

			this.UseAntiAliasing(GaugeXmlHelper.ReadBoolAttribute(node, "useAntiAliasing", true));
			this.UsePixelOffset(GaugeXmlHelper.ReadBoolAttribute(node, "usePixelOffset", false));
		}

		/// <summary>
		/// Replaces the container-level styles and shapes as LoadCollections does, but gauges are
		/// not cleared: each gaugeView node is matched to an existing gauge by its view tag and
		/// updated in place.
		/// </summary>
		private void ReadViewElements(XmlNode container, IComponentChangeService designer)
		{
			this.HotBrush().LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(container, "hotBrush"));
			this.Viewport().ReadXml(GaugeXmlHelper.SelectNodeOrDummy(container, "viewport"));
			this.Shadow().LoadXml(GaugeXmlHelper.SelectNodeOrDummy(container, "shadow"));

			this.CommonBorders().ClearAndDispose();
			foreach (XmlNode node in container.SelectNodes("commonBorders/commonBorder"))
			{
				CommonBorder common = new CommonBorder();
				this.CommonBorders().Add(common);
				common.Load(node);
			}

			this.CommonFillings().ClearAndDispose();
			foreach (XmlNode node in container.SelectNodes("commonFillings/commonFilling"))
			{
				CommonFilling common = new CommonFilling();
				this.CommonFillings().Add(common);
				common.Load(node);
			}

			this.CommonFonts().ClearAndDispose();
			foreach (XmlNode node in container.SelectNodes("commonFonts/commonFont"))
			{
				CommonFont common = new CommonFont();
				this.CommonFonts().Add(common);
				common.Load(node);
			}

			this.CommonGradients().ClearAndDispose();
			foreach (XmlNode node in container.SelectNodes("commonGradients/commonGradient"))
			{
				CommonGradient common = new CommonGradient();
				this.CommonGradients().Add(common);
				common.Load(node);
			}

			this.CommonImages().ClearAndDispose();
			foreach (XmlNode node in container.SelectNodes("commonImages/commonImage"))
			{
				CommonImage common = new CommonImage();
				this.CommonImages().Add(common);
				common.Load(node);
			}

			this.CommonShadows().ClearAndDispose();
			foreach (XmlNode node in container.SelectNodes("commonShadows/commonShadow"))
			{
				CommonShadow common = new CommonShadow();
				this.CommonShadows().Add(common);
				common.Load(node);
			}

			this.CommonShapes().ClearAndDispose();
			foreach (XmlNode node in container.SelectNodes("commonShapes/commonShape"))
			{
				CommonShape common = new CommonShape();
				this.CommonShapes().Add(common);
				common.Load(node);
			}
			this.FaceShapes().ClearAndDispose();
			GaugeUtils.LoadShapes(container, this.FaceShapes(), "faceShapes");
			this.CoverShapes().ClearAndDispose();
			GaugeUtils.LoadShapes(container, this.CoverShapes(), "coverShapes");

			foreach (XmlNode node in container.SelectNodes("gauges/gaugeView"))
			{
				long gaugeViewId = GaugeXmlHelper.ReadViewTag(node);
				// A gaugeView whose tag matches no current gauge is skipped without error.
				C1GaugeBase gauge = this.Gauges().FindByViewTag(gaugeViewId);
				if (gauge != null)
				{
					if (designer != null)
					{
						// OnComponentChanging and OnComponentChanged bracket the update so the
						// designer is told the gauge changed.
						designer.OnComponentChanging(gauge, null);
					}

					gauge.LoadViewAttributes(node);
					gauge.LoadViewElements(node);
					if (designer != null)
					{
						designer.OnComponentChanged(gauge, null, null, null);
					}
				}
			}
		}

		private void WriteViewAttributes(XmlWriter writer)
		{
			GaugeXmlHelper.WriteViewTag(writer, ContainerId());

			GaugeXmlHelper.WriteBoolAttribute(writer, "cacheBackground", BackgroundCacheEnabled(), true);
			GaugeXmlHelper.WriteBoolAttribute(writer, "cacheForeground", ForegroundCacheEnabled(), true);

			GaugeXmlHelper.WriteDoubleAttribute(writer, "framesPerSecond", FramesPerSecond(), 30.0);
			GaugeXmlHelper.WriteBoolAttribute(writer, "supportsTransitionEffect", SupportsTransitionEffect(), false);

			if (this.TextRenderingHint() != System.Drawing.Text.TextRenderingHint.AntiAlias)
			{
				writer.WriteAttributeString("textRenderingHint", this.TextRenderingHint().ToString());
			}

			GaugeXmlHelper.WriteBoolAttribute(writer, "useAntiAliasing", UseAntiAliasing(), true);
			GaugeXmlHelper.WriteBoolAttribute(writer, "usePixelOffset", UsePixelOffset(), false);
		}

		private void WriteViewElements(XmlWriter writer)
		{
			if (this.HasHotBrush())
			{
				this.HotBrush().SaveToXml(writer, "hotBrush");
			}

			if (this.HasViewport())
			{
				this.Viewport().WriteXml(writer, "viewport");
			}

			if (this.HasShadow())
			{
				this.Shadow().SaveXml(writer, "shadow");
			}

			if (this.HasCommonBorders())
			{
				writer.WriteStartElement("commonBorders");
				foreach (CommonBorder item in this.CommonBorders())
				{
					item.Save(writer);
				}

				writer.WriteEndElement();
			}

			if (this.HasCommonFillings())
			{
				writer.WriteStartElement("commonFillings");
				foreach (CommonFilling item in this.CommonFillings())
				{
					item.Save(writer);
				}

				writer.WriteEndElement();
			}

			if (this.HasCommonFonts())
			{
				writer.WriteStartElement("commonFonts");
				foreach (CommonFont item in this.CommonFonts())
				{
					item.Save(writer);
				}

				writer.WriteEndElement();
			}

			if (this.HasCommonGradients())
			{
				writer.WriteStartElement("commonGradients");
				foreach (CommonGradient item in this.CommonGradients())
				{
					item.Save(writer);
				}

				writer.WriteEndElement();
			}

			if (this.HasCommonImages())
			{
				writer.WriteStartElement("commonImages");
				foreach (CommonImage item in this.CommonImages())
				{
					item.Save(writer);
				}

				writer.WriteEndElement();
			}

			if (this.HasCommonShadows())
			{
				writer.WriteStartElement("commonShadows");
				foreach (CommonShadow item in this.CommonShadows())
				{
					item.Save(writer);
				}

				writer.WriteEndElement();
			}

			if (this.HasCommonShapes())
			{
				writer.WriteStartElement("commonShapes");
				foreach (CommonShape item in this.CommonShapes())
				{
					item.Save(writer);
				}

				writer.WriteEndElement();
			}

			if (this.HasFaceShapes())
			{
				writer.WriteStartElement("faceShapes");
				foreach (C1GaugeBaseShape item in this.FaceShapes())
				{
					item.Save(writer);
				}

				writer.WriteEndElement();
			}

			if (this.HasCoverShapes())
			{
				writer.WriteStartElement("coverShapes");
				foreach (C1GaugeBaseShape item in this.CoverShapes())
				{
					item.Save(writer);
				}

				writer.WriteEndElement();
			}

			if (this.HasGauges())
			{
				writer.WriteStartElement("gauges");
				foreach (C1GaugeBase item in this.Gauges())
				{
					// Each gauge writes only its view part, which ReadViewElements later matches
					// back by view tag.
					item.SaveView(writer);
				}

				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Returns null: the container has no gauge above it.
		/// </summary>
		C1GaugeBase IGaugeNode.NotifyOwner() // 108002
		{
			return null;
		}

		GaugeContainer2 IGaugeNode.GetHost()
		{
			return this;
		}

		/// <summary>
		/// Forwards to Invalidate, so a true value also disposes both cached bitmaps.
		/// </summary>
		void IGaugeNode.SetVisible(bool enforceNew)
		{
			this.Invalidate(enforceNew);
		}

		/// <summary>
		/// Reports hostEnabled, which holds the owner control's Enabled state as read by the last
		/// PaintCore.
		/// </summary>
		bool IShapeRenderer.IsVisible()
		{
            return hostEnabled;
		}

		/// <summary>
		/// Draws each visible shape in collection order into the box computed from its own viewport
		/// and centre point. The shared shapeBox takes the layout's current scale first, and shapes
		/// whose box is empty are skipped.
		/// </summary>
		void IShapeRenderer.Paint(System.Drawing.Graphics graphics, ShapeCollection shapes)
		{
			this.shapeBox.scale = ((LayoutBox)this.layout).scale;
			foreach (C1GaugeBaseShape item in shapes)
			{
				if (item.Visible)
				{
					// 80892
					item.Viewport.ComputeLayout(this.layout, this.shapeBox, item.CenterPointX, item.CenterPointY);
					if (!this.shapeBox.IsEmpty()) // 167672
					{
						item.DrawShape(graphics, this.shapeBox);
					}
				}
			}
		}

		/// <summary>
		/// Returns a new region, or null when the shape's box is empty; the caller disposes it.
		/// </summary>
		Region IShapeRenderer.GetClipRegion(C1GaugeFilledShape shape, double scaleFactor)
		{
			return this.GetShapeRegion(shape, scaleFactor);
		}

		C1GaugeFilledShape IShapeRenderer.FindShape(string name)
		{
			// Looks the name up in the container's face shapes and cover shapes.
			return GaugeUtils.FindShapeByName(name, this.faceShapes, this.coverShapes);
		}

		/// <summary>
		/// Each of these handlers casts the owner to C1Gauge and forwards the object to one of its
		/// Raise methods; an owner of any other type makes the cast throw InvalidCastException.
		/// </summary>
		void IShapeRenderer.OnClick(object obj)
		{
			((C1Gauge)this.owner).RaiseItemMouseEnter(obj);
		}

		void IShapeRenderer.OnMouseLeave(object obj)
		{
			((C1Gauge)this.owner).RaiseItemMouseLeave(obj);
		}

		void IShapeRenderer.OnEnter(object obj)
		{
			((C1Gauge)this.owner).RaiseItemClick(obj);
		}

		void IShapeRenderer.OnLeave(object obj)
		{
			((C1Gauge)this.owner).RaiseItemDoubleClick(obj);
		}

		void IShapeRenderer.OnMouseDown(object obj, MouseEventArgs e)
		{
			((C1Gauge)this.owner).RaiseItemMouseMove(obj, e);
		}

		void IShapeRenderer.OnMouseMove(object obj, MouseEventArgs e)
		{
			((C1Gauge)this.owner).RaiseItemMouseDown(obj, e);
		}

		void IShapeRenderer.OnMouseUp(object obj, MouseEventArgs e)
		{
			((C1Gauge)this.owner).RaiseItemMouseUp(obj, e);
		}

		void IShapeRenderer.OnFocus(object obj)
		{
			((C1Gauge)this.owner).RaiseItemStateChanged(obj);
		}

		internal Font OwnerFont() // 77857
		{
			return this.owner.Font;
		}

		internal Color OwnerForeColor()
		{
			return this.owner.ForeColor;
		}

		internal Color OwnerBackColor()
		{
			return this.owner.BackColor;
		}

		/// <summary>
		/// Returns null when the owner is not an IComponent or has no site; LoadViewDocument uses
		/// this to decide whether to notify a designer.
		/// </summary>
		internal ISite OwnerSite() // 78879
		{
			IComponent component = this.owner as IComponent;
			if (component == null)
			{
				return null;
			}

			return component.Site;
		}

		/// <summary>
		/// Returns null when the owner is not a Component; otherwise returns the container it was
		/// added to, which may itself be null.
		/// </summary>
		internal IContainer OwnerContainer() // 78879
		{
			Component component = this.owner as Component;
			if (component == null)
			{
				return null;
			}

			return component.Container;
		}

		internal object OwnerObject()
		{
			return this.owner;
		}

		internal IHitTarget PrimaryStyle()
		{
			return this.primaryStyle;
		}

		internal void PrimaryStyle(IHitTarget value) // 33455
		{
			this.primaryStyle = value;
		}

		internal IHitTarget SecondaryStyle()
		{
			return this.secondaryStyle;
		}

		internal void SecondaryStyle(IHitTarget value) // 108002
		{
			this.secondaryStyle = value;
		}

		internal bool IsScaling()
		{
			return this.scaling;
		}

		internal void IsScaling(bool value) // 129175
		{
			this.scaling = value;
		}

		internal int FocusIndex()
		{
			return this.focusIndex;
		}

		internal void FocusIndex(int value) // 128254
		{
			this.focusIndex = value;
		}

		internal int OrderIndex()
		{
			return this.orderIndex;
		}

		internal void OrderIndex(int value) // 128254
		{
			this.orderIndex = value;
		}

		internal double FrameDelay() // 77825
		{
			return this.frameDelay;
		}

		internal void FrameDelay(double value)
		{
			this.frameDelay = value;
		}

		internal bool SkipFirstPass() // 99308
		{
			return this.skipFirstPass;
		}

		internal void SkipFirstPass(bool value)
		{
			this.skipFirstPass = value;
		}

		internal bool UseAutoScale() // 99308
		{
			return this.useAutoScale;
		}

		internal void UseAutoScale(bool value)
		{
			this.useAutoScale = value;
		}

		internal bool IsBatched() // 99308
		{
			return this.batched;
		}

		internal void IsBatched(bool value)
		{
			this.batched = value;
		}

		internal System.Windows.Forms.BindingContext BindingContext() // 104998
		{
			return this.bindingContext;
		}

		/// <summary>
		/// Stores the context, then calls UpdateBindings on every gauge whose BindingContextInner
		/// is null; gauges with their own context are left alone.
		/// </summary>
		internal void BindingContext(System.Windows.Forms.BindingContext bindingContext) // 104998
		{
			this.bindingContext = bindingContext;
			foreach (C1GaugeBase gauge in this.gaugeItems)
			{
				if (gauge.BindingContextInner == null)
				{
					gauge.UpdateBindings();
				}
			}
		}

		internal bool IsRepaintEnabled() // 130789
		{
			return this.suspendPaint;
		}

		/// <summary>
		/// Sets suspendPaint, which Invalidate and Timer_Tick check: while it is true neither
		/// repaints. Only a real change acts, and setting it to true also ends any running
		/// transition through ClearCache.
		/// </summary>
		internal void IsRepaintEnabled(bool value)
		{
			if (this.suspendPaint != value)
			{
				this.suspendPaint = value;
				if (value)
				{
					this.ClearCache();
				}
			}
		}

		/// <summary>
		/// True while painting is suspended or an update is open; after Reset this stays true
		/// because of the large update count.
		/// </summary>
		internal bool HasPendingWork() // 130789
		{
			return this.suspendPaint || this.updateCount > 0;
		}

		/// <summary>
		/// Returns the layout that PaintCore fits to the view and that every shape box is computed
		/// from.
		/// </summary>
		internal ViewportLayout IsVisible() // 36747/38529
		{
			return this.layout;
		}

		internal long ContainerId() // 108002
		{
			return this.containerId;
		}

		internal void ContainerId(long value) // 108002
		{
			this.containerId = value;
		}

		internal GaugeCollection Gauges()
		{
			return this.gaugeItems;
		}

		/// <summary>
		/// These Has checks decide which elements WriteContainerElements and WriteViewElements
		/// emit.
		/// </summary>
		internal bool HasGauges()
		{
			return this.gaugeItems.Count > 0;
		}

		internal ShapeCollection FaceShapes()
		{
			return this.faceShapes;
		}

		internal bool HasFaceShapes()
		{
			return this.faceShapes.Count > 0;
		}

		internal ShapeCollection CoverShapes()
		{
			return this.coverShapes;
		}

		internal bool HasCoverShapes()
		{
			return this.coverShapes.Count > 0;
		}

		internal CommonBorderCollection CommonBorders()
		{
			return this.commonBorders;
		}

		internal bool HasCommonBorders()
		{
			return this.commonBorders.Count > 0;
		}

		internal CommonFillingCollection CommonFillings()
		{
			return this.commonFillings;
		}

		internal bool HasCommonFillings()
		{
			return this.commonFillings.Count > 0;
		}

		internal CommonFontCollection CommonFonts()
		{
			return this.commonFonts;
		}

		internal bool HasCommonFonts()
		{
			return this.commonFonts.Count > 0;
		}

		internal CommonGradientCollection CommonGradients()
		{
			return this.commonGradients;
		}

		internal bool HasCommonGradients()
		{
			return this.commonGradients.Count > 0;
		}

		internal CommonImageCollection CommonImages()
		{
			return this.commonImages;
		}

		internal bool HasCommonImages()
		{
			return this.commonImages.Count > 0;
		}

		internal CommonShadowCollection CommonShadows()
		{
			return this.commonShadows;
		}

		internal bool HasCommonShadows()
		{
			return this.commonShadows.Count > 0;
		}

		internal CommonShapeCollection CommonShapes()
		{
			return this.commonShapes;
		}

		internal bool HasCommonShapes()
		{
			return this.commonShapes.Count > 0;
		}

		internal C1GaugeShadow Shadow()
		{
			return this.shadow;
		}

		/// <summary>
		/// Unlike the collection checks, these report whether the object has anything to serialize;
		/// the objects themselves are created in the constructor and never set to null here.
		/// </summary>
		internal bool HasShadow()
		{
			return GaugeUtils.HasSerializableProperties(this.shadow);
		}

		internal C1GaugeViewport Viewport()
		{
			return this.viewport;
		}

		internal bool HasViewport()
		{
			return GaugeUtils.HasSerializableProperties(this.viewport);
		}

		internal C1GaugeHotBrush HotBrush()
		{
			return this.hotBrush;
		}

		internal bool HasHotBrush()
		{
			return GaugeUtils.HasSerializableProperties(this.hotBrush);
		}

		internal bool BackgroundCacheEnabled()
		{
			return this.cacheBackground;
		}

		/// <summary>
		/// Turning caching off disposes the existing background bitmap at once along with its
		/// hit-test list; turning it on takes effect only when PaintCore next builds the bitmap.
		/// </summary>
		internal void BackgroundCacheEnabled(bool value) // 130789
		{
			this.cacheBackground = value;
			if (!value && this.backgroundCache != null)
			{
				this.hitTester.ClearList(GaugeMenuCommand.Categorized);
				this.backgroundCache.Dispose();
				this.backgroundCache = null;
			}
		}

		internal bool ForegroundCacheEnabled()
		{
			return this.cacheForeground;
		}

		/// <summary>
		/// Same as BackgroundCacheEnabled, but for the foreground bitmap and its hit-test list.
		/// </summary>
		internal void ForegroundCacheEnabled(bool value) // 124229
		{
			this.cacheForeground = value;
			if (!value && this.foregroundCache != null)
			{
				this.hitTester.ClearList(GaugeMenuCommand.Alphabetical);
				this.foregroundCache.Dispose();
				this.foregroundCache = null;
			}
		}

		internal bool HostEnabled()
		{
			return this.hostEnabled;
		}

		internal void HostEnabled(bool value) // 126152
		{
			this.hostEnabled = true;
		}

		internal HitTester Painter()
		{
			return this.hitTester;
		}

		internal IHitTarget ActiveStyle()
		{
			return this.activeStyle;
		}

		/// <summary>
		/// Only a real change repaints. It invalidates the owner control directly, which bypasses
		/// Invalidate's suspend and update checks and keeps both cached bitmaps; owners that are
		/// not controls are not repainted.
		/// </summary>
		internal void ActiveStyle(IHitTarget value) // 124222
		{
			if (this.activeStyle != value)
			{
				this.activeStyle = value;
				Control control = this.owner as Control;
				if (control != null)
				{
					control.Invalidate();
				}
			}
		}

		internal System.Drawing.Text.TextRenderingHint TextRenderingHint() // 38797
		{
			return this.textRenderingHint;
		}

		/// <summary>
		/// The rendering setters repaint with enforceNew true only on a change, because both cached
		/// bitmaps were drawn with the old setting.
		/// </summary>
		internal void TextRenderingHint(System.Drawing.Text.TextRenderingHint value) // 38797
		{
			if (this.textRenderingHint != value)
			{
				this.textRenderingHint = value;
				this.Invalidate(true);
			}
		}

		internal bool UseAntiAliasing() // 38797
		{
			return this.useAntiAliasing;
		}

		internal void UseAntiAliasing(bool value) // 38797
		{
			if (this.useAntiAliasing != value)
			{
				this.useAntiAliasing = value;
				this.Invalidate(true);
			}
		}

		internal bool UsePixelOffset() // 38797
		{
			return this.usePixelOffset;
		}

		internal void UsePixelOffset(bool value) // 38797
		{
			if (this.usePixelOffset != value)
			{
				this.usePixelOffset = value;
				this.Invalidate(true);
			}
		}

		internal double FramesPerSecond()
		{
			return this.framesPerSecond;
		}

		/// <summary>
		/// Repeated values and values outside the open range (0, 1000) are ignored without error.
		/// For example, 60 sets the timer interval to 1000 / 60, about 16.7 ms, while 0 or 1000
		/// leave both the rate and the interval unchanged.
		/// </summary>
		internal void FramesPerSecond(double value)
		{
			if (this.framesPerSecond != value)
			{
				if (value > 0 && value < 1000) // 74616 67439
				{
					framesPerSecond = value;
					if (timer != null)
					{
						timer.Interval = 1000 / value;
					}
				}
			}
		}

		internal bool SupportsTransitionEffect() // 78322
		{
			return this.supportsTransitionEffect;
		}

		/// <summary>
		/// Turning transitions off ends any running one, disposes the cache bitmap and marks the
		/// background as not cached; turning them on changes only the flag.
		/// </summary>
		internal void SupportsTransitionEffect(bool value) // 134419
		{
			if (this.supportsTransitionEffect != value)
			{
				this.supportsTransitionEffect = value;
				if (!value)
				{
					this.ClearCache();
					if (this.cacheBitmap != null)
					{
						this.cacheBitmap.Dispose();
						this.cacheBitmap = null;
					}

					this.backgroundCached = false;
				}
			}
		}

		internal bool IsTransitioning()
		{
			return this.transitioning;
		}

		internal void IsTransitioning(bool value)
		{
			this.transitioning = value;
		}

		internal bool BackgroundCached()
		{
			return this.backgroundCached;
		}

		internal void BackgroundCached(bool value)
		{
			this.backgroundCached = value;
		}

		internal double TransitionDuration()
		{
			return this.transitionDuration;
		}

		internal double TransitionStart()
		{
			return this.transitionStart;
		}

		internal Bitmap CacheBitmap()
		{
			return this.cacheBitmap;
		}

		internal void CacheBitmap(Bitmap value)
		{
			this.cacheBitmap = value;
		}

		internal int[] BackgroundPixels()
		{
			return this.backgroundPixels;
		}

		internal void BackgroundPixels(int[] value)
		{
			this.backgroundPixels = value;
		}

		internal int[] ForegroundPixels()
		{
			return this.foregroundPixels;
		}

		internal void ForegroundPixels(int[] value)
		{
			this.foregroundPixels = value;
		}

		internal bool ForceRepaint()
		{
			return this.forceRepaint;
		}

		internal void SetVisible(bool value)
		{
			this.forceRepaint = value;
		}

		internal bool GetHost()
		{
			return this.locked;
		}

		internal void IsLocked(bool value)
		{
			this.locked = value;
		}

		// 130789
		internal void BeginUpdate()
		{
			this.updateCount++;
			this.ClearCache();
		}

		/// <summary>
		/// Closes one scope, and only the outermost close repaints with fresh caches. For example,
		/// two BeginUpdate calls give a count of 2; the first EndUpdate lowers it to 1, and the
		/// second sets 0 and calls Invalidate(true). A further EndUpdate at 0 does nothing.
		/// </summary>
		internal void EndUpdate()
		{
			if (this.updateCount > 1)
			{
				this.updateCount--;
			}
			else if (this.updateCount != 0)
			{
				this.updateCount = 0;
				this.Invalidate(true);
			}
		}

		/// <summary>
		/// Like EndUpdate, but the outermost close can also start a transition lasting
		/// interimPeriod milliseconds.
		/// </summary>
		internal void EndUpdateWithTransition(double interimPeriod)
		{
			if (this.updateCount > 1)
			{
				this.updateCount--;
			}
			else if (this.updateCount != 0)
			{
				this.updateCount = 0;
				this.Invalidate(true);
				// A transition starts only if effects are on, Invalidate has just set
				// repaintPending (so a timer exists and painting is not suspended), and one frame
				// is shorter than the period. At 30 fps a frame lasts about 33.3 ms, so an
				// interimPeriod of 500 qualifies.
				if (this.supportsTransitionEffect && this.repaintPending && 1000 / this.framesPerSecond < interimPeriod) // 139214
				{
					transitioning = true;
					// Start and duration are in DateTime ticks of 100 ns, so 500 ms times 10000
					// gives 5,000,000 ticks.
					transitionStart = Convert.ToDouble(DateTime.UtcNow.Ticks);
					transitionDuration = interimPeriod * 10000;
				}
			}
		}

		// 68105
		internal void QueuePaint(IShapeRenderer gaugeContainerWrapper, IHitTarget schema, bool enforceNewSchema)
		{
			// With no repaint pending and no enforceNewSchema, the item goes to the renderer's
			// OnFocus at once. Otherwise the request waits for FlushPendingPaints, and a second
			// request for an item already queued is dropped, keeping the first renderer.
			if (!repaintPending && !enforceNewSchema)
			{
				gaugeContainerWrapper.OnFocus(schema);
			}
			else
			{
				List<ItemClickHandler> requests = this.pendingPaints;
				for (int i = 0; i < requests.Count; i++)
				{
					if (requests[i].GetItem() == schema)
					{
						return;
					}
				}

				requests.Add(new ItemClickHandler(gaugeContainerWrapper, schema));
			}
		}

		/// <summary>
		/// Runs queued requests only when no repaint is pending. The list is copied and cleared
		/// before processing, so a request that queues new ones during ProcessClick adds to the
		/// fresh list instead of the one being walked.
		/// </summary>
		internal void FlushPendingPaints()
		{
			int count = this.pendingPaints.Count;
			if (count > 0 && !repaintPending)
			{
				ItemClickHandler[] requests = new ItemClickHandler[count];
				this.pendingPaints.CopyTo(requests);
				this.pendingPaints.Clear();
				for (int i = 0; i < count; i++)
				{
					requests[i].ProcessClick(this);
				}
			}
		}

		/// <summary>
		/// Adds the gauge unless the same reference is already queued, so each gauge is processed
		/// at most once per flush.
		/// </summary>
		internal void AddDirtyGauge(C1GaugeBase gauge) // 105335
		{
			List<C1GaugeBase> containers = this.dirtyGauges;
			for (int i = 0; i < containers.Count; i++)
			{
				if (containers[i] == gauge)
				{
					return;
				}
			}

			containers.Add(gauge);
		}

		internal void RemoveDirtyGauge(C1GaugeBase gauge) // 80892
		{
			List<C1GaugeBase> containers = this.dirtyGauges;
			for (int i = 0; i < containers.Count; i++)
			{
				if (containers[i] == gauge)
				{
					containers.RemoveAt(i);
					return;
				}
			}
		}

		internal void ClearDirtyGauges() // 106282
		{
			this.dirtyGauges.Clear();
		}

		/// <summary>
		/// In batched mode the flag is reset, the queued gauges are discarded and one
		/// RaiseHitNotifications covers them all. Otherwise each queued gauge gets RaiseItemsFor in
		/// the order it was added, and the list is copied and cleared first so handlers may queue
		/// gauges again.
		/// </summary>
		internal void FlushGaugeQueue()
		{
			if (batched)
			{
				batched = false;
				this.dirtyGauges.Clear();
				hitTester.RaiseHitNotifications();
				return;
			}

			int i = dirtyGauges.Count;
			C1GaugeBase[] gauges = new C1GaugeBase[i];
			this.dirtyGauges.CopyTo(gauges);
			this.dirtyGauges.Clear();
			for (int j = 0; j < i; j++)
			{
				hitTester.RaiseItemsFor(gauges[j]);
			}
		}

		internal void LoadDefaultContainer()
		{
			// Runs the normal load path, update bracket included, on the helper's dummy element
			// instead of a document node.
			LoadContainerNode((XmlNode)GaugeXmlHelper.GetDummyElement);
		}

		/// <summary>
		/// Applies each clipping entry in order to graphics and remembers the clip it replaced;
		/// callers must follow with RestoreClip, which puts that clip back and disposes it. Entries
		/// with operation None, or whose shape cannot be found, are skipped.
		/// </summary>
		internal void ApplyClipping(System.Drawing.Graphics graphics, IShapeRenderer gaugeContainerWrapper, C1GaugeFilledShape shape, ClippingCollection clipping)
		{
			this.savedClip = null;
			foreach (C1GaugeClipping item in clipping) // 128001
			{
				if (item.Operation != C1GaugeClipOperation.None)
				{
					C1GaugeFilledShape clipShape;
					string name = item.ShapeName;
					// An empty shape name clips against the shape being drawn.
					if (name.Length > 0)
					{
						clipShape = gaugeContainerWrapper.FindShape(name);
					}
					else
					{
						clipShape = shape;
					}

					System.Drawing.Region region = null;
					if (clipShape != null)
					{
						region = gaugeContainerWrapper.GetClipRegion(clipShape, item.ScaleFactor);
					}
					else if (!object.ReferenceEquals(this, gaugeContainerWrapper) && name.Length > 0)
					{
						clipShape = GaugeUtils.FindShapeByName(name, this.faceShapes, this.coverShapes);
						if (clipShape != null)
						{
							region = this.GetShapeRegion(clipShape, item.ScaleFactor);
						}
					}

					if (region != null)
					{
						// Only the clip in force before the first applied entry is saved, so
						// RestoreClip undoes all entries at once.
						if (this.savedClip == null)
						{
							this.savedClip = graphics.Clip;
						}

						CombineMode eCombine = System.Drawing.Drawing2D.CombineMode.Intersect; // confusing, but just a default value that should not happen
						switch (item.Operation)
						{
							case C1GaugeClipOperation.Exclude: eCombine = System.Drawing.Drawing2D.CombineMode.Exclude; break;
							case C1GaugeClipOperation.Replace: eCombine = System.Drawing.Drawing2D.CombineMode.Replace; break;
							case C1GaugeClipOperation.Union: eCombine = System.Drawing.Drawing2D.CombineMode.Union; break;
							case C1GaugeClipOperation.Xor: eCombine = System.Drawing.Drawing2D.CombineMode.Xor; break;
							case C1GaugeClipOperation.Complement: eCombine = System.Drawing.Drawing2D.CombineMode.Complement; break;
						}

						// SetClip merges the region into the current clip; the region came from
						// GetShapeRegion, which hands ownership to the caller, so it is disposed
						// here.
						graphics.SetClip(region, eCombine);
						region.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Computes the shape's box in the shared clipBox and returns a new region scaled by
		/// scaleFactor, or null when the box is empty; the caller owns and disposes the result.
		/// </summary>
		private Region GetShapeRegion(C1GaugeFilledShape shape, double scaleFactor)
		{
			this.clipBox.scale = ((LayoutBox)this.layout).scale;
			shape.Viewport.ComputeLayout(this.layout, this.clipBox, shape.CenterPointX, shape.CenterPointY);
			Region region = null;
			if (!this.clipBox.IsEmpty())
			{
				region = shape.GetRegion(this.clipBox, scaleFactor);
			}

			return region;
		}

		internal void RestoreClip(System.Drawing.Graphics graphics)
		{
			// Does nothing when ApplyClipping applied no entry.
			if (this.savedClip != null)
			{
				graphics.SetClip(this.savedClip, System.Drawing.Drawing2D.CombineMode.Replace);
				this.savedClip.Dispose();
				this.savedClip = null;
			}
		}

		/// <summary>
		/// Ends a running transition by dropping both pixel buffers; outside a transition nothing
		/// changes, and the cached bitmaps are never touched here.
		/// </summary>
		internal void ClearCache() // 126152
		{
			if (this.transitioning)
			{
				this.transitioning = false;
				this.backgroundPixels = null;
				this.foregroundPixels = null;
			}
		}

		/// <summary>
		/// Forces a full repaint now: Invalidate(true) drops the caches, and if it deferred the
		/// repaint to the timer, the flag is consumed and the owner is invalidated immediately.
		/// </summary>
		internal void RefreshAll() // 66873
		{
			this.Invalidate(true);

			if (this.repaintPending)
			{
				this.repaintPending = false;
				this.backgroundCached = false;
				this.owner.Invalidate();
			}
		}

		internal void Invalidate(bool enforceNew) // 126152
		{
			// Resetting first means that a request made while painting is suspended or an update
			// is open is dropped, not queued; for open updates, EndUpdate supplies the later
			// repaint.
			this.repaintPending = false;
			if (!this.suspendPaint && this.updateCount == 0)
			{
				// enforceNew disposes both cached bitmaps and clears their hit-test lists, so
				// PaintCore redraws everything; without it both caches are reused.
				if (enforceNew) // 126152
				{
					if (this.backgroundCache != null)
					{
						hitTester.ClearList(GaugeMenuCommand.Categorized);
						backgroundCache.Dispose();
						backgroundCache = null;
					}

					if (this.foregroundCache != null)
					{
						hitTester.ClearList(GaugeMenuCommand.Alphabetical);
						foregroundCache.Dispose();
						foregroundCache = null;
					}
				}

				this.ClearCache();
				// With a timer, the repaint waits for the next Timer_Tick; without one, the owner
				// is invalidated at once.
				if (timer != null)
				{
					this.repaintPending = true;
				}
				else
				{
					this.backgroundCached = false;
					this.owner.Invalidate();
				}
			}
		}

		/// <summary>
		/// Consumes the pending flag and reports whether it was set. A running transition ends here
		/// only after foregroundPixels has been filled.
		/// </summary>
		internal bool TryConsumeRepaint()
		{
			if (this.repaintPending)
			{
				this.backgroundCached = false;
				if (this.transitioning)
				{
					if (this.foregroundPixels != null)
					{
						this.transitioning = false;
						this.backgroundPixels = null;
						this.foregroundPixels = null;
					}
				}

				this.repaintPending = false;
				return true;
			}

			return false;
		}

        /// <summary>
        /// Each tick repaints when a request was pending or a transition is running, but never
        /// while painting is suspended or an update is open. TryConsumeRepaint clears the flag even
        /// when that check then blocks the repaint.
        /// </summary>
        private void Timer_Tick(object sender, System.Timers.ElapsedEventArgs e)
		{
			if (this.TryConsumeRepaint() || this.transitioning) // transition or fading
			{
				if (this.updateCount == 0 && !this.suspendPaint) // 130789
				{
					this.owner.Invalidate();
				}
			}

		}

		/// <summary>
		/// Paints with no clear and no background image; PaintWithBackground clears to the owner's
		/// back colour and draws the image first.
		/// </summary>
		internal void Paint(System.Drawing.Graphics graphics, int viewWidth, int viewHeight, bool forceUpdate)
		{
			this.PaintCore(graphics, viewWidth, viewHeight, forceUpdate, false, null, C1GaugeImageLayout.None);
		}

		internal void PaintWithBackground(System.Drawing.Graphics graphics, int viewWidth, int viewHeight, bool forceUpdate, Image backgroundImage, C1GaugeImageLayout backgroundImageLayout)
		{
			this.PaintCore(graphics, viewWidth, viewHeight, forceUpdate, true, backgroundImage, backgroundImageLayout);
		}

		/// <summary>
		/// Fills the hit region recorded for activeStyle with a hatch in the hot brush's two
		/// colours; nothing is drawn when no region matches.
		/// </summary>
		internal void FillHotBrush(System.Drawing.Graphics graphics)
		{
			HitRegion path = this.hitTester.FindRegion(this.activeStyle);
			if (path != null)
			{
				Graphics g = graphics;
				C1GaugeHotBrush brush = this.hotBrush;
				Color c1 = brush.Color1;
				Color c2 = brush.Color2;
				double opacity = brush.Opacity;
				// Opacity below 1 replaces both colours' alpha with a rounded value; for example,
				// 0.5 gives 0.5 × 255 + 0.5 = 128. At 1 or above the colours keep their own alpha.
				if (opacity < 1)
				{
					int alpha = (int)(opacity * 255 + 0.5);
					c1 = Color.FromArgb(alpha, c1);
					c2 = Color.FromArgb(alpha, c2);
				}

				Brush b = new HatchBrush((HatchStyle)brush.HatchStyle, c1, c2);
				g.FillRegion(b, path.GetRegion());
				b.Dispose();
			}
		}

		/// <summary>
		/// Draws one frame. Painters go into three groups: cachedPainters for the background
		/// bitmap, dynamicPainters drawn every frame, and a trailing run of dynamicPainters drawn
		/// into the foreground bitmap. Each bitmap is built only when missing and is reused until
		/// Invalidate(true) or a cache setter disposes it.
		/// </summary>
		private void PaintCore(System.Drawing.Graphics graphics, int viewWidth, int viewHeight, bool forceUpdate, bool backgroundImageExists, Image backgroundImage, C1GaugeImageLayout backgroundImageLayout)
		{
			// forceUpdate disables both caches for this frame only; existing bitmaps are neither
			// used nor disposed.
			bool cacheB = !forceUpdate && BackgroundCacheEnabled();
			bool cacheF = !forceUpdate && ForegroundCacheEnabled();

			// setup the transformation
			this.layout.Fit(viewWidth, viewHeight, this.viewport);
			// Hit regions for directly drawn items are rebuilt on every frame, so that list is
			// cleared before any drawing.
			this.hitTester.ClearList(GaugeMenuCommand.Reset2);

			// hostEnabled stays true for owners that are not controls; a gauge is enabled only
			// when both it and the host are.
			hostEnabled = true;
			if (owner is Control)
			{
				hostEnabled = ((Control)owner).Enabled;
			}

			List<C1GaugeBase> gauges = new List<C1GaugeBase>();

			List<IDrawable> cachedPainters = new List<IDrawable>();
			List<IDrawable> dynamicPainters = new List<IDrawable>();
			List<IDrawable> scaledPainters = new List<IDrawable>();
			bool isScaling = false;
			// painters points at the list being filled. With background caching it starts as
			// cachedPainters, and areInSequence stays true until the first decorator that must be
			// redrawn each frame.
			List<IDrawable> painters = dynamicPainters;
			bool areInSequence = false;
			if (cacheB)
			{
				painters = cachedPainters;
				areInSequence = true;
			}

			if (HasVisibleShapes(this.FaceShapes())) // 81757
			{
				painters.Add(this.FaceShapes());
			}

			// 78545
			foreach (C1GaugeBase gauge in this.Gauges())
			{
				// InnerEnabled is reset for every gauge; only the gauges kept for this frame get
				// their real value in the next loop.
				gauge.InnerEnabled = false;
				if (gauge.Visible)
				{
					gauge.PaintInfo.Update();
					// Visible gauges with an empty paint area are left out of every later step.
					if (!gauge.PaintInfo.IsEmpty())
					{
						gauges.Add(gauge);

						gauge.HasMutable = false;
						// Faces not marked FaceAhead are added in this first pass, behind every
						// gauge's decorators; FaceAhead faces are added later, just before their
						// own gauge's decorators.
						if (!gauge.FaceAhead)
						{
							if (HasVisibleShapes(gauge.FaceShapes)) // 81757
							{
								painters.Add(gauge.FaceShapes);
							}
						}
					}
				}
			}

			foreach (C1GaugeBase gauge in gauges)
			{
				gauge.InnerEnabled = gauge.Enabled && hostEnabled;
				if (gauge.FaceAhead)
				{
					if (HasVisibleShapes(gauge.FaceShapes)) // 81757
					{
						painters.Add(gauge.FaceShapes);
					}
				}

				foreach (C1GaugeDecorator decorator in gauge.Decorators)
				{
					if (decorator.Visible)
					{
						if (areInSequence)
						{
							// The first visible decorator of a sliding-scale gauge, or any bound
							// decorator, switches every remaining decorator and FaceAhead face,
							// for this gauge and later ones, to per-frame drawing instead of the
							// background bitmap.
							if (gauge.SlidingScale || decorator.IsBound())
							{
								painters = dynamicPainters;
								isScaling = true;
								areInSequence = false;
							}
						}

						// After the switch, a decorator reporting IsInSequence marks its gauge
						// HasMutable. That gauge then calls SaveState(true) after the cached pass
						// and SetVisible(true) after the bitmap is copied.
						if (isScaling && decorator.IsInSequence())
						{
							gauge.HasMutable = true;
						}

						painters.Add(decorator);
					}
				}
			}

			// With nothing to cache, the background bitmap is skipped and everything is drawn
			// directly.
			if (cachedPainters.Count == 0)
			{
				cacheB = false;
			}

			// speed up transitions
			double elapsedTicks = double.NaN;
			// Pointers are interpolated against the current time in seconds only when a timer
			// exists to drive further frames; otherwise NaN is passed.
			if (timer != null)
			{
				elapsedTicks = Convert.ToDouble(DateTime.UtcNow.Ticks) / 10000000;
			}

			// Caps, pointers and gauge cover shapes are always drawn per frame. They are added
			// from the last gauge to the first, so the first gauge's pointers are drawn last and
			// end up on top.
			for (int ii = gauges.Count - 1; ii >= 0; ii--) // reverse order to accelarate binding detection
			{
				C1GaugeBase gauge = gauges[ii];
				C1GaugeCap cap = null;
				// 78670
				if (gauge is C1RadialGauge)
				{
					cap = ((C1RadialGauge)gauge).Cap;
					// A cap behind the pointers is added before them; any other visible cap is
					// added after them.
					if (cap.Visible && cap.BehindPointers)
					{
						dynamicPainters.Add(cap);
					}
				}

				int iMp;
				C1GaugePointer pointer;
				for (iMp = 0; iMp < gauge.MorePointers.Count; iMp++)
				{
					pointer = gauge.MorePointers[iMp];
					// Any pointer whose TryInterpolate returns true sets repaintPending, so the
					// next Timer_Tick repaints again.
					this.repaintPending |= pointer.TryInterpolate(elapsedTicks);
					if (pointer.Visible)
					{
						dynamicPainters.Add(pointer);
					}
				}

				pointer = gauge.Pointer;
				this.repaintPending |= pointer.TryInterpolate(elapsedTicks);
				// 78670
				if (pointer.Visible)
				{
					dynamicPainters.Add(pointer);
				}

				// 78670
				if (cap != null && cap.Visible && !cap.BehindPointers)
				{
					dynamicPainters.Add(cap);
				}

				if (HasVisibleShapes(gauge.CoverShapes)) // 81757
				{
					dynamicPainters.Add(gauge.CoverShapes);
				}
			}

			if (HasVisibleShapes(this.CoverShapes())) // 81757
			{
				dynamicPainters.Add(this.CoverShapes());
			}

			int numPainters = dynamicPainters.Count;

			// speed up cap, pointer and grip transitions and change views in the designer
			if (cacheF)
			{
				cacheF = false;
				for (int ii = numPainters - 1; ii >= 0; ii--)
				{
					if (!(dynamicPainters[ii] is ShapeCollection))
					{
						break;
					}

					numPainters = ii;
					cacheF = true;
				}
			}

			// The caller's rendering settings are saved and restored in finally, so the
			// container's hint, smoothing and pixel offset apply to this frame only.
			System.Drawing.Text.TextRenderingHint hT = graphics.TextRenderingHint;
			SmoothingMode sM = graphics.SmoothingMode;
			PixelOffsetMode pOM = graphics.PixelOffsetMode;
			try
			{
				graphics.TextRenderingHint = this.TextRenderingHint();
				graphics.SmoothingMode = this.UseAntiAliasing() ? SmoothingMode.AntiAlias : SmoothingMode.None;
				graphics.PixelOffsetMode = this.UsePixelOffset() ? PixelOffsetMode.HighQuality : PixelOffsetMode.None;
				hitTester.SetCurrentList(GaugeMenuCommand.Reset2);
				Graphics g = graphics;
				if (cacheB)
				{
					// The background bitmap is drawn only when missing. When it already exists, g
					// becomes null, so neither the background image nor the cached painters are
					// redrawn; the bitmap is only copied.
					if (this.backgroundCache == null)
					{
						// Premultiplied 32-bit ARGB at view size; the new Graphics copies the
						// settings just applied to the target.
						backgroundCache = new Bitmap(viewWidth, viewHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
						g = Graphics.FromImage(this.backgroundCache);
						g.TextRenderingHint = graphics.TextRenderingHint;
						g.SmoothingMode = graphics.SmoothingMode;
						g.PixelOffsetMode = graphics.PixelOffsetMode;
					}
					else
					{
						g = null;
					}
				}
				
				if (g != null)
				{
					// Without caching, g is the target graphics, so the clear and the image go
					// straight to it; with caching they are baked into the bitmap.
					if (backgroundImageExists)
					{
						g.Clear(this.OwnerBackColor());
						if (backgroundImage != null)
						{
							DrawBackgroundImage(g, viewWidth, viewHeight, backgroundImage, backgroundImageLayout);
						}
					}
				}

				// Without a visible shadow, each painter is drawn once. With one, consecutive
				// painters that report IsReady are first drawn with true and collected, then
				// FlushPainters draws the run again with false before the next painter that is not
				// ready, or at the end.
				if (!this.Shadow().Visible) // 129312
				{
					if (cacheB)
					{
						if (g != null)
						{
							// Hit regions recorded while the bitmap is filled go to the list that
							// is cleared together with the background bitmap.
							hitTester.SetCurrentList(GaugeMenuCommand.Categorized);
							foreach (IDrawable painter in cachedPainters)
							{
								painter.Draw(g, false); // 85714
							}

							hitTester.SetCurrentList(GaugeMenuCommand.Reset2);
							// 78545
							if (isScaling)
							{
								foreach (C1GaugeBase gauge in gauges)
								{
									if (gauge.HasMutable)
									{
										gauge.SaveState(true);
									}
								}
							}

							// g is disposed only when it was created for the bitmap; the caller's
							// graphics is never disposed here.
							g.Dispose();
						}

						graphics.DrawImage(this.backgroundCache, 0, 0);
						hitTester.ActivateOverlay();

						// 78545
						if (isScaling)
						{
							foreach (C1GaugeBase gauge in gauges)
							{
								if (gauge.HasMutable)
								{
									gauge.SetVisible(true);
								}
							}
						}
					}

					for (int i = 0; i < numPainters; i++)
					{
						dynamicPainters[i].Draw(graphics, false);
					}
				}
				else if (!cacheB)
				{
					bool hasScale = false; // 78545
					for (int i = 0; i < numPainters; i++)
					{
						IDrawable painter = dynamicPainters[i];
						if (painter.IsReady())
						{
							// 78545
							C1GaugeDecorator asScale = painter as C1GaugeDecorator;
							// The first ready IsInSequence decorator of a gauge sets its
							// ScaleInterim and calls SaveState(false); FlushScaledPainters later
							// clears ScaleInterim and calls SetVisible(false) on that gauge before
							// redrawing the run.
							if (asScale != null && !asScale.Owner.ScaleInterim && asScale.IsInSequence())
							{
								asScale.Owner.ScaleInterim = true;
								asScale.Owner.SaveState(false);
								hasScale = true;
							}

							scaledPainters.Add(painter);
							painter.Draw(graphics, true);
							continue;
						}

						if (scaledPainters.Count > 0)
						{
							if (!hasScale)
							{
								FlushPainters(graphics, scaledPainters);
							}
							else
							{
								FlushScaledPainters(graphics, scaledPainters, gauges);
								hasScale = false;
							}
						}

						painter.Draw(graphics, false);
					}

					// 122809
					if (scaledPainters.Count > 0)
					{
						if (!hasScale)
						{
							FlushPainters(graphics, scaledPainters);
						}
						else
						{
							FlushScaledPainters(graphics, scaledPainters, gauges);
						}
					}
				}
				else
				{
					// With both shadow and background cache, the same run handling is applied
					// first to the cached painters while filling the bitmap, then to the per-frame
					// painters on the target.
					bool hasScale = false; // 78545
					if (g != null)
					{
						hitTester.SetCurrentList(GaugeMenuCommand.Categorized);
						foreach (IDrawable painter in cachedPainters)
						{
							if (painter.IsReady())
							{
								// 78545
								C1GaugeDecorator asScale = painter as C1GaugeDecorator;
								if (asScale != null && !asScale.Owner.ScaleInterim && asScale.IsInSequence())
								{
									asScale.Owner.ScaleInterim = true;
									asScale.Owner.SaveState(false);
									hasScale = true;
								}

								scaledPainters.Add(painter);
								painter.Draw(g, true);
								continue;
							}

							if (scaledPainters.Count > 0)
							{
								if (!hasScale)
								{
									FlushPainters(g, scaledPainters);
								}
								else
								{
									FlushScaledPainters(g, scaledPainters, gauges);
									hasScale = false;
								}
							}

							painter.Draw(g, false);
						}

						// 122809
						if (scaledPainters.Count > 0)
						{
							if (!hasScale)
							{
								FlushPainters(g, scaledPainters);
							}
							else
							{
								FlushScaledPainters(g, scaledPainters, gauges);
								hasScale = false;
							}
						}

						hitTester.SetCurrentList(GaugeMenuCommand.Reset2);

						// 78545
						if (isScaling)
						{
							foreach (C1GaugeBase gauge in gauges)
							{
								if (gauge.HasMutable)
								{
									gauge.SaveState(true);
								}
							}
						}

						g.Dispose();
					}

					graphics.DrawImage(this.backgroundCache, 0, 0);
					hitTester.ActivateOverlay();

					// 78545
					if (isScaling)
					{
						foreach (C1GaugeBase gauge in gauges)
						{
							if (gauge.HasMutable)
							{
								gauge.SetVisible(true);
							}
						}
					}

					for (int i = 0; i < numPainters; i++)
					{
						IDrawable painter = dynamicPainters[i];
						if (painter.IsReady())
						{
							// 78545
							C1GaugeDecorator asScale = painter as C1GaugeDecorator;
							if (asScale != null && !asScale.Owner.ScaleInterim && asScale.IsInSequence())
							{
								asScale.Owner.ScaleInterim = true;
								asScale.Owner.SaveState(false);
								hasScale = true;
							}

							scaledPainters.Add(painter);
							painter.Draw(graphics, true);
							continue;
						}

						if (scaledPainters.Count > 0)
						{
							if (!hasScale)
							{
								FlushPainters(graphics, scaledPainters);
							}
							else
							{
								FlushScaledPainters(graphics, scaledPainters, gauges);
								hasScale = false;
							}
						}

						painter.Draw(graphics, false);
					}

					// 122809
					if (scaledPainters.Count > 0)
					{
						if (!hasScale)
						{
							FlushPainters(graphics, scaledPainters);
						}
						else
						{
							FlushScaledPainters(graphics, scaledPainters, gauges);
						}
					}

				}

				// Once built, the foreground bitmap is copied on every frame without redrawing the
				// trailing cover shapes until it is disposed.
				if (cacheF) // 91689
				{
					if (this.foregroundCache == null)
					{
						foregroundCache = new Bitmap(viewWidth, viewHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
						g = Graphics.FromImage(this.foregroundCache);
						g.TextRenderingHint = graphics.TextRenderingHint;
						g.SmoothingMode = graphics.SmoothingMode;
						g.PixelOffsetMode = graphics.PixelOffsetMode;
						hitTester.SetCurrentList(GaugeMenuCommand.Alphabetical);
						// Painters from numPainters to the end are the trailing ShapeCollection
						// run chosen above.
						for (int i = numPainters; i < dynamicPainters.Count; i++)
						{
							dynamicPainters[i].Draw(g, false);
						}

						hitTester.SetCurrentList(GaugeMenuCommand.Reset2);
						g.Dispose();
					}

					graphics.DrawImage(this.foregroundCache, 0, 0);
					hitTester.ActivateBackground();
				}
			}
			finally
			{
				// The current hit-test list is switched away on every exit, even when a painter
				// throws.
				hitTester.SetCurrentList(GaugeMenuCommand.Help);
				graphics.TextRenderingHint = hT;
				graphics.SmoothingMode = sM;
				graphics.PixelOffsetMode = pOM;
			}
		}

		/// <summary>
		/// True as soon as one shape is visible; an empty collection gives false and is therefore
		/// never added as a painter.
		/// </summary>
		private static bool HasVisibleShapes(ShapeCollection coll) // 81757
		{
			bool visible = false;
			for (int i = 0; i < coll.Count; i++)
			{
				if (coll[i].Visible)
				{
					visible = true;
					break;
				}
			}

			return visible;
		}

		/// <summary>
		/// Clears ScaleInterim and calls SetVisible(false) on every gauge that has it set, then
		/// redraws the collected run.
		/// </summary>
		private static void FlushScaledPainters(System.Drawing.Graphics graphics, List<IDrawable> pp, List<C1GaugeBase> gauges) // 78545
		{
			foreach (C1GaugeBase gauge in gauges)
			{
				if (gauge.ScaleInterim)
				{
					gauge.ScaleInterim = false;
					gauge.SetVisible(false);
				}
			}

			FlushPainters(graphics, pp);
		}

		/// <summary>
		/// Draws each painter with false in order, then empties the list for the next run.
		/// </summary>
		private static void FlushPainters(System.Drawing.Graphics graphics, List<IDrawable> painters)
		{
			foreach (IDrawable painter in painters)
			{
				painter.Draw(graphics, false);
			}

			painters.Clear();
		}

		/// <summary>
		/// Draws the image into the view rectangle according to the layout; any other layout value
		/// draws nothing.
		/// </summary>
		private static void DrawBackgroundImage(System.Drawing.Graphics graphics, int viewWidth, int viewHeight, System.Drawing.Image backgroundImage, C1GaugeImageLayout backgroundImageLayout)
		{
			Rectangle rect = new Rectangle(0, 0, viewWidth, viewHeight);
			switch (backgroundImageLayout)
			{
				case C1GaugeImageLayout.None:
					// None draws the image at the top-left at its own size, cut to the view; both
					// the source and destination take the smaller width and height.
					viewWidth = backgroundImage.Width;
					viewHeight = backgroundImage.Height;
					if (viewWidth < rect.Width)
					{
						rect.Width = viewWidth;
					}
					else
					{
						viewWidth = rect.Width;
					}

					if (viewHeight < rect.Height)
					{
						rect.Height = viewHeight;
					}
					else
					{
						viewHeight = rect.Height;
					}

					graphics.DrawImage(backgroundImage, rect, 0, 0, viewWidth, viewHeight, GraphicsUnit.Pixel);
					break;
				// Example: view 200×100, image 100×300. The image is narrower, so rect.X = (200 −
				// 100) / 2 = 50 with width 100; it is taller, so source y = (300 − 100) / 2 = 100
				// with height 100.
				case C1GaugeImageLayout.Center:
					int x = 0;
					int y = 0;
					viewWidth = backgroundImage.Width;
					viewHeight = backgroundImage.Height;
					if (viewWidth < rect.Width)
					{
						rect.X = (rect.Width - viewWidth) / 2;
						rect.Width = viewWidth;
					}
					else
					{
						x = (viewWidth - rect.Width) / 2;
						viewWidth = rect.Width;
					}

					if (viewHeight < rect.Height)
					{
						rect.Y = (rect.Height - viewHeight) / 2;
						rect.Height = viewHeight;
					}
					else
					{
						y = (viewHeight - rect.Height) / 2;
						viewHeight = rect.Height;
					}

					graphics.DrawImage(backgroundImage, rect, x, y, viewWidth, viewHeight, GraphicsUnit.Pixel);
					break;
				case C1GaugeImageLayout.Stretch:
					graphics.DrawImage(backgroundImage, rect);
					break;
				case C1GaugeImageLayout.Tile:
					// The tile pattern starts at the origin of the graphics, and the brush is
					// disposed right after the fill.
					TextureBrush brush = new TextureBrush(backgroundImage, System.Drawing.Drawing2D.WrapMode.Tile);
					graphics.FillRectangle(brush, 0, 0, viewWidth, viewHeight);
					brush.Dispose();
					break;
				// Zoom keeps the aspect ratio and centres the image. For a 400×200 image in a
				// 100×100 view, 0.5 < 1, so height = 200 × 100 / 400 + 0.5, giving 50, and Y =
				// (100 − 50) / 2 = 25. An image with zero size, or a view of zero width, draws
				// nothing.
				case C1GaugeImageLayout.Zoom:
					double imageWidth = backgroundImage.Width;
					double imageHeight = backgroundImage.Height;
					if (imageWidth > 0 && imageHeight > 0 && rect.Width > 0)
					{
						if (imageHeight / imageWidth < (double)rect.Height / (double)rect.Width)
						{
							rect.Height = (int)(imageHeight * rect.Width / imageWidth + 0.5);
							rect.Y = (viewHeight - rect.Height) / 2;
						}
						else
						{
							rect.Width = (int)(imageWidth * rect.Height / imageHeight + 0.5);
							rect.X = (viewWidth - rect.Width) / 2;
						}

						graphics.DrawImage(backgroundImage, rect);
					}

					break;
			}
		}
	}
}
