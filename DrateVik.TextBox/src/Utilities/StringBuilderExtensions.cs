using System.Text;

namespace DrateVik.Utilities
{
	/// <summary>
	/// Appends numbers digit by digit, so no string is allocated.
	/// </summary>
	public static class StringBuilderExtensions
	{
		/// <summary>
		/// Appends the value rounded to the given decimals; e.g. 3.14159 with 2 gives "3.14".
		/// </summary>
		public static StringBuilder AppendFloat (this StringBuilder s, float value, int decimals)
		{
			return Append(s, value, decimals, false);
		}

		/// <summary>
		/// As AppendFloat, with a ',' between each group of three whole digits; e.g. 12345.6 with 2
		/// gives "12,345.60".
		/// </summary>
		public static StringBuilder AppendFloatGrouped (this StringBuilder s, float value, int decimals)
		{
			return Append(s, value, decimals, true);
		}

		static StringBuilder Append (StringBuilder s, float value, int decimals, bool grouped)
		{
			if (value < 0f) {
				s.Append('-');
				value = -value;
			}

			long scale = 1;
			for (int i = 0; i < decimals; i++) {
				scale *= 10;
			}
			long n = (long)(value * (double)scale + 0.5);
			long whole = n / scale, fraction = n % scale;

			long p = 1;
			int digits = 1;
			while (p * 10 <= whole) {
				p *= 10;
				digits++;
			}
			for (; p > 0; p /= 10) {
				s.Append((char)('0' + whole / p % 10));
				digits--;
				if (grouped && digits > 0 && digits % 3 == 0) {
					s.Append(',');
				}
			}

			if (decimals > 0) {
				s.Append('.');
				for (p = scale / 10; p > 0; p /= 10) {
					s.Append((char)('0' + fraction / p % 10));
				}
			}
			return s;
		}
	}
}
