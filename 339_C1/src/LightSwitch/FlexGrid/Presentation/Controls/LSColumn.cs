/*
 * Turns a LightSwitch content item into a FlexGrid column. The constructor reads the item's
 * binding path, data type, view id and designer properties to set the column kind, data type,
 * filter type, format, size and conditional formats. For choice, money and image values it swaps
 * the binding for one that uses a converter. Choice lists may load asynchronously and page by
 * page: the loader's completion handler re-enters InitChoices until the last page, which then
 * installs the converter binding. At render time CreateCellContent builds each cell's visual from
 * CellTemplate and applies the first matching conditional format, while CreateCellEditor and the
 * InitEditor overloads set up editors from CellEditingTemplate and the settings captured at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.LightSwitch;
using Microsoft.LightSwitch.Client;
using Microsoft.LightSwitch.Details;
using Microsoft.LightSwitch.Details.Client;
using Microsoft.LightSwitch.Details.Framework;
using Microsoft.LightSwitch.Model;
using Microsoft.LightSwitch.Presentation;
using Microsoft.LightSwitch.Presentation.Framework;
using Microsoft.LightSwitch.Threading;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Collections;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media;
using C1.Silverlight.FlexGrid;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Shapes;
using C1.Silverlight.DateTimeEditors;

namespace C1.LightSwitch.FlexGrid.Presentation.Controls
{
    public partial class LSColumn : Column
    {
        #region fields

        /// <summary>
        /// Content item the column was built from. Every binding path, designer property lookup and
        /// template copy in this class goes through it, and the ContentItem property exposes it.
        /// </summary>
        private IContentItem _item;
        /// <summary>
        /// Picker that only carries date settings (edit mode, date format, custom format) for date
        /// columns; it is never shown. InitEditor copies these settings onto the real editor, and
        /// when it is null InitEditor leaves the editor untouched.
        /// </summary>
        private C1DateTimePicker _datetime;
        /// <summary>
        /// Choice values gathered from the loaded choice collection, added to page by page.
        /// GetChoices reports an empty list as null.
        /// </summary>
        private List<object> _choices;
        private IScreenCollectionProperty _userChoices;

        #endregion

        #region ctors

        /// <summary>
        /// Derives every column setting from the content item in a fixed order. First come the
        /// binding and basic flags, then the model's format attribute, then the view id overrides,
        /// then the semantic type, sizing and alignment, and finally the per-data-type adjustments.
        /// Later steps rely on earlier ones: the format attribute must be read before
        /// InitFormatProperties, and MoneyProperties and an Image ColumnType must be set before the
        /// final type switch reads them.
        /// </summary>
        public LSColumn(IContentItem item)
        {
            // Created before anything else so that the choice methods called later in the
            // constructor can clear it and append to it.
            _choices = new List<object>();
            _item = item;
            // The two-way binding is only created when there is a non-empty path. Later branches
            // may replace it with a converter binding or rebind it outright.
            if (item.BindingPath != null && item.BindingPath != string.Empty)
            {
                // data binding
                Binding = new Binding(item.BindingPath)
                {
                    Mode = BindingMode.TwoWay
                };
            }
            ColumnName = item.Name;
            Header = item.DisplayName;
            // A column bound to a viewer control is read-only even when the item itself is
            // editable.
            IsReadOnly = item.IsReadOnly || item.View.IsViewer;
            Visible = item.IsVisible;
            // The resolved CLR type can change later: the date, boolean and nullable numeric
            // branches below swap it for a nullable or string type.
            DataType = GetUnderlyingSystemType(item.ResultingDataType);
            ColumnType = Controls.ColumnType.Default;
            // Filter type defaults to FED. Static, image, command, rich text and some boolean
            // branches lower it to None or ListOfValues.
            FilterType = FilterType.FED;

            #region override settings

            // The list must exist before the InitHighLowProperties, InitMatchProperties and
            // InitDateMatchProperties calls below, which add to it.
            ConditionalFormats = new List<ConditionalFormat>();

            // read format attribute
            if (item.LastMemberModelItem != null)
            {
                var mi = item.LastMemberModelItem;
                var formatAttr = mi.Attributes.OfType<IStringValueFormatAttribute>();
                if (formatAttr.Any())
                {
                    // Only the first string-format attribute on the member is used.
                    // InitFormatProperties may later keep or replace this value.
                    Format = formatAttr.First().Value;
                }
            }

            // override viewmodel
            if (item.View.Id == "C1.LightSwitch.FlexGrid:C1TextColumn")
            {
                // Each custom column id reads its own designer properties. The string passed to
                // every Init call is the control segment of the property key, so it has to match
                // the id checked above.
                ColumnType = Controls.ColumnType.Text;
                InitCommonProperties("C1TextColumn");
                InitMatchProperties("C1TextColumn");
                InitTextProperties("C1TextColumn");
            }
            else if (item.View.Id == "C1.LightSwitch.FlexGrid:C1LinkColumn")
            {
                ColumnType = Controls.ColumnType.Link;
                InitCommonProperties("C1LinkColumn");
                InitLinkProperties("C1LinkColumn");
            }
            else if (item.View.Id == "C1.LightSwitch.FlexGrid:C1NumericColumn")
            {
                ColumnType = Controls.ColumnType.Numeric;
                InitCommonProperties("C1NumericColumn");
                // "G" is passed as the designer default. While the numeric format property still
                // holds "G", a format already taken from the model attribute is kept.
                InitFormatProperties("C1NumericColumn", "G");
                InitHighLowProperties("C1NumericColumn");
                InitAggregateProperties("C1NumericColumn");
            }
            else if (item.View.Id == "C1.LightSwitch.FlexGrid:C1DateTimeColumn")
            {
                ColumnType = Controls.ColumnType.DateTime;
                InitCommonProperties("C1DateTimeColumn");
                // For dates the designer default is "d". InitDateTimeProperties must come after
                // this call because it picks the picker's date format from the Format set here.
                InitFormatProperties("C1DateTimeColumn", "d");
                InitDateTimeProperties("C1DateTimeColumn");
                InitDateMatchProperties("C1DateTimeColumn");
            }
            else if (item.View.Id == "C1.LightSwitch.FlexGrid:C1BooleanColumn")
            {
                ColumnType = Controls.ColumnType.Boolean;
                InitCommonProperties("C1BooleanColumn");
            }
            else if (item.View.Id == "C1.LightSwitch.FlexGrid:C1ChoiceColumn")
            {
                ColumnType = Controls.ColumnType.Choice;
                InitCommonProperties("C1ChoiceColumn");
                InitMatchProperties("C1ChoiceColumn");
            }
            else if (item.View.Id == "C1.LightSwitch.FlexGrid:C1ValueChoiceColumn")
            {
                // The value-choice control shares the Choice column type and the match-format
                // properties of the plain choice column.
                ColumnType = Controls.ColumnType.Choice;
                InitCommonProperties("C1ValueChoiceColumn");
                InitMatchProperties("C1ValueChoiceColumn");
            }
            else if (item.View.Id == "C1.LightSwitch.RichTextBox:C1RichTextBox")
            {
                ColumnType = Controls.ColumnType.RichText;
                // Rich text columns cannot be filtered or sorted, and their cells are built
                // through the C1RichTextBox path in CreateCellContent and CreateCellEditor.
                FilterType = FilterType.None;
                AllowSorting = false;
            }
            else if (item.View.Id == "Microsoft.LightSwitch:StaticLabel"
                || item.View.Id == "Microsoft.LightSwitch.RichClient:StaticLabel")
            {
                ColumnType = Controls.ColumnType.StaticText;
                FilterType = FilterType.None;
                // Static labels are always treated as read-only strings, whatever the item's data
                // type is.
                DataType = typeof(string);
                IsReadOnly = true;
            }
            else if (item.View.Id == "Microsoft.LightSwitch:StaticImage"
                || item.View.Id == "Microsoft.LightSwitch.RichClient:StaticImage")
            {
                ColumnType = Controls.ColumnType.Image;
                FilterType = FilterType.None;
                AllowSorting = false;
                IsReadOnly = true;
            }
            else if (item.ContentItemKind == ContentItemKind.Command)
            {
                // Command columns are fixed: no filtering, sorting, dragging, resizing or editing.
                ColumnType = Controls.ColumnType.Command;
                FilterType = FilterType.None;
                AllowSorting = false;
                AllowDragging = false;
                AllowResizing = false;
                IsReadOnly = true;
            }
            else
            {
                // Plain LightSwitch controls only get the ShowAsLink flag, read from the root
                // control properties.
                InitLinkProperties(null);
            }

            #endregion

            // find the real type of semantic and nullable types
            if (!(item.ResultingModel is IEntityType))
            {
                // Entity types are skipped entirely. For a semantic type its own id is compared,
                // and for a nullable type the id of the directly wrapped type is compared, so a
                // nullable Money property is still recognised as Money.
                if (item.ResultingModel is ISemanticType || item.ResultingModel is INullableType)
                {
                    string typeId = string.Empty;
                    if (item.ResultingModel is ISemanticType)
                    {
                        var sematicType = item.ResultingModel as ISemanticType;
                        typeId = sematicType.Id;
                    }
                    else if (item.ResultingModel is INullableType)
                    {
                        var nullType = item.ResultingModel as INullableType;
                        typeId = nullType.UnderlyingType.Id;
                    }
                    if (typeId == "Microsoft.LightSwitch.Extensions:Money")
                    {
                        if (item.LastMemberModelItem is IEntityPropertyDefinition)
                        {
                            var idef = item.LastMemberModelItem as IEntityPropertyDefinition;
                            // MoneyProperties is set only when the member is an entity property
                            // definition. Without it the money branch at the end of the
                            // constructor never runs and the column keeps its plain binding.
                            MoneyProperties = new MoneyProperties(idef);
                        }
                    }
                    else if (typeId == "Microsoft.LightSwitch.Extensions:Image")
                    {
                        // This semantic image check can override a ColumnType chosen from the view
                        // id, and the image branch near the end then installs the image converter.
                        ColumnType = Controls.ColumnType.Image;
                        FilterType = FilterType.None;
                    }
                    else if (typeId == "Microsoft.LightSwitch.Extensions:PhoneNumber")
                    {
                        ColumnType = Controls.ColumnType.Phone;
                    }
                    else if (typeId == "Microsoft.LightSwitch.Extensions:WebAddress")
                    {
                        ColumnType = Controls.ColumnType.Url;
                    }
                    else if (typeId == "Microsoft.LightSwitch.Extensions:EmailAddress")
                    {
                        ColumnType = Controls.ColumnType.Email;
                    }
                }
            }
            // no sorting when it's a [Computed] field.
            if (item.LastMemberModelItem is IEntityPropertyDefinition)
            {
                var idef = item.LastMemberModelItem as IEntityPropertyDefinition;
                // Computed properties cannot be sorted, and this applies even when a designer
                // AllowSorting property turned sorting on above.
                if (idef.Attributes.OfType<Microsoft.LightSwitch.Model.Storage.Computed>().Any())
                {
                    AllowSorting = false;
                }
            }

            // The root control sizing properties are cast directly, so they must exist on the item
            // with string and double values.
            string sizModeWidth = (string)item.Properties["Microsoft.LightSwitch:RootControl/WidthSizingMode"];
            double width = (double)item.Properties["Microsoft.LightSwitch:RootControl/Width"];
            // Width is fixed only for pixel sizing with a real number. For example Pixels with 120
            // gives a 120-pixel column, while NaN or any other sizing mode leaves the grid's
            // default width.
            if ((sizModeWidth == "Pixels") && (!Double.IsNaN(width)))
            {
                Width = new GridLength(width);
            }
            string sizModeHeight = (string)item.Properties["Microsoft.LightSwitch:RootControl/HeightSizingMode"];
            double height = (double)item.Properties["Microsoft.LightSwitch:RootControl/Height"];
            if ((sizModeHeight == "Pixels") && (!Double.IsNaN(height)))
            {
                Height = new GridLength(height);
            }
            else
            {
                // Unlike Width, Height always gets a value and falls back to Auto.
                Height = GridLength.Auto;
            }

            string textAlignment = (string)item.Properties["Microsoft.LightSwitch:RootControl/TextAlignment"];
            HorizontalAlignment horizontalAlignment;
            // The designer text alignment is applied only when its name parses as a
            // HorizontalAlignment value; any other value leaves the default alignment.
            if (Enum.TryParse<HorizontalAlignment>(textAlignment, out horizontalAlignment))
            {
                HorizontalAlignment = horizontalAlignment;
            }

            // DataType here is already the unwrapped CLR type, so checking ResultingDataType for a
            // nullable wrapper decides whether the nullable form is restored.
            if (DataType == typeof(DateTime) || DataType == typeof(DateTimeOffset))
            {
                if (item.ResultingDataType is INullableType)
                {
                    // use the nullable hack
                    DataType = (DataType == typeof(DateTimeOffset)) ? typeof(Nullable<DateTimeOffset>) : typeof(Nullable<DateTime>);
                }

                // Only date columns without a custom column type get a picker here.
                // C1DateTimeColumn builds its own picker in InitDateTimeProperties.
                if (ColumnType == C1.LightSwitch.FlexGrid.Presentation.Controls.ColumnType.Default)
                {
                    bool longDateProperty = false;
                    try
                    {
                        // Controls that lack the LongDate property throw from the lookup or the
                        // cast, and the date then falls back to the short format.
                        longDateProperty = (bool)item.Properties["Microsoft.LightSwitch:DateViewerBase/LongDate"];
                    }
                    catch
                    {
                        // ignore if don't exist
                    }
                    // Format "D" pairs with the long picker format and "d" with the short one, so
                    // grid text and the editor agree.
                    Format = (longDateProperty) ? "D" : "d";

                    _datetime = new C1DateTimePicker();
                    _datetime.DateFormat = (longDateProperty) ? C1DatePickerFormat.Long : C1DatePickerFormat.Short;
                    _datetime.EditMode = C1DateTimePickerEditMode.Date;
                    // Only DateTimePicker and DateTimeViewer views read ShowDate and ShowTime. Any
                    // other date view stays in date-only mode with the format chosen above.
                    if (item.View.Id.EndsWith(":DateTimePicker")
                        || item.View.Id.EndsWith(":DateTimeViewer"))
                    {
                        var showDate = (bool)item.Properties["Microsoft.LightSwitch:DateTimeViewerBase/ShowDate"];
                        var showTime = (bool)item.Properties["Microsoft.LightSwitch:DateTimeViewerBase/ShowTime"];
                        if (showDate)
                        {
                            if (showTime)
                            {
                                // With both date and time shown, the format is "g", or "f" when
                                // LongDate is set. The return ends construction here, since no
                                // steps follow this branch.
                                Format = (longDateProperty) ? "f" : "g";
                                _datetime.EditMode = C1DateTimePickerEditMode.DateTime;
                                return;
                            }
                        }
                        // Reached when the date is hidden, or when the date is shown without time.
                        // Time alone gives format "t" with a time-only editor; date without time
                        // keeps the date settings.
                        if (showTime)
                        {
                            Format = "t";
                            _datetime.EditMode = C1DateTimePickerEditMode.Time;
                            return;
                        }
                    }
                }
            }
            else if (DataType == typeof(bool))
            {
                if (item.ResultingDataType is INullableType)
                {
                    // Nullable booleans keep the nullable type so that a null value can still be
                    // represented.
                    DataType = typeof(Nullable<bool>);
                }

                // filter out checkbox being choice
                // choice should fallback to none if type is string
                if (item.Choices != null && UserChoices.IsLoaded)
                {
                    // A checkbox-style view keeps the boolean type and gets a plain binding with
                    // no converter. Any other view with choices gets converted string values and a
                    // list filter.
                    if (item.View.Id == "Microsoft.LightSwitch:CheckBox"
                        || item.View.Id == "Microsoft.LightSwitch.RichClient:CheckBox"
                        || item.View.Id == "C1.LightSwitch.FlexGrid:C1BooleanColumn")
                    {
                        // This branch only runs when the choice collection is already loaded.
                        // Unlike the general choice path below, no completion handler is attached
                        // here.
                        InitChoices(true);
                    }
                    else
                    {
                        InitChoices();
                        // string conversion
                        DataType = typeof(string);
                        FilterType = FilterType.ListOfValues;
                    }
                }
                else if(ColumnType == C1.LightSwitch.FlexGrid.Presentation.Controls.ColumnType.Default)
                {
                    // convert to string boolean in client side
                    // 1) since bool? uses checkbox as true/false, false==null(!true)
                    // the checkbox will become true/null, non-false. which is not we want
                    // so convert true/false/null to true/false/(blank)
                    // 2) since client cannot work with server boolean query with false/null
                    DataType = typeof(string);
                    FilterType = FilterType.ListOfValues;
                }
            }
            else
            {
                // unspecific type of viewmodel
                if (this.MoneyProperties != null && this.MoneyProperties.CanFormat)
                {
                    // InitMoney does not change Format itself. The saved value is put back, and
                    // "C" (currency) is used only when no format was set.
                    var savedFormat = this.Format;
                    InitMoney();
                    this.Format = string.IsNullOrEmpty(savedFormat) ? "C" : savedFormat;
                }
                else if (ColumnType == C1.LightSwitch.FlexGrid.Presentation.Controls.ColumnType.Image)
                {
                    FilterType = FilterType.None;
                    AllowSorting = false;
                    // Image columns get a converter binding through InitImage and cannot be sorted
                    // or filtered.
                    InitImage();
                }
                else if (item.View.Id.EndsWith(":ModalWindowPickerDetails")
                    || item.View.Id.EndsWith(":ModalWindow"))
                {
                    // don't delete the bind property handles all value set event
                    // readonly set, edit in popup
                    IsReadOnly = true;
                    // The column is read-only because editing happens in the popup. The binding is
                    // rebuilt as a plain two-way binding on the item's path.
                    if (item.BindingPath != null && item.BindingPath != string.Empty)
                    {
                        Binding = new Binding(item.BindingPath)
                        {
                            Mode = BindingMode.TwoWay
                        };
                    }
                }
                else
                {
                    if (item.Choices != null)
                    {
                        // Already loaded choices are collected at once. Otherwise the completion
                        // handler stays attached, and every finished load of the choice
                        // collection, including later pages, calls InitChoices.
                        if (UserChoices.IsLoaded)
                        {
                            InitChoices();
                        }
                        else
                        {
                            // async update choices
                            UserChoices.Loader.ExecuteCompleted += Loader_ExecuteCompleted;
                        }
                    }
                    else
                    {
                        // Without choices, nullable int, double, decimal and long are mapped to
                        // their nullable CLR types. Other nullable types keep the unwrapped type.
                        if (item.ResultingDataType is INullableType)
                        {
                            // use the nullable hack
                            if (DataType == typeof(int))
                            {
                                DataType = typeof(Nullable<int>);
                            }
                            else if (DataType == typeof(double))
                            {
                                DataType = typeof(Nullable<double>);
                            }
                            else if (DataType == typeof(decimal))
                            {
                                DataType = typeof(Nullable<decimal>);
                            }
                            else if (DataType == typeof(long))
                            {
                                DataType = typeof(Nullable<long>);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region core event handler

        /// <summary>
        /// Runs after each load of the choice collection. On error it shows the message with the
        /// exception type name as the caption and stops, so the choice list and binding stay as
        /// they were.
        /// </summary>
        private void Loader_ExecuteCompleted(object sender, ExecuteCompletedEventArgs e)
        {
            if ((e).Error != null)
            {
                MessageBox.Show(e.Error.Message, e.Error.GetType().Name, MessageBoxButton.OK);
                return;
            }

            InitChoices();
        }

        #endregion

        #region properties

        /// <summary>
        /// Set only by InitLinkProperties, from the root control ShowAsLink property.
        /// </summary>
        public bool ShowAsLink
        {
            get;
            private set;
        }

        public FilterType FilterType
        {
            get;
            private set;
        }

        /// <summary>
        /// Internal setter, so other code in the assembly may change the kind after construction.
        /// CreateCellContent reads it to add the mailto prefix for email links.
        /// </summary>
        public ColumnType ColumnType
        {
            get;
            internal set;
        }

        /// <summary>
        /// Ordered list of formats. CreateCellContent applies them in insertion order and stops at
        /// the first one that reports a match.
        /// </summary>
        public List<ConditionalFormat> ConditionalFormats
        {
            get;
            private set;
        }

        /// <summary>
        /// Null unless the item resolved to the Money semantic type on an entity property
        /// definition.
        /// </summary>
        public MoneyProperties MoneyProperties
        {
            get;
            private set;
        }

        /// <summary>
        /// Row height taken from the designer: a pixel value when pixel sizing is set, Auto
        /// otherwise.
        /// </summary>
        public GridLength Height
        {
            get;
            private set;
        }

        #endregion

        #region methods

        /// <summary>
        /// Returns the collected choices, or null when none have been gathered, so callers can tell
        /// "no choices" from a populated list.
        /// </summary>
        internal System.Collections.ICollection GetChoices()
        {
            return (_choices.Any()) ? _choices : null;
        }

        /// <summary>
        /// Adds the currently loaded page of the choice collection to _choices and either asks for
        /// the next page or, after the last page, installs the final binding. isBool leaves the
        /// binding without a converter so checkbox columns keep real booleans.
        /// </summary>
        private void InitChoices(bool isBool = false)
        {
            IVisualCollection vc = UserChoices.Value;
            IEnumerable<object> newChoices = vc.Cast<object>().Select(x => { return x; });
            // The list is reset only on a first page or for a loader without paging, so later
            // pages are appended. For example, pages 1, 2 and 3 of 10 items each end up as 30
            // choices.
            if (!UserChoices.Loader.SupportsPaging || UserChoices.Loader.PageNumber <= 1)
            {
                _choices.Clear();
            }
            _choices.AddRange(newChoices.ToList());

            var loader = UserChoices.Loader;
            // With a page size of zero the method stops after collecting the items and leaves
            // Binding as it was.
            if (((IScreenPropertyLoader)loader).IsLoaded && loader.PageSize == 0)
            {
                // skip paging
                return;
            }
            // Requesting the next page only advances the loader. The items arrive when that load
            // completes and the completion handler calls this method again.
            if (loader.SupportsPaging && loader.PageNumber < loader.PageCount)
            {
                // paging
                loader.PageNumber += 1;
                ((IScreenPropertyLoader)loader).Load();
            }
            else
            {
                // ready
                var converter = (isBool) ? null : new ChoicesColumnConverter(this);
                // The binding is replaced only once the last page is in, so the
                // ChoicesColumnConverter sees the full choice list of the column passed to it.
                Binding = new Binding(_item.BindingPath)
                {
                    Mode = BindingMode.TwoWay,
                    Converter = converter
                };
            }
        }

        /// <summary>
        /// Rebinds the money column through MoneyColumnConverter, using the culture from
        /// MoneyProperties so the conversion follows that currency's culture. A null binding path
        /// leaves the existing binding in place.
        /// </summary>
        private void InitMoney()
        {
            if (_item.BindingPath != null)
            {
                var converter = new MoneyColumnConverter();
                Binding = new Binding(_item.BindingPath)
                {
                    Mode = BindingMode.TwoWay,
                    ConverterCulture = this.MoneyProperties.CultureInfo,
                    Converter = converter
                };

            }
        }

        /// <summary>
        /// Rebinds an image column through ImageColumnConverter. A null path leaves the binding
        /// unchanged.
        /// </summary>
        private void InitImage()
        {
            if (_item.BindingPath != null)
            {
                var converter = new ImageColumnConverter();
                Binding = new Binding(_item.BindingPath)
                {
                    Mode = BindingMode.TwoWay,
                    Converter = converter
                };
            }
        }

        /// <summary>
        /// Preselects the combo box entry whose text matches the editor's current text. This only
        /// happens when the column is bound through a ChoicesColumnConverter, so converter-less and
        /// checkbox columns are left alone.
        /// </summary>
        internal void InitEditor(C1.Silverlight.FlexGrid.C1FlexComboBox editor)
        {
            if (Binding != null && Binding.Converter is ChoicesColumnConverter)
            {
                var converter = (ChoicesColumnConverter)Binding.Converter;
                // The converter's Values are cast to List<object>, which IndexOf then uses to turn
                // the matched value into the combo box index.
                List<object> values = (List<object>)converter.Values;
                // The match compares each value's text with the editor text. The first choice
                // with matching text is picked.
                var target = values.FirstOrDefault(x => x.ToString().Equals(editor.Text));
                if (target != null)
                {
                    editor.SelectedIndex = values.IndexOf(target);
                }
            }
        }

        /// <summary>
        /// Copies the date settings captured at construction onto a real picker and binds its
        /// DateTime value two-way to the column's path. Columns without a captured picker leave the
        /// editor as it was.
        /// </summary>
        internal void InitEditor(C1.Silverlight.DateTimeEditors.C1DateTimePicker editor)
        {
            if (_datetime != null)
            {
                editor.EditMode = _datetime.EditMode;
                editor.CustomDateFormat = _datetime.CustomDateFormat;
                editor.DateFormat = _datetime.DateFormat;
                // data binding
                Binding binding = new Binding(Binding.Path.Path)
                {
                    Mode = BindingMode.TwoWay
                };
                editor.SetBinding(C1DateTimePicker.DateTimeProperty, binding);
            }
        }

        /// <summary>
        /// Parses an eight-digit AARRGGBB hex string with an optional leading '#'. For example
        /// "#FF0000FF" gives alpha FF, red 00, green 00, blue FF. Shorter strings make Substring
        /// throw, and non-hex digits make byte.Parse throw.
        /// </summary>
        public static System.Windows.Media.Color ParseColor(string color)
        {
            int offset = (color.StartsWith("#")) ? 1 : 0;
            byte a = byte.Parse(color.Substring(0 + offset, 2), NumberStyles.HexNumber);
            byte r = byte.Parse(color.Substring(2 + offset, 2), NumberStyles.HexNumber);
            byte g = byte.Parse(color.Substring(4 + offset, 2), NumberStyles.HexNumber);
            byte b = byte.Parse(color.Substring(6 + offset, 2), NumberStyles.HexNumber);
            return System.Windows.Media.Color.FromArgb(a, r, g, b);
        }

        /// <summary>
        /// Applies the designer settings shared by all custom column types. Each key is built from
        /// the control name, so "C1TextColumn" reads
        /// "C1.LightSwitch.FlexGrid:C1TextColumn/AllowDraggingProperty" and so on. The bool casts
        /// require every property to be present.
        /// </summary>
        public void InitCommonProperties(string control)
        {
            string prop = string.Format("C1.LightSwitch.FlexGrid:{0}/AllowDraggingProperty", control);
            AllowDragging = (bool)_item.Properties[prop];
            prop = string.Format("C1.LightSwitch.FlexGrid:{0}/AllowMergingProperty", control);
            AllowMerging = (bool)_item.Properties[prop];
            prop = string.Format("C1.LightSwitch.FlexGrid:{0}/AllowResizingProperty", control);
            AllowResizing = (bool)_item.Properties[prop];
            prop = string.Format("C1.LightSwitch.FlexGrid:{0}/AllowSortingProperty", control);
            AllowSorting = (bool)_item.Properties[prop];

            prop = string.Format("C1.LightSwitch.FlexGrid:{0}/BackColorProperty", control);
            string backColor = (string)_item.Properties[prop];
            if (!string.IsNullOrEmpty(backColor))
            {
                var clr = ParseColor(backColor);
                // A fully transparent color counts as "not set", so the column keeps its default
                // background instead of an invisible brush.
                if (!clr.Equals(Colors.Transparent))
                {
                    Background = new SolidColorBrush(clr);
                }
            }

            prop = string.Format("C1.LightSwitch.FlexGrid:{0}/ForeColorProperty", control);
            string foreColor = (string)_item.Properties[prop];
            if (!string.IsNullOrEmpty(foreColor))
            {
                var clr = ParseColor(foreColor);
                // As with the background, a transparent foreground leaves the default text brush.
                if (!clr.Equals(Colors.Transparent))
                {
                    Foreground = new SolidColorBrush(clr);
                }
            }

            prop = string.Format("C1.LightSwitch.FlexGrid:{0}/FontBoldProperty", control);
            bool fontBold = (bool)_item.Properties[prop];
            FontWeight = (fontBold) ? FontWeights.Bold : FontWeights.Normal;
        }

        /// <summary>
        /// Copies the designer text-wrapping flag onto the column. The bool cast requires the
        /// property to exist for the given control.
        /// </summary>
        public void InitTextProperties(string control)
        {
            string prop = string.Format("C1.LightSwitch.FlexGrid:{0}/TextWrappingProperty", control);
            TextWrapping = (bool)_item.Properties[prop];
        }

        /// <summary>
        /// Reads the root control ShowAsLink flag. The key does not depend on the control argument,
        /// so passing null, as the constructor's fallback branch does, reads the same property.
        /// </summary>
        public void InitLinkProperties(string control)
        {
            // show as link.
            string prop = string.Format("Microsoft.LightSwitch:RootControl/ShowAsLink", control);
            ShowAsLink = (bool)_item.Properties[prop];
        }

        /// <summary>
        /// Parses the designer aggregate name case-insensitively into the group aggregate. An
        /// unknown name makes Enum.Parse throw.
        /// </summary>
        public void InitAggregateProperties(string control)
        {
            string prop = string.Format("C1.LightSwitch.FlexGrid:{0}/GroupAggregateProperty", control);
            string aggProp = (string)_item.Properties[prop];
            GroupAggregate = (Aggregate)Enum.Parse(typeof(Aggregate), aggProp, true);
        }

        /// <summary>
        /// Chooses the column format in three steps: keep the format from the model attribute while
        /// the designer value is still its default, otherwise use a non-blank designer format,
        /// otherwise use the custom format property. For example, an attribute format "N2" with
        /// designer value "G" keeps "N2"; designer value "C2" replaces it; a blank designer value
        /// with custom "0.0" gives "0.0".
        /// </summary>
        public void InitFormatProperties(string control, string c1default = null)
        {
            string prop = string.Format("C1.LightSwitch.FlexGrid:{0}/FormatProperty", control);
            string formatProp = (string)_item.Properties[prop];

            // Only a designer value exactly equal to c1default counts as untouched. When c1default
            // is null, an existing format is kept only if the designer value is also null.
            if (!string.IsNullOrWhiteSpace(Format) && formatProp == c1default)
            {
                // use the StringValueFormat already found
                return;
            }

            // When both the designer and custom formats are blank, Format keeps whatever it
            // already held, which may be the attribute value or nothing.
            if (!string.IsNullOrWhiteSpace(formatProp))
            {
                Format = formatProp;
            }
            else
            {
                prop = string.Format("C1.LightSwitch.FlexGrid:{0}/CustomFormatProperty", control);
                string customProp = (string)_item.Properties[prop];
                if (!string.IsNullOrWhiteSpace(customProp))
                {
                    Format = customProp;
                }
            }
        }

        /// <summary>
        /// Builds the template picker for C1DateTimeColumn. The edit mode is parsed
        /// case-insensitively from the designer, and the picker's date format is derived from the
        /// column Format set just before.
        /// </summary>
        public void InitDateTimeProperties(string control)
        {
            string prop = string.Format("C1.LightSwitch.FlexGrid:{0}/DateEditModeProperty", control);
            string editModeProp = (string)_item.Properties[prop];
            _datetime = new C1DateTimePicker();
            _datetime.EditMode = (C1DateTimePickerEditMode)Enum.Parse(typeof(C1DateTimePickerEditMode), editModeProp, true);
            // Standard long patterns map to the long picker format and short ones to the short
            // format. Anything else, such as "yyyy-MM", is passed through as a custom date format.
            switch (Format)
            {
                case "D":
                case "f":
                case "F":
                    _datetime.DateFormat = C1DatePickerFormat.Long;
                    break;
                case "d":
                case "g":
                case "G":
                    _datetime.DateFormat = C1DatePickerFormat.Short;
                    break;
                default:
                    _datetime.CustomDateFormat = Format;
                    _datetime.DateFormat = C1DatePickerFormat.Custom;
                    break;
            }
        }

        /// <summary>
        /// Adds two numeric conditional formats from the High* and Low* designer properties: values
        /// above High use the high colors, and values below Low use the low colors. High is added
        /// first, so when both match it wins in CreateCellContent.
        /// </summary>
        public void InitHighLowProperties(string control)
        {
            string[] serie = { "High", "Low" };
            foreach (string s in serie)
            {
                string prop = string.Format("C1.LightSwitch.FlexGrid:{0}/{1}ValueProperty", control, s);
                double value = (double)_item.Properties[prop];
                prop = string.Format("C1.LightSwitch.FlexGrid:{0}/{1}BackColorProperty", control, s);
                string bkClr = (string)_item.Properties[prop];
                prop = string.Format("C1.LightSwitch.FlexGrid:{0}/{1}ForeColorProperty", control, s);
                string fgClr = (string)_item.Properties[prop];
                prop = string.Format("C1.LightSwitch.FlexGrid:{0}/{1}FontBoldProperty", control, s);
                bool bd = (bool)_item.Properties[prop];

                var hlf = new NumericConditionalFormat(bkClr, fgClr, bd);
                // The operators are strict, so a value equal to the threshold matches neither
                // format.
                hlf.Operator = (s == "High") ? ConditionOperator.GreaterThan : ConditionOperator.LessThan;
                hlf.Value = value;

                ConditionalFormats.Add(hlf);
            }
        }

        /// <summary>
        /// Adds one text conditional format whose operator name is parsed case-insensitively from
        /// the designer. It is added after any formats already present, so earlier formats take
        /// priority.
        /// </summary>
        public void InitMatchProperties(string control)
        {
            string prop = string.Format("C1.LightSwitch.FlexGrid:{0}/MatchValueProperty", control);
            string matchValue = (string)_item.Properties[prop];
            prop = string.Format("C1.LightSwitch.FlexGrid:{0}/MatchBackColorProperty", control);
            string bkClr = (string)_item.Properties[prop];
            prop = string.Format("C1.LightSwitch.FlexGrid:{0}/MatchForeColorProperty", control);
            string fgClr = (string)_item.Properties[prop];
            prop = string.Format("C1.LightSwitch.FlexGrid:{0}/MatchFontBoldProperty", control);
            bool fontBold = (bool)_item.Properties[prop];
            prop = string.Format("C1.LightSwitch.FlexGrid:{0}/MatchOperatorProperty", control);
            string matchOperator = (string)_item.Properties[prop];

            var mf = new TextConditionalFormat(bkClr, fgClr, fontBold);
            mf.Operator = (ConditionOperator)Enum.Parse(typeof(ConditionOperator), matchOperator, true);
            mf.Value = matchValue;
            ConditionalFormats.Add(mf);
        }

        /// <summary>
        /// Adds a date conditional format driven by a named date range instead of a compared value,
        /// sharing the Match color and bold properties with the text match.
        /// </summary>
        public void InitDateMatchProperties(string control)
        {
            string prop = string.Format("C1.LightSwitch.FlexGrid:{0}/MatchDateRangeProperty", control);
            string matchRange = (string)_item.Properties[prop];
            prop = string.Format("C1.LightSwitch.FlexGrid:{0}/MatchBackColorProperty", control);
            string bkClr = (string)_item.Properties[prop];
            prop = string.Format("C1.LightSwitch.FlexGrid:{0}/MatchForeColorProperty", control);
            string fgClr = (string)_item.Properties[prop];
            prop = string.Format("C1.LightSwitch.FlexGrid:{0}/MatchFontBoldProperty", control);
            bool fontBold = (bool)_item.Properties[prop];

            var mf = new DateConditionalFormat(bkClr, fgClr, fontBold);
            mf.DateRange = (DateRange)Enum.Parse(typeof(DateRange), matchRange, true);
            ConditionalFormats.Add(mf);
        }
        /// <summary>
        /// Fills the cell's border with content for one row. LinkableLabel, HyperlinkButton and
        /// Image templates are bound directly to the row item, the rich text box is bound through
        /// reflection, and anything else is hosted in a ContentItemPresenter over a copy of the
        /// content item. Conditional formats run afterwards, even without a template.
        /// </summary>
        public void CreateCellContent(C1.Silverlight.FlexGrid.BrateTra grid, Border bdr, CellRange range)
        {
            if (CellTemplate != null)
            {
                DependencyObject obj = CellTemplate.LoadContent();
                // The rich text and LightSwitch visual branches compare only the short type name,
                // so the namespace is not checked.
                var type = (obj == null) ? string.Empty : obj.GetType().Name;
                // currently support Label as link and HyperlinkButton
                // currently the Link column's template is a LinkableLabel
                if (obj is LinkableLabel)
                {
                    Microsoft.LightSwitch.Presentation.Framework.LinkableLabel label = obj as Microsoft.LightSwitch.Presentation.Framework.LinkableLabel;
                    label.DataContext = grid.Rows[range.Row].DataItem;
                    label.SetBinding(Microsoft.LightSwitch.Presentation.Framework.LinkableLabel.TextProperty, Binding);
                    label.ContentItem = ContentItem;
                    // Link navigation is wired only when the row item is an entity. Other row
                    // items get a label with no link command.
                    if (label.DataContext is IEntityObject)
                    {
                        Microsoft.LightSwitch.Model.Storage.ShowAsLinkSettings settings = null;
                        IEntityObject entity = (IEntityObject)label.DataContext;
                        const BindingFlags bindingFlags = BindingFlags.GetProperty
                            | BindingFlags.Instance
                            | BindingFlags.Public;
                        object value;
                        //when binding path is a chained path, it doesn't work with reflection directly
                        //just use the recursion
                        if (Binding.Path.Path.Contains("."))
                        {
                            object temp;
                            value = GetValueFromEntity(Binding.Path.Path, entity, out temp);
                            if (temp is IEntityObject)
                            {
                                entity = (IEntityObject)temp;
                            }
                        }
                        else
                        {
                            // A single-segment path is read as a public instance property of the
                            // row entity.
                            value = entity.GetType().InvokeMember(Binding.Path.Path, bindingFlags, null, entity, null);
                        }
                        // When the bound value is itself an entity, for example path "Customer",
                        // that entity becomes the screen target instead of the row.
                        if (value is IEntityObject)
                        {
                            entity = (IEntityObject)value;
                        }

                        // The first ShowAsLinkSettings attribute on the content item definition is
                        // used. Without one the command is created with null settings.
                        foreach (Microsoft.LightSwitch.Model.IAttribute ia in ContentItem.ContentItemDefinition.Attributes)
                        {
                            if (ia is Microsoft.LightSwitch.Model.Storage.ShowAsLinkSettings)
                            {
                                settings = (Microsoft.LightSwitch.Model.Storage.ShowAsLinkSettings)ia;
                                break;
                            }
                        }

                        var command = new ShowScreenCommand(entity, settings);
                        label.LinkCommand = command;
                    }

                    bdr.Child = label;
                    // The inner HyperlinkButton is read from ControlForProxy inside the Loaded
                    // handler, and only then are the column's background, foreground and
                    // non-normal font weight copied onto it.
                    label.Loaded += (param0, param1) =>
                    {
                        var link = label.ControlForProxy as HyperlinkButton;
                        if (link != null)
                        {
                            // copy style from entity cell options
                            if (Background != null)
                            {
                                bdr.Background = Background;
                                link.Background = Background;
                            }
                            if (Foreground != null)
                            {
                                link.Foreground = Foreground;
                            }
                            // Normal weight is skipped so the link keeps its own default weight
                            // instead of being forced to normal.
                            if (FontWeight != null && FontWeight != FontWeights.Normal)
                            {
                                link.FontWeight = FontWeight.Value;
                            }
                        }
                    };
                }
                else if (obj is HyperlinkButton)
                {
                    HyperlinkButton hb = obj as HyperlinkButton;
                    hb.DataContext = grid.Rows[range.Row].DataItem;
                    hb.SetBinding(ContentControl.ContentProperty, Binding);
                    // Navigation is done by hand through NavigationHelper with the uri set in
                    // Loaded. Deferring the work with BeginInvoke runs it after the click has been
                    // processed.
                    hb.Click += (param0, param1) =>
                    {
                        // bug, the NavigateUri property doesn't work after Dispatcher processed
                        // So must BeginInvoke outside :(
                        hb.Dispatcher.BeginInvoke(() =>
                        {
                            if (hb.NavigateUri != null)
                            {
                                NavigationHelper.OpenUrl(hb.NavigateUri.AbsoluteUri);
                            }
                        });
                    };
                    hb.Loaded += (param0, param1) =>
                    {
                        if (hb.Content != null)
                        {
                            // set external navigation address
                            var content = hb.Content.ToString();
                            var prefix = string.Empty;
                            if (ColumnType == ColumnType.Email
                                && !content.StartsWith("mailto:"))
                            {
                                prefix = "mailto:";
                            }
                            hb.NavigateUri = new Uri(prefix + content);
                        }

                        // copy style from entity cell options
                        if (Background != null)
                        {
                            bdr.Background = Background;
                            hb.Background = Background;
                        }
                        if (Foreground != null)
                        {
                            hb.Foreground = Foreground;
                        }
                        if (FontWeight != null && FontWeight != FontWeights.Normal)
                        {
                            hb.FontWeight = FontWeight.Value;
                        }
                    };
                    // The button is attached after its handlers are wired, so Loaded fires with
                    // all of them in place.
                    bdr.Child = hb;
                }
                else if (obj is System.Windows.Controls.Image)
                {
                    Image img = obj as Image;
                    img.DataContext = grid.Rows[range.Row].DataItem;
                    // The image source is bound through the column Binding, which for image
                    // columns carries the converter set by InitImage.
                    img.SetBinding(Image.SourceProperty, Binding);
                    bdr.Child = img;
                }
                // for RichEditBox
                else if (type == "C1RichTextBox")
                {
                    var visual = (IContentVisual)obj;
                    var frameworkobj = (FrameworkElement)obj;
                    frameworkobj.DataContext = ContentItem;
                    const BindingFlags bindingFlags = BindingFlags.GetProperty
                        | BindingFlags.Instance
                        | BindingFlags.Public;
                    // The control's BoundProperty and IsReadOnly members are read through
                    // reflection. A read-only control gets a one-way binding so it never writes
                    // back to the row.
                    var dp = (DependencyProperty)frameworkobj.GetType().InvokeMember("BoundProperty", bindingFlags, null, frameworkobj, null);
                    var readOnly = (bool)frameworkobj.GetType().InvokeMember("IsReadOnly", bindingFlags, null, frameworkobj, null);

                    // The binding targets the inner control with the row item as its data context,
                    // while the outer element keeps the content item as its context.
                    visual.Control.DataContext = grid.Rows[range.Row].DataItem;
                    var binding = new Binding(ContentItem.BindingPath)
                    {
                        Mode = (readOnly) ? BindingMode.OneWay : BindingMode.TwoWay
                    };
                    visual.Control.SetBinding(dp, binding);
                    bdr.Child = frameworkobj;
                }
                // for ModalWindowPicker
                else if (type == "DisplayModeModalWindowPickerVisual")
                {
                    object data = grid.Rows[range.Row].DataItem;
                    // The picker branch uses the label-less handler and sets the button's minimum
                    // height to the grid's minimum row height once the presenter has loaded.
                    var presenter = new ContentItemPresenter(CellTemplate, true);
                    presenter.Loaded += (param0, param1) =>{
                        if (presenter.Visual is IContentVisual)
                        {
                            var visual = presenter.Visual as IContentVisual;
                            if (visual != null)
                            {
                                var button = (Button)visual.Control;
                                if (button != null)
                                {
                                    // bug, the datagrid won't auto fit the row height according to the button height
                                    button.MinHeight = grid.MinRowHeight;
                                }
                            }
                        }
                    };
                    presenter.CreateContentItemHandler = CreateHandlerNoLabel(data);
                    presenter.DataContext = data;
                    bdr.Child = presenter;
                }
                // for ModalWindow and AutoCompleteBox
                else if (type == "DisplayModeModalWindowVisual" || type == "DisplayModeAutoCompleteBoxVisual")
                {
                    object data = grid.Rows[range.Row].DataItem;
                    var presenter = new ContentItemPresenter(CellTemplate, true);
                    // Modal window and auto-complete visuals keep their attached label, since
                    // CreateHandler copies the content item without hiding it.
                    presenter.CreateContentItemHandler = CreateHandler(data);
                    presenter.DataContext = data;
                    bdr.Child = presenter;
                }
                else
                {
                    // customized UI presenter
                    object data = grid.Rows[range.Row].DataItem;
                    var presenter = new ContentItemPresenter(CellTemplate, true);
                    presenter.CreateContentItemHandler = CreateHandlerNoLabel(data);
                    presenter.DataContext = data;
                    bdr.Child = presenter;
                }
            }

            // Formats are tried in list order and at most one takes effect: the loop stops at the
            // first Apply that returns true.
            foreach (var cf in ConditionalFormats)
            {
                if (cf.Apply(grid, bdr, range))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Walks a dotted property path one public instance property at a time. It returns the
        /// final value and outputs the object that owns the last segment. For "Order.Customer.Name"
        /// it reads Order, then Customer, sets entity to Customer before reading Name, and returns
        /// Name. Every intermediate value must be non-null, because GetType is called on it.
        /// </summary>
        private object GetValueFromEntity(string binding, IEntityObject originEntity, out object entity)
        {
            char splitter = '.';
            const BindingFlags bindingFlags = BindingFlags.GetProperty
                        | BindingFlags.Instance
                        | BindingFlags.Public;
            entity = originEntity;
            var res = (object)originEntity;

            var sp = binding.Split(splitter);
            for (int i = 0; i < sp.Length; i++)
            {
                if (i == sp.Length - 1)
                {
                    // The owner is captured before the last read, so for a single-segment path it
                    // stays the original entity.
                    entity = res;
                }
                res = res.GetType().InvokeMember(sp[i], bindingFlags, null, res, null);
            }
            return res;
        }

        /// <summary>
        /// Returns a handler that copies the content item for the given row with its label left as
        /// designed.
        /// </summary>
        private CreateContentItemHandler CreateHandler(object data)
        {
            return new CreateContentItemHandler(() =>
            {
                return CopyContentItem(data, true);
            });
        }

        /// <summary>
        /// Returns a handler that copies the content item for the given row with its attached label
        /// hidden.
        /// </summary>
        private CreateContentItemHandler CreateHandlerNoLabel(object data)
        {
            return new CreateContentItemHandler(() =>
            {
                return CopyContentItem(data, false);
            });
        }

        /// <summary>
        /// Makes a templated copy of the column's content item bound to the row data, so each cell
        /// or editor presenter works on its own item.
        /// </summary>
        private IContentItem CopyContentItem(object data, bool showLabel)
        {
            var item = ContentItem.CreateTemplatedTreeCopy(data);
            if (!showLabel)
            {
                // hide label since we already have column header
                item.Properties["Microsoft.LightSwitch.RichClient:RootControl/AttachedLabelPosition"] = "NotDisplayed";
            }
            return item;
        }

        /// <summary>
        /// Creates the editor for a cell from CellEditingTemplate. Image and phone editors are
        /// wired by reflection and write changes straight into the grid cell; the rich text box is
        /// bound as in CreateCellContent; other templates are wrapped in a presenter. Null is
        /// returned when there is no template or the template is a C1DateTimePicker.
        /// </summary>
        public FrameworkElement CreateCellEditor(C1.Silverlight.FlexGrid.BrateTra grid, CellType cellType, CellRange rng)
        {
            if (CellEditingTemplate != null)
            {
                DependencyObject obj = CellEditingTemplate.LoadContent();
                const BindingFlags fieldFlags = BindingFlags.GetField
                                                | BindingFlags.Static
                                                | BindingFlags.Public;
                if (obj.GetType().FullName == "Microsoft.LightSwitch.Extensions.Controls.ImageEditorControl")
                {
                    PropertyChangedEventHandler onPropChanged = null;
                    var frameworkobj = (FrameworkElement)obj;
                    // ValueProperty is a public static field declared on the editor's base type,
                    // so the lookup goes through BaseType.
                    var dp = (DependencyProperty)frameworkobj.GetType().BaseType.InvokeMember(
                        "ValueProperty",
                        fieldFlags,
                        null,
                        frameworkobj,
                        null);

                    // On load, the cell's current bytes are pushed into the editor after the
                    // column binding is attached, and the template is applied again so the control
                    // shows the image.
                    frameworkobj.Loaded += (param0, param1) =>
                    {
                        frameworkobj.DataContext = ContentItem;

                        var imgData = (byte[])grid.Cells[rng.Row, rng.Column];
                        frameworkobj.SetBinding(dp, Binding);
                        frameworkobj.SetValue(dp, imgData);
                        frameworkobj.OnApplyTemplate();
                    };

                    if (frameworkobj is INotifyPropertyChanged)
                    {
                        var observable = (INotifyPropertyChanged)frameworkobj;
                        if (onPropChanged == null)
                        {
                            onPropChanged = (sender, a) =>
                            {
                                // Only ImageSource changes are handled. The new value is read from
                                // the base class Value property and CanClear from the control
                                // itself.
                                if (a.PropertyName == "ImageSource")
                                {
                                    // the backing value only captures the byte[] reference,
                                    // so the value has to be set back manually
                                    var valueProp = frameworkobj.GetType().BaseType.GetProperty(
                                            "Value");
                                    var valueFromImgCtrl = valueProp.GetValue(frameworkobj, null);

                                    var prop = frameworkobj.GetType().GetProperty(
                                        "CanClear");
                                    var canClear = (bool)prop.GetValue(frameworkobj, null);

                                    var newData = valueFromImgCtrl as byte[];
                                    var oldData = grid.Cells[rng.Row, rng.Column] as byte[];

                                    // The three cases write to the cell as follows. A null new
                                    // image clears the cell only when clearing is allowed. An
                                    // empty cell takes whatever the control holds. When both
                                    // images exist, the cell is written only if the bytes differ,
                                    // which is checked by comparing their hex strings.
                                    if (newData == null)
                                    {
                                        // clear the backing value only if clear is allowed
                                        if (canClear)
                                        {
                                            grid.Cells[rng.Row, rng.Column] = null;
                                        }
                                    }
                                    if (oldData == null)
                                    {
                                        // backing value starts as null
                                        grid.Cells[rng.Row, rng.Column] = valueFromImgCtrl;
                                    }
                                    if (newData != null && oldData != null)
                                    {
                                        // compare old and new values, update the cell only when the image changed
                                        if (BitConverter.ToString(newData) != BitConverter.ToString(oldData))
                                        {
                                            grid.Cells[rng.Row, rng.Column] = valueFromImgCtrl;
                                        }
                                    }
                                }
                            };
                        }
                        observable.PropertyChanged += onPropChanged;
                    }
                    return frameworkobj;
                }
                else if (obj.GetType().FullName == "Microsoft.LightSwitch.Extensions.Controls.PhoneNumberEditorControl")
                {
                    var frameworkobj = (FrameworkElement)obj;

                    // The phone editor's ValueProperty field lies two levels up the type
                    // hierarchy, hence BaseType.BaseType.
                    var dp = (DependencyProperty)frameworkobj.GetType().BaseType.BaseType.InvokeMember(
                        "ValueProperty",
                        fieldFlags,
                        null,
                        frameworkobj,
                        null);


                    frameworkobj.Loaded += (param0, param1) =>
                    {
                        frameworkobj.DataContext = ContentItem;

                        var data = grid.Cells[rng.Row, rng.Column];
                        frameworkobj.SetBinding(dp, Binding);
                        frameworkobj.SetValue(dp, data);
                        frameworkobj.OnApplyTemplate();

                        // when user created link, Textbox does has text, but the control Value isn't changed
                        // so just listen TextChanged instead of X source value
                        if (frameworkobj is IContentVisual)
                        {
                            var visual = (IContentVisual)frameworkobj;
                            var text = visual.Control as TextBox;
                            // Each text change writes the raw text into the cell, so the grid
                            // value follows the text box as it is typed instead of the control's
                            // Value.
                            text.TextChanged += (c, d) =>
                            {
                                grid.Cells[rng.Row, rng.Column] = text.Text;
                            };
                        }
                    };
                    return frameworkobj;
                }
                else if (obj.GetType().FullName == "C1.LightSwitch.RichTextBox.Presentation.Controls.C1RichTextBox")
                {
                    var visual = (IContentVisual)obj;
                    var frameworkobj = (FrameworkElement)obj;
                    frameworkobj.DataContext = ContentItem;
                    const BindingFlags bindingFlags = BindingFlags.GetProperty
                                                      | BindingFlags.Instance
                                                      | BindingFlags.Public;
                    // Same reflection as in the rich text cell: BoundProperty names the property
                    // to bind, and IsReadOnly selects a one-way or two-way binding.
                    var dp = (DependencyProperty)frameworkobj.GetType().InvokeMember("BoundProperty", bindingFlags, null, frameworkobj, null);
                    var readOnly = (bool)frameworkobj.GetType().InvokeMember("IsReadOnly", bindingFlags, null, frameworkobj, null);

                    visual.Control.DataContext = grid.Rows[rng.Row].DataItem;
                    var binding = new Binding(ContentItem.BindingPath)
                    {
                        Mode = (readOnly) ? BindingMode.OneWay : BindingMode.TwoWay
                    };
                    visual.Control.SetBinding(dp, binding);
                    return frameworkobj;
                }
                else if (obj.GetType().FullName != "C1.Silverlight.DateTimeEditors.C1DateTimePicker")
                {
                    // Other editors run in a presenter over a content item copy for the row, with
                    // the label kept.
                    var data = grid.Rows[rng.Row].DataItem;
                    var presenter = new ContentItemPresenter(CellEditingTemplate, true)
                    {
                        CreateContentItemHandler = CreateHandler(data),
                        DataContext = data
                    };

                    return presenter;
                }
            }

            return null;
        }

        #endregion

        #region helper

        /// <summary>
        /// Unwraps nullable and semantic wrappers until a primitive type is reached and returns its
        /// CLR type. For example, a nullable wrapping a semantic type over a primitive resolves to
        /// that primitive's ClrType. Any other kind of model type, such as an entity, gives string;
        /// a null input gives null.
        /// </summary>
        private static Type GetUnderlyingSystemType(IDataType dataType)
        {
            if (dataType == null)
            {
                return null;
            }
            do
            {
                if (dataType is IPrimitiveType)
                {
                    return ((IPrimitiveType)dataType).ClrType;
                }
                if (dataType is INullableType)
                {
                    dataType = ((INullableType)dataType).UnderlyingType;
                    continue;
                }
                if (dataType is ISemanticType)
                {
                    dataType = ((ISemanticType)dataType).UnderlyingType;
                    continue;
                }
                dataType = null;
            }
            while (dataType != null);
            return typeof(string);
        }

        #endregion
        public IContentItem ContentItem
        {
            get { return _item; }
        }
    }
}
