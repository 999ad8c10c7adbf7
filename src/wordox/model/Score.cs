/*
 * Holds a pair of points and stars. Each setter raises OnScoreChanged only when a value actually
 * differs, passing a new Score snapshot of the values before the change plus the caller's
 * starConsuming flag; the event carries no reference to the changed Score itself.
 */
using System;
using UnityEngine;

namespace wordox.model
{
	public class Score
	{
		public event Action<Score, bool> 				OnScoreChanged 		= delegate { };

		private int _pointCount;
		private int _starCount;

		public Score() : this(0, 0)
		{
		}

		public Score(int points, int stars)
		{
			_pointCount = points;
			_starCount = stars;
		}

		public int pointCount {
			get {
				return _pointCount;
			}
		}

		public int starCount {
			get {
				return _starCount;
			}
		}

		public void Set(int points, int stars, bool starConsuming = false) {
			var changed = points != _pointCount || stars != _starCount;
			var previous = new Score(_pointCount, _starCount);
			_pointCount = points;
			_starCount = stars;
			if (changed)
				OnScoreChanged(previous, starConsuming);
		}
		
		/// <summary>
		/// Example: with points at 10, SetPoints(10) raises nothing, while SetPoints(12) raises
		/// with a snapshot reading 10.
		/// </summary>
		public void SetPoints(int points, bool starConsuming = false) {
			var changed = points != _pointCount;
			var previous = new Score(_pointCount, _starCount);
			_pointCount = points;
			if (changed)
				OnScoreChanged(previous, starConsuming);
		}

		public void SetStars(int stars, bool starConsuming = false) {
			var changed = stars != _starCount;
			var previous = new Score(_pointCount, _starCount);
			_starCount = stars;
			if (changed)
				OnScoreChanged(previous, starConsuming);
		}

		public override string ToString ()
		{
			return string.Format ("points={0} stars={1}", _pointCount, _starCount);
		}
	}
}
