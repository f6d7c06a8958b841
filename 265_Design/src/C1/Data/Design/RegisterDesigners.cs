/*
 * Builds the design-time attribute table for the RIA data source control and the view source type.
 * It gives both types a task provider, attaches a string drop-down of DomainContext type names to
 * DomainContextTypeName and the query name converter to QueryName, and adds two more features to
 * the data source. A new table is built each time the property is read.
 */
using System;
using Microsoft.Windows.Design.Metadata;
using System.Windows;
using Microsoft.Windows.Design.Features;
using System.ComponentModel;
using System.ServiceModel.DomainServices.Client;

namespace C1.Data.Design
{
	// Specify one or more attributes that are applied to a FrameworkElement or member. 
	internal class RegisterDesigners : IProvideAttributeTable
	{
        private static readonly Type DSControlType = typeof(C1.Silverlight.Data.RiaServices.C1DataSource);

		private static readonly string ContextTypeMemberName = "DomainContextTypeName";

		private static readonly Type ContextTypeConverterType = typeof(StrDomainContextTypeConverter);

		private static readonly Type ViewSourceType = typeof(C1.Silverlight.Data.RiaServices.RiaViewSource);

		private static readonly Type QueryNameConverterType = typeof(QueryNameTypeConverter);

		private static readonly string QueryNameMemberName = "QueryName";

		// Add C1DataSource designer to the Interaction frame. 
		public AttributeTable AttributeTable
		{
			get
			{
				AttributeTableBuilder builder = new AttributeTableBuilder();

				builder.AddCustomAttributes(DSControlType, new FeatureAttribute(typeof(TaskProvider)));
				
				builder.AddCustomAttributes(ViewSourceType, new FeatureAttribute(typeof(TaskProvider)));
				
				// StrDomainContextTypeConverter stores the chosen context as a type name string,
				// not as a Type.
				builder.AddCustomAttributes(DSControlType, ContextTypeMemberName, new TypeConverterAttribute(ContextTypeConverterType));
				
				// The QueryName list depends on the context type that TaskProvider stores once the
				// view source is selected.
				builder.AddCustomAttributes(ViewSourceType, QueryNameMemberName, new TypeConverterAttribute(QueryNameConverterType));

				builder.AddCustomAttributes(DSControlType, new FeatureAttribute(typeof(NagProvider)));

				// to get ContexMenu
				builder.AddCustomAttributes(DSControlType, new FeatureAttribute(typeof(AboutContextMenuProvider)));

				return builder.CreateTable();
			}
		}

	}
}
