/*
 * Groups the component's error message texts as const strings, nested first by the area they
 * belong to and then under an Errors class, so callers read them as, for example,
 * Strings.Unit.Errors.UnitIsNotAbs. Many are composite format strings whose {n} slots are filled
 * by String.Format, and the order of the indexes in the text need not match the order of the
 * arguments. Because the members are const, each text is copied into the code that uses it when
 * that code is compiled.
 */
namespace C1.FenleVelClient {
    using System;
    
    
    /// <summary>
    ///   Error message strings used throughout the component.
    /// </summary>
    internal sealed class Strings {
        
        /// <summary>
        /// Takes two arguments: {0} is the source string and {1} is the type name.
        /// </summary>
        public const string InvalidString = "String [{0}] does not represent an instance of type [{1}].";

        /// <summary>
        /// Only const members are declared, so no instance is needed to read them, and the
        /// constructors here and in the nested classes do nothing.
        /// </summary>
        public Strings() {
        }


        public sealed class Serializer {

            public Serializer() {
            }

            public sealed class Errors {

                /// <summary>
                /// {0} names what contains the relationship.
                /// </summary>
                public const string RelationshipWithoutId = "Relationship in [{0}] has no [Id] attribute.";
                /// <summary>
                /// Slot {1} comes before {0} in the text, so the first argument is the container
                /// and the second is the missing target, even though the target is printed first.
                /// </summary>
                public const string RelationshipCantBeResolved = "Target [{1}] of relationship in [{0}] is not found.";

                public const string RelationshipWithoutTarget = "Relationship in [{0}] has no [Target] attribute.";

                /// <summary>
                /// Used when the Id attribute is present but is not a number, as opposed to
                /// RelationshipWithoutId, which is for a missing Id.
                /// </summary>
                public const string RelationshipHasInvalidId = "Relationship in [{0}] has invalid [Id] attribute (not a number).";

                /// <summary>
                /// {0} is the part and {1} is the relationships it was looked up for.
                /// </summary>
                public const string PartForRelationshipsNotFound = "Part [{0}] for relationships [{1}] is not found.";

                public const string PackageRelationshipsNotFound = "Package's relationships [{0}] is not found.";

                /// <summary>
                /// Takes no arguments, so it can be used as it is without String.Format.
                /// </summary>
                public const string PackageCanContainsOnlyOneRelationship = "Package can contains only one relationship.";

                /// <summary>
                /// The \r\n puts the XML position, argument {1}, on its own line after the element
                /// name {0}.
                /// </summary>
                public const string CantCreateElementItsTypeUnknown = "Can't create an element [{0}] its type is unknown, XML stream position:\r\n{1}";

                /// <summary>
                /// Has the same text as TypeAlreadyAliased, so the message alone does not show
                /// which of the two checks raised it.
                /// </summary>
                public const string AliasAlreadyUsed = "Alias [{0}] cannot be used for type [{1}], this type already has registered alias.";

                public const string TypeAlreadyAliased = "Alias [{0}] cannot be used for type [{1}], this type already has registered alias.";

                /// <summary>
                /// {0} is the type found with more than one field or property carrying that
                /// attribute.
                /// </summary>
                public const string ParentReference = "Type [{0}] has more than one field or property with C1ParentReferenceAttribute attribute.";

                /// <summary>
                /// Has no slots, so it does not name the type.
                /// </summary>
                public const string Constructor = "Type has no parameterless constructor.";

                /// <summary>
                /// Takes one argument, the position text, which follows a line break.
                /// </summary>
                public const string InvalidContent = "Invalid XML content, XML stream position:\r\n{0}";

                public const string InadmissibleAttribute = "Inadmissible attribute [{0}] for property [{1}] of type [{2}].";

                /// <summary>
                /// {0} is the member and {1} is its declaring type.
                /// </summary>
                public const string TypeNameForAttribute = "Property or field [{0}] of type [{1}] is an attribute, it can't has the TypeSerialization.";

                /// <summary>
                /// Here the position is {0} and the attribute value is {1}, although the value is
                /// printed first; InvalidTypeAttribute uses the same order.
                /// </summary>
                public const string TypeAttributeResolving = "Element has a [type] attribute but its type can't be resolved, value of [type] attribute: [{1}], XML stream position:\r\n{0}";

                public const string InvalidTypeAttribute = "Invalid type specified in [type] attribute, value of [type] attribute: [{1}], XML stream position:\r\n{0}";

                /// <summary>
                /// Takes three arguments: the name, the type, then the position on a new line;
                /// UnknownElement follows the same order.
                /// </summary>
                public const string UnknownAttribute = "Unknown attribute [{0}] for type [{1}], XML stream position:\r\n{2}";

                public const string UnknownElement = "Unknown element [{0}] for type [{1}], XML stream position:\r\n{2}";

                /// <summary>
                /// The highest slot is {1}, which is used twice, so String.Format needs only two
                /// arguments, and the second one appears in both the type place and the position
                /// place.
                /// </summary>
                public const string DeserializeAttributeGetTypeConverter = "Can't get the TypeConverter during deserialize the attribute [{0}] of type [{1}], XML stream position:\r\n{1}";

                /// <summary>
                /// Takes five arguments: the attribute name, its value, the type, the position, and
                /// the caught exception's message, with the last two on separate lines.
                /// </summary>
                public const string DeserializeAttributeInvokeTypeConverter = "Exception during invoke TypeConverter attribute: [{0}], attribute's value: [{1}], type: [{2}], XML stream position:\r\n{3}\r\nException message: {4}";

                /// <summary>
                /// Takes three arguments in order: line number, line position, local name; it has
                /// no line breaks, unlike the messages that embed a position.
                /// </summary>
                public const string XmlPositionMask = "LineNumber: [{0}], LinePosition: [{1}], LocalName: [{2}]";

                /// <summary>
                /// As with DeserializeAttributeGetTypeConverter, {1} appears twice, so two
                /// arguments are enough.
                /// </summary>
                public const string DeserializeElementTextGetTypeConverter = "Can't get the TypeConverter during deserialize the text of element [{0}] of type [{1}], XML stream position:\r\n{1}";

                /// <summary>
                /// Takes five arguments in the same order as
                /// DeserializeAttributeInvokeTypeConverter, with the element in place of the
                /// attribute.
                /// </summary>
                public const string DeserializeElementTextInvokeTypeConverter = "Exception during invoke TypeConverter element: [{0}], attribute's value: [{1}], type: [{2}], XML stream position:\r\n{3}\r\nException message: {4}";

                /// <summary>
                /// {2} is the XML position; ContentPropertyInPart below has the same first two
                /// slots but takes the part as {2}.
                /// </summary>
                public const string ContentProperty = "Property or field [{0}] of type [{1}] is serialized by content but it is null, XML stream position:\r\n{2}";

                public const string ContentPropertyInPart = "Property or field [{0}] of type [{1}] is serialized by content but it is null, Part:\r\n{2}";

                public const string ReferenceAttributes = "Property or field [{0}] of type [{1}] has both attributes C1ReferenceAttribute and C1ReferenceDestAttribute, it is an error.";

                public const string ReferenceDest = "Property or field [{0}] of type [{1}] is serialized as attribute it can't has a C1ReferenceDestAttribute attribute.";

                public const string ReferenceInArray = "Property or field [{0}] of type [{1}] is an array, it can't has the C1ReferenceAttribute attribute.";

                /// <summary>
                /// Takes a single argument: the reference that could not be resolved.
                /// </summary>
                public const string ResolveReference = "Unable to resolve reference [{0}].";

                public const string ReferenceValueType = "Property of field [{0}] of type [{1}] is a value type it can't has the C1ReferenceAttribute and C1ReferenceDestAttribute attributes.";

                /// <summary>
                /// {0} is the attribute and {1} is the type.
                /// </summary>
                public const string AttributeCantBeSerializedInDifferentPart = "Attribute [{0}] of type [{1}] can't be serialized in different part.";
            }
        }

        public sealed class PageColumnDef {

            public PageColumnDef() {
            }

            public sealed class Errors {

                /// <summary>
                /// Takes no arguments; the accepted forms are named in the text itself.
                /// </summary>
                public const string InvalidWidth = "The column's width should be specified as auto or in absolute units.";

                public const string InvalidSpacing = "The column's spacing should be specified in absolute units.";
            }
        }

        public sealed class C1PageSettings {

            public C1PageSettings() {
            }

            public sealed class Errors {

                /// <summary>
                /// {0} is the property name and {1} is the value as it was given.
                /// </summary>
                public const string InvalidUnits = "Can't build PageSettings object from C1PageSettings, the [{0}] property specified as [{1}] and can't be converted in hundredths of an inch.";

                public const string InvalidSize = "Size in C1PageSettings can't be specified as [{0}], it should be specified in absolute units.";

                /// <summary>
                /// {0} is the numeric code, printed without brackets, unlike most messages here.
                /// </summary>
                public const string InvalidPaperKind = "Invalid PaperKind with code {0}.";
            }
        }

        public sealed class RenderTocItem {

            public RenderTocItem() {
            }

            public sealed class Errors {

                /// <summary>
                /// {0} is the object offered as the parent.
                /// </summary>
                public const string InvalidParent = "The [{0}] object can't be a parent for RenderTocItem. Only RenderToc can contains the RenderTocItem.";
            }
        }

        public sealed class RenderToc {

            public RenderToc() {
            }

            public sealed class Errors {

                /// <summary>
                /// InvalidChild and InvalidLineSpacing each take one argument: the rejected object
                /// and the rejected value respectively.
                /// </summary>
                public const string InvalidChild = "The [{0}] object can't be a child of RenderToc. Only RenderTocItem objects can be children for RenderToc.";

                public const string InvalidLineSpacing = "Only absolute units can be specified as LevelSpacing, [{0}] can't be used.";
            }
        }

        public sealed class TabPosition {

            public TabPosition() {
            }

            public sealed class Errors {

                public const string AutoPosition = "The tab position can't be specified as auto.";
            }
        }

        public sealed class RenderInputBase {

            public RenderInputBase() {
            }

            public sealed class Errors {

                public const string SplittingNotSupported = "RenderInputBase object and its descendants do not support splitting.";
            }
        }

        public sealed class EmbeddedFontCollection {

            public EmbeddedFontCollection() {
            }

            public sealed class Errors {

                /// <summary>
                /// {0} is the font that is already present.
                /// </summary>
                public const string FontAlreadyExists = "Font [{0}] already exists in the collection.";
            }
        }

        public sealed class RenderShapeBase {

            public RenderShapeBase() {
            }

            public sealed class Errors {

                public const string InvalidTypeOfCoord = "The coordinate of specified type is not supported.";
            }
        }

        public sealed class OwnedCollection {

            public OwnedCollection() {
            }

            public sealed class Errors {

                /// <summary>
                /// Takes no argument, and neither does ItemIsNotCloneable below, while
                /// InvalidItemType needs the item's type and the required base type.
                /// </summary>
                public const string ItemAlreadyHasOwner = "The added item already has the owner.";

                public const string InvalidItemType = "Item of type [{0}] can't be added to the collection, item must be derived from [{1}].";

                public const string ItemIsNotCloneable = "Item of OwnedCollection does not support ICloneable interface.";
            }
        }

        public sealed class Dictionary {

            public Dictionary() {
            }

            public sealed class Errors {

                public const string NameAlreadyExists = "DictionaryItem with name [{0}] already exists.";
            }
        }

        public sealed class DictionaryItem {

            public DictionaryItem() {
            }

            public class Errors {

                /// <summary>
                /// Has no slots, so String.Format is not needed.
                /// </summary>
                public const string NameCantBeNullOrEmpty = "Name of DictionaryItem can't be null or empty.";
            }
        }

        public sealed class Tag {

            public Tag() {
            }

            public sealed class Errors {

                public const string Name = "Name of tag can't be null or empty.";
            }
        }

        public sealed class TagSys {

            public TagSys() {
            }

            public sealed class Errors {

                /// <summary>
                /// In both TagSys messages, {0} is the system tag's name.
                /// </summary>
                public const string NameCantBeChanged = "Name of system tag [{0}] can not be changed.";

                public const string ValueCantBeChanged = "Value of system tag [{0}] can not be changed.";
            }
        }

        public sealed class C1DBrush {

            public C1DBrush() {
            }

            public sealed class Errors {

                public const string UnknownBrushType = "Unknown type of brush: [{0}].";
            }
        }

        public sealed class LineDef {

            public LineDef() {
            }

            public sealed class Errors {

                /// <summary>
                /// {0} is the width as it was given.
                /// </summary>
                public const string WidthNotAbs = "Width of LineDef object defined as [{0}] but it must be specified in absolute units.";
            }
        }

        public sealed class TableVectorGroup {

            public TableVectorGroup() {
            }

            public sealed class Errors {

                /// <summary>
                /// These are four argument-free messages, one each for the page header, page
                /// footer, column header and column footer.
                /// </summary>
                public const string PageHeaderDefinedAlready = "Page header already defined.";

                public const string PageFooterDefinedAlready = "Page footer already defined.";

                public const string ColumnHeaderDefinedAlready = "Column header already defined.";

                public const string ColumnFooterDefinedAlready = "Column footer already defined.";
            }
        }

        public sealed class TableCell {

            public TableCell() {
            }

            public sealed class Errors {

                /// <summary>
                /// {0} is the rejected span value, which is below 1; SpanRows takes the same kind
                /// of value.
                /// </summary>
                public const string SpanCols = "Value [{0}] is incorrect for RenderCell.SpanCols property it can't be less than 1.";

                public const string SpanRows = "Value [{0}] is incorrect for RenderCell.SpanRows property it can't be less than 1.";
            }
        }

        public sealed class StyleCollection {

            public StyleCollection() {
            }

            public sealed class Errors {

                public const string NoOwner = "StyleCollection object has no owner.";
            }
        }

        public sealed class LengthExpCompiler {

            public LengthExpCompiler() {
            }

            public sealed class Errors {

                /// <summary>
                /// InvalidExpression and InvalidBrackets take no arguments; the other messages here
                /// take a position as their last slot.
                /// </summary>
                public const string InvalidExpression = "Invalid expression.";

                public const string ParameterWithoutFunction = "Parameter without function, position [{0}].";

                /// <summary>
                /// Takes two arguments: the operator text, then its position.
                /// </summary>
                public const string UnknownOperation = "Unknown operator [{0}], position [{1}].";

                public const string UnknownUnaryOperation = "Unknown unary operator [{0}], position [{1}].";

                public const string UnknownFunction = "Unknown function [{0}], position [{1}].";

                public const string InvalidBrackets = "Invalid brackets.";
            }
        }

        public sealed class RenderRichText {

            public RenderRichText() {
            }

            public sealed class Errors {

                public const string AutoWidthIsNotSupported = "MS RichEdit control doesn't give an ability to support AutoWidth.";
            }
        }

        public sealed class Unit {

            public Unit() {
            }

            public sealed class Errors {

                /// <summary>
                /// {0} is the length text that could not be read as a number.
                /// </summary>
                public const string ValueIsNotNumber = "Length [{0}] can not be represented as number.";

                public const string CantBuildUnitFromNull = "Unit structure can not be created from null.";

                /// <summary>
                /// {0} is the type name of the object that was given.
                /// </summary>
                public const string CantBuildUnitFromType = "Unit structure can not be created from object of type [{0}].";

                public const string UnitIsNotAbs = "Unit is not absolute.";

                public const string CantConvertToPixels = "Can't convert value to pixels.";

                public const string CantConvertFromPixels = "Can't convert value from pixels.";
            }
        }

        public sealed class LengthBase {

            public LengthBase() {
            }

            public sealed class Errors {

                /// <summary>
                /// Takes no argument, since the rejected value is empty.
                /// </summary>
                public const string EmptyString = "LengthBase can not be created from the empty string.";

                public const string ParseLengthAbsInvalidString = "LengthAbs can not be created from the [{0}].";

                /// <summary>
                /// {0} is the whole input and {1} is the unit part that was not recognized.
                /// </summary>
                public const string ParseLengthAbsUnsupportedUnits = "LengthAbs can not be created from the [{0}], unsupported units [{1}].";

                public const string ParseLengthRefInvalidString = "LengthRef can not be created from string: [{0}].";

                /// <summary>
                /// {0} is the input and {1} is the error text from parsing the expression.
                /// </summary>
                public const string ParseLengthExpInvalidString = "LengthExp can not be created from string: [{0}]. Error: [{1}].";
            }
        }

        public sealed class Utils {

            public Utils() {
            }

            public sealed class Errors {

                public const string DefaultToTwips = "UnitTypeEnum.Default can not be converted to twips.";

                public const string TwipsToDefault = "Twips can not be converted to UnitTypeEnum.Default.";

                /// <summary>
                /// {0} is the unit; the two conversion messages below take the value that failed to
                /// convert.
                /// </summary>
                public const string UnsupportedUnits = "Unsupported unit of measurement: [{0}].";

                public const string UnitTypeEnumToGraphicsUnit = "[{0}] cannot be converted to GraphicsUnit.";

                public const string GraphicsUnitToUnitTypeEnum = "[{0}] cannot be converted to UnitTypeEnum.";
            }
        }

        public sealed class C1PrintDocument {

            public C1PrintDocument() {
            }

            public sealed class Errors {

                /// <summary>
                /// Uses a bare \r, not \r\n, as the line break before the argument.
                /// </summary>
                public const string DeserializeError1 = "Could not load document:\r{0}";

                /// <summary>
                /// Takes three arguments: the load error, the version read from the file, and the
                /// minimum assembly version needed.
                /// </summary>
                public const string DeserializeError2 = "Could not load document:\r{0}\r(c1d version: {1}). A newer version of C1.FenleVel.2 assembly is required ({2} or later). Please check VelteNor site (http://www.vendor.example) for updates.";

                /// <summary>
                /// {0} is the dpi value for which no Graphics object could be created.
                /// </summary>
                public const string CreationGraphicsNotFound = "Unable to create the Graphics for dpi - [{0}].";

                public const string DefaultCantBeDefaultUnit = "UnitTypeEnum.Default can't be specified as DefaultUnit for C1PrintDocument";

                /// <summary>
                /// Takes no arguments, and neither does TagEscapeString below.
                /// </summary>
                public const string TagPrefixString = "String identifying the start or end of tag can't be null or empty.";

                public const string TagEscapeString = "The tag escape string cannot be empty.";

                /// <summary>
                /// {0} is the printer name, as in the next message.
                /// </summary>
                public const string PrinterIsInvalid = "The printer [{0}] can not be used.";

                public const string PrinterCantBeUsedAsMeasurementDevice = "Printer [{0}] can not be used as measurement device.";
            }
        }

        public sealed class RenderObjectCollection {

            public RenderObjectCollection() {
            }

            public sealed class Errors {

                /// <summary>
                /// {0} is the duplicate name.
                /// </summary>
                public const string NameAlreadyExists = "Render object with name [{0}] already exists.";
            }
        }

        public sealed class RenderObject {

            public RenderObject() {
            }

            public sealed class Errors {

                /// <summary>
                /// {0} names the coordinate.
                /// </summary>
                public const string InvalidCoordWithAuto = "{0} can't be used as coordinate of object because it uses 'Auto' expression.";

                public const string CantBeKeepTogetherWithSelf = "KeepTogether property can't be set to this.";

                public const string KeepTogetherObjectsShouldHaveSameParent = "Object specified in KeepTogether property should has some parent as this object.";
            }
        }

        public sealed class RenderArea {

            public RenderArea() {
            }

            public sealed class Errors {

                public const string OnlyChildCanBeHeader = "Only child object of RenderArea can be specified as its header.";
            }
        }

        /// <summary>
        /// The static classes from here on have no constructors at all, and their constants are
        /// read the same way as those in the sealed classes above.
        /// </summary>
        public static class NamedCollection {

            public static class Errors
            {
                public const string NameAlreadyExists = "Item with name [{0}] already exists.";
            }
        }

        public static class PageLayout {

            public static class Errors {

                public const string ObjectAlreadyAddedToDocument = "Object already added to the document.";
            }
        }

        public static class Style {

            public static class Errors {

                /// <summary>
                /// Takes no argument; the 0 to 100 range appears only in the text.
                /// </summary>
                public const string Transparency = "Transparency shoule be between 0 and 100.";

                /// <summary>
                /// Each remaining Style message takes the rejected value as {0}.
                /// </summary>
                public const string RadiusNotAbs = "RadiusX or RadiusY defined as [{0}] but it must be specified in absolute units.";

                public const string DistanceNotAbs = "Shadow.Distance defined as [{0}] but it must be specified in absolute units.";

                public const string OffsetNotAbs = "Spacing or Padding defined as [{0}] but it must be specified in absolute units.";

                public const string CharSpacingNotAbs = "CharSpacing defined as [{0}] but it must be specified in absolute units.";
            }
        }
    }
}
