/*
 * Read-only record of one progress stage: a caption plus minimum and maximum percentages, all
 * fixed by the constructor.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using C1.FenleVel;

namespace C1.FendaRio
{
	internal class ProgressStage
	{
		String _caption;
		Double _minPercent;
		Double _maxPercent;

		public ProgressStage(String caption, Double minPercent, Double maxPercent)
		{
			_caption = caption;
			_minPercent = minPercent;
			_maxPercent = maxPercent;
		}

		public String Caption
		{
			get { return _caption; }
		}

		public Double MinPercent
		{
			get { return _minPercent; }
		}

		public Double MaxPercent
		{
			get { return _maxPercent; }
		}
	}
}
