using System;

namespace CytaVan
{
	/// <summary>
	/// Generic helpers for comparable values.
	/// </summary>
	public static class ExtendedMethods
	{
		/// <summary>
		/// The value limited to [min, max].
		/// </summary>
		public static T Clamp<T>(T value, T min, T max) where T : IComparable<T>
		{
			if (value.CompareTo(min) < 0)
				return min;
			if (value.CompareTo(max) > 0)
				return max;
			return value;
		}
	}
}
