/*
 * Stores an ink markup annotation as freehand paths, each path being an array of points. Read
 * builds the paths from the InkList array. UpdateCoords converts every stored point in place. Draw
 * gathers all paths into one path object and strokes it with the annotation's color, width and
 * dash pattern. Adding, removing or replacing a path in the Paths collection raises the
 * appearance-changed notification through OnPathsChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Numerics;
using C1.Xaml.Document.Util;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Util;

namespace GrapeCity.Documents.Pdf.Annotations
{
	internal class InkAnnotation : MarkupAnnotation
	{
		/// <summary>
		/// The collection raises CollectionChanged only when paths are added, removed or replaced,
		/// so editing points inside an existing array does not trigger an appearance update.
		/// </summary>
		ObservableCollection<PointF[]> _paths;

		private protected static new readonly HashSet<string> s_KnownProps;

		public InkAnnotation()
		{
			_paths = new ObservableCollection<PointF[]>();
			_paths.CollectionChanged += OnPathsChanged;
		}

		static InkAnnotation()
		{
			// The base set is copied rather than edited, so adding InkList here leaves the
			// MarkupAnnotation set unchanged.
			s_KnownProps = new HashSet<string>(MarkupAnnotation.s_KnownProps);
			s_KnownProps.Add("InkList");
		}

		internal override HashSet<string> GetKnownProps()
		{
			return s_KnownProps;
		}

		internal override void UpdateCoords()
		{
			base.UpdateCoords();
			// Points are rewritten inside each existing array and no array is swapped out of the
			// collection, so this conversion raises no change event.
			foreach (PointF[] path in _paths)
			{
				for (int i = 0; i < path.Length; i++)
					path[i] = Convert(path[i]);
			}
		}

		internal override void Read(EldeRaDocument doc, IPdfDictHolder pdh)
		{
			base.Read(doc, pdh);

			//multiple paths, each is an array of points
			if (pdh.TryGetArray("InkList", out IPdfArrayHolder ah))
			{
				for (int i = 0; i < ah.Value.Count; i++)
				{
					// Entries that are not float arrays, or that hold an odd count of numbers, are
					// skipped; for example [10 20 30 40] becomes the two points (10,20) and
					// (30,40).
					if (ah.TryGetFloatArray(i, out float[] a) && a.Length % 2 == 0)
					{
						PointF[] path = new PointF[a.Length / 2];
						for (int j = 0; j < path.Length; j++)
						{
							path[j] = new PointF(a[j * 2], a[j * 2 + 1]);
						}
						_paths.Add(path);
					}
				}
			}
		}

		internal override string GetPdfType()
		{
			return "Ink";
		}

		void OnPathsChanged(object sender, EventArgs e)
		{
			OnPropertyAffectingAppearanceChanged();
		}

		private protected override Color GetDefColor()
		{
			//InkAnnotation has no background
			return Color.Transparent;
		}

		internal override void Draw(C1Graphics graphics, Matrix3x2 m, Matrix3x2 mNoRotate)
		{
			Color drawColor = PdfUtil.GetColor(Opacity, Color);
			// An invisible opacity-adjusted color or a width of zero or less ends drawing here,
			// before the transform is changed, so nothing needs restoring.
			if(!drawColor.IsVisible() || LineWidth <= 0)
				return;

			var old = graphics.GetTransform();
			graphics.SetTransform(m);

			using (PathEx path = new GrapeCity.Documents.Drawing.PathEx(graphics.CreatePath()))
			{
				foreach (PointF[] pp in _paths)
				{
					// Null and single-point paths are skipped, and a two-point path is drawn as
					// one straight open segment.
					if (pp == null || pp.Length < 2)
						continue;

					if (pp.Length == 2)
					{
						path.BeginFigure(pp[0]);
						path.AddLine(pp[1]);
						path.EndFigure(GrapeCity.Documents.Drawing.FigureEnd.Open);
					}
					else 
					{
						// Longer paths are smoothed, and the loop reads the returned list as a
						// start point followed by triples of points, each triple becoming one
						// cubic Bezier.
						var pp1 = PdfUtil.BuildCurve(pp, 0.5f);
						path.BeginFigure(pp1[0]);
						for (int i = 1; i < pp1.Count; i += 3)
						{
							path.AddBezier(pp1[i], pp1[i + 1], pp1[i + 2]);
						}
						path.EndFigure(GrapeCity.Documents.Drawing.FigureEnd.Open);
					}
				}
				path.Close();

				graphics.DrawPath(path, drawColor, LineWidth, 
					PdfUtil.FromPdfDashPattern(LineDashPattern, LineWidth));
			}

			graphics.SetTransform(old);
		}

		/// <summary>
		/// Gets or sets the line width of this <see cref="InkAnnotation"/>.
		/// </summary>
		public float LineWidth
		{
			get => Border.Width;
			set { Border.Width = value; }
		}

		/// <summary>
		/// Gets or sets the line dash pattern specifying gaps and dashes in the border of this <see cref="InkAnnotation"/>.
		/// </summary>
		public float[] LineDashPattern
		{
			get => Border.DashPattern;
			set 
			{ 
				Border.DashPattern = value;
				Border.Style = value == null || value.Length == 0 ? BorderStyle.Solid : BorderStyle.Dashed;
			}
		}

		/// <summary>
		/// Gets a collection of paths in this <see cref="InkAnnotation"/>. Each path is an array of coordinates.
		/// </summary>
		public ObservableCollection<PointF[]> Paths => _paths;
	}
}
