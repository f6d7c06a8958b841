namespace C1.Silverlight.SpellChecker.Resources {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class C1_Silverlight_SpellChecker : C1.Silverlight.Resources.Common<C1_Silverlight_SpellChecker> {
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string add {
            get {
                return ResourceManager.GetString("add", resourceCulture);
            }
        }
        
        public static string addHead {
            get {
                return ResourceManager.GetString("addHead", resourceCulture);
            }
        }
        
        public static string cancel {
            get {
                return ResourceManager.GetString("cancel", resourceCulture);
            }
        }
        
        public static string change {
            get {
                return ResourceManager.GetString("change", resourceCulture);
            }
        }
        
        public static string changeAll {
            get {
                return ResourceManager.GetString("changeAll", resourceCulture);
            }
        }
        
        public static string changeTo {
            get {
                return ResourceManager.GetString("changeTo", resourceCulture);
            }
        }
        
        public static string delete {
            get {
                return ResourceManager.GetString("delete", resourceCulture);
            }
        }
        
        public static string ignore {
            get {
                return ResourceManager.GetString("ignore", resourceCulture);
            }
        }
        
        public static string ignoreAll {
            get {
                return ResourceManager.GetString("ignoreAll", resourceCulture);
            }
        }
        
        public static string noSuggestions {
            get {
                return ResourceManager.GetString("noSuggestions", resourceCulture);
            }
        }
        
        public static string notInDictionary {
            get {
                return ResourceManager.GetString("notInDictionary", resourceCulture);
            }
        }
        
        public static string remove {
            get {
                return ResourceManager.GetString("remove", resourceCulture);
            }
        }
        
        public static string repeatedWord {
            get {
                return ResourceManager.GetString("repeatedWord", resourceCulture);
            }
        }
        
        public static string spelling {
            get {
                return ResourceManager.GetString("spelling", resourceCulture);
            }
        }
        
        public static string suggest {
            get {
                return ResourceManager.GetString("suggest", resourceCulture);
            }
        }
        
        public static string suggestions {
            get {
                return ResourceManager.GetString("suggestions", resourceCulture);
            }
        }
        
        public static string title {
            get {
                return ResourceManager.GetString("title", resourceCulture);
            }
        }
    }
}
