// Written for 595_C1WinTouchToolKit from its callers (ManipulationProcessor, TouchEventsProcessor and the
// manipulation event arguments): the changes a manipulation makes, its velocities, and how its
// translation slows down in inertia, beside InertiaExpansionBehavior and InertiaRotationBehavior.
using System;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
	/// <summary>The translation, scale, rotation and expansion of a manipulation step or of a whole manipulation.</summary>
	public struct ManipulationDelta
	{
		public Point Translation;
		public float Scale;
		public float Rotation;
		public float Expansion;
	}

	/// <summary>The velocities of a manipulation: linear (per axis), angular and expansion.</summary>
	public struct ManipulationVelocities
	{
		public PointF Linear;
		public double Angular;
		public double Expansion;

		public ManipulationVelocities(double linearX, double linearY, double angular, double expansion)
		{
			Linear = new PointF((float)linearX, (float)linearY);
			Angular = angular;
			Expansion = expansion;
		}

		/// <summary>The velocities the recent steps of a manipulation give.</summary>
		internal ManipulationVelocities(DeltaHistory history)
			: this(history.GetVelocity(DeltaMode.TranslateX), history.GetVelocity(DeltaMode.TranslateY),
				history.GetVelocity(DeltaMode.Rotation), history.GetVelocity(DeltaMode.Expansion))
		{
		}
	}

	/// <summary>How the translation of a manipulation slows down in inertia.</summary>
	public sealed class InertiaTranslationBehavior
	{
		private double _initialVelocityX;
		private double _initialVelocityY;
		private double _deceleration;
		private float _desiredDeceleration;
		private float _desiredDisplacement;

		internal InertiaTranslationBehavior(double initialVelocityX, double initialVelocityY)
		{
			DesiredDeceleration = Single.NaN;
			DesiredDisplacement = Single.NaN;
			_initialVelocityX = initialVelocityX;
			_initialVelocityY = initialVelocityY;
		}

		/// <summary>The deceleration along the direction of the movement.</summary>
		internal double DecelerationInternal
		{
			get
			{
				if (!Single.IsNaN(DesiredDisplacement) && DesiredDisplacement != 0.0)
				{
					// the constant deceleration that stops the movement after the desired distance
					return 0.5 * InitialSpeed * InitialSpeed / DesiredDisplacement;
				}
				if (!Single.IsNaN(DesiredDeceleration))
				{
					return DesiredDeceleration;
				}
				return _deceleration;
			}
			set
			{
				_deceleration = value;
			}
		}

		private double InitialSpeed
		{
			get { return Math.Sqrt(_initialVelocityX * _initialVelocityX + _initialVelocityY * _initialVelocityY); }
		}

		/// <summary>The part of the deceleration along the x axis.</summary>
		internal double XDeceleration
		{
			get { return InitialSpeed == 0 ? 0 : DecelerationInternal * Math.Abs(_initialVelocityX) / InitialSpeed; }
		}

		/// <summary>The part of the deceleration along the y axis.</summary>
		internal double YDeceleration
		{
			get { return InitialSpeed == 0 ? 0 : DecelerationInternal * Math.Abs(_initialVelocityY) / InitialSpeed; }
		}

		public float DesiredDeceleration
		{
			get { return _desiredDeceleration; }
			set { _desiredDeceleration = value; }
		}

		public float DesiredDisplacement
		{
			get { return _desiredDisplacement; }
			set { _desiredDisplacement = value; }
		}

		internal InertiaTranslationBehavior Clone()
		{
			return new InertiaTranslationBehavior(_initialVelocityX, _initialVelocityY)
			{
				DesiredDeceleration = this.DesiredDeceleration,
				DesiredDisplacement = this.DesiredDisplacement
			};
		}

		internal bool IsDefault
		{
			get { return Single.IsNaN(DesiredDeceleration) && Single.IsNaN(DesiredDisplacement); }
		}
	}
}
