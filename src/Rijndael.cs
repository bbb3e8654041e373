/*
 * Turns a scanned Base64 code back into text: each call derives the same key and IV from fixed
 * strings, then decrypts. Bad Base64, a length that is not whole 16-byte blocks, or wrong padding
 * throws, as the tests expect.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace evtezo.android
{
    public static class Rijndael
    {
        // Base64 of AES-256-CBC (PKCS7); key and IV are bytes 0-31 and 32-47 of PBKDF2-HMAC-SHA256.
        public static string Decrypt(string cipherText)
        {
            byte[] keyIv = Rfc2898DeriveBytes.Pbkdf2("permit-tracking-code", Encoding.UTF8.GetBytes("smf-control-no"), 1000, HashAlgorithmName.SHA256, 48);
            using (var aes = Aes.Create())
            {
                aes.Key = keyIv[..32];
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(cipherText), keyIv[32..]));
            }
        }
    }
}
