/*
 * Carries two groups of values across the design-time data pipe as an IDataPipeObject: thirteen
 * strings and twenty-one object-typed entries. The strings go through Write and ReadString, and
 * the objects go through WriteObject and ReadObject, each under a key equal to the property name.
 * ReadProperties and WriteProperties list the members in the same order, so the two methods can be
 * checked line by line against each other and against the property list. No setter or serializer
 * method validates anything, so null values pass through as they are.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    /// <summary>
    /// Only the public setters fill this object. Nothing in the class builds the values, so the
    /// sending side must assign every property it wants the receiver to see.
    /// </summary>
    public class QatItemsEditorFormViewModel : IDataPipeObject
    {
        /// <summary>
        /// These thirteen properties are strings and use the string reader and writer; changing one
        /// to another type means changing both calls.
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
        /// These twenty-one properties are typed as object and cross the pipe through WriteObject
        /// and ReadObject, so they can hold any value those calls accept.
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
        /// Reads the thirteen strings first and then the twenty-one objects. Each key must be
        /// spelled exactly as in WriteProperties, or that property comes back without the sent
        /// value.
        /// </summary>
        public void ReadProperties(IDataPipeReader reader)
        {
            OK = reader.ReadString("OK");
            Cancel = reader.ReadString("Cancel");
            ExistingItems = reader.ReadString("ExistingItems");
            QatItems = reader.ReadString("QatItems");
            QatItemsCE = reader.ReadString("QatItemsCE");
            AddToQuickAccessToolbar = reader.ReadString("AddToQuickAccessToolbar");
            RemoveFromQat = reader.ReadString("RemoveFromQat");
            RemoveFromHot = reader.ReadString("RemoveFromHot");
            QatMenuCE = reader.ReadString("QatMenuCE");
            QatMenuItems = reader.ReadString("QatMenuItems");
            AddToHotItemList = reader.ReadString("AddToHotItemList");
            MoveDown = reader.ReadString("MoveDown");
            MoveUp = reader.ReadString("MoveUp");
            // This is where reading moves from ReadString to ReadObject; a property moved from one
            // group to the other must also move past this point in both methods.
            RibbonTab = reader.ReadObject("RibbonTab");
            RibbonGroup = reader.ReadObject("RibbonGroup");
            RibbonGallery = reader.ReadObject("RibbonGallery");
            RibbonColorPicker = reader.ReadObject("RibbonColorPicker");
            RibbonSplitButton = reader.ReadObject("RibbonSplitButton");
            RibbonDatePicker = reader.ReadObject("RibbonDatePicker");
            RibbonComboBox = reader.ReadObject("RibbonComboBox");
            RibbonMenu = reader.ReadObject("RibbonMenu");
            RibbonSeparator = reader.ReadObject("RibbonSeparator");
            RibbonToggleGroup = reader.ReadObject("RibbonToggleGroup");
            RibbonToolBar = reader.ReadObject("RibbonToolBar");
            RibbonCheckBox = reader.ReadObject("RibbonCheckBox");
            RibbonTextBox = reader.ReadObject("RibbonTextBox");
            RibbonLabel = reader.ReadObject("RibbonLabel");
            RibbonToggleButton = reader.ReadObject("RibbonToggleButton");
            RibbonButton = reader.ReadObject("RibbonButton");
            RibbonProgressBar = reader.ReadObject("RibbonProgressBar");
            RibbonTrackBar = reader.ReadObject("RibbonTrackBar");
            RibbonNumericBox = reader.ReadObject("RibbonNumericBox");
            RibbonTimePicker = reader.ReadObject("RibbonTimePicker");
            RibbonContextualTabGroup = reader.ReadObject("RibbonContextualTabGroup");
        }

        /// <summary>
        /// Mirrors ReadProperties entry for entry. A member written here but not read there, or the
        /// other way round, leaves the receiving copy unset for that member.
        /// </summary>
        public void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("OK", OK);
            writer.Write("Cancel", Cancel);
            writer.Write("ExistingItems", ExistingItems);
            writer.Write("QatItems", QatItems);
            writer.Write("QatItemsCE", QatItemsCE);
            writer.Write("AddToQuickAccessToolbar", AddToQuickAccessToolbar);
            writer.Write("RemoveFromQat", RemoveFromQat);
            writer.Write("RemoveFromHot", RemoveFromHot);
            writer.Write("QatMenuCE", QatMenuCE);
            writer.Write("QatMenuItems", QatMenuItems);
            writer.Write("AddToHotItemList", AddToHotItemList);
            writer.Write("MoveDown", MoveDown);
            writer.Write("MoveUp", MoveUp);
            // From here on WriteObject is used because the properties are typed as object rather
            // than string.
            writer.WriteObject("RibbonTab", RibbonTab);
            writer.WriteObject("RibbonGroup", RibbonGroup);
            writer.WriteObject("RibbonGallery", RibbonGallery);
            writer.WriteObject("RibbonColorPicker", RibbonColorPicker);
            writer.WriteObject("RibbonSplitButton", RibbonSplitButton);
            writer.WriteObject("RibbonDatePicker", RibbonDatePicker);
            writer.WriteObject("RibbonComboBox", RibbonComboBox);
            writer.WriteObject("RibbonMenu", RibbonMenu);
            writer.WriteObject("RibbonSeparator", RibbonSeparator);
            writer.WriteObject("RibbonToggleGroup", RibbonToggleGroup);
            writer.WriteObject("RibbonToolBar", RibbonToolBar);
            writer.WriteObject("RibbonCheckBox", RibbonCheckBox);
            writer.WriteObject("RibbonTextBox", RibbonTextBox);
            writer.WriteObject("RibbonLabel", RibbonLabel);
            writer.WriteObject("RibbonToggleButton", RibbonToggleButton);
            writer.WriteObject("RibbonButton", RibbonButton);
            writer.WriteObject("RibbonProgressBar", RibbonProgressBar);
            writer.WriteObject("RibbonTrackBar", RibbonTrackBar);
            writer.WriteObject("RibbonNumericBox", RibbonNumericBox);
            writer.WriteObject("RibbonTimePicker", RibbonTimePicker);
            writer.WriteObject("RibbonContextualTabGroup", RibbonContextualTabGroup);
        }
    }
}
