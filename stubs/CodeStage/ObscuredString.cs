// Stand-in for the Anti-Cheat Toolkit plug-in's ObscuredString: a string whose characters are kept XOR-ed with a random key.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredString
    {
        [SerializeField]
        private int currentCryptoKey;
        [SerializeField]
        private string hiddenValue;

        private ObscuredString(string value)
        {
            currentCryptoKey = ObscuredKey.NextInt();
            hiddenValue = Xor(value, currentCryptoKey);
        }

        private static string Xor(string value, int key)
        {
            if (value == null)
            {
                return null;
            }
            char[] chars = value.ToCharArray();
            for (int i = 0; i < chars.Length; ++i)
            {
                chars[i] = (char)(chars[i] ^ key);
            }
            return new string(chars);
        }

        public static implicit operator ObscuredString(string value)
        {
            return new ObscuredString(value);
        }

        public static implicit operator string(ObscuredString value)
        {
            // Unlike this stub, the plug-in also compares a kept fake copy here and reports
            // mismatches to its cheating detector.
            return Xor(value.hiddenValue, value.currentCryptoKey);
        }

        public override string ToString()
        {
            return (string)this;
        }
    }
}
