namespace C1.Silverlight.BarCode.Resources {
    // このクラスは StronglyTypedResourceBuilder によって自動生成されました
    // クラスを再生成するには、/str オプションを指定して ResGen を実行するか、または Visual Studio プロジェクトを再ビルド
    // します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public partial class C1_Silverlight_BarCode: global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode> {
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string Error_BadValue {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_BadValue", resourceCulture);
            }
        }
        
        public static string Error_Code49GroupNo {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_Code49GroupNo", resourceCulture);
            }
        }
        
        public static string Error_ConvertBitmapStrideError {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_ConvertBitmapStrideError", resourceCulture);
            }
        }
        
        public static string Error_DataMatrixFileIdentifier {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_DataMatrixFileIdentifier", resourceCulture);
            }
        }
        
        public static string Error_DataMatrixStructureNumber {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_DataMatrixStructureNumber", resourceCulture);
            }
        }
        
        public static string Error_InvalidStructureNumberDM {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_InvalidStructureNumberDM", resourceCulture);
            }
        }

        public static string Error_InternalErrorAtoL {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_InternalErrorAtoL", resourceCulture);
            }
        }

        public static string Error_InternalErrorPDF417CodeConv {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_InternalErrorPDF417CodeConv", resourceCulture);
            }
        }

        public static string Error_MicroPDF417CompactionMode {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_MicroPDF417CompactionMode", resourceCulture);
            }
        }

        public static string Error_MicroPDF417FileID {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_MicroPDF417FileID", resourceCulture);
            }
        }

        public static string Error_MicroPDF417SegmentCount {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_MicroPDF417SegmentCount", resourceCulture);
            }
        }

        public static string Error_MicroPDF417SegmentIndex {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_MicroPDF417SegmentIndex", resourceCulture);
            }
        }

        public static string Error_MicroPDF417SegmentIndexCount {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_MicroPDF417SegmentIndexCount", resourceCulture);
            }
        }

        public static string Error_NoMoreConnection {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_NoMoreConnection", resourceCulture);
            }
        }

        public static string Error_NoMoreGroup {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_NoMoreGroup", resourceCulture);
            }
        }

        public static string Error_NotHaveValue {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_NotHaveValue", resourceCulture);
            }
        }

        public static string Error_OverConnection {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_OverConnection", resourceCulture);
            }
        }

        public static string Error_ParameterError {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_ParameterError", resourceCulture);
            }
        }

        public static string Error_PDF417Col {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_PDF417Col", resourceCulture);
            }
        }

        public static string Error_PDF417ErrorLevel {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_PDF417ErrorLevel", resourceCulture);
            }
        }

        public static string Error_PDF417Row {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_PDF417Row", resourceCulture);
            }
        }

        public static string Error_QRCodeConnectionNo {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_QRCodeConnectionNo", resourceCulture);
            }
        }

        public static string Error_QRCodeModel1Version {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_QRCodeModel1Version", resourceCulture);
            }
        }

        public static string Error_QRCodeModel2Version {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_QRCodeModel2Version", resourceCulture);
            }
        }
        public static string Error_RSSExpandedStackedCount {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_RSSExpandedStackedCount", resourceCulture);
            }
        }

        public static string Error_TooBigValue {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_TooBigValue", resourceCulture);
            }
        }

        public static string Error_ValueError {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Error_ValueError", resourceCulture);
            }
        }
        
        public static string Exception_Incorrect_Brisaren28_Selector {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Exception_Incorrect_Brisaren28_Selector", resourceCulture);
            }
        }
        
        public static string Exception_Incorrect_Data_Length {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("Exception_Incorrect_Data_Length", resourceCulture);
            }
        }
        
        public static string ModuleSizeMustBePositive {
            get {
                return global::C1.Silverlight.Resources.Common<C1_Silverlight_BarCode>.ResourceManager.GetString("ModuleSizeMustBePositive", resourceCulture);
            }
        }
    }
}
