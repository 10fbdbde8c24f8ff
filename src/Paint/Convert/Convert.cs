/*
 * Rounds a value to the given decimals before formatting it with format.
 */
using System;

namespace DRAVEVIO.Robotics.Paint.Convert
{
	public static class Convert
	{
		public static string ToString(double value, int decimals, string format)
		{
			return Math.Round(value, decimals).ToString(format);
		}
	}
}
