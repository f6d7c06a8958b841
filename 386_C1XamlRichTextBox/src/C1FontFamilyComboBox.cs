using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Text;

#region ## 16790 C1FontFamilyComboBox-Cs
#endregion
#region ## 2017622 C1FontFamilyComboBox-Cs
#endregion
