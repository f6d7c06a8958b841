namespace C1.Win.GaldaZoPanel.Localization
{
    using System.Reflection;

    // The panel's UI and designer strings that the first commit's Strings.cs does not hold, written from their
    // callers: each group and name as the callers use it, the text made from the name (with a placeholder for
    // each argument the callers format into it), looked up through the strings manager as Strings.cs does.
    public static partial class Strings
    {
        /// <summary>The accelerator form strings.</summary>
        public static class AcceleratorForm
        {
            public static string AcceleratorsInUse
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Accelerators in use"); }
            }

            public static string AddMissing
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add missing"); }
            }

            public static string Cancel
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cancel"); }
            }

            public static string CheckAccelerators
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Check accelerators"); }
            }

            public static string ClearAll
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Clear all"); }
            }

            public static string ComponentsAndAccelerators
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Components and accelerators"); }
            }

            public static string FixDuplicates
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Fix duplicates"); }
            }

            public static string OK
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "OK"); }
            }
        }

        /// <summary>The action strings.</summary>
        public static class Action
        {
            public static string AboutGaldaZoPanel
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "About galda zo panel"); }
            }

            public static string AddNewItem
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add new item"); }
            }

            public static string CheckAccelerators
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Check accelerators"); }
            }

            public static string ChooseDataSource
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Choose data source"); }
            }

            public static string ClearAllItems
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Clear all items"); }
            }

            public static string EditItems
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit items"); }
            }

            public static string LoadFromXML
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Load from XML"); }
            }

            public static string SaveAsXML
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Save as XML"); }
            }

            public static string VisualStyle
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Visual style"); }
            }
        }

        /// <summary>The control host form strings.</summary>
        public static class ControlHostForm
        {
            public static string AddingInputControlHost
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Adding input control host"); }
            }

            public static string Cancel
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cancel"); }
            }

            public static string ClassName
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Class name"); }
            }

            public static string OK
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "OK"); }
            }
        }

        /// <summary>The designer strings.</summary>
        public static class Designer
        {
            public static string Localize
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Localize {0}"); }
            }
        }

        /// <summary>The input collection form strings.</summary>
        public static class InputCollectionForm
        {
            public static string Add
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add"); }
            }

            public static string Cancel
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cancel"); }
            }

            public static string InsertAfter
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Insert after"); }
            }

            public static string InsertBefore
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Insert before"); }
            }

            public static string Members
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Members"); }
            }

            public static string MoveDown
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Move down"); }
            }

            public static string MoveUp
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Move up"); }
            }

            public static string OK
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "OK"); }
            }

            public static string Properties
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Properties"); }
            }

            public static string Remove
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Remove"); }
            }

            public static string SelectItem
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Select item"); }
            }
        }

        /// <summary>The misc strings.</summary>
        public static class Misc
        {
            public static string Accelerator
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Accelerator"); }
            }

            public static string AcceleratorsFrozen
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Accelerators frozen"); }
            }

            public static string AcceleratorsInUse
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Accelerators in use"); }
            }

            public static string AddNew
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add new"); }
            }

            public static string AddingInputControlHost
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Adding input control host"); }
            }

            public static string ApplyChanges
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Apply changes"); }
            }

            public static string BadPanelXml
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Bad panel xml"); }
            }

            public static string Button
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Button"); }
            }

            public static string CancelChanges
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cancel changes"); }
            }

            public static string CheckBox
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Check box"); }
            }

            public static string ChooseImage
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Choose image"); }
            }

            public static string ClassNameIsEmpty
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Class name is empty"); }
            }

            public static string ClassNameMustIncludeNamespace
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Class name must include namespace"); }
            }

            public static string ClearAllItemsFrom
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Clear all items from {0}"); }
            }

            public static string Component
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Component"); }
            }

            public static string CreateComponent
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Create component {0}"); }
            }

            public static string DefaultItem
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Default item"); }
            }

            public static string Delete
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Delete"); }
            }

            public static string DeleteAllFromConfirmation
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Delete all from confirmation {0}"); }
            }

            public static string DeleteXComponents
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Delete x components {0}"); }
            }

            public static string Description
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Description"); }
            }

            public static string Edit
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit"); }
            }

            public static string EditImageCollection
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit image collection"); }
            }

            public static string InUseByX
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "In use by x {0}"); }
            }

            public static string InUseByXY
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "In use by XY {0} {1}"); }
            }

            public static string IncorrectPositionNumber
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Incorrect position number"); }
            }

            public static string InputPanelFrozen
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Input panel frozen"); }
            }

            public static string ModifyXY
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Modify XY {0} {1}"); }
            }

            public static string MoveFirst
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Move first"); }
            }

            public static string MoveLast
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Move last"); }
            }

            public static string MoveNext
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Move next"); }
            }

            public static string MovePrevious
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Move previous"); }
            }

            public static string MoveX
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Move x {0}"); }
            }

            public static string MultipleItemsLabel
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Multiple items label"); }
            }

            public static string NextMonth
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Next month"); }
            }

            public static string NextYear
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Next year"); }
            }

            public static string NoMoreKeysAvailable
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "No more keys available"); }
            }

            public static string NoPublicConstructor
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "No public constructor"); }
            }

            public static string NoneItem
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "None item"); }
            }

            public static string NoneLabel
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "None label"); }
            }

            public static string NotDerivedFromControlHost
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Not derived from control host"); }
            }

            public static string NotDerivedFromInputComponent
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Not derived from input component"); }
            }

            public static string NothingSelected
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Nothing selected"); }
            }

            public static string Order
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Order"); }
            }

            public static string PasteComponents
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Paste components"); }
            }

            public static string PreviousMonth
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Previous month"); }
            }

            public static string PreviousYear
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Previous year"); }
            }

            public static string PropertyFrozen
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Property frozen {0}"); }
            }

            public static string ReloadData
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reload data"); }
            }

            public static string Reset
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reset"); }
            }

            public static string ResetImages
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reset images"); }
            }

            public static string ResetImagesOfX
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reset images of x {0}"); }
            }

            public static string ResetSize
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reset size"); }
            }

            public static string ResetSizeOfX
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reset size of x {0}"); }
            }

            public static string ResetToolTips
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reset tool tips"); }
            }

            public static string ResetTooltipsOfX
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reset tooltips of x {0}"); }
            }

            public static string ResizeX
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Resize x {0}"); }
            }

            public static string Rotate90
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Rotate90"); }
            }

            public static string RotateSeparator
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Rotate separator"); }
            }

            public static string RotateX
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Rotate x {0}"); }
            }

            public static string SaveData
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Save data"); }
            }

            public static string SelectTypeItem
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Select type item"); }
            }

            public static string SettingTextNotSupported
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Setting text not supported"); }
            }

            public static string Text
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Text"); }
            }

            public static string TodayX
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Today x {0}"); }
            }

            public static string Type
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Type"); }
            }

            public static string TypeNotFound
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Type not found"); }
            }

            public static string TypeResolutionServiceNotAvailable
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Type resolution service not available"); }
            }

            public static string UnknownComponentType
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Unknown component type {0}"); }
            }

            public static string ValueOutOfBounds
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Value out of bounds"); }
            }

            public static string ValueOutOfScope
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Value out of scope"); }
            }

            public static string XEditor
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "X editor {0}"); }
            }

            public static string XProperties
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "X properties {0}"); }
            }

            public static string XSelected
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "X selected {0}"); }
            }

            public static string XSelectedIncluding
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "X selected including {0}"); }
            }

            public static string XmlFilePattern
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Xml file pattern"); }
            }
        }
    }

    /// <summary>The designer's strings (the panel's later name for its design-time string groups).</summary>
    public static class DesignStrings
    {
        /// <summary>The accelerator form strings.</summary>
        public static class AcceleratorForm
        {
            public static string AcceleratorsInUse
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Accelerators in use"); }
            }

            public static string AddMissing
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add missing"); }
            }

            public static string Cancel
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cancel"); }
            }

            public static string CheckAccelerators
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Check accelerators"); }
            }

            public static string ClearAll
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Clear all"); }
            }

            public static string ComponentsAndAccelerators
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Components and accelerators"); }
            }

            public static string FixDuplicates
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Fix duplicates"); }
            }

            public static string OK
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "OK"); }
            }
        }

        /// <summary>The action strings.</summary>
        public static class Action
        {
            public static string EditItems
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit items"); }
            }
        }

        /// <summary>The control host form strings.</summary>
        public static class ControlHostForm
        {
            public static string AddingInputControlHost
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Adding input control host"); }
            }

            public static string Cancel
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cancel"); }
            }

            public static string ClassName
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Class name"); }
            }

            public static string OK
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "OK"); }
            }
        }

        /// <summary>The misc strings.</summary>
        public static class Misc
        {
            public static string Accelerator
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Accelerator"); }
            }

            public static string AcceleratorsInUse
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Accelerators in use"); }
            }

            public static string AddNew
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add new"); }
            }

            public static string AddingInputControlHost
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Adding input control host"); }
            }

            public static string ApplyChanges
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Apply changes"); }
            }

            public static string CancelChanges
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cancel changes"); }
            }

            public static string ChooseImage
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Choose image"); }
            }

            public static string ClassNameIsEmpty
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Class name is empty"); }
            }

            public static string ClassNameMustIncludeNamespace
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Class name must include namespace"); }
            }

            public static string Component
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Component"); }
            }

            public static string Delete
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Delete"); }
            }

            public static string Description
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Description"); }
            }

            public static string Edit
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit"); }
            }

            public static string FrozenInBoundMode
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Frozen in bound mode"); }
            }

            public static string InUseByX
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "In use by x {0}"); }
            }

            public static string InUseByXY
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "In use by XY {0} {1}"); }
            }

            public static string InputPanelFrozen
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Input panel frozen"); }
            }

            public static string ItemsFrozen
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Items frozen"); }
            }

            public static string LoadXFromXML
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Load x from XML {0}"); }
            }

            public static string ModifyItemsCollection
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Modify items collection {0}"); }
            }

            public static string ModifyXY
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Modify XY {0} {1}"); }
            }

            public static string MoveFirst
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Move first"); }
            }

            public static string MoveLast
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Move last"); }
            }

            public static string MoveNext
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Move next"); }
            }

            public static string MovePrevious
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Move previous"); }
            }

            public static string MoveX
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Move x {0}"); }
            }

            public static string NextMonth
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Next month"); }
            }

            public static string NextYear
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Next year"); }
            }

            public static string NoArgumentInCountLabel
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "No argument in count label"); }
            }

            public static string NoMoreKeysAvailable
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "No more keys available"); }
            }

            public static string NoPublicConstructor
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "No public constructor"); }
            }

            public static string NoneItem
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "None item"); }
            }

            public static string NotDerivedFromControlHost
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Not derived from control host"); }
            }

            public static string OfX
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Of x"); }
            }

            public static string Order
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Order"); }
            }

            public static string PanelCollectionEditor
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Panel collection editor"); }
            }

            public static string PreviousMonth
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Previous month"); }
            }

            public static string PreviousYear
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Previous year"); }
            }

            public static string PropertyFrozen
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Property frozen {0}"); }
            }

            public static string ReloadData
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reload data"); }
            }

            public static string Reset
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reset"); }
            }

            public static string ResetImages
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reset images"); }
            }

            public static string ResetImagesOfX
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reset images of x {0}"); }
            }

            public static string ResetSize
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reset size"); }
            }

            public static string ResetSizeOfX
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reset size of x {0}"); }
            }

            public static string ResetToolTips
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reset tool tips"); }
            }

            public static string ResetTooltipsOfX
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reset tooltips of x {0}"); }
            }

            public static string ResizeX
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Resize x {0}"); }
            }

            public static string Rotate90
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Rotate90"); }
            }

            public static string RotateSeparator
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Rotate separator"); }
            }

            public static string RotateX
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Rotate x {0}"); }
            }

            public static string SaveData
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Save data"); }
            }

            public static string Text
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Text"); }
            }

            public static string TodayX
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Today x {0}"); }
            }

            public static string Type
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Type"); }
            }

            public static string TypeNotFound
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Type not found"); }
            }

            public static string TypeResolutionServiceNotAvailable
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Type resolution service not available"); }
            }

            public static string UnsupportedDataSource
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Unsupported data source"); }
            }

            public static string XEditor
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "X editor {0}"); }
            }
        }
    }
}
