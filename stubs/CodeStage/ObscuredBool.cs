// Stand-in for the Anti-Cheat Toolkit plug-in's ObscuredBool: a bool kept (as 0 or 1) XOR-ed with a random key.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Reading back only undoes the XOR; the plug-in also compares a kept copy to detect cheating.
    /// </summary>
    [Serializable]
    public struct ObscuredBool
    {
        [SerializeField]
        private int currentCryptoKey;
        [SerializeField]
        private int hiddenValue;

        private ObscuredBool(bool value)
        {
            currentCryptoKey = ObscuredKey.NextInt();
            hiddenValue = (value ? 1 : 0) ^ currentCryptoKey;
        }

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool(value);
        }

        public static implicit operator bool(ObscuredBool value)
        {
            return (value.hiddenValue ^ value.currentCryptoKey) != 0;
        }

        public override string ToString()
        {
            return ((bool)this).ToString();
        }
    }
}
