/*
 * Design-time editors and keyboard handling for the CalviNix designer. C1ImageIndexEditor shows a
 * drop-down, owner-drawn list of image indices, with thumbnails, from an ImageList; each subclass
 * differs only in how it finds that list from the edited instance. The DropDownFormClassNameEditor
 * subclasses each supply just a base class name. InplaceEditForm is a borderless form with a
 * transparent background that places a text box over a link's text; a static field keeps at most
 * one open. KeyboardService swaps the designer's Enter and arrow-key commands for its own while a
 * bar, link or command is the primary selection, and puts the originals back otherwise; on Enter
 * it edits a link's text through InplaceEditForm inside a designer transaction.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using System.Security.Permissions;
using System.Xml.Serialization;
using C1.Util;
using C1.Util.Design;
using C1.Win.CalviNix;
using Microsoft.Win32;
using System.Resources;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix.Design
{
	#region Editors
	/// <summary>
	/// Base for the image-index property editors. EditValue and PaintValue both fetch the ImageList
	/// through GetImageList. The ListBox draw handlers read that list and _rect, so these fields
	/// are state shared across calls.
	/// </summary>
	internal abstract class C1ImageIndexEditor : UITypeEditor
	{
		/// <summary>
		/// Editor registered for Image, used to paint thumbnails. When it is null, ImageList.Draw
		/// is used instead.
		/// </summary>
		private UITypeEditor _imageEditor;
		/// <summary>
		/// Marks "no image". It is appended as the last list item and drawn as an empty rectangle.
		/// </summary>
		private const int NullIndex = -1;
		/// <summary>
		/// Set in EditValue and cleared once the drop-down closes. OnListBoxClick uses it while the
		/// list is open.
		/// </summary>
		private IWindowsFormsEditorService _wfes;
		private ImageList _imageList = null;
		/// <summary>
		/// Bounds from the last PaintValue call. Its size sets the thumbnail size in the list and
		/// the minimum item height. Until PaintValue runs it is empty, so thumbnails have zero size
		/// and items size to their text.
		/// </summary>
		private Rectangle _rect = Rectangle.Empty;

		public C1ImageIndexEditor() : 
			base ()
		{
			_imageEditor = (UITypeEditor) TypeDescriptor.GetEditor ( typeof ( Image ), typeof ( UITypeEditor ) );
		}

		[ReflectionPermissionAttribute(SecurityAction.LinkDemand)]
		public override UITypeEditorEditStyle GetEditStyle ( ITypeDescriptorContext context )
		{
			// DropDown makes the property grid show an arrow button that calls EditValue.
			return UITypeEditorEditStyle.DropDown;
		}

		[ReflectionPermissionAttribute(SecurityAction.LinkDemand)]
		public override bool GetPaintValueSupported ( ITypeDescriptorContext context )
		{
			// Returning true makes the grid call PaintValue to draw a small preview beside the
			// value.
			return true;
		}

		public void OnListBoxClick ( Object sender, EventArgs e )
		{
			// Closing ends the blocking DropDownControl call in EditValue, which then reads the
			// clicked item.
			_wfes.CloseDropDown ();
		}

		private void OnDrawItem ( Object sender, DrawItemEventArgs e )
		{
			ListBox lb = sender as ListBox;
			e.DrawBackground ();

			Brush b = ( e.State & DrawItemState.Selected ) == DrawItemState.Selected ? SystemBrushes.HighlightText : SystemBrushes.ControlText;
			int index = -1;

			// e.Index is -1 when there is no item to draw. In that case index stays at NullIndex
			// and an empty rectangle is drawn.
			if ( e.Index >= 0 )
				index = ( int ) lb.Items[e.Index];

			if ( index == NullIndex )
			{
				e.Graphics.DrawRectangle ( Pens.Black, 
					e.Bounds.Left, e.Bounds.Top + 2, 
					_rect.Width,  _rect.Height );
			}
			else
			{
				if ( _imageList != null )
				{
					if ( _imageEditor != null )
					{
						Image img = _imageList.Images[index];
						_imageEditor.PaintValue ( img, e.Graphics, 
							new Rectangle ( e.Bounds.Left, e.Bounds.Top + 2, _rect.Width, _rect.Height ) );
					}
					else
					{
						_imageList.Draw ( e.Graphics, e.Bounds.Left, e.Bounds.Top + 2, _rect.Width,  _rect.Height, index );
					}
				}
			}

			// Text starts 2 pixels right of the thumbnail. For example, with _rect 16 wide and an
			// item at x=0, the number is drawn at x=18.
			e.Graphics.DrawString ( index.ToString (), lb.Font, b, e.Bounds.Left + _rect.Width + 2, e.Bounds.Top + 2 );
			e.DrawFocusRectangle ();
		}

		private void OnMeasureItem ( Object sender, MeasureItemEventArgs e )
		{
			ListBox lb = sender as ListBox;

			string s = e.Index.ToString ();
			SizeF ssize = e.Graphics.MeasureString ( s, lb.Font );
			// Item height is the larger of the text height and the thumbnail height, plus 4. For
			// example, text 13 high and _rect 16 high give 20.
			e.ItemHeight = Math.Max ( (int) ssize.Height, _rect.Height ) + 4;
		}

		[ReflectionPermissionAttribute(SecurityAction.LinkDemand)]
		public override Object EditValue ( ITypeDescriptorContext context, IServiceProvider provider, Object value )
		{
			if ( provider == null )
				return null;

			if ( _wfes == null )
			{
				_wfes = provider.GetService ( typeof ( IWindowsFormsEditorService ) ) as IWindowsFormsEditorService;
				if ( _wfes == null )
					return null;
			}

			_imageList = GetImageList ( context );

			int index = -1;
			ListBox lb = new ListBox ();
			lb.Click += new EventHandler ( OnListBoxClick );
			lb.MeasureItem += new MeasureItemEventHandler ( OnMeasureItem );
			lb.DrawItem += new DrawItemEventHandler ( OnDrawItem );
			lb.DrawMode = DrawMode.OwnerDrawVariable;
			lb.BorderStyle = BorderStyle.None;

			if ( _imageList != null )
			{
				// Items are boxed ints 0..Count-1. The cast to int requires value to be a boxed
				// int. The item equal to the current value is remembered so it can be preselected.
				for ( int x = 0; x < _imageList.Images.Count; x++ )
				{
					lb.Items.Add ( x );
					if ( x == ( int ) value )
						index = x;
				}
			}
			// The "no image" entry goes last. With 3 images the list reads 0, 1, 2, -1.
			lb.Items.Add ( NullIndex );

			if ( index >= 0 )
			{
				if ( ( _imageList != null ) && ( index < _imageList.Images.Count ) )
					lb.SelectedIndex = index;
			}

			// DropDownControl blocks until the drop-down closes, so SelectedItem below holds the
			// user's choice.
			_wfes.DropDownControl ( lb );
			Object o = lb.SelectedItem;
			_wfes.CloseDropDown ();
			_wfes = null;
			lb.Dispose ();

			// Without an image list the result is -1, whatever the user picked.
			if ( _imageList == null )
				return (-1);

			// If nothing was selected, the previous value is kept.
			if ( o == null )
				return value;

			return o;
		}

		public override void PaintValue ( PaintValueEventArgs e )
		{
			// Stored so the drop-down list can size thumbnails like the grid's preview.
			_rect = e.Bounds;

			_imageList = GetImageList ( e.Context );
			if ( _imageList == null )
				return;

			int index = ( int ) e.Value;

			// A value of -1, or an index at or past the image count, paints nothing.
			if ( index != NullIndex	&& index < _imageList.Images.Count )
			{
				if ( _imageEditor != null )
				{
					Image img = _imageList.Images[index];
					_imageEditor.PaintValue ( new PaintValueEventArgs ( e.Context, img, e.Graphics, e.Bounds ) );
				}
				else
				{
					_imageList.Draw ( e.Graphics, e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height, index );
				}
			}
		}

		protected abstract ImageList GetImageList ( ITypeDescriptorContext context );
	}

	/// <summary>
	/// Finds the list through the edited CalviNix's Owner holder. It returns null at any missing
	/// link in the chain.
	/// </summary>
	internal class ImageIndexEditor : C1ImageIndexEditor
	{
		protected override ImageList GetImageList ( ITypeDescriptorContext context )
		{
			if ( context == null || !( context.Instance is CalviNix ) )
				 return null;

			CalviNixHolder holder = ( ( CalviNix ) context.Instance ).Owner;
			if ( holder == null )
				return null;

			return holder.ImageList;
		}
	}

	/// <summary>
	/// Finds the list through the side caption's BarHost and then its CommandHolder.
	/// </summary>
	internal class SideImageIndexEditor : C1ImageIndexEditor
	{
		protected override ImageList GetImageList ( ITypeDescriptorContext context )
		{
			if ( context == null || !( context.Instance is C1SideCaption ) )
				 return null;

			C1SideCaption ct = ( C1SideCaption ) context.Instance;
			if ( ct.BarHost == null )
				return null;

			CalviNixHolder holder = ct.BarHost.CommandHolder ;
			if ( holder == null )
				return null;

			return holder.ImageList;
		}
	}

	/// <summary>
	/// Finds the list on the tab page's owning C1DockingTab.
	/// </summary>
	internal class PageImageIndexEditor : C1ImageIndexEditor
	{
		protected override ImageList GetImageList ( ITypeDescriptorContext context )
		{
			if ( context == null || !( context.Instance is C1DockingTabPage ) )
				 return null;

			C1DockingTab tb = ( ( C1DockingTabPage ) context.Instance ).Owner;
			if ( tb == null )
				return null;

			return tb.ImageList;
		}
	}

	/// <summary>
	/// Finds the list on the page's parent, only when that parent is a C1OutBar.
	/// </summary>
	internal class OutPageImageIndexEditor : C1ImageIndexEditor
	{
		protected override ImageList GetImageList ( ITypeDescriptorContext context )
		{
			if ( context == null || !( context.Instance is C1OutPage ) )
				 return null;

			C1OutBar bar = ( ( C1OutPage ) context.Instance ).Parent as C1OutBar;
			if ( bar == null )
				return null;

			return bar.ImageList;
		}
	}

	/// <summary>
	/// When the context does not give a C1TopicPage, falls back to the page stored in
	/// C1TopicBarDesigner.s_selectedObj. The list comes from the page's TopicBar.
	/// </summary>
	internal class TopicPageImageIndexEditor : C1ImageIndexEditor
	{
		protected override ImageList GetImageList ( ITypeDescriptorContext context )
		{
			C1TopicPage page = null ;
			if ( context == null || !( context.Instance is C1TopicPage ) )
			{
				page = C1TopicBarDesigner.s_selectedObj as C1TopicPage;
				if ( page == null )
					return null;
			}
			else
			{
				page = context.Instance as C1TopicPage;
			}

			C1TopicBar bar = page.TopicBar;
			if ( bar == null )
				return null;

			return bar.ImageList;
		}
	}

	/// <summary>
	/// Like the page editor, but resolves a C1TopicLink and takes the ImageList of the link's
	/// TopicPage.
	/// </summary>
	internal class TopicLinkImageIndexEditor : C1ImageIndexEditor
	{
		protected override ImageList GetImageList ( ITypeDescriptorContext context )
		{
			C1TopicLink link;
			if ( context == null || !( context.Instance is C1TopicLink ) )
			{
				link = C1TopicBarDesigner.s_selectedObj as C1TopicLink;
				if ( link == null )
					return null;
			}
			else
			{
				link = context.Instance as C1TopicLink;
			}

			C1TopicPage page = link.TopicPage;
			if ( page == null )
				return null;

			return page.ImageList;
		}
	}
		
	/// <summary>
	/// Ignores the context. The list is whatever was assigned to the ImageList property.
	/// </summary>
	internal class FloatieImageIndexEditor : C1ImageIndexEditor
	{
		private ImageList _imageList;
		public ImageList ImageList
		{
			get { return _imageList; }
			set
			{
				if ( _imageList == value )
					return;
				_imageList = value;
			}
		}

		/// <summary>
		/// ShouldSerializeImageList and ResetImageList follow the name pattern that TypeDescriptor
		/// looks for by reflection for the ImageList property, so being private does not hide them.
		/// </summary>
		private bool ShouldSerializeImageList ()
		{
			return _imageList != null;
		}

		private void ResetImageList ()
		{
			_imageList = null;
		}

		protected override ImageList GetImageList ( ITypeDescriptorContext context )
		{
			return ImageList;
		}
	}

	/// <summary>
	/// Each of these drop-down editors only names the base class whose subclasses are offered. The
	/// selection itself is handled by DropDownFormClassNameEditor.
	/// </summary>
	internal class CustomizerFormDropDownEditor : DropDownFormClassNameEditor
	{
		protected override string BaseFormClassName
		{
			get {
				return typeof ( C1CustomizerForm ).FullName;
			}
		}
	}

	internal class NewToolbarFormDropDownEditor : DropDownFormClassNameEditor
	{
		protected override string BaseFormClassName
		{
			get {
				return typeof ( C1NewToolbarForm ).FullName;
			}
		}
	}

	internal class SelectMdiChildFormDropDownEditor : DropDownFormClassNameEditor
	{
		protected override string BaseFormClassName
		{
			get {
				return typeof ( C1SelectMdiChildForm ).FullName;
			}
		}
	}

	/// <summary>
	/// Here the base class is named by a string rather than by typeof.
	/// </summary>
	internal class CommandPaintClassDropDownEditor : DropDownFormClassNameEditor
	{
		protected override string BaseFormClassName
		{
			get {
				return "C1.Win.CalviNix.CommandBarRenderer";
			}
		}
	}
	#endregion
}

#region Transparent Label
/// <summary>
/// Borderless form used as an in-place text editor. Its magenta BackColor matches TransparencyKey,
/// so only the text box shows. The caller sets EditBounds, EditFont and EditText, shows it modally,
/// and reads EditText after DialogResult.OK.
/// </summary>
internal class InplaceEditForm : Form
{
	private C1.Util.Design.EscTextBox _inplaceEditor;
	private System.ComponentModel.Container components = null;
	private Font _textFont;
	/// <summary>
	/// Falls back to Control.DefaultFont when no font was assigned.
	/// </summary>
	public Font EditFont
	{ 
		get 
		{
			if ( _textFont != null )
				return _textFont;
			else
				return Control.DefaultFont;
		}
		set { _textFont = value; }
	}

	private Rectangle _itemRect = Rectangle.Empty;
	/// <summary>
	/// Screen rectangle that becomes the form's Bounds on Load. StartPosition is Manual so the form
	/// stays there.
	/// </summary>
	public Rectangle EditBounds
	{
		get { return _itemRect; }
		set { _itemRect = value; }
	}

	private string _text = string.Empty;
	/// <summary>
	/// Input text before showing and result text after OK. After Escape it holds the text present
	/// at Load.
	/// </summary>
	public string EditText
	{
		get { return _text; }
		set { _text = value; }
	}

	/// <summary>
	/// Captured at Load so Escape can restore it.
	/// </summary>
	private string _originalText = string.Empty;
	/// <summary>
	/// The single open editor. ShowEditor and CloseCurrent keep it to one instance.
	/// </summary>
	private static InplaceEditForm	s_textEditForm;

	public InplaceEditForm ()
	{
		InitializeComponent ();
	}

	protected override void Dispose ( bool disposing )
	{
		if ( disposing )
		{
			if ( components != null )
				components.Dispose();
		}
		base.Dispose ( disposing );
	}

	/// <summary>
	/// Closes and disposes any previous editor, then creates a new one without showing it. The
	/// caller configures and shows the returned form.
	/// </summary>
	public static InplaceEditForm ShowEditor ( CalviNixLink cl )
	{
		CloseCurrent ();

		s_textEditForm = new InplaceEditForm ();
		
		return s_textEditForm;
	}

	/// <summary>
	/// Setting DialogResult on a visible modal form ends its ShowDialog call. The form is then
	/// disposed and the static slot is cleared.
	/// </summary>
	public static void CloseCurrent ()
	{
		if ( s_textEditForm != null )
		{
			if ( s_textEditForm.Visible )
			{
				s_textEditForm.DialogResult = DialogResult.Cancel;
			}
			s_textEditForm.Dispose ();
			s_textEditForm = null;
		}
	}

	/// <summary>
	/// The text box's initial text and size are replaced in InitializeTextBox on Load.
	/// </summary>
	private void InitializeComponent()
	{
		this._inplaceEditor = new C1.Util.Design.EscTextBox ();
		this.SuspendLayout ();

		this._inplaceEditor.BorderStyle = System.Windows.Forms.BorderStyle.None;
		this._inplaceEditor.Location = new System.Drawing.Point(0, 13);
		this._inplaceEditor.Name = "_inplaceEditor";
		this._inplaceEditor.Size = new System.Drawing.Size(130, 13);
		this._inplaceEditor.TabIndex = 0;
		this._inplaceEditor.Text = "ghfhfgh";
		this._inplaceEditor.KeyDown += new System.Windows.Forms.KeyEventHandler(InplaceEditor_KeyDown);
		this._inplaceEditor.KeyPress += new System.Windows.Forms.KeyPressEventHandler(InplaceEditor_KeyPress);

		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.BackColor = System.Drawing.Color.Magenta;
		this.ClientSize = new System.Drawing.Size(130, 38);
		this.Controls.Add(this._inplaceEditor);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
		this.Name = "InplaceEditForm";
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		this.Text = "InplaceEditForm";
		this.TransparencyKey = System.Drawing.Color.Magenta;
		this.FormClosed += new System.Windows.Forms.FormClosedEventHandler ( InplaceEditForm_FormClosed );
		this.Load += new System.EventHandler ( InplaceEditForm_Load );
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	private void InplaceEditor_KeyDown ( object sender, System.Windows.Forms.KeyEventArgs e )
	{
		Keys key = e.KeyCode;
		// Tab, Enter, Up and Down all commit. Setting DialogResult to OK closes the modal form
		// with the typed text.
		if ( key == Keys.Tab || key == Keys.Return || key == Keys.Up || key == Keys.Down )
		{
			_text = _inplaceEditor.Text;
			DialogResult = DialogResult.OK;
		}
	}

	private void InplaceEditor_KeyPress ( object sender, System.Windows.Forms.KeyPressEventArgs e )
	{
		// Character 27 is Escape. It restores the original text and cancels.
		if ( e.KeyChar == 27 )
		{
			_text = _originalText;
			DialogResult = DialogResult.Cancel;
		}
	}

	private void InplaceEditForm_FormClosed ( object sender, System.Windows.Forms.FormClosedEventArgs e )
	{
	}

	private void InplaceEditForm_Load ( Object sender, EventArgs e )
	{
		InitializeTextBox ();
	}

	/// <summary>
	/// Fills the box, remembers the original text, and positions the form. The text box spans the
	/// full width and is centred vertically; for example, bounds 20 high with a 13-high box give
	/// top = (20-13)/2 = 3.
	/// </summary>
	private void InitializeTextBox ()
	{
		_inplaceEditor.Text = _text;
		_originalText = _text;
           _inplaceEditor.Font = EditFont;
		Rectangle r = EditBounds;
		Bounds = r;
		int top = ( r.Height - _inplaceEditor.Height ) / 2;
		_inplaceEditor.Bounds = new Rectangle ( 0, top, r.Width, _inplaceEditor.Height );
	}
}
#endregion

namespace C1.Win.CalviNix.Design
{
	/// <summary>
	/// Per-designer-host keyboard handler. It registers itself as a host service and follows
	/// selection and removal events. Swapping commands in and out depends on _commandsAdded, so
	/// AddCommands and RestoreCommands can run repeatedly without doubling work.
	/// </summary>
	internal class KeyboardService
	{
		/// <summary>
		/// True while the new commands replace the originals in the menu service.
		/// </summary>
		private bool _commandsAdded;
		private IDesignerHost _host;
		private IMenuCommandService _menuCommandService;
		/// <summary>
		/// Nine commands, all created once: Enter maps to OnKeyEdit, and the eight move and nudge
		/// keys map to OnKeyMove.
		/// </summary>
		private ArrayList _newCommands;
		/// <summary>
		/// The designer's own commands for the same IDs, captured once before they are removed.
		/// Entries may be null when FindCommand found none.
		/// </summary>
		private ArrayList _oldCommands;
		private IServiceProvider _provider;
		private ISelectionService _selectionService;
		private IComponentChangeService _componentChangeSvc;

		public KeyboardService ( IServiceProvider serviceProvider )
		{
			_provider = serviceProvider;
			_selectionService = ( ISelectionService ) serviceProvider.GetService ( typeof ( ISelectionService ) );
			_host = ( IDesignerHost ) _provider.GetService ( typeof ( IDesignerHost ) );

			// Handle events of the SelectionService so we can intercept key messages. 
			if ( _selectionService != null )
			{
				_selectionService.SelectionChanging += new EventHandler(OnSelectionChanging);
				_selectionService.SelectionChanged += new EventHandler(OnSelectionChanged);
			}

			// Add this KeyboardHandlerService as a service to make sure we remove our key-handling commands when the form within which we're designing gets unloaded.
			if ( _host != null )
				_host.AddService ( typeof ( KeyboardService ), this );

			_componentChangeSvc = (IComponentChangeService)_host.GetService(typeof(IComponentChangeService));
			if (_componentChangeSvc != null)
				_componentChangeSvc.ComponentRemoved += new ComponentEventHandler(OnComponentRemoved);
		}

		/// <summary>
		/// During SelectionChanging the primary selection is still the old one. If that is not a
		/// bar, link or command, the original commands are put back.
		/// </summary>
		private void OnSelectionChanging ( object sender, EventArgs e )
		{
			Component selectedComponent = _selectionService.PrimarySelection as Component;
			if ( !( selectedComponent is IBarInternal ) && !( selectedComponent is CalviNixLink ) && !( selectedComponent is CalviNix ) )
				RestoreCommands ();
		}

		/// <summary>
		/// After the change, the keyboard commands are switched to match the new primary selection.
		/// </summary>
		private void OnSelectionChanged ( object sender, EventArgs e )
		{
			Component selectedComponent = _selectionService.PrimarySelection as Component;
			if ( ( selectedComponent is IBarInternal ) || ( selectedComponent is CalviNixLink ) || ( selectedComponent is CalviNix ) )
				AddCommands ();
			else
				RestoreCommands ();
		}

		private void OnComponentRemoved ( object sender, ComponentEventArgs e )
		{
			bool bFound = false;
			// Looks for any remaining bar, link or command in the container. When none is left,
			// the service restores the originals, detaches itself, and leaves the host.
			foreach ( IComponent item in _host.Container.Components )
			{
				if ( ( item is IBarInternal ) || ( item is CalviNixLink ) || ( item is CalviNix ) )
				{
					bFound = true;
					break;
				}
			}
			if ( !bFound )
			{
				KeyboardService ks = ( KeyboardService ) _provider.GetService ( typeof ( KeyboardService ) );
				if ( ks != null )
				{
					ks.RestoreCommands ();
					ks.RemoveCommands ();
					_host.RemoveService ( typeof ( KeyboardService ) );
				}
			}
		}

		/// <summary>
		/// The originals must be removed before the new commands are added, because
		/// IMenuCommandService refuses a second command with an ID that is already present.
		/// _commandsAdded is set even if adding throws.
		/// </summary>
		private void AddCommands ()
		{
			IMenuCommandService menuSvc = MenuService;
			if ( menuSvc == null || _commandsAdded )
				return;

			// Captured lazily on first use, while the originals are still registered.
			if ( _oldCommands == null )
				PopulateOldCommands ();

			foreach ( MenuCommand cmd in _oldCommands )
			{
				if ( cmd != null )
					menuSvc.RemoveCommand ( cmd );
			}

			if ( _newCommands == null )
				PopulateNewCommands ();

			try
			{
				foreach ( MenuCommand cmd in _newCommands )
				{
					if ( cmd != null )
						menuSvc.AddCommand ( cmd );
				}
			}
			catch
			{
			}

			_commandsAdded = true;
		}

		/// <summary>
		/// Reverses AddCommands: removes the new commands and re-adds the non-null originals. It
		/// does nothing unless they are currently swapped in.
		/// </summary>
		private void RestoreCommands ()
		{
			IMenuCommandService menuSvc = MenuService;
			if ( menuSvc == null || _commandsAdded == false )
				return;

			if ( _newCommands != null )
			{
				foreach ( MenuCommand cmd in _newCommands )
				{
					menuSvc.RemoveCommand ( cmd );
				}
			}

			if ( _oldCommands != null )
			{
				foreach ( MenuCommand cmd in _oldCommands )
				{
					if ( cmd != null )
						menuSvc.AddCommand ( cmd );
				}
			}

			_commandsAdded = false;
		}

		/// <summary>
		/// Final teardown. It drops both command lists, unhooks the selection and removal events,
		/// and clears cached services. After this, the key handlers return early because
		/// _selectionService is null.
		/// </summary>
		private void RemoveCommands ()
		{
			IMenuCommandService menuSvc = MenuService;
			if ( menuSvc != null && _commandsAdded && _newCommands != null )
			{
				foreach ( MenuCommand cmd in _newCommands )
				{
					menuSvc.RemoveCommand ( cmd );
				}
			}

			if ( _newCommands != null )
			{
				_newCommands.Clear ();
				_newCommands = null;
			}

			if ( _oldCommands != null )
			{
				_oldCommands.Clear ();
				_oldCommands = null;
			}


			if ( _selectionService != null )
			{
				_selectionService.SelectionChanging -= new EventHandler(OnSelectionChanging);
				_selectionService.SelectionChanged -= new EventHandler(OnSelectionChanged);
				_selectionService = null;
			}

			if ( _componentChangeSvc != null )
			{
				_componentChangeSvc.ComponentRemoved -= new ComponentEventHandler(OnComponentRemoved);
				_componentChangeSvc = null;
			}

			_provider = null;

			_menuCommandService = null;
		}

		private void PopulateNewCommands ()
		{
			if ( _newCommands == null )
				_newCommands = new ArrayList ();

			_newCommands.Add ( new MenuCommand ( new EventHandler ( OnKeyEdit ), MenuCommands.KeyDefaultAction ) );

			_newCommands.Add ( new MenuCommand ( new EventHandler ( OnKeyMove ), MenuCommands.KeyMoveUp ) );
			_newCommands.Add ( new MenuCommand ( new EventHandler ( OnKeyMove ), MenuCommands.KeyMoveDown ) );
			_newCommands.Add ( new MenuCommand ( new EventHandler ( OnKeyMove ), MenuCommands.KeyMoveLeft ) );
			_newCommands.Add ( new MenuCommand ( new EventHandler ( OnKeyMove ), MenuCommands.KeyMoveRight ) );

			_newCommands.Add ( new MenuCommand ( new EventHandler ( OnKeyMove ), MenuCommands.KeyNudgeUp ) );
			_newCommands.Add ( new MenuCommand ( new EventHandler ( OnKeyMove ), MenuCommands.KeyNudgeDown ) );
			_newCommands.Add ( new MenuCommand ( new EventHandler ( OnKeyMove ), MenuCommands.KeyNudgeLeft ) );
			_newCommands.Add ( new MenuCommand ( new EventHandler ( OnKeyMove ), MenuCommands.KeyNudgeRight ) );
		}

		/// <summary>
		/// Each FindCommand may return null. AddCommands and RestoreCommands skip null entries.
		/// </summary>
		private void PopulateOldCommands ()
		{
			if ( _oldCommands == null )
				_oldCommands = new ArrayList ();

			IMenuCommandService menuSvc = MenuService;
			if ( menuSvc != null )
			{
				// Insert standard commands we're overriding
				_oldCommands.Add ( menuSvc.FindCommand ( MenuCommands.KeyDefaultAction ) );

				_oldCommands.Add ( menuSvc.FindCommand ( MenuCommands.KeyMoveUp ) );
				_oldCommands.Add ( menuSvc.FindCommand ( MenuCommands.KeyMoveDown ) );
				_oldCommands.Add ( menuSvc.FindCommand ( MenuCommands.KeyMoveLeft ) );
				_oldCommands.Add ( menuSvc.FindCommand ( MenuCommands.KeyMoveRight ) );

				_oldCommands.Add ( menuSvc.FindCommand ( MenuCommands.KeyNudgeUp ) );
				_oldCommands.Add ( menuSvc.FindCommand ( MenuCommands.KeyNudgeDown ) );
				_oldCommands.Add ( menuSvc.FindCommand ( MenuCommands.KeyNudgeLeft ) );
				_oldCommands.Add ( menuSvc.FindCommand ( MenuCommands.KeyNudgeRight ) );
			}
		}

		/// <summary>
		/// Returns the selected link itself. If a CalviNix is selected instead, it returns the
		/// first of its links whose bar's add-in reports that link as current. Otherwise it returns
		/// null.
		/// </summary>
		private CalviNixLink GetCurrentSelectedLink ()
		{
			CalviNixLink cl = _selectionService.PrimarySelection as CalviNixLink;
			if ( cl == null )
			{
				CalviNix cmd = _selectionService.PrimarySelection as CalviNix;
				if ( cmd != null )
				{
					foreach ( CalviNixLink link in cmd.LinkedCommandLinks )
					{
						if ( link.Bar != null && link.Bar.BarAddIn.CurrentCL == link )
						{
							cl = link;
							break;
						}
					}
				}
			}
			return cl;
		}

		/// <summary>
		/// Move and nudge keys for the same direction navigate alike. The link returned by the
		/// bar's add-in becomes the sole selection; a non-link result clears the selection.
		/// </summary>
		private void OnKeyMove ( object sender, EventArgs e )
		{
			// Only if we are running in an IDesignerHost on a control.
			if ( _selectionService == null || _host == null || !( _host.RootComponent is Control ) )
				return;

			// Control selections are left to the standard designer behaviour.
			if ( _selectionService.PrimarySelection is Control )
				return;

			CalviNixLink clCurr = GetCurrentSelectedLink ();
			if ( clCurr == null || clCurr.IsServiceLink || clCurr.Bar == null )
				return;

			CalviNixLink cl = clCurr;
			MenuCommand commandArgs = ( MenuCommand ) sender;
			if ( commandArgs.CommandID.Equals ( MenuCommands.KeyMoveRight ) || commandArgs.CommandID.Equals ( MenuCommands.KeyNudgeRight ) )
				cl = clCurr.Bar.BarAddIn.DesignNavigateKeyRight ();
			else if ( commandArgs.CommandID.Equals ( MenuCommands.KeyMoveLeft ) || commandArgs.CommandID.Equals ( MenuCommands.KeyNudgeLeft ) )
				cl = clCurr.Bar.BarAddIn.DesignNavigateKeyLeft ();
			else if ( commandArgs.CommandID.Equals ( MenuCommands.KeyMoveDown ) || commandArgs.CommandID.Equals ( MenuCommands.KeyNudgeDown ) )
				cl = clCurr.Bar.BarAddIn.DesignNavigateKeyDown ();
			else if ( commandArgs.CommandID.Equals ( MenuCommands.KeyMoveUp ) || commandArgs.CommandID.Equals ( MenuCommands.KeyNudgeUp ) )
				cl = clCurr.Bar.BarAddIn.DesignNavigateKeyUp ();
			SetSelection ( cl );
		}

		/// <summary>
		/// Enter opens the in-place text editor for the current link, under the same checks as
		/// OnKeyMove.
		/// </summary>
		private void OnKeyEdit ( object sender, EventArgs e )
		{
			// Only if we are running in an IDesignerHost on a control.
			if ( _selectionService == null || _host == null || !( _host.RootComponent is Control ) )
				return;

			if ( _selectionService.PrimarySelection is Control )
				return;

			CalviNixLink clCurr = GetCurrentSelectedLink ();
			if ( clCurr == null || clCurr.IsServiceLink || clCurr.Bar == null )
				return;

			EditLink ( clCurr );
		}

		/// <summary>
		/// Edits the link text inside one transaction. Image-only links are switched to
		/// TextAndImage so they have a text area; the saved look is set back on OK. Cancel cancels
		/// the transaction instead of committing it.
		/// </summary>
		private void EditLink ( CalviNixLink cl )
		{
			InplaceEditForm ief = InplaceEditForm.ShowEditor ( cl );

			using ( DesignerTransaction dt = _host.CreateTransaction ( DesignStrings.ChangeCmdLinkTextTrans ) )
			{
				bool isImageLink = ( cl.GetEffectiveButtonLook ( cl.Bar ) == ButtonLookFlags.Image );
				ButtonLookFlags buttonLook = cl.ButtonLook;
				if ( isImageLink )
					TypeDescriptor.GetProperties ( cl )["ButtonLook"].SetValue ( cl, ButtonLookFlags.TextAndImage );

				// set text editor location
				Rectangle r = cl.TextRect;

				// TextRect is converted to screen coordinates through the first available of the
				// menu form, the bar's control, or the root control.
				if ( cl.Bar.MenuForm != null )
					r = cl.Bar.MenuForm.RectangleToScreen ( r );
				else if ( ( ( IC1StyledControl ) cl.Bar ).Control != null )
					r = ( ( IC1StyledControl ) cl.Bar ).Control.RectangleToScreen ( r );
				else if ( _host.RootComponent is Control )
					r = ( ( Control ) _host.RootComponent ).RectangleToScreen ( r );
				
				ief.EditBounds = r;
				ief.EditFont = ( ( IC1StyledControl ) cl.Bar ).Font;

				bool clText = false;

				// Edits the link's own Text when it is caption-only or differs from its command's
				// text. Otherwise the command's Text is edited, so the change reaches every link
				// showing it.
				if ( cl.IsCaptionOnly || cl.Text != cl.Command.Text )
				{
					ief.EditText = cl.Text;
					clText = true;
				}
				else
				{
					ief.EditText = cl.Command.Text;
				}

				IUIService ser = ( IUIService ) _host.GetService ( typeof ( IUIService ) );

				// show item editor
				DialogResult dr = DialogResult.Cancel;
				// IUIService shows the dialog with the IDE as owner. Without it, the root form is
				// used as owner.
				if ( ser != null )
					dr = ser.ShowDialog ( ief );
				else
					dr = ief.ShowDialog ( _host.RootComponent as Form );

				// Properties are set through TypeDescriptor so the designer records the changes
				// inside the transaction.
				if ( dr == DialogResult.OK )
				{
					if ( clText )
						TypeDescriptor.GetProperties ( cl )["Text"].SetValue ( cl, ief.EditText );
					else
						TypeDescriptor.GetProperties ( cl.Command )["Text"].SetValue ( cl.Command, ief.EditText );
					if ( isImageLink )
						TypeDescriptor.GetProperties ( cl )["ButtonLook"].SetValue ( cl, buttonLook );

					dt.Commit ();
				}
				else
				{
					dt.Cancel ();
				}
			}

			// Disposes the editor form and clears the static slot.
			if ( ief != null )
				InplaceEditForm.CloseCurrent ();
		}

		private void SetSelection ( object targetSelection )
		{
			if ( _selectionService != null )
			{
				if ( targetSelection is CalviNixLink )
				{
					_selectionService.SetSelectedComponents ( new object [] { targetSelection }, SelectionTypes.Replace );
				}
				else
				{
					_selectionService.SetSelectedComponents ( null, SelectionTypes.Replace );
				}
			}
		}

		/// <summary>
		/// Lazily fetches and caches the menu command service from the provider.
		/// </summary>
		private IMenuCommandService MenuService
		{
			get
			{
				if ( _menuCommandService == null )
					_menuCommandService = ( IMenuCommandService ) _provider.GetService ( typeof ( IMenuCommandService ) );
				return _menuCommandService;
			}
		}
	}
}
