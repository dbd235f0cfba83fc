// Stand-in for the outside RSA library that the licence check (SolvoRio.LicenseService.Manager) uses;
// no package registry serves it. It does plain textbook RSA on the XML key text that .NET writes
// (<RSAKeyValue><Modulus>..</Modulus><Exponent>..</Exponent><D>..</D>..</RSAKeyValue>): the private
// operation raises each block to D mod Modulus, the public one to Exponent mod Modulus. It makes and
// stores no key.
using System;
using System.IO;
using System.Numerics;
using System.Xml;

namespace RSAEncryptionLib
{
    public class RSAEncryption
    {
        private string publicKey = "";
        private string privateKey = "";

        public void LoadPublicFromString(string key)
        {
            publicKey = key;
        }

        public void LoadPrivateFromString(string key)
        {
            privateKey = key;
        }

        /// <summary>
        /// Each block of plain bytes, behind a marker byte 1, becomes one block of the modulus's length.
        /// </summary>
        public byte[] PrivateEncryption(byte[] data)
        {
            if (data.Length == 0)
                return new byte[0];
            BigInteger n = readKey(privateKey, "Modulus");
            BigInteger d = readKey(privateKey, "D");
            int size = n.ToByteArray().Length;
            int plainSize = size - 3;
            MemoryStream output = new MemoryStream();
            for (int start = 0; start < data.Length; start += plainSize)
            {
                int length = Math.Min(plainSize, data.Length - start);
                byte[] block = new byte[length + 2];
                block[0] = 1;
                Array.Copy(data, start, block, 1, length);
                Array.Reverse(block, 0, length + 1);
                byte[] result = BigInteger.ModPow(new BigInteger(block), d, n).ToByteArray();
                Array.Resize(ref result, size);
                output.Write(result, 0, size);
            }
            return output.ToArray();
        }

        /// <summary>
        /// Turns the blocks written by PrivateEncryption back into the plain bytes.
        /// </summary>
        public byte[] PublicDecryption(byte[] data)
        {
            if (data.Length == 0)
                return new byte[0];
            BigInteger n = readKey(publicKey, "Modulus");
            BigInteger e = readKey(publicKey, "Exponent");
            int size = n.ToByteArray().Length;
            MemoryStream output = new MemoryStream();
            for (int start = 0; start < data.Length; start += size)
            {
                byte[] block = new byte[size];
                Array.Copy(data, start, block, 0, Math.Min(size, data.Length - start));
                byte[] plain = BigInteger.ModPow(new BigInteger(block), e, n).ToByteArray();
                int length = plain.Length;
                if (plain[length - 1] != 1)
                    throw new InvalidDataException("The block was not written with the matching private key.");
                Array.Reverse(plain, 0, length - 1);
                output.Write(plain, 0, length - 1);
            }
            return output.ToArray();
        }

        private static BigInteger readKey(string key, string element)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(key);
            byte[] value = Convert.FromBase64String(document.DocumentElement[element].InnerText);
            Array.Reverse(value);
            Array.Resize(ref value, value.Length + 1);
            return new BigInteger(value);
        }
    }
}
