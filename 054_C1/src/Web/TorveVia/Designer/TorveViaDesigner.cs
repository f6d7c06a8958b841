/*
 * Design-time designer for the TorveVia web control. Initialize sets default data on the chart and
 * subscribes to its chart-changed event, and the file, wizard and property commands are passed to
 * the control's Chart3D object when a chart is attached. A design-only EnableUI property is added
 * to the property grid. Clicking a region creates adornments and moves the mouse hooks to a new
 * window handle when one appears. The hook procedure maps each mouse position on that window into
 * control coordinates, using the offset that OnPaint computes, and passes it to the adornments for
 * hit testing.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.Design;
using C1.Web.MiviToBase;
using C1.Util.Localization;

namespace C1.Web.TorveVia.Designer {
	public class TorveViaDesigner : baseChartDesigner {

		protected override string Filter {
			get {
				return c.a("Chart3D xml files(*.chart3dxml)|*.chart3dxml|All files (*.*)|*.*");
			}
		}

		public TorveViaDesigner() {
		}

		public override void Initialize(IComponent component) {
			base.Initialize(component);

			// The cast yields null for any other component type, so every command override below
			// checks chart before using it.
			this.chart = component as TorveVia;

			if (this.chart != null) {
				this.chart._setDefaultData();
				this.chart.WinChart.ChartChanged += new EventHandler(ChartChanged);
			}

		}

		protected override void loadFromFile(string fn, bool withImages) {
			if (this.chart != null)
				this.chart.Chart3D.LoadChartFromFile(fn);
		}

		protected override void saveToFile(string fn, bool withImages) {
			if (this.chart != null)
				this.chart.Chart3D.SaveChartToFile(fn);
		}

		protected override void showWizard() {
			if (this.chart != null)
				this.chart.Chart3D.ShowWizard(this);
		}

		protected override void showProperties() {
			if (this.chart != null)
				this.chart.Chart3D.ShowProperties(this);
		}

		protected override void PreFilterProperties(IDictionary properties) {
			base.PreFilterProperties(properties);
			properties["EnableUI"] = TypeDescriptor.CreateProperty(
				typeof(TorveViaDesigner),
				"EnableUI",
				typeof(bool),
				new Attribute[] {
					CategoryAttribute.Design,
					DesignOnlyAttribute.Yes,
					new DefaultValueAttribute(true),
					new DescriptionAttribute(c.a("Enables Smart Designer"))
				});
		}

		protected override DesignerActionList CreateActionList() {
			return new TorveViaDesignerActionList(this);
		}


		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			// Without UI, the hooks are removed and the handle is cleared, so the next click will
			// hook a window again.
			if (!HasUI) {
				RemoveHooks(); 
				_hwnd = IntPtr.Zero;
				this.adornments = null;
				return;
			}
			if (!this._enableUI)
				return;
			if (this.adornments == null || !MiviToBase.e.a())
				return;
			// The offset is the negated top-left corner of the element. Here it comes from a
			// bounding rectangle read by reflection, so a rectangle at (10,20) gives an offset of
			// (-10,-20). Any failure resets it to zero.
			if (baseChartDesigner.a(this)) {
				try {
					Type type = this.Tag.GetType().GetInterface("Microsoft.Web.Design.IElementDesignerView");
					if (type != null) {
						PropertyInfo propertyInfo = type.GetProperty("BoundingViewRectangle");
						if (propertyInfo != null) {
							object obj = propertyInfo.GetValue(this.Tag, null);
							if (obj != null) {
								Rectangle rectangle = (Rectangle)obj;
								offset.X = -rectangle.X;
								offset.Y = -rectangle.Y;
							}
						}
					}
				} catch {
					offset = Point.Empty;
				}
			} else {
				// Here it comes from the offsetLeft and offsetTop attributes: "15" and "30" give
				// (-15,-30). A missing or non-numeric value throws, and the offset falls back to
				// zero.
				try {
					string attribute = this.Tag.GetAttribute("offsetLeft");
					string attribute2 = this.Tag.GetAttribute("offsetTop");
					offset.X = -int.Parse(attribute);
					offset.Y = -int.Parse(attribute2);
				} catch {
					offset = Point.Empty;
				}
			}
			// The adornments receive the offset before they paint, so drawing and hit testing
			// share the same shift.
			this.adornments.c = this.offset;
			this.adornments.fx(e.Graphics);
			this.adornments.PaintAdornments(e);
		}

		protected override void OnClick(DesignerRegionMouseEventArgs e) {
			base.OnClick(e);
			if (!HasUI) return;
			if (this._enableUI) {
				if (this.adornments == null)
					this.adornments = new DesignAdornments(this);
				IntPtr intPtr = MiviToBase.e.c();
				// Hooks are moved only when the handle changes; a repeated click on the same
				// window just refreshes the adornments.
				if (this._hwnd != intPtr) {
					RemoveHooks();
					this._hwnd = intPtr;
					if (this._hwnd != IntPtr.Zero) {
						SetHooks();
						d();
						this.e();
					}
				} else
					this.adornments.fx();
			}
		}

		protected override bool HasUI {
			get {
				return base.HasUI && (baseChartDesigner.a(this) || (object)this.chart.Page == (object)this.chart.Parent);
			}
		}

		protected override int MouseHookProc(int nCode, IntPtr wParam, IntPtr lParam) {
			MiviToBase.e.bp hookData = (MiviToBase.e.bp)MiviToBase.e.a(lParam, typeof(MiviToBase.e.bp));
			// Negative codes are passed straight on to the next hook without any processing.
			if (nCode < 0) {
				return MiviToBase.e.a(hHook, nCode, wParam, lParam);
			} else if (hookData.b == _hwnd.ToInt32()) {
				Point formcoords = Point.Empty;
				formcoords.X = hookData.a.a;
				formcoords.Y = hookData.a.b;
				formcoords = this.a(formcoords);
				// The offset is added after mapping: a mapped point of (50,40) with an offset of
				// (-10,-20) becomes (40,20).
				formcoords.X += offset.X;
				formcoords.Y += offset.Y;

				// Hit testing runs only when the position differs from the last one, so repeated
				// reports of the same point are ignored.
				if (this._enableUI && this.adornments != null && formcoords != coord) {
					coord = formcoords;
					adornments.b = coord;
					adornments.GetHitTest(coord);
				}
			}
			return MiviToBase.e.a(hHook, nCode, wParam, lParam);
		}


		protected override void Dispose(bool Disposing) {
			// Hooks are released before base disposal so the hook procedure is no longer called on
			// a disposed designer.
			RemoveHooks();
			_hwnd = IntPtr.Zero;
			base.Dispose(Disposing);
		}



		private TorveVia chart;
		private DesignAdornments adornments;

	}
}
