// Stand-in for the Anti-Cheat Toolkit plug-in's ObscuredFloat: a float whose bits are kept XOR-ed with a random key.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Reading back only undoes the XOR on the bits; the plug-in also checks a kept copy for
    /// cheating.
    /// </summary>
    [Serializable]
    public struct ObscuredFloat
    {
        [SerializeField]
        private int currentCryptoKey;
        [SerializeField]
        private int hiddenValue;

        private ObscuredFloat(float value)
        {
            currentCryptoKey = ObscuredKey.NextInt();
            hiddenValue = BitConverter.SingleToInt32Bits(value) ^ currentCryptoKey;
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return BitConverter.Int32BitsToSingle(value.hiddenValue ^ value.currentCryptoKey);
        }

        public override string ToString()
        {
            return ((float)this).ToString();
        }
    }
}
