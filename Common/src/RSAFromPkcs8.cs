using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Common
{
    public static class RSAFromPkcs8
    {
        /// <summary>
        /// RSA (PKCS#1 v1.5) encryption of data, in the given charset, with a PEM public key
        /// (X.509 SubjectPublicKeyInfo, with or without its BEGIN/END lines); the result is Base64.
        /// </summary>
        public static string EncryptData(string data, string publicKeyPem, string charset)
        {
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportParameters(ReadPublicKey(publicKeyPem));
                return Convert.ToBase64String(rsa.Encrypt(Encoding.GetEncoding(charset).GetBytes(data), false));
            }
        }

        private static RSAParameters ReadPublicKey(string pem)
        {
            var der = Convert.FromBase64String(Regex.Replace(pem, @"-----[^-]+-----|\s", ""));
            var pos = 0;
            ReadHeader(der, ref pos, 0x30);
            // The algorithm identifier is skipped whole.
            var algorithmLength = ReadHeader(der, ref pos, 0x30);
            pos += algorithmLength;
            ReadHeader(der, ref pos, 0x03);
            // The bit string starts with its count of unused bits.
            pos++;
            ReadHeader(der, ref pos, 0x30);
            return new RSAParameters { Modulus = ReadInteger(der, ref pos), Exponent = ReadInteger(der, ref pos) };
        }

        private static int ReadHeader(byte[] der, ref int pos, byte tag)
        {
            if (der[pos++] != tag)
            {
                throw new CryptographicException("Not a PEM public key.");
            }
            int length = der[pos++];
            if (length > 0x80)
            {
                var count = length & 0x7F;
                length = 0;
                while (count-- > 0)
                {
                    length = (length << 8) | der[pos++];
                }
            }
            return length;
        }

        private static byte[] ReadInteger(byte[] der, ref int pos)
        {
            var length = ReadHeader(der, ref pos, 0x02);
            var start = pos;
            pos += length;
            // A leading zero only keeps the number positive.
            while (length > 1 && der[start] == 0)
            {
                start++;
                length--;
            }
            var value = new byte[length];
            Array.Copy(der, start, value, 0, length);
            return value;
        }
    }
}
