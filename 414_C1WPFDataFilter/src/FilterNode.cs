using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using C1.WPF.Core;
using C1.WPF.TreeView;
using C1.WPF.Menu;
using C1.WPF.DataFilter.Resources;
using System;
using System.Windows.Input;

namespace C1.WPF.DataFilter
{
	/// <summary>
	/// Represents a node element in <see cref="FilterEditor"/>.
	/// </summary>
	public class FilterNode : C1TreeViewItem
	{
		#region Object Model
		/// <summary>
		/// Identifies the <see cref="Model"/> dependency property.
		/// </summary>
		internal static readonly DependencyProperty ModelProperty =
			DependencyProperty.Register("Model", typeof(FilterNodeModel), typeof(FilterNode));

		/// <summary>
		/// Gets or sets a <see cref="FilterNodeModel"/> which contains the information of current node object.
		/// </summary>
		internal FilterNodeModel Model
		{
			get { return (FilterNodeModel)GetValue(ModelProperty); }
			set { SetValue(ModelProperty, value); }
		}
		#endregion
		#region Fields
		internal FilterEditorModel filterEditorModel;
		private C1PathIcon _destroyBtn;
		#endregion
		#region Methods

		#region Events
		/// <summary>
		/// Called when the <see cref="Model"/> gets changed.
		/// </summary>
		/// <param name="sender">A <see cref="CombinationFilterNodeModel"/> or <see cref="OperationFilterNodeModel"/> object.</param>
		/// <param name="e">A <see cref="PropertyChangedEventArgs"/>.</param>
		protected virtual void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		}
		/// <summary>
		/// Called when the <see cref="FilterNode"/> is clicked.
		/// </summary>
		/// <param name="sender">A <see cref="FilterNode"/>.</param>
		/// <param name="e">A <see cref="C1TappedEventArgs"/>.</param>
		protected internal override void OnTapped(object sender, C1TappedEventArgs e)
		{
		}
		#endregion

		internal FilterNode()
		{
			// Transparent hover and selection brushes keep the tree's highlight from covering the
			// header editors.
			this.MouseOverBrush = Brushes.Transparent;
			this.SelectedBackground = Brushes.Transparent;
			// An empty header string keeps the header presenter built, which ApplyHeaderTemplate
			// needs before it looks up its template parts.
			Header = "";
		}

		/// <summary>
		/// Apply the template to a List which it is a template part of the header template.
		/// </summary>
		/// <returns>A <see cref="ContentPresenter"/> object.</returns>
		protected ContentPresenter ApplyHeaderTemplate()
		{
			ElementHeader.ApplyTemplate();
			// Assumes the header's first visual child is the ContentPresenter; any other first
			// child makes cp null and the next line throws.
			ContentPresenter cp = VisualTreeHelper.GetChild(ElementHeader, 0) as ContentPresenter;
			cp.ApplyTemplate();
			return cp;
		}
		/// <summary>
		/// Apply the template to a Destroy button which it is a template part of the header template.
		/// </summary>
		/// <param name="cp">A <see cref="ContentPresenter"/> object.</param>
		protected void IntializeDestroyButton(ContentPresenter cp)
		{
			Border destroyBdr = this.HeaderTemplate.FindName("Destroy", cp) as Border;
			destroyBdr.Cursor = Cursors.Hand;
			destroyBdr.MouseDown += DestroyBdr_MouseDown;
		}

		/// <summary>
		/// Called when the Destroy element is clicked.
		/// </summary>
		/// <param name="sender">A <see cref="object"/>.</param>
		/// <param name="e">A <see cref="MouseButtonEventArgs"/>.</param>
		protected void DestroyBdr_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// A child node removes itself from both the parent's items and the parent's model. The
			// root, which has no FilterNode parent, instead clears all of its conditions and stays
			// in place.
			if (ParentPresenter is FilterNode)
			{
				Model.PropertyChanged -= Model_PropertyChanged;

				var parent = ParentPresenter as FilterNode;
				parent.Items.Remove(this);
				(parent.Model as CombinationFilterNodeModel).Filters.Remove(Model);
			}
			else
			{
				(Model as CombinationFilterNodeModel).Filters.Clear();
			}
		}


		internal virtual void DetachEvents()
		{
			if (_destroyBtn != null)
			{
				_destroyBtn.MouseDown -= DestroyBdr_MouseDown;
			}
			// Requires Model to be set; a node with no Model throws here.
			Model.PropertyChanged -= Model_PropertyChanged;
		}
		#endregion
	}
}
