/*
 * Saves the rich text box's contents as RTF to a fixed file beside the executable and loads them
 * back. One button converts the document to RTF text and writes it; the other reads the file and
 * converts it into a new document, using the same encoding.
 */
using C1.WPF.RichTextBox.Documents;
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace WpfApp2
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The load handler builds the same path, so it reads what this one writes.
            string path_file = AppDomain.CurrentDomain.BaseDirectory + "\\test.rtf";
            string output_text = new RtfFilter().ConvertFromDocument(richTB.Document);
            if (!Create_filetext(path_file, output_text))
                MessageBox.Show("The document could not be saved.", "Save", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            string path_file = AppDomain.CurrentDomain.BaseDirectory + "\\test.rtf";
            string text = Load_filetext(path_file, System.Text.Encoding.Default);
            richTB.Document = new RtfFilter().ConvertToDocument(text);
        }

        public bool Create_filetext(string path_file, string input_text)
        {
            bool success = false;
            try
            {
                // The false argument overwrites any earlier file instead of appending.
                StreamWriter sw = new StreamWriter(path_file, false, System.Text.Encoding.Default);
                sw.Write(input_text);
                sw.Close();
                sw.Dispose();
                success = true;
            }
            catch (Exception)
            {
            }

            // Any exception while opening or writing leaves this false, which the caller reports.
            return success;
        }

        public string Load_filetext(string path_file, System.Text.Encoding encoding)
        {
            string text = "";
            try
            {
                string line = "";
                StreamReader sr = new StreamReader(path_file, encoding);
                while ((line = sr.ReadLine()) != null) text += line + "\n";
                sr.Close();
            }
            catch (Exception)
            {
            }

            // If the file cannot be opened, for example because it is missing, this returns an
            // empty string.
            return text;
        }
    }
}
