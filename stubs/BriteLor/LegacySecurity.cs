// Stand-in for MIVETIX.Security.LegacySecurity, the old app's stored-credential format. A stored
// value is Base64(CryptoSecurity.RawSymmetricEncrypt(UTF-8 bytes of the text)); so the server and
// the tests make one with
//   Convert.ToBase64String(CryptoSecurity.RawSymmetricEncrypt(Encoding.UTF8.GetBytes(text))).
using System;
using System.IO;
using System.Text;
using BriteLor.Utilities;

namespace MIVETIX.Security
{
    public static class LegacySecurity
    {
        /// <summary>The text of a stored value; null stays null and "" stays "".</summary>
        public static string LegacyDecryption(string encryptedText)
        {
            if (string.IsNullOrEmpty(encryptedText))
                return encryptedText;

            using (var input = new MemoryStream(Convert.FromBase64String(encryptedText)))
            using (var output = new MemoryStream())
            {
                CryptoSecurity.SymmetricDecryptStream(input, output);
                return Encoding.UTF8.GetString(output.ToArray());
            }
        }
    }
}
