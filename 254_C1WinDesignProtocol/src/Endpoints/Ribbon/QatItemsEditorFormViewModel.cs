/*
 * Holds a set of text values and opaque objects that travel together over the design-tools data
 * pipe, implementing IDataPipeObject so the pipe can write and rebuild it. WriteProperties emits
 * the thirteen string properties with Write and then the twenty-one object properties with
 * WriteObject. Each goes under a key equal to its property name, and ReadProperties reads the same
 * keys back with the matching ReadString and ReadObject calls. The class keeps no other state and
 * does no validation. Adding a property means adding one line to each method with the same key and
 * the same string-or-object kind.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    /// <summary>
    /// Unlike the request types, every property has a public setter and there is no constructor
    /// beyond the implicit parameterless one, which leaves every property null; a sender fills the
    /// values by assignment.
    /// </summary>
    public class QatItemsEditorFormViewModel : IDataPipeObject
    {
        /// <summary>
        /// The properties from OK through MoveUp are plain strings, written with Write and read
        /// with ReadString.
        /// </summary>
        public string OK { get; set; }

        public string Cancel { get; set; }

        public string ExistingItems { get; set; }

        public string QatItems { get; set; }

        public string QatItemsCE { get; set; }

        public string AddToQuickAccessToolbar { get; set; }

        public string RemoveFromQat { get; set; }

        public string RemoveFromHot { get; set; }

        public string QatMenuCE { get; set; }

        public string QatMenuItems { get; set; }

        public string AddToHotItemList { get; set; }

        public string MoveDown { get; set; }

        public string MoveUp { get; set; }

        /// <summary>
        /// From here on every property is typed object and goes through WriteObject and ReadObject,
        /// so which runtime values can be carried depends on what the pipe's object encoding
        /// supports.
        /// </summary>
        public object RibbonTab { get; set; }
        
        public object RibbonGroup { get; set; }
        
        public object RibbonGallery { get; set; }
        
        public object RibbonColorPicker { get; set; }
        
        public object RibbonSplitButton { get; set; }
        
        public object RibbonDatePicker { get; set; }
        
        public object RibbonComboBox { get; set; }
        
        public object RibbonMenu { get; set; }
        
        public object RibbonSeparator { get; set; }
        
        public object RibbonToggleGroup { get; set; }
        
        public object RibbonToolBar { get; set; }
        
        public object RibbonCheckBox { get; set; }
        
        public object RibbonTextBox { get; set; }
        
        public object RibbonLabel { get; set; }
        
        public object RibbonToggleButton { get; set; }
        
        public object RibbonButton { get; set; }
        
        public object RibbonProgressBar { get; set; }
        
        public object RibbonTrackBar { get; set; }
        
        public object RibbonNumericBox { get; set; }
        
        public object RibbonTimePicker { get; set; }
        
        public object RibbonContextualTabGroup { get; set; }

        /// <summary>
        /// Reads every key without conditions, in the same sequence WriteProperties writes them;
        /// keeping the two lists aligned key for key is what makes a written instance read back
        /// with the same values.
        /// </summary>
        public void ReadProperties(IDataPipeReader reader)
        {
            this.OK = reader.ReadString("OK");
            this.Cancel = reader.ReadString("Cancel");
            this.ExistingItems = reader.ReadString("ExistingItems");
            this.QatItems = reader.ReadString("QatItems");
            this.QatItemsCE = reader.ReadString("QatItemsCE");
            this.AddToQuickAccessToolbar = reader.ReadString("AddToQuickAccessToolbar");
            this.RemoveFromQat = reader.ReadString("RemoveFromQat");
            this.RemoveFromHot = reader.ReadString("RemoveFromHot");
            this.QatMenuCE = reader.ReadString("QatMenuCE");
            this.QatMenuItems = reader.ReadString("QatMenuItems");
            this.AddToHotItemList = reader.ReadString("AddToHotItemList");
            this.MoveDown = reader.ReadString("MoveDown");
            this.MoveUp = reader.ReadString("MoveUp");
            // Object values switch to ReadObject here; reading one of these keys with ReadString,
            // or a string key with ReadObject, would not match how WriteProperties encoded it.
            this.RibbonTab = reader.ReadObject("RibbonTab");
            this.RibbonGroup = reader.ReadObject("RibbonGroup");
            this.RibbonGallery = reader.ReadObject("RibbonGallery");
            this.RibbonColorPicker = reader.ReadObject("RibbonColorPicker");
            this.RibbonSplitButton = reader.ReadObject("RibbonSplitButton");
            this.RibbonDatePicker = reader.ReadObject("RibbonDatePicker");
            this.RibbonComboBox = reader.ReadObject("RibbonComboBox");
            this.RibbonMenu = reader.ReadObject("RibbonMenu");
            this.RibbonSeparator = reader.ReadObject("RibbonSeparator");
            this.RibbonToggleGroup = reader.ReadObject("RibbonToggleGroup");
            this.RibbonToolBar = reader.ReadObject("RibbonToolBar");
            this.RibbonCheckBox = reader.ReadObject("RibbonCheckBox");
            this.RibbonTextBox = reader.ReadObject("RibbonTextBox");
            this.RibbonLabel = reader.ReadObject("RibbonLabel");
            this.RibbonToggleButton = reader.ReadObject("RibbonToggleButton");
            this.RibbonButton = reader.ReadObject("RibbonButton");
            this.RibbonProgressBar = reader.ReadObject("RibbonProgressBar");
            this.RibbonTrackBar = reader.ReadObject("RibbonTrackBar");
            this.RibbonNumericBox = reader.ReadObject("RibbonNumericBox");
            this.RibbonTimePicker = reader.ReadObject("RibbonTimePicker");
            this.RibbonContextualTabGroup = reader.ReadObject("RibbonContextualTabGroup");
        }
        /// <summary>
        /// Writes all thirty-four properties without conditions; the keys are string literals, so
        /// renaming a C# property does not change its key unless the literal here and in
        /// ReadProperties is edited too.
        /// </summary>
        public void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("OK", this.OK);
            writer.Write("Cancel", this.Cancel);
            writer.Write("ExistingItems", this.ExistingItems);
            writer.Write("QatItems", this.QatItems);
            writer.Write("QatItemsCE", this.QatItemsCE);
            writer.Write("AddToQuickAccessToolbar", this.AddToQuickAccessToolbar);
            writer.Write("RemoveFromQat", this.RemoveFromQat);
            writer.Write("RemoveFromHot", this.RemoveFromHot);
            writer.Write("QatMenuCE", this.QatMenuCE);
            writer.Write("QatMenuItems", this.QatMenuItems);
            writer.Write("AddToHotItemList", this.AddToHotItemList);
            writer.Write("MoveDown", this.MoveDown);
            writer.Write("MoveUp", this.MoveUp);
            // From RibbonTab on, values go through WriteObject, the counterpart of the ReadObject
            // calls that also start at RibbonTab in ReadProperties.
            writer.WriteObject("RibbonTab", this.RibbonTab);
            writer.WriteObject("RibbonGroup", this.RibbonGroup);
            writer.WriteObject("RibbonGallery", this.RibbonGallery);
            writer.WriteObject("RibbonColorPicker", this.RibbonColorPicker);
            writer.WriteObject("RibbonSplitButton", this.RibbonSplitButton);
            writer.WriteObject("RibbonDatePicker", this.RibbonDatePicker);
            writer.WriteObject("RibbonComboBox", this.RibbonComboBox);
            writer.WriteObject("RibbonMenu", this.RibbonMenu);
            writer.WriteObject("RibbonSeparator", this.RibbonSeparator);
            writer.WriteObject("RibbonToggleGroup", this.RibbonToggleGroup);
            writer.WriteObject("RibbonToolBar", this.RibbonToolBar);
            writer.WriteObject("RibbonCheckBox", this.RibbonCheckBox);
            writer.WriteObject("RibbonTextBox", this.RibbonTextBox);
            writer.WriteObject("RibbonLabel", this.RibbonLabel);
            writer.WriteObject("RibbonToggleButton", this.RibbonToggleButton);
            writer.WriteObject("RibbonButton", this.RibbonButton);
            writer.WriteObject("RibbonProgressBar", this.RibbonProgressBar);
            writer.WriteObject("RibbonTrackBar", this.RibbonTrackBar);
            writer.WriteObject("RibbonNumericBox", this.RibbonNumericBox);
            writer.WriteObject("RibbonTimePicker", this.RibbonTimePicker);
            writer.WriteObject("RibbonContextualTabGroup", this.RibbonContextualTabGroup);
        }
    }
}
