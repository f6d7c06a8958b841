/*
 * Draws a stacked composite component from a value string. The encoding, column count and value go
 * to an InnerCCACore, which builds a row-by-element grid of booleans; size and rendering both read
 * its row count. Each grid row is drawn two modules tall.
 */
using System;
using System.Text;
using Windows.Foundation;
using Windows.UI;

namespace C1.BarCode
{
	internal class InnerCCA : InnerBarCodeBase
	{

		InnerCCACore _innerCCABar;

		public InnerCCA( int column )
		{
			_innerCCABar = new InnerCCACore( );
			_innerCCABar.Column = column;
			_innerCCABar.Encoding = base.Encoding;
		}

		public override Encoding Encoding
		{
			get
			{
				return base.Encoding;
			}
			set
			{
				base.Encoding = value;
				_innerCCABar.Encoding = base.Encoding;
			}
		}

		public override bool HasFnc1Support
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Carriage returns are removed and each line feed becomes the FUNC1 marker, so "A\r\nB"
		/// becomes A, FUNC1, B. Null or empty input is returned unchanged.
		/// </summary>
		protected override string OnProcessValue( string value )
		{
			if( !string.IsNullOrEmpty( value ) )
			{
				value = value.Replace( "\r", "" );
				value = value.Replace( '\n', RssExpandedOptions.FUNC1 );
			}
			return value;
		}

		protected override void OnConvertCode()
		{
			base.OnConvertCode( );
			_innerCCABar.CCA_Value = OnProcessValue( Value );
			_innerCCABar.CodeConv( );
		}

		protected override void CalculateAutoModuleSize()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The height in rows is Row * 2, and the vertical module is scaled by DpiY / DpiX unless
		/// DpiX is -1, with 1 as its floor. For example, 3 rows, module 2, DpiX 96 and DpiY 192
		/// give a module of 4 and a height of 24. MinHeight can only grow, and the width is always
		/// 0.
		/// </summary>
		protected override Size OnCalculateSize()
		{
			int row = _innerCCABar.Row * 2;
			m_yModule = InnerModuleSize;

			if( DpiX != -1 )
				m_yModule = m_yModule * DpiY / DpiX;
			if( m_yModule < 1.0 )
				m_yModule = 1.0;

			double height = m_yModule * row;

			if( MinHeight == -1 )
				MinHeight = height;
			if( MinHeight < height )
				MinHeight = height;

			return new Size(0, (int)MinHeight );
		}

		protected override void OnRender( IDrawingDevice dc, Color fillColor )
		{
			double x = 0.0;
			double y = 0.0;
			double yBar = CalcBarRatio( InnerModuleSize * 2 );
			int i, j;

			bool[,] basebar = _innerCCABar.DrawBar( );

			for( i = 0; i < _innerCCABar.Row; i++ )
			{
				double x2;

				// Drawing starts one module to the right, so element j lies at (j + 1) module
				// widths.
				x2 = x + CalcBarRatio( InnerModuleSize );

				int max_element = _innerCCABar.GetElementCount( );

				for( j = 0; j < max_element; j++ )
				{
					if( basebar[ i, j ] == true )
					{
						DrawBar( dc, fillColor, x2, y, x2 + CalcBarRatio( InnerModuleSize ), y + yBar );
					}
					x2 += CalcBarRatio( InnerModuleSize );
				}
				// The row step equals the bar height.
				y += yBar;
			}
		}
	}//class
}//namespace
