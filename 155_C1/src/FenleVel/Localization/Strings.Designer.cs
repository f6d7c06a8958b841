namespace C1.FenleVel.Localization {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static class Strings {
        private static global::System.Resources.ResourceManager s_ResourceManager;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                return Strings.s_ResourceManager;
            }
            set {
                s_ResourceManager = value;
            }
        }
        
        /// <summary>
        ///   Returns the current thread's CurrentUICulture.
        /// </summary>
        public static global::System.Globalization.CultureInfo UICulture {
            get {
                return global::System.Globalization.CultureInfo.CurrentUICulture;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning.
        /// </summary>
        [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
        public static string Warning {
            get {
                return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Warning");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
        public static string None {
            get {
                return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "None");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
        public static string Error {
            get {
                return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Error");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to String [{0}] does not represent an instance of type [{1}]..
        /// </summary>
        [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
        public static string InvalidString {
            get {
                return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "String [{0}] does not represent an instance of type [{1}].");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [{0}] should be derived from [{1}]..
        /// </summary>
        [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
        public static string InvalidClass {
            get {
                return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "[{0}] should be derived from [{1}].");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BeldaTor.
        /// </summary>
        [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
        public static string DefaultPrintJobName {
            get {
                return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "BeldaTor");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot print documents of type {0}..
        /// </summary>
        [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
        public static string PrintErrorUnsupportedDocumentTypeFmt {
            get {
                return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot print documents of type {0}.");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print document cannot be null..
        /// </summary>
        [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
        public static string PrintErrorNullDocument {
            get {
                return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Print document cannot be null.");
            }
        }
        
        public static class C1PrintDocument {
            /// <summary>
            ///   Looks up a localized string similar to No printer was found that could be used for measuring visual elements. This can adversely affect the rendering quality. It is recommended that you install a suitable printer driver with 300 dpi or higher resolution.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string NoPrintersWarning {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "No printer was found that could be used for measuring visual elements. This can adversely affect the rendering quality. It is recommended that you install a suitable printer driver with 300 dpi or higher resolution\r");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to (This will not show if a fully licensed version of VelteNor Reports is used).
            /// </summary>
            public static string UnlicensedWarning {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(This will not show if a fully licensed version of VelteNor Reports is used)");
                }
            }
            
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Tag [{0}] cannot be edited because its type is not supported..
                /// </summary>
                public static string TagCannotBeEdited {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Tag [{0}] cannot be edited because its type is not supported.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to File is not a valid C1D file..
                /// </summary>
                public static string InvalidC1DFormat {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "File is not a valid C1D file.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to File is not a valid C1DX file..
                /// </summary>
                public static string InvalidC1DXFormat {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "File is not a valid C1DX file.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to File is not a valid C1DB file..
                /// </summary>
                public static string InvalidC1DBFormat {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "File is not a valid C1DB file.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to The C1PrintDocument.Cancel property can be set to true only when the document is generating. To determine the current state, use BusyState property..
                /// </summary>
                public static string DocumentNotInGeneratingState {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The C1PrintDocument.Cancel property can be set to true only when the document is generating. To determine the current state, use BusyState property.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Font should not be null if Em, Ex or LineSpacing is used as unit of measurement..
                /// </summary>
                public static string NoFont {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Font should not be null if Em, Ex or LineSpacing is used as unit of measurement.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Cannot select export provider for extension [{0}]..
                /// </summary>
                public static string CantDetermineExportProvider {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot select export provider for extension [{0}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Could not load document:
                ///{0}.
                /// </summary>
                public static string DeserializeError1 {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Could not load document:\r{0}");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Could not load document:
                ///{0}
                ///(c1d version: {1}). A newer version of TalleRen assembly is required ({2} or later)..
                /// </summary>
                public static string DeserializeError2 {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Could not load document:\r{0}\r(c1d version: {1}). A newer version of TalleRen assembly is required ({2} or later).");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Invalid dpi - [{0}]..
                /// </summary>
                public static string InvalidDpi {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid dpi - [{0}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Unable to create the Graphics for dpi [{0}]..
                /// </summary>
                public static string CreationGraphicsNotFound {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unable to create the Graphics for dpi [{0}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Document has no pages..
                /// </summary>
                public static string DocumentHasNoPages {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Document has no pages.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to UnitTypeEnum.Default cannot be specified as DefaultUnit for C1PrintDocument..
                /// </summary>
                public static string DefaultCantBeDefaultUnit {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "UnitTypeEnum.Default cannot be specified as DefaultUnit for C1PrintDocument.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to This action would produce a non-reflowable document; to enable such actions, set the AllowNonReflowableDocs property to true..
                /// </summary>
                public static string NonReflowableDocsNotAllowed {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "This action would produce a non-reflowable document; to enable such actions, set the AllowNonReflowableDocs property to true.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Error generating document:
                ///Code: [{0}]
                ///Description: [{1}]
                ///Object: [{2}].
                /// </summary>
                public static string SetErrorException {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Error generating document:\r\nCode: [{0}]\r\nDescription: [{1}]\r\nObject: [{2}]");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to ResolvedUnitType property cannot be changed while generating the document..
                /// </summary>
                public static string ResolvedUnitTypeCanNotBeChanged {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "ResolvedUnitType property cannot be changed while generating the document.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to CreationDpi, CreationPrinterName, CreationDevice, CreationGraphics properties cannot be changed during generating of the document..
                /// </summary>
                public static string CreationPropertyCanNotBeChanged {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "CreationDpi, CreationPrinterName, CreationDevice, CreationGraphics properties cannot be changed during generating of the document.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Document generation has started already..
                /// </summary>
                public static string GenerationAlreadyStarted {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Document generation has started already.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Document generation has not been started. You should begin the document&apos;s generation using StartDoc() method..
                /// </summary>
                public static string GenerationIsNotStarted {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Document generation has not been started. You should begin the document's generation using StartDoc() method.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to PageLayout is not specified..
                /// </summary>
                public static string PageLayoutNotSpecified {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "PageLayout is not specified.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to NewInlineFlow can be used only when stacking rules is inline flow..
                /// </summary>
                public static string NewInlineLineCanBeUsedOnlyInInlineFlow {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "NewInlineFlow can be used only when stacking rules is inline flow.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to RenderBlock() method can only be used when the document is generated using StartDoc() / EndDoc() methods..
                /// </summary>
                public static string RenderBlock {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "RenderBlock() method can only be used when the document is generated using StartDoc() / EndDoc() methods.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to RenderDirect() method can only be used when the document is generated using StartDoc() / EndDoc() methods..
                /// </summary>
                public static string RenderDirect {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "RenderDirect() method can only be used when the document is generated using StartDoc() / EndDoc() methods.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Method can be used only when document is generating with using StartDoc() / EndDoc() methods..
                /// </summary>
                public static string StartEndDocMode {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Method can be used only when document is generating with using StartDoc() / EndDoc() methods.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to String identifying the start or end of tag or cannot be null or empty..
                /// </summary>
                public static string TagPrefixString {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "String identifying the start or end of tag or cannot be null or empty.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to The tag escape string cannot be empty..
                /// </summary>
                public static string TagEscapeString {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The tag escape string cannot be empty.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to The document represents a TalleRen and cannot be generated by itself. For TalleRen to produce a reflowable document that can be generated, set TalleRen.PageRenderingMode to ReflowableDocument..
                /// </summary>
                public static string CantReflowTalleRen {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The document represents a TalleRen and cannot be generated by itself. For TalleRen to produce a reflowable document that can be generated, set TalleRen.PageRenderingMode to ReflowableDocument.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to The current document is non-reflowable..
                /// </summary>
                public static string CantReflow {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The current document is non-reflowable.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to The printer [{0}] cannot be used..
                /// </summary>
                public static string PrinterIsInvalid {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The printer [{0}] cannot be used.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Printer [{0}] cannot be used as measurement device..
                /// </summary>
                public static string PrinterCantBeUsedAsMeasurementDevice {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Printer [{0}] cannot be used as measurement device.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Block graphics is opened already..
                /// </summary>
                public static string RenderBlockGraphicsBegin {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Block graphics is opened already.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Direct graphics is opened already..
                /// </summary>
                public static string RenderDirectGraphicsBegin {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Direct graphics is opened already.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Only absolute coordinates can be used in the RenderDirectLine method..
                /// </summary>
                public static string RenderDirectLine {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Only absolute coordinates can be used in the RenderDirectLine method.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Only absolute units can be used in the RenderDirectPolygon method..
                /// </summary>
                public static string RenderDirectPolygon {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Only absolute units can be used in the RenderDirectPolygon method.");
                    }
                }
            }
        }
        
        public static class SerializerBase {
            /// <summary>
            ///   Looks up a localized string similar to [{0}] does not support [{1}] document format..
            /// </summary>
            public static string InvalidDocumentFormat {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "[{0}] does not support [{1}] document format.");
                }
            }
        }
        
        public static class NativeSerializer {
            /// <summary>
            ///   Looks up a localized string similar to Reference cannot be resolved..
            /// </summary>
            public static string CannotResolveReference {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Reference cannot be resolved.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Reference [{0}] already resolved..
            /// </summary>
            public static string ReferenceAlreadyResolved {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Reference [{0}] already resolved.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Can not serialize object of type [{0}]..
            /// </summary>
            public static string CannotSerializeObject {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Can not serialize object of type [{0}].");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Type [{0}] has no parameterless constructor..
            /// </summary>
            public static string NoParameterlessConstructor {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Type [{0}] has no parameterless constructor.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Invalid property ID expected: [{0}], read: [{1}]..
            /// </summary>
            public static string InvalidPropId {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid property ID expected: [{0}], read: [{1}].");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Unknow type of property [{0}]..
            /// </summary>
            public static string UnknownPropertyType {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unknow type of property [{0}].");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to ObjectSerializer [{0}] has invalid implementation..
            /// </summary>
            public static string InvalidImplementationOfObjectSerializer {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "ObjectSerializer [{0}] has invalid implementation.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Cannot find type [{0}]..
            /// </summary>
            public static string UnknownType {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot find type [{0}].");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Invalid stream format..
            /// </summary>
            public static string InvalidStreamFormat {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid stream format.");
                }
            }
        }
        
        public static class C1MultiDocument {
            /// <summary>
            ///   Looks up a localized string similar to File is not a valid C1MDX file..
            /// </summary>
            public static string InvalidC1MDXFormat {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "File is not a valid C1MDX file.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Exception occurred during document generation:
            ///{0}.
            /// </summary>
            public static string GenerateError {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Exception occurred during document generation:\r\n{0}");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to An object of type [{0}] cannot be associated with a C1MultiDocumentItem..
            /// </summary>
            public static string UnknownDocument {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "An object of type [{0}] cannot be associated with a C1MultiDocumentItem.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to C1MultiDocument.Cancel property can be set to true only when the document is generating. To determine the current state, use BusyState property..
            /// </summary>
            public static string DocumentNotInGeneratingState {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "C1MultiDocument.Cancel property can be set to true only when the document is generating. To determine the current state, use BusyState property.");
                }
            }
        }
        
        public static class FendaRioReport {
            /// <summary>
            ///   Looks up a localized string similar to Null.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string Null {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Null");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to [{0}] is an invalid value for [{1}] parameter of type [{2}]..
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string InvalidParameterValue {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "[{0}] is an invalid value for [{1}] parameter of type [{2}].");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Please choose a value for parameter [{0}]..
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string SelectValueOfParameter {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Please choose a value for parameter [{0}].");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Parameter [{0}] cannot be empty..
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string ParameterCannotBeEmpty {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Parameter [{0}] cannot be empty.");
                }
            }
        }
        
        public static class RdlImporter {
            /// <summary>
            ///   Looks up a localized string similar to Cannot find RDS file [{0}] referenced from imported RDL file..
            /// </summary>
            public static string RdsFileNotFound {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot find RDS file [{0}] referenced from imported RDL file.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to RDS file [{0}] referenced from imported RDL file has unknown structure..
            /// </summary>
            public static string InvalidRdsFile {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "RDS file [{0}] referenced from imported RDL file has unknown structure.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Cannot load RDS file [{0}]..
            /// </summary>
            public static string CantOpenRdsFile {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot load RDS file [{0}].");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Unknown value [{0}]..
            /// </summary>
            public static string UnknownValue {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unknown value [{0}].");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Unknown value [{0}] of property [{1}] of element [{2}]..
            /// </summary>
            public static string UnknownElementValue {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unknown value [{0}] of property [{1}] of element [{2}].");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Unknown content for element [{0}]..
            /// </summary>
            public static string UnknownElementContent {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unknown content for element [{0}].");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Object [{0}] not found..
            /// </summary>
            public static string ObjectNotFound {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Object [{0}] not found.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Unknown node: [{0}]..
            /// </summary>
            public static string UnknownNode {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unknown node: [{0}].");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Attribute Name is not specified for node [{0}]..
            /// </summary>
            public static string NameNotSpecified {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Attribute Name is not specified for node [{0}].");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Unsupported RDL version:
            ///{0}..
            /// </summary>
            public static string UnsupportedRdlVersion {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unsupported RDL version:\r\n{0}.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Cannot find the root [Report] node..
            /// </summary>
            public static string RootNodeNotExists {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot find the root [Report] node.");
                }
            }
        }
        
        public static class XmlImporterBase {
            /// <summary>
            ///   Looks up a localized string similar to Cannot find the mandatory element [{0}] for node [{1}]..
            /// </summary>
            public static string ChildNodeNotFound {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot find the mandatory element [{0}] for node [{1}].");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Cannot load XmlDocument
            ///File: [{0}]
            ///Error: [{1}]..
            /// </summary>
            public static string CantLoadXmlDocument {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot load XmlDocument\r\nFile: [{0}]\r\nError: [{1}].");
                }
            }
        }
        
        public static class TagListInputParams {
            /// <summary>
            ///   Looks up a localized string similar to Not selected value for [{0}]..
            /// </summary>
            public static string ValueNotSelected {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Not selected value for [{0}].");
                }
            }
        }
        
        public static class TagInputParams {
            /// <summary>
            ///   Looks up a localized string similar to [{0}] should be between [{1}] and [{2}]..
            /// </summary>
            public static string InvalidValueRange {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "[{0}] should be between [{1}] and [{2}].");
                }
            }
        }
        
        public static class TalleRenScript {
            /// <summary>
            ///   Looks up a localized string similar to  (at line {0}, column {1}).
            /// </summary>
            public static string ErrorPos {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), " (at line {0}, column {1})");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to  (near &apos;{0}&apos; at line {1}, column {2}).
            /// </summary>
            public static string NearErrorPos {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), " (near '{0}' at line {1}, column {2})");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Unbalanced parenthesis..
            /// </summary>
            public static string UnbalancedParenthesis {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unbalanced parenthesis.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Expression expected..
            /// </summary>
            public static string ExpressionExpected {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Expression expected.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Invalid constant declaration: expected &lt;name&gt; = &lt;value&gt;..
            /// </summary>
            public static string InvalidConstantDeclaration {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid constant declaration: expected <name> = <value>.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Syntax Error..
            /// </summary>
            public static string SyntaxError {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Syntax Error.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Variable &apos;{0}&apos; used without being initialized..
            /// </summary>
            public static string VariableNotInitialized {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Variable '{0}' used without being initialized.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Cannot assign new value to constant &apos;{0}&apos;..
            /// </summary>
            public static string CannotAssignNewValueToConstant {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot assign new value to constant '{0}'.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Unexpected end of expression..
            /// </summary>
            public static string UnexpectedEndOfExpression {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unexpected end of expression.");
                }
            }
            
            public static class InvalidAssignment {
                /// <summary>
                ///   Looks up a localized string similar to Invalid assignment: &apos;lvalue&apos; expected..
                /// </summary>
                public static string lvalue {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid assignment: 'lvalue' expected.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Invalid assignment: &apos;=&apos; expected..
                /// </summary>
                public static string Equal {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid assignment: '=' expected.");
                    }
                }
            }
            
            public static class InvalidStatement {
                /// <summary>
                ///   Looks up a localized string similar to Invalid statement: &apos;Then&apos; expected..
                /// </summary>
                public static string Then {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid statement: 'Then' expected.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Invalid statement: &apos;EndIf&apos; expected..
                /// </summary>
                public static string EndIf {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid statement: 'EndIf' expected.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Invalid statement: &apos;Wend&apos; expected..
                /// </summary>
                public static string Wend {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid statement: 'Wend' expected.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Invalid statement: assignment expected after &apos;For&apos;..
                /// </summary>
                public static string For {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid statement: assignment expected after 'For'.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Invalid statement: &apos;To&apos; expected..
                /// </summary>
                public static string To {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid statement: 'To' expected.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Invalid statement: &apos;Next&apos; expected..
                /// </summary>
                public static string Next {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid statement: 'Next' expected.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Invalid statement: Sub name expected..
                /// </summary>
                public static string Sub {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid statement: Sub name expected.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Invalid statement: &apos;End Sub&apos; expected..
                /// </summary>
                public static string EndSub {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid statement: 'End Sub' expected.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Invalid statement: Function name expected..
                /// </summary>
                public static string Function {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid statement: Function name expected.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Invalid statement: &apos;End Function&apos; expected..
                /// </summary>
                public static string EndFunction {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid statement: 'End Function' expected.");
                    }
                }
            }
        }
        
        public static class TalleRenImporter {
            /// <summary>
            ///   Looks up a localized string similar to Failed to load image from base64 stream, node: [{0}]..
            /// </summary>
            public static string FailedLoadImageFrombase64Stream {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Failed to load image from base64 stream, node: [{0}].");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Group does not exist for section [{0}]..
            /// </summary>
            public static string GroupNotExists {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Group does not exist for section [{0}].");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to XML document has no report definitions..
            /// </summary>
            public static string NoReportDefinitions {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "XML document has no report definitions.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Report with name [{0}] cannot be found..
            /// </summary>
            public static string ReportNotFound {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Report with name [{0}] cannot be found.");
                }
            }
        }
        
        public static class About {
            /// <summary>
            ///   Looks up a localized string similar to About {0}.
            /// </summary>
            public static string AboutFmt {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "About {0}");
                }
            }
        }
        
        public static class PdfOptionsForm {
            /// <summary>
            ///   Looks up a localized string similar to Owner passwords you typed do not match..
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string ErrorOwnerPwdMismatch {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Owner passwords you typed do not match.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to User passwords you typed do not match..
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string ErrorUserPwdMismatch {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "User passwords you typed do not match.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to If owner password is not specified, any document restrictions will be ignored. Do you want to continue?.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string RestrictionsWarning {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "If owner password is not specified, any document restrictions will be ignored. Do you want to continue?");
                }
            }
        }
        
        public static class OutputRangeForm {
            /// <summary>
            ///   Looks up a localized string similar to The first page number must be less or equal than last..
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string InvalidPagesRange {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The first page number must be less or equal than last.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to The list of pages is invalid..
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string InvalidPagesList {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The list of pages is invalid.");
                }
            }
        }
        
        public static class ProgressForm {
            /// <summary>
            ///   Looks up a localized string similar to Export to {0}.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string ExportToFile {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Export to {0}");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Export to stream.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string ExportToStream {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Export to stream");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Printing to {0}.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string Printing {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Printing to {0}");
                }
            }
        }
        
        public static class Export {
            /// <summary>
            ///   Looks up a localized string similar to Save as {0}.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string SaveAsFmt {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Save as {0}");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Open XML Word.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string DocxFormatName {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Open XML Word");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Open XML Excel.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string XlsxFormatName {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Open XML Excel");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Adobe PDF.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string PdfFormatName {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Adobe PDF");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to HTML.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string HtmlFormatName {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "HTML");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Rich Text Format.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string RtfFormatName {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Rich Text Format");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Enhanced metafile.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string EmfFormatName {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Enhanced metafile");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Bmp image.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string BmpFormatName {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Bmp image");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Gif image.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string GifFormatName {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Gif image");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Jpeg image.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string JpegFormatName {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Jpeg image");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Png image.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string PngFormatName {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Png image");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Tiff image.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string TiffFormatName {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Tiff image");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Microsoft Excel.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string XlsFormatName {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Microsoft Excel");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to BeldaTor.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string C1dFormatName {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "BeldaTor");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to C1 Open XML Document.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string C1dxFormatName {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "C1 Open XML Document");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to C1 Binary Document.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string C1dbFormatName {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "C1 Binary Document");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to XML Paper Specification.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string XpsFormatName {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "XML Paper Specification");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to C1 Open XML Multi Document.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string C1mdxFormatName {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "C1 Open XML Multi Document");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Export: unknown document type..
            /// </summary>
            public static string ErrorUnknownDocType {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Export: unknown document type.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Export: Unsupported image format..
            /// </summary>
            public static string ErrorUnsupportedImageFormat {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Export: Unsupported image format.");
                }
            }
            
            public static class TalleRen {
                /// <summary>
                ///   Looks up a localized string similar to Drill-down HTML (TalleRen).
                /// </summary>
                [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
                public static string HTMLDrillDownFormatName {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Drill-down HTML (TalleRen)");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Paged HTML (TalleRen).
                /// </summary>
                [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
                public static string HTMLPagedFormatName {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Paged HTML (TalleRen)");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to HTML (TalleRen).
                /// </summary>
                [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
                public static string HTMLFormatName {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "HTML (TalleRen)");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Adobe PDF, embedded fonts (TalleRen).
                /// </summary>
                [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
                public static string PDFEmbedFontsFormatName {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Adobe PDF, embedded fonts (TalleRen)");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Adobe PDF (TalleRen).
                /// </summary>
                [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
                public static string PDFFormatName {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Adobe PDF (TalleRen)");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Protected PDF (TalleRen).
                /// </summary>
                [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
                public static string PDFProtectedFormatName {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Protected PDF (TalleRen)");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Deprecated (TalleRen).
                /// </summary>
                [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
                public static string PDFPrintUtilFormatName {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Deprecated (TalleRen)");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Rich text (TalleRen).
                /// </summary>
                [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
                public static string RTFFormatName {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Rich text (TalleRen)");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Rich text, field-based (TalleRen).
                /// </summary>
                [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
                public static string RTFLabelsFormatName {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Rich text, field-based (TalleRen)");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Plain text (TalleRen).
                /// </summary>
                [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
                public static string TextFormatName {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Plain text (TalleRen)");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Plain text, single page (TalleRen).
                /// </summary>
                [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
                public static string TextSinglePageFormatName {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Plain text, single page (TalleRen)");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Compressed metafile (TalleRen).
                /// </summary>
                [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
                public static string MetafileFormatName {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Compressed metafile (TalleRen)");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Microsoft Excel (TalleRen).
                /// </summary>
                [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
                public static string ExcelFormatName {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Microsoft Excel (TalleRen)");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to OpenXml Excel (TalleRen).
                /// </summary>
                [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
                public static string OpenXmlFormatName {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "OpenXml Excel (TalleRen)");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to TIFF image (TalleRen).
                /// </summary>
                [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
                public static string TIFFFormatName {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "TIFF image (TalleRen)");
                    }
                }
            }
        }
        
        public static class DocumentLocation {
            /// <summary>
            ///   Looks up a localized string similar to Column {0} of table on page {1}.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string TableCol {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Column {0} of table on page {1}");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Row {0} of table on page {1}.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string TableRow {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Row {0} of table on page {1}");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Page {0}.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string ParagraphObject {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Page {0}");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Page {0}.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string Page {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Page {0}");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Cell ({0}:{1}) of table on page {2}.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string TableCell {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cell ({0}:{1}) of table on page {2}");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Page {0}.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string RenderObject {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Page {0}");
                }
            }
        }
        
        public static class OutputRange {
            /// <summary>
            ///   Looks up a localized string similar to All.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string AllPages {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "All");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to From {0} to {1}.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string RangeOfPages {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "From {0} to {1}");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Empty.
            /// </summary>
            [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
            public static string NoPages {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Empty");
                }
            }
        }
        
        public static class BarCodeStrings {
            /// <summary>
            ///   Looks up a localized string similar to BarCode cannot be rendered on the specified device (printer or screen), try increasing SizeOptions.ModuleSize..
            /// </summary>
            public static string ResolutionTooSmall {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "BarCode cannot be rendered on the specified device (printer or screen), try increasing SizeOptions.ModuleSize.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to RenderBarCode cannot be used to render barcode [{0}], use RenderBarCodeEx instead..
            /// </summary>
            public static string UnsupportedBarCode {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "RenderBarCode cannot be used to render barcode [{0}], use RenderBarCodeEx instead.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to SupplementSpacing should be greater than 0..
            /// </summary>
            public static string SupplementSpacingOutOfRange {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "SupplementSpacing should be greater than 0.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Barcode [{0}] cannot be drawn in specified bounds..
            /// </summary>
            public static string AreaTooSmall {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Barcode [{0}] cannot be drawn in specified bounds.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to {0} barcode does not support UseCompatibleBarcodes, please set it to false..
            /// </summary>
            public static string BarCodeNotSupported {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0} barcode does not support UseCompatibleBarcodes, please set it to false.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to BarHeight should be greater than 0..
            /// </summary>
            public static string BarHeightOutOfRange {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "BarHeight should be greater than 0.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to NarrowBarWidth should be greater than 0..
            /// </summary>
            public static string NarrowBarWidthOutOfRange {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "NarrowBarWidth should be greater than 0.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to NarrowWideRatio is out of range (should be 0 or between 2 and 3)..
            /// </summary>
            public static string NarrowWideRatioOutOfRange {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "NarrowWideRatio is out of range (should be 0 or between 2 and 3).");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Invalid barcode data..
            /// </summary>
            public static string BarCodeErrorInvalidData {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid barcode data.");
                }
            }
        }
        
        public static class TalleRenStrings {
            /// <summary>
            ///   Looks up a localized string similar to Failed to create custom field &apos;{0}&apos; from assembly &apos;{1}&apos;.
            ///Please make sure the assembly and its dependencies are available..
            /// </summary>
            public static string FailedToCreateCustomField {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Failed to create custom field '{0}' from assembly '{1}'.\r\nPlease make sure the assembly and its dependencies are available.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to (Picture).
            /// </summary>
            public static string Picture {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(Picture)");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Invalid parameter for PictureHolder constructor..
            /// </summary>
            public static string InvalidPictureHolderParameter {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid parameter for PictureHolder constructor.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Label offset cannot be negative..
            /// </summary>
            public static string LabelOffsetCannotBeNegative {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Label offset cannot be negative.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to This filter has been disposed of and cannot be re-utilized..
            /// </summary>
            public static string FilterDisposed {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "This filter has been disposed of and cannot be re-utilized.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Cannot render format &apos;{0}&apos; into streams (use RenderToFile instead)..
            /// </summary>
            public static string CannotRenderIntoStreams {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot render format '{0}' into streams (use RenderToFile instead).");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Report &apos;{0}&apos; not found in &apos;{1}&apos;..
            /// </summary>
            public static string ReportNotFound {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Report '{0}' not found in '{1}'.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to The component is busy rendering a report..
            /// </summary>
            public static string Busy {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The component is busy rendering a report.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Invalid new index for group..
            /// </summary>
            public static string InvalidNewIndexForGroup {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid new index for group.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Invalid current index for group..
            /// </summary>
            public static string InvalidCurrentIndexForGroup {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid current index for group.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Margins cannot be negative..
            /// </summary>
            public static string MarginsCannotBeNegative {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Margins cannot be negative.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Field position and dimensions must be positive..
            /// </summary>
            public static string InvalidFieldDimensions {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Field position and dimensions must be positive.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to File &apos;{0}&apos; does not contain any report definitions..
            /// </summary>
            public static string NoReportDefinitions {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "File '{0}' does not contain any report definitions.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to (none).
            /// </summary>
            public static string None {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(none)");
                }
            }
            
            public static class DataSource {
                /// <summary>
                ///   Looks up a localized string similar to Cannot change data source while rendering..
                /// </summary>
                public static string CannotChangeSataSource {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot change data source while rendering.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Data sorting/filtering failed for report &apos;{0}&apos;.
                ///Please check the DataSource.Filter property (and the Text property in subreport fields).
                ///
                ///Error details: {1}..
                /// </summary>
                public static string DataSortingFilteringFailed {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Data sorting/filtering failed for report '{0}'.\r\nPlease check the DataSource.Filter property (and the Text property in subreport fields).\r\n\r\nError details: {1}.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Object &apos;{0}&apos; cannot be used as a report data source..
                /// </summary>
                public static string ObjectCannotUsed {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Object '{0}' cannot be used as a report data source.");
                    }
                }
            }
            
            public static class HtmlFilter {
                /// <summary>
                ///   Looks up a localized string similar to Failed to create directory &apos;{0}&apos; for report images..
                /// </summary>
                public static string FailedToCreateImagesDirectory {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Failed to create directory '{0}' for report images.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Reports with images require a directory, use the HtmlFilter constructor that takes a file name as a parameter..
                /// </summary>
                public static string DirectoryRequired {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Reports with images require a directory, use the HtmlFilter constructor that takes a file name as a parameter.");
                    }
                }
            }
            
            public static class DataSourceError {
                /// <summary>
                ///   Looks up a localized string similar to Cannot open data source, please check ConnectionString and RecordSource properties..
                /// </summary>
                public static string ConnectionStringOrRecordSource {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot open data source, please check ConnectionString and RecordSource properties.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Cannot open data source, DataObject doesn&apos;t implement ITypedList interface..
                /// </summary>
                public static string ITypedListNotImplemented {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot open data source, DataObject doesn't implement ITypedList interface.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Cannot open data source, DataObject doesn&apos;t contain data for the selected RecordSource..
                /// </summary>
                public static string NoData {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot open data source, DataObject doesn't contain data for the selected RecordSource.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Cannot open data source..
                /// </summary>
                public static string CannotOpenDataSource {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot open data source.");
                    }
                }
            }
        }
        
        public static class FendaRioReportStrings {
            /// <summary>
            ///   Looks up a localized string similar to The component is busy rendering a report..
            /// </summary>
            public static string Busy {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The component is busy rendering a report.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to DataRegion can be used only in the report body..
            /// </summary>
            public static string DataRegionNotInBody {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "DataRegion can be used only in the report body.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to BreakLocation [{0}] is not supported by object [{1}]..
            /// </summary>
            public static string UnsupportedBreakLocation {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "BreakLocation [{0}] is not supported by object [{1}].");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Parent property specified for group [{0}] but it does not have exactly one grouping expression..
            /// </summary>
            public static string ParentCanNotBeUsed {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Parent property specified for group [{0}] but it does not have exactly one grouping expression.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to {0} contains an expression..
            /// </summary>
            public static string ObjectIsExpression {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0} contains an expression.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to {0} contains a constant..
            /// </summary>
            public static string ObjectIsConstant {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0} contains a constant.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Name cannot be empty..
            /// </summary>
            public static string EmptyName {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Name cannot be empty.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Property [{0}] is inaccessible in current context..
            /// </summary>
            public static string PropertyInaccessible {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Property [{0}] is inaccessible in current context.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to DataSet not specified for [{0}]..
            /// </summary>
            public static string DataSetNotSpecified {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "DataSet not specified for [{0}].");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to DataSet [{0}] not found..
            /// </summary>
            public static string DataSetNotFound {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "DataSet [{0}] not found.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Report parameter [{0}] not found..
            /// </summary>
            public static string ReportParameterNotFound {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Report parameter [{0}] not found.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to DataSet [{0}] circular referenced by the report parameters..
            /// </summary>
            public static string DataSetCircularReference {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "DataSet [{0}] circular referenced by the report parameters.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Circular reference of report parameter [{0}] by datasets..
            /// </summary>
            public static string ReportParameterCircularReference {
                get {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Circular reference of report parameter [{0}] by datasets.");
                }
            }
            
            public static class ChartRenderer {
                /// <summary>
                ///   Looks up a localized string similar to Axis [{0}] not found in chart area [{1}]..
                /// </summary>
                public static string UnknownAxis {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Axis [{0}] not found in chart area [{1}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Unknown chart type [{0} {1}]..
                /// </summary>
                public static string UnknownChartType {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unknown chart type [{0} {1}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Series [{0}] references unknown chart area [{1}]..
                /// </summary>
                public static string SeriesAreaNotFound {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Series [{0}] references unknown chart area [{1}].");
                    }
                }
            }
            
            public static class Subreport {
                /// <summary>
                ///   Looks up a localized string similar to Error: Subreport could not be shown..
                /// </summary>
                public static string RenderSubreportErrorText {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Error: Subreport could not be shown.");
                    }
                }
                
                public static class Errors {
                    /// <summary>
                    ///   Looks up a localized string similar to Cannot initialize subreport, report parameter with name [{0}] was not found..
                    /// </summary>
                    public static string ReportParameterNotFound {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot initialize subreport, report parameter with name [{0}] was not found.");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to ReportName not specified..
                    /// </summary>
                    public static string ReportNameIsEmpty {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "ReportName not specified.");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to Exception occurred while loading subreport:
                    ///[{0}]
                    ///
                    ///Message:
                    ///[{1}]..
                    /// </summary>
                    public static string ErrorLoadingSubreport {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Exception occurred while loading subreport:\r\n[{0}]\r\n\r\nMessage:\r\n[{1}].");
                        }
                    }
                }
            }
            
            public static class DataSource {
                public static class Errors {
                    /// <summary>
                    ///   Looks up a localized string similar to Object &apos;{0}&apos; cannot be used as a report data source..
                    /// </summary>
                    public static string ObjectCannotUsed {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Object '{0}' cannot be used as a report data source.");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to Error occurred while getting data:
                    ///[{0}]..
                    /// </summary>
                    public static string GettingData {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Error occurred while getting data:\r\n[{0}].");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to DataProvider is not specified for [{0}]..
                    /// </summary>
                    public static string DataProviderNotSpecified {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "DataProvider is not specified for [{0}].");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to Unsupported [{0}] data provider specified for [{1}]..
                    /// </summary>
                    public static string UnsupportedDataProvider {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unsupported [{0}] data provider specified for [{1}].");
                        }
                    }
                }
            }
            
            public static class DataSet {
                public static class Errors {
                    /// <summary>
                    ///   Looks up a localized string similar to DataSource [{0}] not found..
                    /// </summary>
                    public static string DataSourceNotFound {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "DataSource [{0}] not found.");
                        }
                    }
                }
            }
            
            public static class RdlReportScriptEngine {
                public static class Errors {
                    /// <summary>
                    ///   Looks up a localized string similar to CountRows aggregate functions cannot be used in this context..
                    /// </summary>
                    public static string CountRowsCanNotBeUsed {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "CountRows aggregate functions cannot be used in this context.");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to Aggregate functions in page header / footer can reference only one ReportItem..
                    /// </summary>
                    public static string AggregateInPageHeaderFooterReferencesMoreThanOneItem {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Aggregate functions in page header / footer can reference only one ReportItem.");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to Cannot find global data scope [{0}] used in page footer/header aggregate function..
                    /// </summary>
                    public static string GlobalDataScopeNotFound {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot find global data scope [{0}] used in page footer/header aggregate function.");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to Aggregate function cannot be used within another aggregate function..
                    /// </summary>
                    public static string AggregateCannotBeUsedWithinAnotherAggregate {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Aggregate function cannot be used within another aggregate function.");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to PageNumber cannot be used in this context..
                    /// </summary>
                    public static string PageNumberNotAllowed {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "PageNumber cannot be used in this context.");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to TotalPages cannot be used in this context..
                    /// </summary>
                    public static string TotalPagesNotAllowed {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "TotalPages cannot be used in this context.");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to Recursive aggregate functions cannot be used in this context..
                    /// </summary>
                    public static string RecursiveAggregateCanNotBeUsed {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Recursive aggregate functions cannot be used in this context.");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to Unknown aggregate function [{0}] used in RunningValue aggregate..
                    /// </summary>
                    public static string UnknownAggregateFunctioninRunningValue {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unknown aggregate function [{0}] used in RunningValue aggregate.");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to RunningValue aggregate cannot be used in this context..
                    /// </summary>
                    public static string RunningValueCanNotBeUsed {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "RunningValue aggregate cannot be used in this context.");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to Cannot determine data scope for aggregate function used within Previous..
                    /// </summary>
                    public static string CanNotDetermineScopeForAggregateInNested {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot determine data scope for aggregate function used within Previous.");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to Data scope not specified for aggregate function and current context does not provide data scope..
                    /// </summary>
                    public static string CurrentDataScopeNotExists {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Data scope not specified for aggregate function and current context does not provide data scope.");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to Previous aggregate function cannot be used in this context..
                    /// </summary>
                    public static string PreviousCanNotBeUsed {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Previous aggregate function cannot be used in this context.");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to Cannot find data scope with name [{0}]..
                    /// </summary>
                    public static string DataScopeNotFound {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot find data scope with name [{0}].");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to Aggregate functions cannot be used in this context..
                    /// </summary>
                    public static string AggregateNotAllowed {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Aggregate functions cannot be used in this context.");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to Invalid arguments for aggregate function [{0}]..
                    /// </summary>
                    public static string InvalidAggregateArguments {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid arguments for aggregate function [{0}].");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to Invalid count of arguments ({0}) for aggregate function [{1}]..
                    /// </summary>
                    public static string InvalidAggregateArgumentCount {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid count of arguments ({0}) for aggregate function [{1}].");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to Invalid aggregate expression, parentheses mismatch:
                    ///{0}..
                    /// </summary>
                    public static string InvalidAggregateExpressionParensMismatch {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid aggregate expression, parentheses mismatch:\r\n{0}.");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to ReportItem [{0}] is inaccessible in this context..
                    /// </summary>
                    public static string ReportItemInaccessible {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "ReportItem [{0}] is inaccessible in this context.");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to Exception occurred while calculating [{0}]:
                    ///{1}..
                    /// </summary>
                    public static string CalculateExpressionError {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Exception occurred while calculating [{0}]:\r\n{1}.");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to Cannot convert [{0}] to [{1}]..
                    /// </summary>
                    public static string ValueConvertError {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot convert [{0}] to [{1}].");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to Exception occurred while creating ReportRuntime class:
                    ///[{0}]..
                    /// </summary>
                    public static string CreateReportRuntime {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Exception occurred while creating ReportRuntime class:\r\n[{0}].");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to Cannot get expression for property [{1}] of type [{0}]..
                    /// </summary>
                    public static string CantGetExpression {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot get expression for property [{1}] of type [{0}].");
                        }
                    }
                }
            }
            
            public static class Serializer {
                public class Errors {
                    /// <summary>
                    ///   Looks up a localized string similar to {0} cannot be used to process this stream, it does not support RdlVersion {1}..
                    /// </summary>
                    public static string RdlVersionsDoNotMatch {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0} cannot be used to process this stream, it does not support RdlVersion {1}.");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to Cannot determine RDL format..
                    /// </summary>
                    public static string CannotDetermineRdlFormat {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot determine RDL format.");
                        }
                    }
                    
                    /// <summary>
                    ///   Looks up a localized string similar to Unknown RDL version, namespace:
                    ///{0}.
                    /// </summary>
                    public static string UnknownRdlFormat {
                        get {
                            return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unknown RDL version, namespace:\r\n{0}");
                        }
                    }
                }
            }
        }
        
        public static class TalleRen {
            public static class ReportParametersDialog {
                /// <summary>
                ///   Looks up a localized string similar to Enter Report Parameters.
                /// </summary>
                [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
                public static string Text {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Enter Report Parameters");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to &amp;OK.
                /// </summary>
                [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
                public static string OkText {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&OK");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to &amp;Cancel.
                /// </summary>
                [global::C1.Win.Localization.EndUserLocalizeOptionsAttribute()]
                public static string CancelText {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Cancel");
                    }
                }
            }
        }
        
        public static class RenderShapeFragment {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Cyclic reference detected when resolving shape of RenderShape object..
                /// </summary>
                public static string CyclicReference {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cyclic reference detected when resolving shape of RenderShape object.");
                    }
                }
            }
        }
        
        public static class SectionCollection {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Section &apos;{0}&apos; does not exist..
                /// </summary>
                public static string SectionNotExists {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Section '{0}' does not exist.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Section &apos;{0}&apos; not found..
                /// </summary>
                public static string SectionNotFound {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Section '{0}' not found.");
                    }
                }
            }
        }
        
        public static class FieldCollection {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Invalid field index: {0}..
                /// </summary>
                public static string InvalidFieldIndex {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid field index: {0}.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Field &apos;{0}&apos; not found..
                /// </summary>
                public static string FieldNotFound {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Field '{0}' not found.");
                    }
                }
            }
        }
        
        public static class GroupCollection {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Group &apos;{0}&apos; not found..
                /// </summary>
                public static string GroupNotFound {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Group '{0}' not found.");
                    }
                }
            }
        }
        
        public static class Layout {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to The number of columns must be equal to or greater than 1..
                /// </summary>
                public static string InvalidColumnCount {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The number of columns must be equal to or greater than 1.");
                    }
                }
            }
        }
        
        public static class C1DataBinding {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Expression [{0}] specified as outline expression is invalid, the expression was used as caption of outline..
                /// </summary>
                public static string InvalidOutlineExpression {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Expression [{0}] specified as outline expression is invalid, the expression was used as caption of outline.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Invalid datasource type, only IEnumerable, C1.FenleVel.DataBinding.DataSet or C1.FenleVel.DataBinding.Expression can be specified as datasource..
                /// </summary>
                public static string InvalidDataSource {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid datasource type, only IEnumerable, C1.FenleVel.DataBinding.DataSet or C1.FenleVel.DataBinding.Expression can be specified as datasource.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Cannot calcuate expression [{0}] specified as datasource..
                /// </summary>
                public static string InvalidDataSourceExpression {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot calcuate expression [{0}] specified as datasource.");
                    }
                }
            }
        }
        
        public static class ScriptingOptions {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to TalleRen cannot be defined as the scripting language, this value is assigned automatically when a TalleRen template is imported into C1PrintDocument..
                /// </summary>
                public static string InvalidLanguage {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "TalleRen cannot be defined as the scripting language, this value is assigned automatically when a TalleRen template is imported into C1PrintDocument.");
                    }
                }
            }
        }
        
        public static class DocumentPart {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Objects within page header, page footer, watermark and overlay cannot be data bound, defined data binding was ignored..
                /// </summary>
                public static string DataBindingNotAllowed {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Objects within page header, page footer, watermark and overlay cannot be data bound, defined data binding was ignored.");
                    }
                }
            }
        }
        
        public static class Query {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Could not build list of fields, exception occurred when executing the query:
                ///{0}.
                /// </summary>
                public static string GetFields {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Could not build list of fields, exception occurred when executing the query:\r\n{0}");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Error loading DataSet from XML.
                ///XML file: {0}
                ///Error: {1}.
                /// </summary>
                public static string LoadXmlFile {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Error loading DataSet from XML.\r\nXML file: {0}\r\nError: {1}");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Table [{0}] is not defined in file [{1}]..
                /// </summary>
                public static string DataTableNotExistsInXmlFile {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Table [{0}] is not defined in file [{1}].");
                    }
                }
            }
        }
        
        public static class DataHandlerDataSetBase {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Value of field [{0}] cannot be calculated, expression [{1}] is invalid. The null was used as value of field..
                /// </summary>
                public static string InvalidExpression {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Value of field [{0}] cannot be calculated, expression [{1}] is invalid. The null was used as value of field.");
                    }
                }
            }
        }
        
        public static class DataHandlerDataSet {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Error filling DataTable.
                ///Command text: {0}
                ///Error: {1}.
                /// </summary>
                public static string FillDataTable {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Error filling DataTable.\r\nCommand text: {0}\r\nError: {1}");
                    }
                }
            }
        }
        
        public static class DataHandlerDataSetSimple {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to DataSource is not defined for DataSet..
                /// </summary>
                public static string DataSourceNotDefined {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "DataSource is not defined for DataSet.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Error executing DbCommand.
                ///Command text: {0}
                ///Error: {1}.
                /// </summary>
                public static string ExecuteCommand {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Error executing DbCommand.\r\nCommand text: {0}\r\nError: {1}");
                    }
                }
            }
        }
        
        public static class DataSource {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Error opening database connection.
                ///Connection string: {0}
                ///Error: {1}.
                /// </summary>
                public static string OpenConnection {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Error opening database connection.\r\nConnection string: {0}\r\nError: {1}");
                    }
                }
            }
        }
        
        public static class PageLayout {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Object already added to the document..
                /// </summary>
                public static string ObjectAlreadyAddedToDocument {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Object already added to the document.");
                    }
                }
            }
        }
        
        public static class RenderText {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Text [{0}] contains an expression the value of which cannot be calcualted..
                /// </summary>
                public static string InvalidText {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Text [{0}] contains an expression the value of which cannot be calcualted.");
                    }
                }
            }
        }
        
        public static class Aggregate {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Previous aggregate function does not support PreviousScope ({0}) parameter..
                /// </summary>
                public static string Previous {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Previous aggregate function does not support PreviousScope ({0}) parameter.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Cannot determine current databinding for {0} aggregate function..
                /// </summary>
                public static string CantDetermineCurrentDataBinding {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot determine current databinding for {0} aggregate function.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Cannot determine the scope of aggregate..
                /// </summary>
                public static string AggregateWithUnknownScope {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot determine the scope of aggregate.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Expression [{0}] specified as aggregate expression is invalid, the null used as value of expression..
                /// </summary>
                public static string InvalidAggregateExpression {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Expression [{0}] specified as aggregate expression is invalid, the null used as value of expression.");
                    }
                }
            }
        }
        
        public static class DataHandlerBase {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Expression [{0}] specified as filter expression is invalid, null is used as value of expression..
                /// </summary>
                public static string InvalidFilterExpression {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Expression [{0}] specified as filter expression is invalid, null is used as value of expression.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Expression [{0}] cannot be used as filter expression because it is not boolean, the filter is ignored..
                /// </summary>
                public static string FilterExpressionReturnsNotBool {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Expression [{0}] cannot be used as filter expression because it is not boolean, the filter is ignored.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Expression [{0}] specified as grouping expression is invalid, null is used as value of expression..
                /// </summary>
                public static string InvalidGroupingExpression {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Expression [{0}] specified as grouping expression is invalid, null is used as value of expression.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Expression [{0}] specified as sorting expression is invalid, null is used as value of expression..
                /// </summary>
                public static string InvalidSortingExpression {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Expression [{0}] specified as sorting expression is invalid, null is used as value of expression.");
                    }
                }
            }
        }
        
        public static class Script {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Script error: the script cannot load C1.TalleRen.{0}.dll.
                ///Please make sure that C1.TalleRen.{0}.dll is located in the application executable folder or in the GAC..
                /// </summary>
                public static string CanNotCreateScriptObject {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Script error: the script cannot load C1.TalleRen.{0}.dll.\r\nPlease make sure that C1.TalleRen.{0}.dll is located in the application executable folder or in the GAC.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Invalid expression: [{0}]..
                /// </summary>
                public static string InvalidExpression {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid expression: [{0}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Cannot calculate/execute script:
                ///{0}
                ///
                ///Error:
                ///{1}.
                /// </summary>
                public static string InvalidExpression2 {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot calculate/execute script:\r{0}\r\rError:\r{1}");
                    }
                }
            }
        }
        
        public static class Serializer {
            public static class Log {
                /// <summary>
                ///   Looks up a localized string similar to Current object: Not available.
                /// </summary>
                public static string ObjTextMask1 {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Current object: Not available");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Current object: Type: [{0}].
                /// </summary>
                public static string ObjTextMask2 {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Current object: Type: [{0}]");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Current object: ToString(): [{0}] Type: [{1}].
                /// </summary>
                public static string ObjTextMask3 {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Current object: ToString(): [{0}] Type: [{1}]");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Deserializing object xml node: [{0}] ({1})..
                /// </summary>
                public static string DeserializingObject {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Deserializing object xml node: [{0}] ({1}).");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Processing attribute [{0}] ({1})..
                /// </summary>
                public static string DeserializingProcessAttribute {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Processing attribute [{0}] ({1}).");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Deserializing array item index [{0}] ({1})..
                /// </summary>
                public static string DeserializingArrayItem {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Deserializing array item index [{0}] ({1}).");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Deserializing collection item with index [{0}], current xml node [{1}] ({2})..
                /// </summary>
                public static string DeserializingCollectionItem {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Deserializing collection item with index [{0}], current xml node [{1}] ({2}).");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Deserializing property [{0}], current xml node [{1}] ({2})..
                /// </summary>
                public static string DeserializingProperty {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Deserializing property [{0}], current xml node [{1}] ({2}).");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Serializing NULL..
                /// </summary>
                public static string SerializingNullObject {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Serializing NULL.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Serializing object, ToString(): [{0}], type: [{1}]..
                /// </summary>
                public static string SerializingObject {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Serializing object, ToString(): [{0}], type: [{1}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Serializing collection item with index: [{0}]..
                /// </summary>
                public static string SerializingCollectionItem {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Serializing collection item with index: [{0}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Serializing attribute: [{0}]..
                /// </summary>
                public static string SerializingAttribute {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Serializing attribute: [{0}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Serializing element: [{0}]..
                /// </summary>
                public static string SerializingElement {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Serializing element: [{0}].");
                    }
                }
            }
            
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Object [{0} Type: {1}] with reference [{2}] already exists in the dictionary, possibly serializable references to the same object exist in two different locations..
                /// </summary>
                public static string ObjectAlreadyAddedToReferences {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Object [{0} Type: {1}] with reference [{2}] already exists in the dictionary, possibly serializable references to the same object exist in two different locations.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Error during serialization:
                ///{0}.
                /// </summary>
                public static string SerializeError {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Error during serialization:\r\n{0}");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Error during deserialization:
                ///{0}.
                /// </summary>
                public static string DeserializeError {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Error during deserialization:\r\n{0}");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Property or field [{0}] of type [{1}] is serialized by content but it is null, Part:
                ///{2}.
                /// </summary>
                public static string ContentPropertyInPart {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Property or field [{0}] of type [{1}] is serialized by content but it is null, Part:\r\n{2}");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Target [{1}] of relationship in [{0}] is not found..
                /// </summary>
                public static string RelationshipCantBeResolved {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Target [{1}] of relationship in [{0}] is not found.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Relationship in [{0}] has no [Target] attribute..
                /// </summary>
                public static string RelationshipWithoutTarget {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Relationship in [{0}] has no [Target] attribute.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Relationship in [{0}] has no [Id] attribute..
                /// </summary>
                public static string RelationshipWithoutId {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Relationship in [{0}] has no [Id] attribute.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Relationship in [{0}] has invalid [Id] attribute..
                /// </summary>
                public static string RelationshipHasInvalidId {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Relationship in [{0}] has invalid [Id] attribute.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Part [{0}] for relationships [{1}] was not found..
                /// </summary>
                public static string PartForRelationshipsNotFound {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Part [{0}] for relationships [{1}] was not found.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Package&apos;s relationships [{0}] was not found..
                /// </summary>
                public static string PackageRelationshipsNotFound {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Package's relationships [{0}] was not found.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Package can contain only one relationship..
                /// </summary>
                public static string PackageCanContainsOnlyOneRelationship {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Package can contain only one relationship.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Alias [{0}] cannot be used for type [{1}], alias is already used..
                /// </summary>
                public static string AliasAlreadyUsed {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Alias [{0}] cannot be used for type [{1}], alias is already used.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Id [{0}] cannot be used for type [{1}], it is already used..
                /// </summary>
                public static string IdAlreadyUsed {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Id [{0}] cannot be used for type [{1}], it is already used.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Alias [{0}] cannot be used for type [{1}], this type already has registered alias..
                /// </summary>
                public static string TypeAlreadyAliased {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Alias [{0}] cannot be used for type [{1}], this type already has registered alias.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Type [{0}] has more than one field or property with C1ParentReferenceAttribute attribute..
                /// </summary>
                public static string ParentReference {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Type [{0}] has more than one field or property with C1ParentReferenceAttribute attribute.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Type has no parameterless constructor..
                /// </summary>
                public static string Constructor {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Type has no parameterless constructor.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Invalid XML content, XML stream position:
                ///{0}.
                /// </summary>
                public static string InvalidContent {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid XML content, XML stream position:\r\n{0}");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Inadmissible attribute [{0}] for property [{1}] of type [{2}]..
                /// </summary>
                public static string InadmissibleAttribute {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Inadmissible attribute [{0}] for property [{1}] of type [{2}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Property or field [{0}] of type [{1}] is an attribute, it cannot has the TypeSerialization..
                /// </summary>
                public static string TypeNameForAttribute {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Property or field [{0}] of type [{1}] is an attribute, it cannot has the TypeSerialization.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Element has a [type] attribute but its type cannot be resolved, value of [type] attribute: [{1}], XML stream position:
                ///{0}.
                /// </summary>
                public static string TypeAttributeResolving {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Element has a [type] attribute but its type cannot be resolved, value of [type] attribute: [{1}], XML stream position:\r\n{0}");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Invalid type specified in [type] attribute, value of [type] attribute: [{1}], XML stream position:
                ///{0}.
                /// </summary>
                public static string InvalidTypeAttribute {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid type specified in [type] attribute, value of [type] attribute: [{1}], XML stream position:\r\n{0}");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Unknown attribute [{0}] for type [{1}], XML stream position:
                ///{2}.
                /// </summary>
                public static string UnknownAttribute {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unknown attribute [{0}] for type [{1}], XML stream position:\r\n{2}");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Unknown element [{0}] for type [{1}], XML stream position:
                ///{2}.
                /// </summary>
                public static string UnknownElement {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unknown element [{0}] for type [{1}], XML stream position:\r\n{2}");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Cannot get the TypeConverter during deserialize the attribute [{0}] of type [{1}], XML stream position:
                ///{1}.
                /// </summary>
                public static string DeserializeAttributeGetTypeConverter {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot get the TypeConverter during deserialize the attribute [{0}] of type [{1}], XML stream position:\r\n{1}");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Exception during invoke TypeConverter attribute: [{0}], attribute&apos;s value: [{1}], type: [{2}], XML stream position:
                ///{3}
                ///Exception message: {4}.
                /// </summary>
                public static string DeserializeAttributeInvokeTypeConverter {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Exception during invoke TypeConverter attribute: [{0}], attribute's value: [{1}], type: [{2}], XML stream position:\r\n{3}\r\nException message: {4}");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to LineNumber: [{0}], LinePosition: [{1}], LocalName: [{2}].
                /// </summary>
                public static string XmlPositionMask {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "LineNumber: [{0}], LinePosition: [{1}], LocalName: [{2}]");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Cannot get the TypeConverter during deserialize the text of element [{0}] of type [{1}], XML stream position:
                ///{2}.
                /// </summary>
                public static string DeserializeElementTextGetTypeConverter {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot get the TypeConverter during deserialize the text of element [{0}] of type [{1}], XML stream position:\r\n{2}");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Exception during invoke TypeConverter element: [{0}], attribute&apos;s value: [{1}], type: [{2}], XML stream position:
                ///{3}
                ///Exception message: {4}.
                /// </summary>
                public static string DeserializeElementTextInvokeTypeConverter {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Exception during invoke TypeConverter element: [{0}], attribute's value: [{1}], type: [{2}], XML stream position:\r\n{3}\r\nException message: {4}");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Property or field [{0}] of type [{1}] is serialized by content but it is null, XML stream position:
                ///{2}.
                /// </summary>
                public static string ContentProperty {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Property or field [{0}] of type [{1}] is serialized by content but it is null, XML stream position:\r\n{2}");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Property or field [{0}] of type [{1}] has both attributes C1ReferenceAttribute and C1ReferenceDestAttribute, it is an error..
                /// </summary>
                public static string ReferenceAttributes {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Property or field [{0}] of type [{1}] has both attributes C1ReferenceAttribute and C1ReferenceDestAttribute, it is an error.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Property or field [{0}] of type [{1}] is serialized as attribute it cannot has a C1ReferenceDestAttribute attribute..
                /// </summary>
                public static string ReferenceDest {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Property or field [{0}] of type [{1}] is serialized as attribute it cannot has a C1ReferenceDestAttribute attribute.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Property or field [{0}] of type [{1}] is an array, it cannot has the C1ReferenceAttribute attribute..
                /// </summary>
                public static string ReferenceInArray {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Property or field [{0}] of type [{1}] is an array, it cannot has the C1ReferenceAttribute attribute.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Cannot resolve reference with code [{0}] while setting property [{1}] of object [{2}]..
                /// </summary>
                public static string ResolveReference {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot resolve reference with code [{0}] while setting property [{1}] of object [{2}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Cannot resolve reference with code [{0}] while add object to the [{1}] list..
                /// </summary>
                public static string ResolveReference2 {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot resolve reference with code [{0}] while add object to the [{1}] list.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Property of field [{0}] of type [{1}] is a value type it cannot has the C1ReferenceAttribute and C1ReferenceDestAttribute attributes..
                /// </summary>
                public static string ReferenceValueType {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Property of field [{0}] of type [{1}] is a value type it cannot has the C1ReferenceAttribute and C1ReferenceDestAttribute attributes.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Cannot create an element [{0}] its type is unknown, XML stream position:
                ///{1}.
                /// </summary>
                public static string CantCreateElementItsTypeUnknown {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot create an element [{0}] its type is unknown, XML stream position:\r\n{1}");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Attribute [{0}] of type [{1}] cannot be serialized in different part..
                /// </summary>
                public static string AttributeCantBeSerializedInDifferentPart {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Attribute [{0}] of type [{1}] cannot be serialized in different part.");
                    }
                }
            }
        }
        
        public static class PageColumnDef {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to The column width should be specified as auto or in absolute units..
                /// </summary>
                public static string InvalidWidth {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The column width should be specified as auto or in absolute units.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to The column spacing should be specified in absolute units..
                /// </summary>
                public static string InvalidSpacing {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The column spacing should be specified in absolute units.");
                    }
                }
            }
        }
        
        public static class C1PageSettings {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Invalid PaperKind with code {0}..
                /// </summary>
                public static string InvalidPaperKind {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid PaperKind with code {0}.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Cannot build PageSettings object from C1PageSettings, the [{0}] property is specified as [{1}] and cannot be converted to hundredths of an inch..
                /// </summary>
                public static string InvalidUnits {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot build PageSettings object from C1PageSettings, the [{0}] property is specified as [{1}] and cannot be converted to hundredths of an inch.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Size in C1PageSettings cannot be specified as [{0}], it should be specified in absolute units..
                /// </summary>
                public static string InvalidSize {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Size in C1PageSettings cannot be specified as [{0}], it should be specified in absolute units.");
                    }
                }
            }
        }
        
        public static class RenderC1Printable {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Object does not implement IC1Printable interface..
                /// </summary>
                public static string NoIC1Printable {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Object does not implement IC1Printable interface.");
                    }
                }
            }
        }
        
        public static class ImageExporter {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to ImageExporter can only export one page to stream..
                /// </summary>
                public static string OnlyOnePageCanBeExportedInStream {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "ImageExporter can only export one page to stream.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Cannot find the ExportProvider, unknown image format..
                /// </summary>
                public static string UnknownImageFormat {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot find the ExportProvider, unknown image format.");
                    }
                }
            }
        }
        
        public static class RenderTocItem {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to The [{0}] object cannot be a parent for RenderTocItem. Only RenderToc can contains the RenderTocItem..
                /// </summary>
                public static string InvalidParent {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The [{0}] object cannot be a parent for RenderTocItem. Only RenderToc can contains the RenderTocItem.");
                    }
                }
            }
        }
        
        public static class RenderSection {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Object [{0}] cannot be a child of a RenderSection. Only RenderField objects can be children of a RenderSection..
                /// </summary>
                public static string InvalidChild {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Object [{0}] cannot be a child of a RenderSection. Only RenderField objects can be children of a RenderSection.");
                    }
                }
            }
        }
        
        public static class RenderToc {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to The [{0}] object cannot be a child of RenderToc. Only RenderTocItem objects can be children for RenderToc..
                /// </summary>
                public static string InvalidChild {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The [{0}] object cannot be a child of RenderToc. Only RenderTocItem objects can be children for RenderToc.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Only absolute units can be specified as LevelSpacing, [{0}] cannot be used..
                /// </summary>
                public static string InvalidLineSpacing {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Only absolute units can be specified as LevelSpacing, [{0}] cannot be used.");
                    }
                }
            }
        }
        
        public static class TabPosition {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to The tab position cannot be specified as auto..
                /// </summary>
                public static string AutoPosition {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The tab position cannot be specified as auto.");
                    }
                }
            }
        }
        
        public static class RenderInputBase {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to RenderInputBase object and its descendants do not support splitting..
                /// </summary>
                public static string SplittingNotSupported {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "RenderInputBase object and its descendants do not support splitting.");
                    }
                }
            }
        }
        
        public static class EmbeddedFont {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to The font [{0}] was not found and cannot be embedded..
                /// </summary>
                public static string UnknownFont {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The font [{0}] was not found and cannot be embedded.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to The FontFamily object for embedded font [{0}] cannot be built because the font was added on this system..
                /// </summary>
                public static string NotLoaded {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The FontFamily object for embedded font [{0}] cannot be built because the font was added on this system.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to The font with name [{0}] already installed by another document so the document may be displayed with distortion..
                /// </summary>
                public static string DuplicateFontNameWarning {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The font with name [{0}] already installed by another document so the document may be displayed with distortion.");
                    }
                }
            }
        }
        
        public static class EmbeddedFontCollection {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Font [{0}, CharSet: {1}, Bold: {2}, Italic: {3}] already exists in the collection..
                /// </summary>
                public static string FontAlreadyExists {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Font [{0}, CharSet: {1}, Bold: {2}, Italic: {3}] already exists in the collection.");
                    }
                }
            }
        }
        
        public static class RenderShapeBase {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to The coordinate of specified type is not supported..
                /// </summary>
                public static string InvalidTypeOfCoord {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The coordinate of specified type is not supported.");
                    }
                }
            }
        }
        
        public static class Dictionary {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to DictionaryItem with name [{0}] already exists..
                /// </summary>
                public static string NameAlreadyExists {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "DictionaryItem with name [{0}] already exists.");
                    }
                }
            }
        }
        
        public static class DictionaryItem {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Name of DictionaryItem cannot be null or empty..
                /// </summary>
                public static string NameCantBeNullOrEmpty {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Name of DictionaryItem cannot be null or empty.");
                    }
                }
            }
        }
        
        public static class Page {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Page is not resolved..
                /// </summary>
                public static string PageIsNotResolved {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Page is not resolved.");
                    }
                }
            }
        }
        
        public static class Tag {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Name of tag cannot be null or empty..
                /// </summary>
                public static string Name {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Name of tag cannot be null or empty.");
                    }
                }
            }
        }
        
        public static class TagSys {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Name of system tag [{0}] cannot be changed..
                /// </summary>
                public static string NameCantBeChanged {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Name of system tag [{0}] cannot be changed.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Value of system tag [{0}] cannot be changed..
                /// </summary>
                public static string ValueCantBeChanged {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Value of system tag [{0}] cannot be changed.");
                    }
                }
            }
        }
        
        public static class OwnedCollection {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to The added item already has an owner..
                /// </summary>
                public static string ItemAlreadyHasOwner {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The added item already has an owner.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to The object does not belong to the collection..
                /// </summary>
                public static string ItemIsNotInCollection {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The object does not belong to the collection.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Item of type [{0}] cannot be added to the collection, item must be derived from [{1}]..
                /// </summary>
                public static string InvalidItemType {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Item of type [{0}] cannot be added to the collection, item must be derived from [{1}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Item of OwnedCollection does not support ICloneable interface..
                /// </summary>
                public static string ItemIsNotCloneable {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Item of OwnedCollection does not support ICloneable interface.");
                    }
                }
            }
        }
        
        public static class C1DBrush {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Unknown type of brush: [{0}]..
                /// </summary>
                public static string UnknownBrushType {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unknown type of brush: [{0}].");
                    }
                }
            }
        }
        
        public static class Style {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Transparency value should be between 0 and 100..
                /// </summary>
                public static string Transparency {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Transparency value should be between 0 and 100.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Value [{0}] ({1}) cannot be assigned to Style property [{2}] of type [{3}]..
                /// </summary>
                public static string InvalidExprValue {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Value [{0}] ({1}) cannot be assigned to Style property [{2}] of type [{3}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Spacing or Padding specified as [{0}] while it must be specified in absolute units..
                /// </summary>
                public static string OffsetNotAbs {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Spacing or Padding specified as [{0}] while it must be specified in absolute units.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to RadiusX or RadiusY is specified as [{0}] while it must be specified in absolute units..
                /// </summary>
                public static string RadiusNotAbs {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "RadiusX or RadiusY is specified as [{0}] while it must be specified in absolute units.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Shadow.Distance specified as [{0}] while it must be specified in absolute units..
                /// </summary>
                public static string DistanceNotAbs {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Shadow.Distance specified as [{0}] while it must be specified in absolute units.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to CharSpacing specified as [{0}] while it must be specified in absolute units..
                /// </summary>
                public static string CharSpacingNotAbs {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "CharSpacing specified as [{0}] while it must be specified in absolute units.");
                    }
                }
            }
        }
        
        public static class LineDef {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Width of LineDef object defined as [{0}] but it must be specified in absolute units..
                /// </summary>
                public static string WidthNotAbs {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Width of LineDef object defined as [{0}] but it must be specified in absolute units.");
                    }
                }
            }
        }
        
        public static class TableVectorGroup {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Page header already defined..
                /// </summary>
                public static string PageHeaderDefinedAlready {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Page header already defined.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Page footer already defined..
                /// </summary>
                public static string PageFooterDefinedAlready {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Page footer already defined.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Column header already defined..
                /// </summary>
                public static string ColumnHeaderDefinedAlready {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Column header already defined.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Column footer already defined..
                /// </summary>
                public static string ColumnFooterDefinedAlready {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Column footer already defined.");
                    }
                }
            }
        }
        
        public static class RenderTableFragment {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Table has autowidth and fixed columns, this situation cannot be resolved, all fixed columns were processed as auto..
                /// </summary>
                public static string FixedColumnsWithAutoWidth {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Table has autowidth and fixed columns, this situation cannot be resolved, all fixed columns were processed as auto.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Table has fixed width and auto columns, this situation cannot be resolved, all auto columns were processed as fixed..
                /// </summary>
                public static string NotAutoTableWidthWithAutoColumns {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Table has fixed width and auto columns, this situation cannot be resolved, all auto columns were processed as fixed.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Table has autoheight and fixed rows, this situation cannot be resolved, all fixed rows were processed as auto..
                /// </summary>
                public static string FixedRowsWithAutoHeight {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Table has autoheight and fixed rows, this situation cannot be resolved, all fixed rows were processed as auto.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Table has fixed height and auto rows, this situation cannot be resolved, all auto rows were processed as fixed..
                /// </summary>
                public static string NotAutoTableHeightWithAutoRows {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Table has fixed height and auto rows, this situation cannot be resolved, all auto rows were processed as fixed.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Table contains fixed and auto rows and fixed and auto columns, this situation cannot be resolved so SizingMode of all auto columns was set to Auto (because table has auto width)..
                /// </summary>
                public static string FixedAndAutoRowsAndColumnsColumnsToFixed {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Table contains fixed and auto rows and fixed and auto columns, this situation cannot be resolved so SizingMode of all auto columns was set to Auto (because table has auto width).");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Size of row or column of table depends on table size but this size specified as auto. Parent size used as width or height of table..
                /// </summary>
                public static string CyclicReferenceInTable {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Size of row or column of table depends on table size but this size specified as auto. Parent size used as width or height of table.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Table has no visible columns..
                /// </summary>
                public static string HasNoVisibleColumns {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Table has no visible columns.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Table has no visible rows..
                /// </summary>
                public static string HasNoVisibleRows {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Table has no visible rows.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Width of table is not equal to the sum of the columns&apos; widths..
                /// </summary>
                public static string WidthOfTableNotEqualToTotalColumnWidth {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Width of table is not equal to the sum of the columns' widths.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Height of table is not equal to the sum of the rows&apos; heights..
                /// </summary>
                public static string HeightOfTableNotEqualToTotalRowHeight {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Height of table is not equal to the sum of the rows' heights.");
                    }
                }
            }
        }
        
        public static class TableVectorCollection {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Object with number [{0}] already exists..
                /// </summary>
                public static string NumberAlreadyExists {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Object with number [{0}] already exists.");
                    }
                }
            }
        }
        
        public static class TableCell {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Value [{0}] is incorrect for RenderCell.SpanCols property it cannot be less than 1..
                /// </summary>
                public static string SpanCols {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Value [{0}] is incorrect for RenderCell.SpanCols property it cannot be less than 1.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Value [{0}] is incorrect for RenderCell.SpanRows property it cannot be less than 1..
                /// </summary>
                public static string SpanRows {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Value [{0}] is incorrect for RenderCell.SpanRows property it cannot be less than 1.");
                    }
                }
            }
        }
        
        public static class TableCellCollection {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Cell with coordinates {0}, {1} already exists..
                /// </summary>
                public static string NumbersAlreadyExists {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cell with coordinates {0}, {1} already exists.");
                    }
                }
            }
        }
        
        public static class RenderArea {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Cannot resolve dimension of RenderArea specified as &quot;auto&quot;, zero value was used..
                /// </summary>
                public static string CantResolveAutoDimension {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot resolve dimension of RenderArea specified as \"auto\", zero value was used.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Only a child object of the RenderArea can be specified as its header..
                /// </summary>
                public static string OnlyChildCanBeHeader {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Only a child object of the RenderArea can be specified as its header.");
                    }
                }
            }
        }
        
        public static class StyleCollection {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to StyleCollection object has no owner..
                /// </summary>
                public static string NoOwner {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "StyleCollection object has no owner.");
                    }
                }
            }
        }
        
        public static class LengthExpCompiler {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Unknown object in expression, object type: [{0}]..
                /// </summary>
                public static string UnknownObjectInExpression {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unknown object in expression, object type: [{0}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to The length [{0}] cannot be resolved..
                /// </summary>
                public static string InvalidLength {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The length [{0}] cannot be resolved.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Invalid expression..
                /// </summary>
                public static string InvalidExpression {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid expression.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Parameter without function, position [{0}]..
                /// </summary>
                public static string ParameterWithoutFunction {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Parameter without function, position [{0}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Unknown operator [{0}], position [{1}]..
                /// </summary>
                public static string UnknownOperation {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unknown operator [{0}], position [{1}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Unknown unary operator [{0}], position [{1}]..
                /// </summary>
                public static string UnknownUnaryOperation {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unknown unary operator [{0}], position [{1}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Unknown function [{0}], position [{1}]..
                /// </summary>
                public static string UnknownFunction {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unknown function [{0}], position [{1}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Invalid brackets..
                /// </summary>
                public static string InvalidBrackets {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid brackets.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Invalid number of operands for operation [{0}], available: [{1}], must be: [{2}]..
                /// </summary>
                public static string InvalidNumberOfOperationOperands {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid number of operands for operation [{0}], available: [{1}], must be: [{2}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Invalid type of operand for operation: [{0}], operand: {1}({2})..
                /// </summary>
                public static string InvalidUnaryOperationOperandType {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid type of operand for operation: [{0}], operand: {1}({2}).");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Invalid type of operand for operation: [{0}], operand1: {1}({2}), operand2: {3}({4})..
                /// </summary>
                public static string InvalidOperationOperandType {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid type of operand for operation: [{0}], operand1: {1}({2}), operand2: {3}({4}).");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Error during executing of function [{0}], count of parameters: [{1}]..
                /// </summary>
                public static string ErrorInFunction {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Error during executing of function [{0}], count of parameters: [{1}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Value of identificator [{0}] cannot be calculated..
                /// </summary>
                public static string InvalidIdent {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Value of identificator [{0}] cannot be calculated.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Invalid number [{0}], position: [{1}]..
                /// </summary>
                public static string InvalidNumber {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid number [{0}], position: [{1}].");
                    }
                }
            }
        }
        
        public static class RenderFragment {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Other object has initialized the resolving of &quot;child dimension&quot; of this object, possible cyclic reference. Requested dimension: [{0}]..
                /// </summary>
                public static string ChildCoordOrSizeRequested {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Other object has initialized the resolving of \"child dimension\" of this object, possible cyclic reference. Requested dimension: [{0}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Only X, Y, Width and Height of object can be specified as auto..
                /// </summary>
                public static string DimensionCantBeAuto {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Only X, Y, Width and Height of object can be specified as auto.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Reference [{0}] cannot be resolved, default dimension cannot be translated to real dimension..
                /// </summary>
                public static string DefaultDimension {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Reference [{0}] cannot be resolved, default dimension cannot be translated to real dimension.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Dimension [{0}] cannot be resolved (reference: [{1}]). Invalid reference..
                /// </summary>
                public static string InvalidReference {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Dimension [{0}] cannot be resolved (reference: [{1}]). Invalid reference.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Dimension [{0}] cannot be resolved (reference: [{1}]). Current column is null, the current page was used..
                /// </summary>
                public static string CurrentColumnIsNull {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Dimension [{0}] cannot be resolved (reference: [{1}]). Current column is null, the current page was used.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Dimension [{0}] cannot be resolved (reference: [{1}]). Column number is to big, the last column was used..
                /// </summary>
                public static string ColumnNoIsInvalid {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Dimension [{0}] cannot be resolved (reference: [{1}]). Column number is to big, the last column was used.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Dimension [{0}] cannot be resolved (reference: [{1}]). Page number is invalid, the current page was used..
                /// </summary>
                public static string PageNoIsInvalid {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Dimension [{0}] cannot be resolved (reference: [{1}]). Page number is invalid, the current page was used.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Dimension [{0}] cannot be resolved (reference: [{1}]). Page index is invalid, the current page was used..
                /// </summary>
                public static string PageIndexIsInvalid {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Dimension [{0}] cannot be resolved (reference: [{1}]). Page index is invalid, the current page was used.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Dimension [{0}] cannot be resolved (reference: [{1}]). Object with name [{2}] is not found..
                /// </summary>
                public static string NameNotFound {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Dimension [{0}] cannot be resolved (reference: [{1}]). Object with name [{2}] is not found.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Dimension [{0}] cannot be resolved (reference: [{1}]). Object with index [{2}] is not found..
                /// </summary>
                public static string IndexNotFound {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Dimension [{0}] cannot be resolved (reference: [{1}]). Object with index [{2}] is not found.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Dimension [{0}] cannot be resolved (reference [{1}]. Object cannot refers to dimension [{2}] of [{3}]..
                /// </summary>
                public static string DimensionCantBeReferenced {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Dimension [{0}] cannot be resolved (reference [{1}]. Object cannot refers to dimension [{2}] of [{3}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Dimension [{0}] cannot be resolved (reference: [{1}]). Invalid expression. Details: [{2}].
                /// </summary>
                public static string InvalidExpression {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Dimension [{0}] cannot be resolved (reference: [{1}]). Invalid expression. Details: [{2}]");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Dimension [{0}] cannot be resolved (reference: [{1}]). Cyclic reference detected..
                /// </summary>
                public static string CyclicReference {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Dimension [{0}] cannot be resolved (reference: [{1}]). Cyclic reference detected.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Dimension [{0}] cannot be resolved (reference: [{1}]). Spacing, padding or border can be specified in absolute units only..
                /// </summary>
                public static string OffsetNotAbs {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Dimension [{0}] cannot be resolved (reference: [{1}]). Spacing, padding or border can be specified in absolute units only.");
                    }
                }
            }
        }
        
        public static class PageAreaTitle {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Height defined as [{0}] but it can be specified as auto or in absolute units only. Default Unit.Auto value was used..
                /// </summary>
                public static string Height {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Height defined as [{0}] but it can be specified as auto or in absolute units only. Default Unit.Auto value was used.");
                    }
                }
            }
        }
        
        public static class PageArea {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Spacing of column defined as [{0}] but it can be specified in absolute units only. This value was ignored and [{1}] used..
                /// </summary>
                public static string ColumnSpacingNotAbs {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Spacing of column defined as [{0}] but it can be specified in absolute units only. This value was ignored and [{1}] used.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Width of column defined as [{0}] but it can be specified as auto or in absolute units only. This value was ignored and Unit.Auto used..
                /// </summary>
                public static string ColumnWidth {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Width of column defined as [{0}] but it can be specified as auto or in absolute units only. This value was ignored and Unit.Auto used.");
                    }
                }
            }
        }
        
        public static class RenderRichText {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to RenderRichText does not support AutoWidth..
                /// </summary>
                public static string AutoWidthIsNotSupported {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "RenderRichText does not support AutoWidth.");
                    }
                }
            }
        }
        
        public static class PageCollection {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Page with logical coordinates ({0}, {1}) already exists..
                /// </summary>
                public static string PageAlreadyExists {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Page with logical coordinates ({0}, {1}) already exists.");
                    }
                }
            }
        }
        
        public static class ResolvedInfo {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to LeftTopPageArea not resolved..
                /// </summary>
                public static string LeftTopPageAreaNotResolved {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "LeftTopPageArea not resolved.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to RightBottomPageArea not resolved..
                /// </summary>
                public static string RightBottomPageAreaNotResolved {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "RightBottomPageArea not resolved.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Dimension [{0}] is not resolved..
                /// </summary>
                public static string DimensionNotResolved {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Dimension [{0}] is not resolved.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Unsupported dimension: [{0}]..
                /// </summary>
                public static string UnsupportedDimension {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unsupported dimension: [{0}].");
                    }
                }
            }
        }
        
        public static class DocumentTitle {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Page layout cannot be changed within Page header, page footer, watermark or overlay, action was ignored..
                /// </summary>
                public static string DoLayoutChange {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Page layout cannot be changed within Page header, page footer, watermark or overlay, action was ignored.");
                    }
                }
            }
        }
        
        public static class DocumentBody {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to RenderObject is already resolved..
                /// </summary>
                public static string RenderObjectAlreadyResolved {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "RenderObject is already resolved.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to The DataBinding cannot be specified for RenderParagraph used in RenderInlineBegin(...), RenderInlineXXX(...) methods..
                /// </summary>
                public static string DataBindingWithInline {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The DataBinding cannot be specified for RenderParagraph used in RenderInlineBegin(...), RenderInlineXXX(...) methods.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to The auto position of object cannot be calculated by the DocumentBody object..
                /// </summary>
                public static string GetChildAutoPos {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The auto position of object cannot be calculated by the DocumentBody object.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to The height of page is changed during splitting of object [{0}] horizontally..
                /// </summary>
                public static string HeightOfPageChangedDuringSplittingHorz {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The height of page is changed during splitting of object [{0}] horizontally.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to The count of columns is changed during splitting of object [{0}] horizontally..
                /// </summary>
                public static string ColumnsCountChangedDuringSplittingHorz {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The count of columns is changed during splitting of object [{0}] horizontally.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to The width of page is changed during splitting of object [{0}] vertically and horizontally..
                /// </summary>
                public static string WidthOfPageChangedDuringSplittingVertHorz {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The width of page is changed during splitting of object [{0}] vertically and horizontally.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to The count of columns is changed during splitting of object [{0}] vertically and horizontally..
                /// </summary>
                public static string ColumnsCountChangedDuringSplittingVertHorz {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The count of columns is changed during splitting of object [{0}] vertically and horizontally.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Current stacking is [{0}], new line can be started only in inline flow..
                /// </summary>
                public static string NewInlineLineCanBeUsedOnlyInInlineFlow {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Current stacking is [{0}], new line can be started only in inline flow.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Only objects with auto height can be re-resolved (when page settings is changed on vertical splitting)..
                /// </summary>
                public static string ReresolvingOfNonAutoHeightObject {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Only objects with auto height can be re-resolved (when page settings is changed on vertical splitting).");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Object cannot be rendered with RenderBlock() method, its coordinares are not auto..
                /// </summary>
                public static string RenderBlock {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Object cannot be rendered with RenderBlock() method, its coordinares are not auto.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Coordinates of object cannot be auto when RenderDirect() method is used..
                /// </summary>
                public static string RenderDirect {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Coordinates of object cannot be auto when RenderDirect() method is used.");
                    }
                }
            }
        }
        
        public static class ResolvedPage {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Width of page defined as [{0}] but it must be specified in absolute units..
                /// </summary>
                public static string PageWidthNotAbs {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Width of page defined as [{0}] but it must be specified in absolute units.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Height of page defined as [{0}] but it must be specified in absolute units..
                /// </summary>
                public static string PageHeightNotAbs {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Height of page defined as [{0}] but it must be specified in absolute units.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Left margin of page defined as [{0}] but it must be specified in absolute units..
                /// </summary>
                public static string LeftMarginNotAbs {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Left margin of page defined as [{0}] but it must be specified in absolute units.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Top margin of page defined as [{0}] but it must be specified in absolute units..
                /// </summary>
                public static string TopMarginNotAbs {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Top margin of page defined as [{0}] but it must be specified in absolute units.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Right margin of page defined as [{0}] but it must be specified in absolute units..
                /// </summary>
                public static string RightMarginNotAbs {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Right margin of page defined as [{0}] but it must be specified in absolute units.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Bottom margin of page defined as [{0}] but it must be specified in absolute units..
                /// </summary>
                public static string BottomMarginNotAbs {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Bottom margin of page defined as [{0}] but it must be specified in absolute units.");
                    }
                }
            }
        }
        
        public static class Unit {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Length [{0}] cannot be represented as number..
                /// </summary>
                public static string ValueIsNotNumber {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Length [{0}] cannot be represented as number.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Unit structure cannot be created from null..
                /// </summary>
                public static string CantBuildUnitFromNull {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unit structure cannot be created from null.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Unit structure cannot be created from object of type [{0}]..
                /// </summary>
                public static string CantBuildUnitFromType {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unit structure cannot be created from object of type [{0}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Unit is not absolute..
                /// </summary>
                public static string UnitIsNotAbs {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unit is not absolute.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Cannot convert value to pixels..
                /// </summary>
                public static string CantConvertToPixels {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot convert value to pixels.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Cannot convert value from pixels..
                /// </summary>
                public static string CantConvertFromPixels {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot convert value from pixels.");
                    }
                }
            }
        }
        
        public static class LengthBase {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to LengthBase cannot be created from an empty string..
                /// </summary>
                public static string EmptyString {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "LengthBase cannot be created from an empty string.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to LengthAbs cannot be created from [{0}]..
                /// </summary>
                public static string ParseLengthAbsInvalidString {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "LengthAbs cannot be created from [{0}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to LengthAbs cannot be created from [{0}], unsupported units [{1}]..
                /// </summary>
                public static string ParseLengthAbsUnsupportedUnits {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "LengthAbs cannot be created from [{0}], unsupported units [{1}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to LengthRef cannot be created from string: [{0}]..
                /// </summary>
                public static string ParseLengthRefInvalidString {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "LengthRef cannot be created from string: [{0}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to LengthExp cannot be created from string: [{0}]. Error: [{1}]..
                /// </summary>
                public static string ParseLengthExpInvalidString {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "LengthExp cannot be created from string: [{0}]. Error: [{1}].");
                    }
                }
            }
        }
        
        public static class Utils {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to UnitTypeEnum.Default cannot be converted to twips..
                /// </summary>
                public static string DefaultToTwips {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "UnitTypeEnum.Default cannot be converted to twips.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Twips cannot be converted to UnitTypeEnum.Default..
                /// </summary>
                public static string TwipsToDefault {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Twips cannot be converted to UnitTypeEnum.Default.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Unsupported unit of measurement: [{0}]..
                /// </summary>
                public static string UnsupportedUnits {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unsupported unit of measurement: [{0}].");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to [{0}] cannot be converted to GraphicsUnit..
                /// </summary>
                public static string UnitTypeEnumToGraphicsUnit {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "[{0}] cannot be converted to GraphicsUnit.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to [{0}] cannot be converted to UnitTypeEnum..
                /// </summary>
                public static string GraphicsUnitToUnitTypeEnum {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "[{0}] cannot be converted to UnitTypeEnum.");
                    }
                }
            }
        }
        
        public static class RenderObject {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to [{0}] cannot be used as a coordinate of an object because it uses &apos;auto&apos; in the expression..
                /// </summary>
                public static string InvalidCoordWithAuto {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "[{0}] cannot be used as a coordinate of an object because it uses 'auto' in the expression.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to KeepTogether property cannot be set to the current object..
                /// </summary>
                public static string CantBeKeepTogetherWithSelf {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "KeepTogether property cannot be set to the current object.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Object assigned to KeepTogether property must have the same parent as the current object..
                /// </summary>
                public static string KeepTogetherObjectsShouldHaveSameParent {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Object assigned to KeepTogether property must have the same parent as the current object.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Width and Height parameters of CalcSize(...) method should be specified in absolute units or as auto..
                /// </summary>
                public static string InvalidParameterForCalcSize {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Width and Height parameters of CalcSize(...) method should be specified in absolute units or as auto.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to RenderObject [{0}] has no fragments..
                /// </summary>
                public static string ObjectHasNoFragments {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "RenderObject [{0}] has no fragments.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to To calculate the auto sizes of object add it to the document..
                /// </summary>
                public static string AutoSizeWithNoDocument {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "To calculate the auto sizes of object add it to the document.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Auto sizes cannot be calculated for resolved object..
                /// </summary>
                public static string AutoSizeWithGenerated {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Auto sizes cannot be calculated for resolved object.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to Data binding defined for object in cell of table, this data binding was ignored..
                /// </summary>
                public static string DataBindingInCell {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Data binding defined for object in cell of table, this data binding was ignored.");
                    }
                }
                
                /// <summary>
                ///   Looks up a localized string similar to RenderBarCode.BarCodeType cannot be set to BarCodeType.None..
                /// </summary>
                public static string InvalidBarCodeNone {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "RenderBarCode.BarCodeType cannot be set to BarCodeType.None.");
                    }
                }
            }
        }
        
        public static class NamedCollection {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to Item with name [{0}] already exists..
                /// </summary>
                public static string NameAlreadyExists {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Item with name [{0}] already exists.");
                    }
                }
            }
        }
        
        public static class C1RichText {
            public static class Errors {
                /// <summary>
                ///   Looks up a localized string similar to RTF text is not valid..
                /// </summary>
                public static string InvalidRtfText {
                    get {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "RTF text is not valid.");
                    }
                }
            }
        }
    }
}
