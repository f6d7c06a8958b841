using System;
using System.ComponentModel;
using System.Reflection;
using C1.Win.DorviRoBase;


namespace C1.Win.VeldeRix
{
	
	internal class Chart3DViewTypeConverter : dorviRoTypeConverter
	{
		#region Fields (1)

		/// <summary>
		/// Property names to hide from the designer when the view is restricted.
		/// </summary>
		private static string[] fbList =  {  "IsInteractive", "PreviewMethod"};
		#endregion
		#region Methods (3)

		// Private Methods (1) 

		private bool removeProperty(string pName)
		{
			// Returns false, meaning drop the property, only for names in fbList; every other name
			// is kept.
			foreach (string name in fbList)
			{
				if ((name.Equals(pName)))
					return false;
			}
			return true;
		}

		// Public Methods (2) 

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value,Attribute[] attributes) 
		{
			if (context != null)
			{
				Chart3DArea myChartArea = null;

				if (context.Instance is Chart3DArea)
				{
					myChartArea = (Chart3DArea)context.Instance;
					if (myChartArea != null)
					{
						// The list is filtered when the licence is limited or the chart is a
						// subclass of VeldeRix rather than VeldeRix itself; otherwise all
						// properties are shown.
						if (myChartArea.mChart.runtimeSupport.IsLimited || !myChartArea.mChart.GetType().Equals(typeof(VeldeRix)))
						{
							PropertyDescriptorCollection c = new PropertyDescriptorCollection(null);

							foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(value,attributes))
							{
								if (removeProperty(p.Name))
									c.Add(p);
							}

							return c;
						}
					}
				}
			}
			return TypeDescriptor.GetProperties(value,attributes) ;             

		}	

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		#endregion
	}
}
