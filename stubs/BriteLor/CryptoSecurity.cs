// Stand-in for BriteLor.Utilities.CryptoSecurity, the maker's symmetric cipher for the MIVETIX
// API's request and response bodies (app and server both use it). AES-256-CBC, PKCS7 padding,
// with the key below (this stand-in's own key, not the maker's). A cipher text is the 16-byte
// random IV followed by the encrypted bytes.
using System.IO;
using System.Security.Cryptography;

namespace BriteLor.Utilities
{
    public static class CryptoSecurity
    {
        static readonly byte[] Key =
        {
            0x3A, 0x91, 0x5C, 0x07, 0xE2, 0x4F, 0xB8, 0x16, 0x6D, 0xC3, 0x28, 0x9E, 0x51, 0xF4, 0x0B, 0x87,
            0xA6, 0x1D, 0x72, 0xCB, 0x39, 0xE0, 0x54, 0x8F, 0x2E, 0xB1, 0x67, 0x0C, 0xD9, 0x43, 0x95, 0x7A
        };

        static Aes CreateAes()
        {
            var aes = Aes.Create();
            aes.Key = Key;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }

        /// <summary>Encrypts the bytes: a new random IV, then the cipher text.</summary>
        public static byte[] RawSymmetricEncrypt(byte[] data)
        {
            using (var aes = CreateAes())
            using (var output = new MemoryStream())
            {
                aes.GenerateIV();
                output.Write(aes.IV, 0, aes.IV.Length);
                using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    crypto.Write(data, 0, data.Length);
                }
                return output.ToArray();
            }
        }

        /// <summary>
        /// Decrypts the whole of input, read from its start (callers hand over a stream positioned
        /// at its end), and writes the plain bytes to output.
        /// </summary>
        public static void SymmetricDecryptStream(Stream input, Stream output)
        {
            input.Seek(0, SeekOrigin.Begin);
            using (var aes = CreateAes())
            {
                var iv = new byte[aes.BlockSize / 8];
                int read = 0, n;
                while (read < iv.Length && (n = input.Read(iv, read, iv.Length - read)) > 0)
                    read += n;
                aes.IV = iv;
                using (var crypto = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
                {
                    crypto.CopyTo(output);
                }
            }
        }
    }
}
