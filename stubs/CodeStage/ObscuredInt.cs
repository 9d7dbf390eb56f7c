// Stand-in for the Anti-Cheat Toolkit plug-in's ObscuredInt: an int kept XOR-ed with a random key.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        [SerializeField]
        private int currentCryptoKey;
        [SerializeField]
        private int hiddenValue;

        private ObscuredInt(int value)
        {
            currentCryptoKey = ObscuredKey.NextInt();
            hiddenValue = value ^ currentCryptoKey;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            // Unlike this stub, the plug-in compares a kept fake copy here and reports mismatches
            // to its cheating detector.
            return value.hiddenValue ^ value.currentCryptoKey;
        }

        public static ObscuredInt operator ++(ObscuredInt value)
        {
            return new ObscuredInt((int)value + 1);
        }

        public static ObscuredInt operator --(ObscuredInt value)
        {
            return new ObscuredInt((int)value - 1);
        }

        public override string ToString()
        {
            return ((int)this).ToString();
        }
    }
}
