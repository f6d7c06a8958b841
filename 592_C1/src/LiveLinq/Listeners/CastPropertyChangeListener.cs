/*
 * Presents a listener for TSource items as a listener for TResult items. Every member forwards to
 * the wrapped listener, and items are cast through object on the way in. Handlers added to
 * PropertyChanged are attached straight to the wrapped listener, so events carry its sender.
 * Equality, hash code and text are also the wrapped listener's.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.LiveLinq.Listeners
{
	internal class CastPropertyChangeListener<TSource, TResult> : PropertyChangeListener<TResult>
	{
		private readonly PropertyChangeListener<TSource> _baseListener;

		public CastPropertyChangeListener(PropertyChangeListener<TSource> baseListener)
		{
			_baseListener = baseListener;
		}

		public override void Clear()
		{
			_baseListener.Clear();
		}

		public override bool Equals(object obj)
		{
			return _baseListener.Equals(obj);
		}

		public override int GetHashCode()
		{
			return _baseListener.GetHashCode();
		}

		public override IEnumerable<string> GetListeningProperties()
		{
			return _baseListener.GetListeningProperties();
		}

		public override event PropertyChangedEventHandler PropertyChanged
		{
			add { _baseListener.PropertyChanged += value; }
			remove { _baseListener.PropertyChanged -= value; }
		}

		public override void StartListening(TResult item)
		{
			// The cast through object compiles for unrelated generic types, so an item that is not
			// a TSource throws InvalidCastException here.
			_baseListener.StartListening((TSource)(object)item);
		}

		public override void StopListening(TResult item)
		{
			_baseListener.StopListening((TSource)(object)item);
		}

		public override string ToString()
		{
			return _baseListener.ToString();
		}
	}
}
