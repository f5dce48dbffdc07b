// Stand-in for the Anti-Cheat Toolkit's ObscuredFloat (CodeStage.AntiCheat.ObscuredTypes): a float whose bits are kept XOR-masked in memory.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredFloat
    {
        // The float's bit pattern is masked, so the value comes back bit for bit; the default struct holds 0.
        private int mask;
        private int hidden;

        private ObscuredFloat(float value)
        {
            mask = Random.Shared.Next(int.MinValue, int.MaxValue);
            hidden = BitConverter.SingleToInt32Bits(value) ^ mask;
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return BitConverter.Int32BitsToSingle(value.hidden ^ value.mask);
        }

        public override string ToString()
        {
            return ((float)this).ToString();
        }
    }
}
