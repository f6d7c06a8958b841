using C1.BarCode.Utils;
using System.Linq;
using Windows.Foundation;
#if WINUI
using Windows.UI.Xaml.Controls;
#else
using Windows.UI.Xaml.Controls;
#endif

namespace C1.BarCode
{
    internal class InnerRSS14StackedOmnidirectional : InnerRSS14
    {
        public InnerRSS14StackedOmnidirectional()
        {
        }

#if _MAUI
        internal InnerRSS14StackedOmnidirectional(ParentInnerBarCode owner) : base(owner)
        {
        }
#endif

        private double GetElementCount()
        {
            var elementCount = GS1CompositeType == GS1CompositeType.None ? 50.0 : 57.0;
            return elementCount;
        }

        protected override void CalculateAutoModuleSize()
        {
            var elementCount = GetElementCount();
            InnerModuleSize = 250f;

            if (DpiX != -1)
            {
                ConvertModuleSize();
            }

            double moduleSize;
            double clipWidth = ClipSize.Width;
            if (clipWidth < 0)
            {
                clipWidth = 0;
            }

            if (ClipSize.Width != -1)
            {
                moduleSize = clipWidth * 10 / elementCount / 10;
            }
            else
            {
                moduleSize = InnerModuleSize;
            }

            if (moduleSize < InnerModuleSize)
            {
                moduleSize = InnerModuleSize;
            }

            InnerModuleSize = moduleSize;
        }

        protected override Size OnCalculateSize()
        {
            var height = MinHeight;
            var elementCount = GetElementCount();
            var addRows = GS1CompositeType == GS1CompositeType.None ? 0 : 1;

            m_DataWidth = elementCount * InnerModuleSize;
            var width = m_DataWidth;

            m_yModule = InnerModuleSize;
            if (DpiX != -1)
            {
                m_yModule = (m_yModule * DpiY) / DpiX;
            }

            if (m_yModule < 1)
            {
                m_yModule = 1;
            }
            if (MinHeight == -1)
            {
                MinHeight = m_yModule * 33;
            }
            if (MinHeight < m_yModule * 10)
            {
                MinHeight = m_yModule * 10;
            }
            var totalHeight = MinHeight * 2 + m_yModule * 3 + addRows * m_yModule;
            return new Size((int)width, (int)totalHeight);
        }

        protected override void OnRender(IDrawingDevice dc, Windows.UI.Color fillColor)
        {
            var yModule = m_yModule;
            double x = 0, y = 0;
            double yValue = 0;

            var addRows = GS1CompositeType == GS1CompositeType.None ? 0 : InnerModuleSize;
            // finder pattern
            var xPos = InnerModuleSize;
            yValue = 0;
            DrawBar(dc, fillColor, x + xPos + y, yValue + addRows, x + xPos + CalcBarRatio(InnerModuleSize) + y, MinHeight + addRows);

            xPos += InnerModuleSize;

            bool space = false;
            int width = gc.Take(21).Sum(module => module);
            var firstElementValue = 0;
            var firstElementWidthValue = 0;
            for (var idx = 0; idx < 21; idx++)
            {
                var rowId = gc[idx];
                if (space)
                {
                    DrawBar(dc, fillColor, x + xPos + y, yValue + addRows, x + xPos + CalcBarRatio(InnerModuleSize * gc[idx]) + y, yValue + MinHeight + addRows);
                }
                else
                {
                    // check rows id and normalized widths
                    var widthModule = 2;
                    var heightModule = 3;
                    var firstWidthValue = 0.0;
                    var nextWidthValue = 0.0;
                    var firstWidthId = 0;
                    var nextWidthId = 0;
                    if (idx < 8) // rows 1 to 4
                    {
                        firstWidthValue = xPos;
                        firstWidthId = firstElementWidthValue;
                        nextWidthValue = xPos + InnerModuleSize * rowId;
                        nextWidthId = firstElementWidthValue + rowId;

                        if (firstWidthValue < InnerModuleSize * 4)
                        {
                            firstWidthValue = InnerModuleSize * 4.0;
                            firstWidthId = 2;
                        }

                        if (nextWidthValue <= firstWidthValue)
                        {
                            firstWidthValue = 0;
                            firstWidthId = 0;
                        }
                    }
                    else if (idx < 11) // row 9
                    {
                        var rowX = xPos;
                        for (var i = 0; i < rowId; i += 2)
                        {

                            DrawBar(dc, fillColor, x + rowX + y, yValue + MinHeight + addRows, x + rowX + InnerModuleSize + y,
                                yValue + MinHeight + yModule + addRows);

                            if (GS1CompositeType != GS1CompositeType.None)
                                DrawCompositeSeperatorBar(dc, fillColor, x + rowX + y, yValue + addRows - CalcBarRatio(InnerModuleSize), x + rowX + InnerModuleSize + y, yValue + addRows,
                                    width, firstElementValue + i, 1, widthModule, heightModule);


                            rowX += InnerModuleSize * 2;
                        }
                    }
                    else // row 14 to 16
                    {
                        firstWidthValue = xPos;
                        firstWidthId = firstElementWidthValue;
                        nextWidthValue = xPos + InnerModuleSize * rowId;
                        nextWidthId = firstElementWidthValue + rowId;

                        if (nextWidthValue > InnerModuleSize * 46)
                        {
                            nextWidthValue = InnerModuleSize * 46;
                            nextWidthId = 44;
                        }

                        if (nextWidthValue <= firstWidthValue)
                        {
                            firstWidthValue = 0;
                            firstWidthId = 0;
                        }
                    }

                    if (firstWidthValue != 0)
                    {
                        DrawBar(dc, fillColor, x + firstWidthValue + y, yValue + MinHeight + addRows, x + nextWidthValue + y,
                            yValue + MinHeight + yModule + addRows);

                        if (GS1CompositeType != GS1CompositeType.None)
                            DrawCompositeSeperatorBar(dc, fillColor, x + firstWidthValue + y, yValue + addRows - CalcBarRatio(InnerModuleSize), x + nextWidthValue + y,
                                yValue + addRows, width, firstWidthId, nextWidthId - firstWidthId + 1, widthModule, heightModule);
                    }
                }

                xPos += InnerModuleSize * rowId;
                firstElementValue += rowId;
                firstElementWidthValue += rowId;

                space = !space;
            }

            // last finder pattern
            DrawBar(dc, fillColor, x + xPos + y, yValue + addRows, x + xPos + CalcBarRatio(InnerModuleSize) + y, yValue + MinHeight + addRows);

            // separation pattern
            xPos = InnerModuleSize * 5;
            yValue = MinHeight + InnerModuleSize;

            for (var rowId = 4; rowId < 46; rowId += 2)
            {
                DrawBar(dc, fillColor, x + xPos + y, yValue + addRows, x + xPos + InnerModuleSize + y, yValue + yModule + addRows);

                xPos += InnerModuleSize * 2;
            }

            // middle finder pattern
            xPos = 0;
            yValue += InnerModuleSize * 2;
            DrawBar(dc, fillColor, x + xPos + y, yValue + addRows, x + xPos + CalcBarRatio(InnerModuleSize) + y, yValue + MinHeight + addRows);

            xPos += InnerModuleSize * 2;

            for (var rowId = 21; rowId < 42; rowId++)
            {
                if (space)
                {
                    DrawBar(dc, fillColor, x + xPos + y, yValue + addRows, x + xPos + CalcBarRatio(InnerModuleSize * gc[rowId]) + y, yValue + MinHeight + addRows);
                }
                else
                {
                    // check rows id and normalized widths
                    var firstWidthValue = 0.0;
                    var nextWidthValue = 0.0;
                    if (rowId < 31) // rows 10 - 13
                    {
                        firstWidthValue = xPos;
                        nextWidthValue = xPos + InnerModuleSize * gc[rowId];
                        if (firstWidthValue < InnerModuleSize * 4)
                        {
                            firstWidthValue = InnerModuleSize * 4.0;
                        }

                        if (nextWidthValue <= firstWidthValue)
                        {
                            firstWidthValue = 0;

                        }
                    }
                    else if (rowId < 34) // row 17
                    {
                        var rowX = xPos;
                        for (var i = 0; i < gc[rowId]; i += 2)
                        {

                            DrawBar(dc, fillColor, x + rowX + y, yValue - yModule + addRows, x + rowX + InnerModuleSize + y,
                                yValue + addRows);

                            rowX += InnerModuleSize * 2;
                        }
                    }
                    else // row 18 - 20
                    {
                        firstWidthValue = xPos;
                        nextWidthValue = xPos + InnerModuleSize * gc[rowId];

                        if (nextWidthValue > InnerModuleSize * 46)
                        {
                            nextWidthValue = InnerModuleSize * 46;
                        }

                        if (nextWidthValue <= firstWidthValue)
                        {
                            firstWidthValue = 0;
                        }
                    }

                    if (firstWidthValue != 0)
                    {
                        DrawBar(dc, fillColor, x + firstWidthValue + y, yValue - yModule + addRows, x + nextWidthValue + y, yValue + addRows);
                    }

                }

                xPos += InnerModuleSize * gc[rowId];

                space = !space;
            }

            // last middle finder pattern
            xPos += InnerModuleSize;
            DrawBar(dc, fillColor, x + xPos + y, yValue + addRows, x + xPos + CalcBarRatio(InnerModuleSize) + y, yValue + MinHeight + addRows);
        }
    }
}
