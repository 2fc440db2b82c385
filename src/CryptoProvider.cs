/*
 * Encrypts configuration passwords with AES and returns Base64. CreaAlgoritmo is also used by
 * OldDecrypt, so backups written with Encrypt can be decrypted again.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace UtilsCryptography
{
    // Cifrado de las contraseñas de los archivos .config: AES con la clave de los componentes, en Base64
    public static class CryptoProvider
    {
        private static readonly byte[] Clave =
        {
            0x88, 0xAF, 0x96, 0xF3, 0xFC, 0x93, 0x66, 0x33, 0x9B, 0x4C, 0xD7, 0x4D, 0xAF, 0x21, 0x3D, 0x47,
            0xC2, 0xFB, 0x07, 0x40, 0xE7, 0x96, 0x48, 0x2E, 0xA8, 0x6B, 0x70, 0x11, 0xBB, 0x36, 0xA9, 0x1E
        };
        private static readonly byte[] Vector =
        {
            0x42, 0x3C, 0x7E, 0x90, 0x8D, 0x1A, 0xEA, 0xFB, 0x2D, 0x9F, 0xAE, 0xF8, 0xE6, 0x20, 0xCE, 0xBD
        };

        /// <summary>
        /// Clave and Vector are fixed, so the same text always encrypts to the same Base64.
        /// ReinstalarTests relies on this when it compares restored values with a fresh Encrypt
        /// call. Changing either array makes all existing ciphertext unreadable.
        /// </summary>
        internal static Aes CreaAlgoritmo()
        {
            Aes algoritmo = Aes.Create();
            algoritmo.Key = Clave;
            algoritmo.IV = Vector;
            return algoritmo;
        }

        public static string Encrypt(string texto)
        {
            byte[] datos = Encoding.UTF8.GetBytes(texto);
            using (Aes algoritmo = CreaAlgoritmo())
            using (ICryptoTransform cifrador = algoritmo.CreateEncryptor())
            {
                // With the default PKCS7 padding, the 5 UTF-8 bytes of "proxy" become one 16-byte
                // block, which is 24 Base64 characters.
                return Convert.ToBase64String(cifrador.TransformFinalBlock(datos, 0, datos.Length));
            }
        }
    }
}
