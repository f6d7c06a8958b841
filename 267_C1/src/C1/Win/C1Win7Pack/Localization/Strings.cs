namespace C1.Win.C1Win7Pack.Localization
{
    /// <summary>
    /// Run-time messages and captions of the components; each getter resolves its localized string
    /// through its own method identity, with the given text as the fallback (as DesignStrings does).
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static class Strings
    {
        public static string AppIDNotSpecified
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The application user model ID is not specified: set WindowAppID or ProcessAppID.");
            }
        }

        public static string ItemAlreadyAdded
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The item '{0}' is already added.");
            }
        }

        public static string ItemDoesNotDeriveFrom
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The item does not derive from {0}.");
            }
        }

        public static string MustBeGreaterOrEqual
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Value {0} of '{1}' must be greater than or equal to {2}.");
            }
        }

        public static string MustBeLessOrEqual
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Value {0} of '{1}' must be less than or equal to {2}.");
            }
        }

        public static string MustBePositive
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "'{0}' must be positive.");
            }
        }

        public static string NoFileExists
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The file '{0}' does not exist.");
            }
        }

        public static string NullOrEmptyArgument
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The argument is null or empty.");
            }
        }

        public static class Misc
        {
            public static string ButtonX
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Button{0}");
                }
            }

            public static string Cancel
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cancel");
                }
            }

            public static string Close
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Close");
                }
            }

            public static string CustomButtonText
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Custom Button {0}");
                }
            }

            public static string ErrorItem
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(Error)");
                }
            }

            public static string FirstItem
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(First)");
                }
            }

            public static string No
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "No");
                }
            }

            public static string NoneItem
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(None)");
                }
            }

            public static string OK
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "OK");
                }
            }

            public static string RadioSpaceX
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Radio {0}");
                }
            }

            public static string RadioX
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Radio{0}");
                }
            }

            public static string Retry
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Retry");
                }
            }

            public static string Yes
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Yes");
                }
            }
        }
    }
}
