/*
 * Supports the design-time 3D view of the chart. Chart3DViewState holds rotation, perspective,
 * viewport scale and shift, and per-axis scales. FindView compares a state with the presetViews
 * table and returns a View3DEnum. Chart3DViewTypeConverter drops two named properties from the
 * grid under a condition on the owning chart. Chart3DViewEditor opens the chart designer wizard as
 * a modal dialog and restores the chart's Repaint flag afterwards.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Reflection;
using C1.Win.DorviRoBase;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Summary description for Chart3DViewState.
	/// </summary>
	public class Chart3DViewState
	{
        /// <summary>
        /// Shifts and rotationY default to 0. Together with the other defaults this equals
        /// presetViews[0], so FindView on a freshly constructed state returns (View3DEnum)0.
        /// </summary>
        internal int rotationY;
        internal double viewportHorizontalShift;
        internal double viewportVerticalShift;
        internal int rotationX = 45;
        internal int rotationZ = 135;
        internal double perspective = 2.5;
        internal double viewportScale = 1;
        internal double xScale = 1;
        internal double yScale = 1;
        /// <summary>
        /// viewBounds is not part of MatchesView, so two states that differ only in bounds still
        /// match.
        /// </summary>
        internal RectangleF viewBounds = RectangleF.Empty;

		internal Chart3DViewState()
		{
		}

		internal Chart3DViewState( int rotateX, int rotateY, int rotateZ, double perspective, double viewportScale, double viewportHorizontalShift, double viewportVerticalShift, double xScale, double yScale)
		{
            rotationX = rotateX;
            rotationY = rotateY;
            rotationZ = rotateZ;
            this.perspective = perspective;
            this.viewportScale = viewportScale;
            this.viewportHorizontalShift = viewportHorizontalShift;
            this.viewportVerticalShift = viewportVerticalShift;
            this.xScale = xScale;
            this.yScale = yScale;
		}

		/// <summary>
		/// Fixes the shifts at 0 and the scales at 1, so states built with this constructor differ
		/// only in rotation and perspective.
		/// </summary>
		internal Chart3DViewState(int rotateX, int rotateY, int rotateZ,	double perspective)
		{
            rotationX = rotateX;
            rotationY = rotateY;
            rotationZ = rotateZ;
            this.perspective = perspective;
            viewportScale = 1;
            viewportHorizontalShift = 0;
            viewportVerticalShift = 0;
            xScale = 1;
            yScale = 1;
		}

		/// <summary>
		/// The rotation in degrees around the X-axis. Range [0..360].
		/// </summary>
		internal int RotationX { get { return rotationX; } set { rotationX = value; } }

		/// <summary>
		/// The rotation in degrees around the Y-axis. Range [0..360].
		/// </summary>
		internal int RotationY { get { return rotationY; } set { rotationY = value; } }

		/// <summary>
		/// The rotation in degrees around Z-axis. Range [0..360].
		/// </summary>
		internal int RotationZ { get { return rotationZ; } set { rotationZ = value; } }

		/// <summary>
		/// The perspective used in drawing a 3D chart.
		/// </summary>
		internal double Perspective { get { return perspective; } set { perspective = value; } }

		/// <summary>
		/// Multiplier to enlarge/decrease chart data in viewport.
		/// </summary>
		internal double ViewportScale { get { return viewportScale; } set { viewportScale = value; } }

		/// <summary>
		/// Shift in data projection plane along horizontal axe.
		/// </summary>
		internal double ViewportHorizontalShift { get { return viewportHorizontalShift; } set { viewportHorizontalShift = value; } }

		/// <summary>
		/// Shift in data projection plane along vertical axe.
		/// </summary>
		internal double ViewportVerticalShift { get { return viewportVerticalShift; } set { viewportVerticalShift = value; } }
	
		/// <summary>
		/// Multiplier to change chart data scale along x-axis.
		/// </summary>
		internal double XScale { get { return xScale; } set { xScale = value; } }
	
		/// <summary>
		/// Multiplier to change chart data scale along y-axis.
		/// </summary>
		internal double YScale { get { return yScale; } set { yScale = value; } }

		/// <summary>
		/// Exact equality on all nine values, including the doubles. Any scaled or shifted state
		/// therefore matches no preset unless that preset has the same values. A null state throws.
		/// </summary>
		internal bool MatchesView(Chart3DViewState state)
		{
            return RotationX == state.RotationX &&
                RotationY == state.RotationY &&
                RotationZ == state.RotationZ &&
                Perspective == state.Perspective &&
                ViewportScale	== state.ViewportScale &&
                ViewportHorizontalShift	== state.ViewportHorizontalShift &&
                ViewportVerticalShift	== state.ViewportVerticalShift &&
                XScale == state.XScale &&
                YScale == state.YScale;
		}

		/// <summary>
		/// Scans presetViews in array order and casts the first matching index to View3DEnum, so
		/// the enum's values must follow the array order. For example, (90, 0, 0, 10000) with
		/// default scale and shift returns index 3. If nothing matches, the result is Custom.
		/// </summary>
		internal static View3DEnum FindView(Chart3DViewState state)
		{
			for (int i = 0; i < presetViews.Length; i++)
			{
				if (state.MatchesView(presetViews[i]))
				{
					return (View3DEnum)i;
				}
			}
			return View3DEnum.Custom;
		}

		/// <summary>
		/// The order of this array defines the View3DEnum value that FindView returns. Index 0 is
		/// the default-constructed state.
		/// </summary>
		internal static Chart3DViewState[] presetViews = new Chart3DViewState[]{	new Chart3DViewState(),
																  new Chart3DViewState(0, 0, 180, 10000),
																  new Chart3DViewState(180, 0, 180, 10000),
																  new Chart3DViewState(90, 0, 0, 10000),
																  new Chart3DViewState(90, 0, 180, 10000),
																  new Chart3DViewState(90, 0, 90, 10000),
																  new Chart3DViewState(90, 0, 270, 10000),
																  new Chart3DViewState(60, 0, 60, 1.5)};

	}

	/// <summary>
	/// Type Converter for Chart3DView.
	/// </summary>
	internal class Chart3DViewTypeConverter : dorviRoTypeConverter
	{
		/// <summary>
		/// Matched case-sensitively and exactly by IsAllowedProperty.
		/// </summary>
		private static string[] hiddenProperties = new string[]
			{"IsInteractive", "PreviewMethod"};

		#region ** helpers
		private bool IsAllowedProperty(string propertyName)
		{
			foreach (string text1 in hiddenProperties)
			{
				if (text1.Equals(propertyName))
				{
					return false;
				}
			}
			return true;
		}
		#endregion

		/// <summary>
		/// The filtered list is returned only when the context instance is a Chart3DArea and the
		/// existing condition holds. Every other case, including a null context, gets the full
		/// TypeDescriptor list.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			if (context != null)
			{
				Chart3DArea area1 = null;
				if (context.Instance is Chart3DArea)
				{
					area1 = (Chart3DArea)context.Instance;
					if (area1 != null)
					{
						// The reduced list is used when runtimeSupport.a() returns true or when
						// the chart is a subclass of VeldeRix rather than VeldeRix itself.
						if (area1.mChart.runtimeSupport.a() || !area1.mChart.GetType().Equals(typeof(VeldeRix)))
						{
							// Builds a new collection so the one returned by TypeDescriptor is
							// left unchanged.
							PropertyDescriptorCollection collection1 = new PropertyDescriptorCollection(null);
							PropertyDescriptorCollection collection2 = TypeDescriptor.GetProperties(value, attributes);
							foreach (PropertyDescriptor descriptor1 in collection2)
							{
								if (IsAllowedProperty(descriptor1.Name))
								{
									collection1.Add(descriptor1);
								}
							}
							return collection1;
						}
					}
				}
			}
			return TypeDescriptor.GetProperties(value, attributes);
		}

		/// <summary>
		/// Returning true makes the property grid show the view as an expandable node that uses
		/// GetProperties.
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	}

	/// <summary>
	/// Summary description for Chart3DViewEditor.
	/// </summary>
	internal class Chart3DViewEditor : UITypeEditor
    {
        /// <summary>
        /// Set on each EditValue call that gets as far as requesting the service.
        /// </summary>
        private IWindowsFormsEditorService editorService;

        /// <summary>
        /// Does nothing unless a context, an instance, a provider and the editor service are all
        /// present and the value is a Chart3DView with a chart. The wizard changes the chart
        /// directly, so the same value object is always returned.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if ((context != null) && (context.Instance != null) && (provider != null))
            {
                editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (editorService != null)
                {
                    Chart3DView view1 = null;
                    if (value is Chart3DView)
                    {
                        view1 = (Chart3DView)value;
                    }
                    if ((view1 != null) && (view1.az != null) && (view1.az.mChart != null))
                    {
                        // Repaint is saved before the dialog opens and restored after it closes,
                        // so any change the wizard makes to it does not last.
                        bool flag1 = view1.az.mChart.Repaint;
                        editorService.ShowDialog(ChartDesigner.CreateWizardAt(view1.az.mChart, 2) as Form);
                        c1PreorderedReadOnlyCollectionEditor.CollapseItem(context);
                        view1.az.mChart.Repaint = flag1;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Modal, which gives the grid an ellipsis button, only when the context has an instance.
        /// Otherwise the base style applies.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if ((context != null) && (context.Instance != null))
            {
                return UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);
        }
    }

}
