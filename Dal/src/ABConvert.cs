using System;
using System.Collections.Generic;

namespace Dal
{
	public static class ABConvert
    {
        public static string BVTable => B;

        public static string ToAVString(string bv)
        {
            return string.Format("{0}", ToAVNumber(bv));
        }

        public static ulong ToAVNumber(string bv)
        {
            ulong r = 0;
            for (ushort i = 0; i < 10; i++)
            {
                // Digit i has weight 58^i. Reading is only defined for ten digits at the mapped
                // positions.
                r += (ulong)BVMapping[bv[CharMapping[i]]] * Power(58, i);
            }
            // Inverse of the encoding: subtract the offset, then undo the exclusive-or.
            // Subtraction on ulong wraps silently, so a string that decodes below S gives a huge
            // value rather than an error.
            return (r - S) ^ X;
        }

        public static string ToBVString(string av)
        {
            return ToBVString(ulong.Parse(av));
        }

		public static string ToBVString(ulong av)
        {
            char[] a = new char[10];
            av = (av ^ X) + S;
            for (ushort i = 0; i < 10; i++)
            {
                // CharMapping gives positions in the full 12-character string; the buffer holds
                // positions 2 to 11, after "BV", so -2 shifts them into it.
                a[CharMapping[i] - 2] = B[Convert.ToInt32((av / Power(58, i)) % 58)];
            }
            return string.Format("BV{0}", new string(a));
        }

		#region private members

		private static ulong Power(ulong n, ulong Exponent)
		{
			ulong ret = 1;
			for (uint i = 0; i < Exponent; i++)
			{
				ret *= n;
			}
			return ret;
		}
		#endregion

		#region private declarations
		static ABConvert()
		{
			B = "fZodR9XQDSUm21yCkr6zBqiveYah8bt4xsWpHnJE7jL5VG3guMTKNPAwcF";
			BVMapping = new Dictionary<char, ushort>();
			for (ushort i = 0; i < B.Length; i++)
			{
				BVMapping[B[i]] = i;
			}
			// Digits 0 to 5 carry the number. Digits 6 to 9 stand at the fixed '1', '4', '1' and
			// '7' of "BV1xx4x1x7xx", so their values are folded into the add constant S.
			CharMapping = new ushort[] { 11, 10, 3, 8, 4, 6, 2, 5, 7, 9 };
			X = 177451812;
			S = 8728348608;
			const string fixedDigits = "1417";
			for (ushort i = 0; i < fixedDigits.Length; i++)
			{
				S += BVMapping[fixedDigits[i]] * Power(58, (ulong)(6 + i));
			}
		}

		private static readonly ulong X;
		private static readonly ulong S;
		private static readonly Dictionary<char, ushort> BVMapping;
		private static readonly ushort[] CharMapping;
		private static readonly string B;
		#endregion
	}
}
