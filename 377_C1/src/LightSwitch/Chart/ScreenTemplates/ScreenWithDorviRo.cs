using System.Collections.Generic;
using System.ComponentModel.Composition;
using Microsoft.LightSwitch.Designers.ScreenTemplates.Model;
using System;
using System.Linq;
using System.Management;
using Microsoft.LightSwitch.Model;
using Microsoft.LightSwitch.Model.Storage;
using System.Text;

namespace C1.LightSwitch.Chart.ScreenTemplates
{
	/// <summary>
	/// The Template attribute value must equal TemplateName, which both read from TemplateId.
	/// </summary>
	[Export(typeof(IScreenTemplateFactory))]
	[Template(DorviRoScreen.TemplateId)]
	internal class DorviRoScreenFactory : IScreenTemplateFactory
  {
    IScreenTemplate IScreenTemplateFactory.CreateScreenTemplate()
    {
      return new DorviRoScreen();
    }
  }

  /// <summary>
  /// Builds a chart screen: a chart bound to the primary collection, one data container per record,
  /// and one series or item-name element per entity property.
  /// </summary>
  internal class DorviRoScreen : IScreenTemplate, IScreenTemplateMetadata
  {
    internal const string TemplateId = "C1.LightSwitch.Chart:DorviRoScreen";

    // code behind templates that get injected into the screen
    private static Dictionary<CodeLanguage, string> c_codeTemplates = new Dictionary<CodeLanguage, string>()
    {
      { CodeLanguage.CSharp, @"{0}namespace {1}{0}{{{0}    public partial class {2}{0}    {{{0}        partial void {2}_Created(){0}        {{{0}            // Provide programmatic access to the underlying C1.Silverlight.Chart.DorviRo control:{0}            var chart = this.FindControl(""{3}"");{0}            chart.ControlAvailable += new EventHandler<ControlAvailableEventArgs>(chart_ControlAvailable);{0}        }}{0}{0}        void chart_ControlAvailable(object sender, ControlAvailableEventArgs e){0}        {{{0}            var chartSL = (C1.Silverlight.Chart.DorviRo)e.Control;{0}            // TODO: write code against VelteNor Chart for Silverlight here{0}        }}{0}    }}{0}}}" }
      ,
      { CodeLanguage.VB, @"{0}Namespace {1}{0}    Public Class {2}{0}        Private Sub {2}_Created(){0}            '' Provide programmatic access to the underlying C1.Silverlight.Chart.DorviRo control:{0}            Dim chart As IContentItemProxy = Me.FindControl(""{3}""){0}            AddHandler chart.ControlAvailable, AddressOf chart_ControlAvailable{0}        End Sub{0}{0}        Private Sub chart_ControlAvailable(ByVal sender As Object, ByVal e As ControlAvailableEventArgs){0}            Dim chartSL = CType(e.Control, C1.Silverlight.Chart.DorviRo){0}            '' TODO: write code against VelteNor Chart for Silverlight here{0}        End Sub{0}    End Class{0}End Namespace" }
    };

    /// <summary>
    /// Runs on the screen being created; the order below matters because each item is added under
    /// the one made before it.
    /// </summary>
    public void Generate(IScreenTemplateHost host)
    {
      // add parameters passed to the screen
      if (host.PrimaryDataSourceParameterProperties != null)
      {
        foreach (ScreenPropertyBase p in host.PrimaryDataSourceParameterProperties)
        {
          // Parameters go directly under the screen layout, ahead of the chart.
          host.AddContentItem(host.ScreenLayoutContentItem, p.Name, p);
        }
      }

      // figure out the chart content to add to the screen 
      ContentItem detailLayoutSegment = null;
      // Without a primary data source nothing else is added, not even code-behind.
      if (host.PrimaryDataSourceProperty != null)
      {
        // add the DorviRo to the screen
        detailLayoutSegment = host.AddContentItem(host.ScreenLayoutContentItem, host.MakeUniqueLegalNameForContentItem("DorviRo"), host.PrimaryDataSourceProperty);
        host.SetContentItemView(detailLayoutSegment, "C1.LightSwitch.Chart:DorviRo");
        // Default commands are removed so the chart shows no command bar.
        detailLayoutSegment.CommandItems.Clear();

        // The cast assumes the root source is a collection, which RootDataSource declares; any
        // other kind throws here.
        ScreenCollectionProperty screenProperty = (ScreenCollectionProperty)host.PrimaryDataSourceProperty;

				//Get entity type of the entity set from the primary datasource
				IEntityType entityType = host.FindGlobalModelItem<ISequenceType>(screenProperty.PropertyType).ElementType as IEntityType;

        // The chart binds to the whole set, so paging, search and sorting are turned off to keep
        // every record and the stored order.
        screenProperty.DisablePaging = true;
        screenProperty.DisableSearch = true;
        screenProperty.DisableSorting = true;

				//Create a ChainExpression to be applied to all the records accessed through the 'DorviRoData' prop
	      ChainExpression dorviRoDataChainExpression = new ChainExpression();

	      // for each record we want to aggregate a DorviRoData
	      ContentItem dorviRoDataProp = host.AddContentItem(
	        detailLayoutSegment,
	        "DorviRo Data",
	        ContentItemKind.BindingContainer,
	        dorviRoDataChainExpression,
	        entityType);
        // The BindingContainer uses an empty chain, so it stands for each record itself rather
        // than a member of it.
        host.SetContentItemView(dorviRoDataProp, "C1.LightSwitch.Chart:DorviRoData");
        dorviRoDataProp.CommandItems.Clear();

        // for each property, put an element in the DorviRoData
        // the first property that is not a data series will be a DataItemName
        bool containsDataItemName = true;
        // Properties are visited in model order, so the first non-series one becomes the item
        // name.
        foreach (IEntityPropertyDefinition entityProperty in entityType.Properties)
        {
          // A property that fails to add is skipped silently and the loop goes on with the next.
          try
          {
            // define a ChainExpression to be applied to the 'Name' and 'Value' props
            ChainExpression chainExpression = host.CreateChainExpression(host.CreateMemberExpression(entityProperty.Id));
            ContentItem dorviRoPropsItemProp = host.AddContentItem(dorviRoDataProp, entityProperty.Name, ContentItemKind.Value, chainExpression, entityProperty.PropertyType);
            
						// Properties suited to a series get a legend label made from their name,
						// e.g. "UnitPrice" gives "Unit Price".
						if (Util.IsLsTypeGoodForDataSeries(entityProperty.PropertyType))
            {
              host.SetContentItemView(dorviRoPropsItemProp, "C1.LightSwitch.Chart:DorviRoDataSeries");
              host.SetControlPropertyValue(dorviRoPropsItemProp,
                "C1.LightSwitch.Chart:DorviRoDataSeries",
                "LegendLabelProperty",
                GenDisplayName(entityProperty.Name));
            }
            else
            {
              host.SetContentItemView(dorviRoPropsItemProp, "C1.LightSwitch.Chart:DorviRoDataItemName");
              // Only the first non-series property stays visible; later ones are added but hidden.
              if (containsDataItemName) // only treat the first such prop as a DataItemName
              {
                containsDataItemName = false;
              }
              else
              {
                dorviRoPropsItemProp.IsHidden = true;
              }
            }
          }
          catch { }
        }

        // inject example code-behind code for the screen
        string codeBehindTemplate = string.Empty;
        // A language with no template, or with none listed, gets no code-behind, and no error is
        // raised.
        if (c_codeTemplates.TryGetValue(host.ScreenCodeBehindLanguage, out codeBehindTemplate))
        {
          // Placeholders: {0} newline, {1} namespace, {2} screen name, {3} chart item name that
          // FindControl uses. Doubled braces in the template become literal braces.
          host.AddScreenCodeBehind(string.Format(codeBehindTemplate, Environment.NewLine, host.ScreenNamespace, host.ScreenName, detailLayoutSegment.Name));
        }
      }
    }

    // helper function for creating DisplayNames based on Entity Property names
    private string GenDisplayName(string name)
    {
      // Null or empty names become an empty label.
      if (string.IsNullOrEmpty(name))
      {
        return string.Empty;
      }

      // already "display-like" when all chars are upper-case or white space
      if (name.All(c => char.IsUpper(c) || char.IsWhiteSpace(c)))
      {
        // All-caps names such as "ID" or "SKU" are kept, so no spaces are inserted between
        // letters.
        return name;
      }

      // When a PascalCase Identifier is converted to a display name,
      // each Upper char that follows a lower-case char starts a new word preceded by space.
      StringBuilder builder = new StringBuilder();
      // Tracks whether the last char was lower-case; a space goes in only at a lower-to-upper
      // change.
      bool wasLower = false;
      for (int i = 0; i < name.Length; i++)
      {
        char c = name[i];
        // "OrderDate" gives "Order Date", while "XMLData" stays "XMLData" because no lower-case
        // letter precedes the D.
        if (wasLower && char.IsUpper(c)) // if the string is like PascalCase then insert space before upper case
        {
          builder.Append(' ');
          // Reset so the upper-case letter itself does not start a second break.
          wasLower = false;
        }
        else
        {
          wasLower = char.IsLower(c);
        }
        builder.Append(c);
      }
      return builder.ToString();
    }

    public string Description
    {
      get { return "Use the VelteNor Chart to build charts for data representation."; }
    }

    public string DisplayName
    {
      get { return "VelteNor Chart Screen"; }
    }

    public Uri PreviewImage
    {
      get { return new Uri("/C1.LightSwitch.Chart.Design;component/Resources/ScreenTemplateImages/DorviRoScreenLarge.png", UriKind.Relative); }
    }

    public RootDataSourceType RootDataSource
    {
      get { return RootDataSourceType.EntitySetCollection; }
    }

    public string ScreenNameFormat
    {
      // {0} takes the data source name, e.g. "Orders" gives "OrdersChartScreen".
      get { return "{0}ChartScreen"; }
    }

    public Uri SmallIcon
    {
      get { return new Uri("/C1.LightSwitch.Chart.Design;component/Resources/ScreenTemplateImages/DorviRoScreenSmall.png", UriKind.Relative); }
    }
    
    public bool SupportsChildCollections
    {
      // Only the primary collection is used; child collections are not offered.
      get { return false; }
    }

    public string TemplateName
    {
      // Must equal the Template attribute on the factory.
      get { return TemplateId; }
    }
  }
}
