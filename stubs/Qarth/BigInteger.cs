// Stand-in for the Qarth framework's BigInteger and StringHelper.FormatBigMoney, over
// System.Numerics.BigInteger.
using System;

namespace Qarth
{
    public struct BigInteger : IEquatable<BigInteger>
    {
        internal readonly System.Numerics.BigInteger m_Value;

        public BigInteger(long value)
        {
            m_Value = value;
        }

        public BigInteger(string value)
        {
            m_Value = System.Numerics.BigInteger.Parse(value);
        }

        private BigInteger(System.Numerics.BigInteger value)
        {
            m_Value = value;
        }

        public static BigInteger operator +(BigInteger a, BigInteger b) => new BigInteger(a.m_Value + b.m_Value);
        public static BigInteger operator -(BigInteger a, BigInteger b) => new BigInteger(a.m_Value - b.m_Value);
        public static BigInteger operator *(BigInteger a, BigInteger b) => new BigInteger(a.m_Value * b.m_Value);
        public static BigInteger operator /(BigInteger a, BigInteger b) => new BigInteger(a.m_Value / b.m_Value);
        public static BigInteger operator -(BigInteger a) => new BigInteger(-a.m_Value);
        public static bool operator <(BigInteger a, BigInteger b) => a.m_Value < b.m_Value;
        public static bool operator >(BigInteger a, BigInteger b) => a.m_Value > b.m_Value;
        public static bool operator <=(BigInteger a, BigInteger b) => a.m_Value <= b.m_Value;
        public static bool operator >=(BigInteger a, BigInteger b) => a.m_Value >= b.m_Value;
        public static bool operator ==(BigInteger a, BigInteger b) => a.m_Value == b.m_Value;
        public static bool operator !=(BigInteger a, BigInteger b) => a.m_Value != b.m_Value;
        public static explicit operator BigInteger(long value) => new BigInteger(value);

        public bool Equals(BigInteger other) => m_Value == other.m_Value;
        public override bool Equals(object obj) => obj is BigInteger b && Equals(b);
        public override int GetHashCode() => m_Value.GetHashCode();
        public override string ToString() => m_Value.ToString();
    }

    public static class StringHelper
    {
        /// <summary>Below 1000 as it is; above, two decimals (cut, not rounded) and a unit: K, M, B,
        /// T, then two letters aa, ab, ... az, ba, ...</summary>
        public static string FormatBigMoney(BigInteger money)
        {
            System.Numerics.BigInteger value = money.m_Value;
            if (value < 1000)
                return value.ToString();
            int k = (int)((value.ToString().Length - 1) / 3);
            System.Numerics.BigInteger hundredths = value * 100 / System.Numerics.BigInteger.Pow(1000, k);
            string unit = k <= 4 ? "KMBT"[k - 1].ToString() : $"{(char)('a' + (k - 5) / 26)}{(char)('a' + (k - 5) % 26)}";
            return $"{hundredths / 100}.{(hundredths % 100).ToString("D2")}{unit}";
        }
    }
}
