namespace C1.Silverlight.Schedule.Resources
{
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0"), System.Diagnostics.DebuggerNonUserCode()]
    public class MisaVia_TimeStrings : C1.Util.Localization.ResourcesBase<MisaVia_TimeStrings>
    {

        public MisaVia_TimeStrings()
        {
        }

        public static string day
        {
            get
            {
                return ResourceManager.GetString("day", resourceCulture);
            }
        }

        public static string days
        {
            get
            {
                return ResourceManager.GetString("days", resourceCulture);
            }
        }

        public static string hour
        {
            get
            {
                return ResourceManager.GetString("hour", resourceCulture);
            }
        }

        public static string hours
        {
            get
            {
                return ResourceManager.GetString("hours", resourceCulture);
            }
        }

        public static string minute
        {
            get
            {
                return ResourceManager.GetString("minute", resourceCulture);
            }
        }

        public static string minutes
        {
            get
            {
                return ResourceManager.GetString("minutes", resourceCulture);
            }
        }

        public static string NDays
        {
            get
            {
                return ResourceManager.GetString("NDays", resourceCulture);
            }
        }

        public static string NHours
        {
            get
            {
                return ResourceManager.GetString("NHours", resourceCulture);
            }
        }

        public static string NMinutes
        {
            get
            {
                return ResourceManager.GetString("NMinutes", resourceCulture);
            }
        }

        public static string NWeeks
        {
            get
            {
                return ResourceManager.GetString("NWeeks", resourceCulture);
            }
        }

        public static string OneDay
        {
            get
            {
                return ResourceManager.GetString("OneDay", resourceCulture);
            }
        }

        public static string OneHour
        {
            get
            {
                return ResourceManager.GetString("OneHour", resourceCulture);
            }
        }

        public static string OneMinute
        {
            get
            {
                return ResourceManager.GetString("OneMinute", resourceCulture);
            }
        }

        public static string OneWeek
        {
            get
            {
                return ResourceManager.GetString("OneWeek", resourceCulture);
            }
        }

        public static string week
        {
            get
            {
                return ResourceManager.GetString("week", resourceCulture);
            }
        }

        public static string weeks
        {
            get
            {
                return ResourceManager.GetString("weeks", resourceCulture);
            }
        }
    }
}
