// Stand-in for the Anti-Cheat Toolkit's ObscuredInt (CodeStage.AntiCheat.ObscuredTypes): an int kept XOR-masked in memory.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        // Each value carries its own random mask; the default struct (mask 0) holds 0.
        private int mask;
        private int hidden;

        private ObscuredInt(int value)
        {
            mask = Random.Shared.Next(int.MinValue, int.MaxValue);
            hidden = value ^ mask;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.hidden ^ value.mask;
        }

        public override string ToString()
        {
            return ((int)this).ToString();
        }
    }
}
