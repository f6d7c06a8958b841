using System;

namespace C1.FenleVel
{
   /// <summary>
   /// Gives the value of zoom slider depending of multipliers and slider borders.
   /// </summary>
   public class ZoomSliderScale
   {
      /// <summary>
      /// Piecewise-linear scale that maps zoom 1 to the middle of the slider range. Each half has
      /// its own slope, so minZoom and maxZoom need not be symmetric around 1.
      /// </summary>
      double minZoom;   //min zoom
      double maxZoom;   //max zoom
      int minSlider;  //min sliderValue
      int maxSlider;  //max sliderValue
      double middleSlider;  //sliderValue that corresponds zoom factor 100%
      double lowerMultiplier;  //multiplier from min zoom to 100%
      double upperMultiplier;  //multiplier from 100% to max zoom

      /// <summary>
      /// Initializes a new instance of the <see cref="ZoomSliderScale"/> class.
      /// </summary>
      public ZoomSliderScale(double minZoom, double maxZoom, int minSlider, int maxSlider)
      {
         this.minZoom = minZoom;
         this.maxZoom = maxZoom;
         this.minSlider = minSlider;
         this.maxSlider = maxSlider;
         // Example: sliders 0 to 100 with zoom 0.1 to 5 give middle 50, lower step 0.018 and upper
         // step 0.08 per slider unit.
         middleSlider = minSlider + (maxSlider - minSlider) / 2.0;
         // Equal minSlider and maxSlider make these divisions by zero.
         lowerMultiplier = (1 - minZoom) / (middleSlider - minSlider);
         upperMultiplier = (maxZoom - 1) / (maxSlider - middleSlider);
      }

      /// <summary>
      /// Converts the zoom factor to the value of slider.
      /// </summary>
      public int SliderValue(double zoomFactor)
      {
         // Zoom 1 maps exactly to the middle through the upper branch: 100 + (1 - 5) / 0.08 = 50.
         if (zoomFactor < 1)
            return minSlider + (int)Math.Round((zoomFactor - minZoom) / lowerMultiplier);
         else
            return maxSlider + (int)Math.Round((zoomFactor - maxZoom) / upperMultiplier);
      }

      /// <summary>
      /// Converts the value of slider to the zoom factor
      /// </summary>
      public double ZoomFactor(int sliderValue)
      {
         // An exact middle value returns exactly 1, avoiding rounding drift.
         if (sliderValue < middleSlider)
            return minZoom + lowerMultiplier * (sliderValue - minSlider);
         else if (sliderValue > middleSlider)
            return maxZoom + upperMultiplier * (sliderValue - maxSlider);
         return 1;
      }
   }
}
