/*
 * Holds int, long and float values in memory only in DES-encrypted form and decrypts them on each
 * implicit conversion back to the plain type. SecValue supplies one static key that is created
 * lazily on first use and shared by every instance for the rest of the process, so an encrypted
 * value can't be decrypted in a later run. Each subclass encrypts the BitConverter bytes of its
 * value in the constructor and turns them back with the matching BitConverter reader. The implicit
 * conversions let these types be assigned and read like plain numbers.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;

namespace Lpp
{
    public class SecValue
    {
        #region Protected Static Function

        static byte[] __key = null;
        /// <summary>
        /// Created on first access; the same eight bytes serve as both the DES key and the IV.
        /// </summary>
        static byte[] _key
        {
            get
            {
                if (__key == null)
                    __key = RandomKey();

                return __key;
            }
        }

        protected static byte[] DesEncrypt(byte[] data)
        {
            // Builds a new transform on each call; with the provider's default padding, a 4-byte
            // int becomes one 8-byte block and an 8-byte long becomes 16 bytes.
            ICryptoTransform desencrypt = _provider.CreateEncryptor(_key, _key);
            return desencrypt.TransformFinalBlock(data, 0, data.Length);
        }

        protected static byte[] DesDecrypt(byte[] data)
        {
            ICryptoTransform desdecrypt = _provider.CreateDecryptor(_key, _key);
            return desdecrypt.TransformFinalBlock(data, 0, data.Length);
        }

        public static string keyStr
        {
            // The key bytes are always ASCII letters, so this returns them as an 8-character
            // string.
            get { return new ASCIIEncoding().GetString(_key); }
        }

        #endregion

        #region Member-Variable
        const int KeyLength = 8;
        static DESCryptoServiceProvider _provider = new DESCryptoServiceProvider();
        #endregion

        #region System-Function
        /// <summary>
        /// 암호화 키를 랜덤으로 생성
        /// </summary>

        static byte[] RandomKey()
        {
            byte[] key = new byte[KeyLength];
            byte[] seed = new byte[KeyLength];
            new RNGCryptoServiceProvider().GetBytes(seed);
            for (int i = 0; i < KeyLength; ++i)
            {
                // Maps each random byte onto 52 letters: 30 % 52 = 30 gives 'a' + 4 = 'e', 200 %
                // 52 = 44 gives 'a' + 18 = 's', and 7 gives 'A' + 7 = 'H'.
                int letter = seed[i] % 52;
                if (letter < 26)
                    key[i] = (byte)('A' + letter);
                else
                    key[i] = (byte)('a' + letter - 26);
            }
            return key;
        }
        #endregion
    }

    public class SecInt : SecValue
    {
        private byte[] _value;

        #region Operator Overriding
        public SecInt(int val)
        {
            _value = DesEncrypt(BitConverter.GetBytes(val));
        }

        /// <summary>
        /// for Inspector
        /// </summary>
        public string valueStr
        {
            // Shows the ciphertext as dash-separated hex pairs, not the plain value.
            get { return BitConverter.ToString(_value); }
        }

        public static implicit operator SecInt(int val)
        {
            return new SecInt(val);
        }

        public static implicit operator int(SecInt secInt)
        {
            // A null SecInt reads as 0 instead of throwing; the long and float conversions below
            // do the same.
            if (secInt == null)
                return 0;

            return BitConverter.ToInt32(DesDecrypt(secInt._value), 0);
        }
        #endregion
    }

    public class SecLong : SecValue
    {
        private byte[] _value;

        public SecLong(long val)
        {
            _value = DesEncrypt(BitConverter.GetBytes(val));
        }

        /// <summary>
        /// for Inspector
        /// </summary>
        public string valueStr
        {
            get { return BitConverter.ToString(_value); }
        }

        public static implicit operator SecLong(long val)
        {
            return new SecLong(val);
        }

        public static implicit operator long(SecLong secLong)
        {
            if (secLong == null)
                return 0;

            return BitConverter.ToInt64(DesDecrypt(secLong._value), 0);
        }
    }

    public class SecFloat : SecValue
    {
        private byte[] _value;

        public SecFloat(float val)
        {
            _value = DesEncrypt(BitConverter.GetBytes(val));
        }

        /// <summary>
        /// for Inspector
        /// </summary>
        public string valueStr
        {
            get { return BitConverter.ToString(_value); }
        }

        public static implicit operator SecFloat(float val)
        {
            return new SecFloat(val);
        }

        public static implicit operator float(SecFloat secFloat)
        {
            if (secFloat == null)
                return 0.0f;

            return BitConverter.ToSingle(DesDecrypt(secFloat._value), 0);
        }
    }
}
