// Written from its caller (the image dialog, ImageDialog.cs, finds it in its template as "FilePicker"): a file picker
// in C1.WPF.Input's namespace, where the dialog looks for it. No C1.WPF.Input part holds one (C1.WPF.4's, 618, is the
// older generation's); this plain one, on WPF's open-file dialog, is internal to the ribbon with the members the
// dialog uses.
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace C1.WPF.Input
{
    /// <summary>
    /// A button that lets the user pick a file and reads it.
    /// </summary>
    internal class C1FilePicker : Button, IDisposable
    {
        /// <summary>
        /// Gets or sets the filter of the open-file dialog ("Images|*.png;*.jpg", for example).
        /// </summary>
        public string Filter { get; set; }

        /// <summary>
        /// Gets the full name of the picked file, or null.
        /// </summary>
        public string SelectedFileName { get; private set; }

        /// <summary>
        /// Gets whether a file is picked.
        /// </summary>
        public bool HasSelectedFiles => SelectedFileName != null;

        /// <summary>
        /// Occurs when the picked file changes.
        /// </summary>
        public event EventHandler SelectedFilesChanged;

        public C1FilePicker()
        {
            Content = "...";
        }

        protected override void OnClick()
        {
            base.OnClick();
            var dialog = new OpenFileDialog { Filter = Filter ?? string.Empty };
            if (dialog.ShowDialog(Window.GetWindow(this)) == true)
            {
                SelectedFileName = dialog.FileName;
                SelectedFilesChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Opens the picked file for reading.
        /// </summary>
        public Stream OpenRead() => File.OpenRead(SelectedFileName);

        /// <summary>
        /// Forgets the picked file.
        /// </summary>
        public void Dispose()
        {
            SelectedFileName = null;
        }
    }
}
