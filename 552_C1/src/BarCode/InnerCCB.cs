/*
 * Adapts the CC-B composite generator in InnerCCBCore to the bar code base class: the value is
 * normalized and handed to the core, which builds a grid of modules, and rendering paints that
 * grid row by row. The core's Encoding is kept in step with this object's. The core's Row count
 * drives both the computed height and the render loop, so OnConvertCode has to run before sizing
 * or drawing.
 */
using System;
using System.Text;
using Windows.UI;
using Windows.Foundation;

namespace C1.BarCode
{
	class InnerCCB : InnerBarCodeBase
	{
		private readonly InnerCCBCore _innerCCBBar;

		public InnerCCB(int column)
		{
			_innerCCBBar = new InnerCCBCore();
			_innerCCBBar.Column = column;
			_innerCCBBar.Encoding = this.Encoding;
		}

		public override System.Text.Encoding Encoding 
		{
			get => base.Encoding;
			set
			{
				base.Encoding = value;
				_innerCCBBar.Encoding = base.Encoding;
			}
		}

		public override bool HasFnc1Support
		{
			get
			{
				return true;
			}
		}

		protected override string OnProcessValue(string value)
		{
			if (!String.IsNullOrEmpty(value))
			{
				return value.Replace("\r", "").Replace('\n', '\u2000');
			}

			return value;
		}

		protected override void OnConvertCode()
		{
			Linkage = true;
			base.OnConvertCode();
			_innerCCBBar.CCB_Value = OnProcessValue(this.Value);
			_innerCCBBar.LinkageStatus = InnerMicroPDF417Core.Linkage.L920;
			_innerCCBBar.CodeConv();
		}

		protected override void CalculateAutoModuleSize()
		{
			throw new NotSupportedException();
		}

		protected override Size OnCalculateSize()
		{
			// Each symbol row is two modules tall, so an 11-row symbol needs 22 vertical modules;
			// the reported width is 0.
			int heightOut = (int)(_innerCCBBar.Row * 2);
			m_yModule = InnerModuleSize;

			if (DpiX != -1)
			{
				m_yModule = m_yModule * this.DpiY / this.DpiX;
			}

			if (m_yModule < 1) m_yModule = 1;

			double imgHeight;

			imgHeight = m_yModule * heightOut;
			if (MinHeight == -1)
			{
				MinHeight = imgHeight;
			}
			if (MinHeight < imgHeight)
			{
				MinHeight = imgHeight;
			}

			return new Size(0, (int) MinHeight);
		}

		protected override void OnRender(IDrawingDevice dc, Color fillColor)
		{
			double barHeight = CalcBarRatio(InnerModuleSize * 2);

			double elementWidth = InnerModuleSize;
			double baseX = 0.0;
			double baseY = 0.0;

			bool[,] drawBar = _innerCCBBar.DrawBar();

			for (int i = 0; i < _innerCCBBar.Row; i++)
			{
				double x = baseX;
				x += CalcBarRatio(elementWidth);
				double elements = _innerCCBBar.GetElementCount();

				for (int j = 0; j < elements; j++)
				{
					if (drawBar[i, j])
					{
						DrawBar(dc, fillColor, x, baseY, x + CalcBarRatio(elementWidth), baseY + barHeight);
					}
					x += CalcBarRatio(elementWidth);
				}

				baseY += barHeight;
			}
		}
	}
}
