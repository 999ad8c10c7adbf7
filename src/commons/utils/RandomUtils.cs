using System;

namespace commons.utils
{
	public static class RandomUtils
	{
		private static readonly Random _random = new Random();

		public static T RandomEnumValue<T>() where T : struct
		{
			Array values = Enum.GetValues(typeof(T));
			return (T)values.GetValue(_random.Next(values.Length));
		}

		/// <summary>
		/// A random value of the enum other than the given one.
		/// </summary>
		public static T RandomEnumValueNotEqualTo<T>(T excluded) where T : struct
		{
			T value;
			do
			{
				value = RandomEnumValue<T>();
			} while (value.Equals(excluded));
			return value;
		}
	}
}
