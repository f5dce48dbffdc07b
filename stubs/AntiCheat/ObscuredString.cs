// Stand-in for the Anti-Cheat Toolkit's ObscuredString (CodeStage.AntiCheat.ObscuredTypes): a string kept XOR-masked in memory.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public sealed class ObscuredString
    {
        // Character i is stored XOR (mask + i); a null string converts to a null ObscuredString and back.
        private readonly int mask;
        private readonly char[] hidden;

        private ObscuredString(string value)
        {
            mask = Random.Shared.Next(1, 0x10000);
            hidden = Mask(value.ToCharArray(), mask);
        }

        private static char[] Mask(char[] chars, int mask)
        {
            for (int i = 0; i < chars.Length; i++)
            {
                chars[i] = (char)(chars[i] ^ ((mask + i) & 0xFFFF));
            }
            return chars;
        }

        public static implicit operator ObscuredString(string value)
        {
            return value == null ? null : new ObscuredString(value);
        }

        public static implicit operator string(ObscuredString value)
        {
            return ReferenceEquals(value, null) ? null : new string(Mask((char[])value.hidden.Clone(), value.mask));
        }

        // Compares the plain strings, never the references.
        public static bool operator ==(ObscuredString a, ObscuredString b)
        {
            return (string)a == (string)b;
        }

        public static bool operator !=(ObscuredString a, ObscuredString b)
        {
            return (string)a != (string)b;
        }

        public override bool Equals(object obj)
        {
            ObscuredString other = obj as ObscuredString;
            return !ReferenceEquals(other, null) && this == other;
        }

        public override int GetHashCode()
        {
            return ((string)this).GetHashCode();
        }

        public override string ToString()
        {
            return this;
        }
    }
}
