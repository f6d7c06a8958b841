global using System;
global using System.Collections.Generic;
using C1.Xaml.Sparkline.C1_UWP_Sparkline_XamlTypeInfo;
