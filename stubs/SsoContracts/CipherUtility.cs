// Stand-in for the single-sign-on contracts' CipherUtility: encrypts a text with the symmetric
// algorithm type it is given, under a key derived from the services' shared pass phrase.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Dorlevel.Framework.SsoService.SsoContracts.Security
{
    public static class CipherUtility
    {
        private const string PassPhrase = "DorlevelSsoService";
        private static readonly byte[] Salt = Encoding.ASCII.GetBytes("Dorlevel.SsoContracts");

        /// <summary>
        /// Returns the random IV followed by the cipher text, in Base64; URL-escaped when urlEncode
        /// is set.
        /// </summary>
        public static string Encrypt<T>(string value, bool urlEncode) where T : SymmetricAlgorithm, new()
        {
            using (var algorithm = new T())
            using (var keyBytes = new Rfc2898DeriveBytes(PassPhrase, Salt, 1000))
            {
                algorithm.Key = keyBytes.GetBytes(algorithm.KeySize / 8);
                algorithm.GenerateIV();
                using (var output = new MemoryStream())
                {
                    output.Write(algorithm.IV, 0, algorithm.IV.Length);
                    using (var crypto = new CryptoStream(output, algorithm.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        var plain = Encoding.UTF8.GetBytes(value);
                        crypto.Write(plain, 0, plain.Length);
                    }
                    var text = Convert.ToBase64String(output.ToArray());
                    return urlEncode ? Uri.EscapeDataString(text) : text;
                }
            }
        }
    }
}
