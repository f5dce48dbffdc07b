// Stand-in for the Anti-Cheat Toolkit's ObscuredBool (CodeStage.AntiCheat.ObscuredTypes): a bool kept XOR-masked in memory.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredBool
    {
        // The low bit of hidden ^ mask is the value; the default struct holds false.
        private int mask;
        private int hidden;

        private ObscuredBool(bool value)
        {
            mask = Random.Shared.Next(int.MinValue, int.MaxValue);
            hidden = (value ? 1 : 0) ^ mask;
        }

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool(value);
        }

        public static implicit operator bool(ObscuredBool value)
        {
            return ((value.hidden ^ value.mask) & 1) == 1;
        }

        public override string ToString()
        {
            return ((bool)this).ToString();
        }
    }
}
