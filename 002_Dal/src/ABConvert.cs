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
                // CharMapping gives positions in the full string, which starts with the
                // three-character "BV1" prefix. The -2 shifts them into this ten-character buffer.
                a[CharMapping[i] - 2] = B[Convert.ToInt32((av / Power(58, i)) % 58)];
            }
            return string.Format("BV1{0}", new string(a));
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
		private static readonly ulong X;
		private static readonly ulong S;
		private static readonly Dictionary<char, ushort> BVMapping;
		private static readonly ushort[] CharMapping;
		private static readonly string B;
		#endregion
	}
}
