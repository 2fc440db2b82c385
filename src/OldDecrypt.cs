using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UtilsCryptography
{
    // Respaldos de la versión anterior: el archivo .config completo cifrado con CryptoProvider, en Base64
    public static class OldDecrypt
    {
        // Descifra el archivo en su lugar; 1 si lo logró, 0 si no (el archivo queda como estaba)
        public static int DecryptCompleteConfigurationFile(string ruta)
        {
            try
            {
                byte[] datos = Convert.FromBase64String(File.ReadAllText(ruta));
                string texto;
                using (Aes algoritmo = CryptoProvider.CreaAlgoritmo())
                using (ICryptoTransform descifrador = algoritmo.CreateDecryptor())
                {
                    texto = Encoding.UTF8.GetString(descifrador.TransformFinalBlock(datos, 0, datos.Length));
                }
                File.WriteAllText(ruta, texto);
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
