using System;

namespace C1.Win.C1Sizer.Localization {
  [AttributeUsage(AttributeTargets.All)]
  internal class C1DescriptionAttribute : Win.Localization.C1DescriptionAttribute {
    public C1DescriptionAttribute(string key, string description)
      : base(typeof(DesignStrings), key, description) { }
  }

  [AttributeUsage(AttributeTargets.All)]
  internal class C1CategoryAttribute : Win.Localization.C1CategoryAttribute {
    public C1CategoryAttribute(string categoryName) : base(typeof(DesignStrings), categoryName) {
    }
    public C1CategoryAttribute(string key, string categoryName) : base(typeof(DesignStrings), key, categoryName) {
    }
  }
}
