// Stand-in for the Anti-Cheat Toolkit plug-in's ObscuredLong: a long kept XOR-ed with a random key.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredLong
    {
        [SerializeField]
        private long currentCryptoKey;
        [SerializeField]
        private long hiddenValue;

        private ObscuredLong(long value)
        {
            currentCryptoKey = ObscuredKey.NextLong();
            hiddenValue = value ^ currentCryptoKey;
        }

        public static implicit operator ObscuredLong(long value)
        {
            return new ObscuredLong(value);
        }

        public static implicit operator long(ObscuredLong value)
        {
            // Unlike this stub, the plug-in also checks a kept fake copy here for its cheating
            // detector.
            return value.hiddenValue ^ value.currentCryptoKey;
        }

        public override string ToString()
        {
            return ((long)this).ToString();
        }
    }
}
