/*
 * Tests configuraReistalar, which restores *_Resp.config backups stored as whole files encrypted
 * with CryptoProvider in Base64. Each test writes backups, runs the step, then reads the restored
 * XML with XPath. Passwords must come back encrypted unless already marked as encrypted, and known
 * keys are removed, added or repointed. An unencrypted backup must be reported in
 * InstallConfig_fp.txt and must leave the live file untouched.
 */
using System.IO;
using System.Xml;
using UtilsCryptography;
using Xunit;

namespace ConfiguradorSaci.Tests
{
    public class ReinstalarTests
    {
        const string SA = "inst/Servidor de Aplicaciones/";

        /// <summary>
        /// Encrypting the whole XML gives a single Base64 line, which is the format
        /// OldDecrypt.DecryptCompleteConfigurationFile turns back into the file's text.
        /// </summary>
        static void Respaldo(Instalacion inst, string ruta, string xml)
        {
            inst.Escribe(ruta, CryptoProvider.Encrypt(xml));
        }

        /// <summary>
        /// Returns null when no node matches. A matching node without the attribute makes
        /// Attributes[atributo] null, and .Value then throws.
        /// </summary>
        static string Valor(Instalacion inst, string ruta, string xpath, string atributo = "value")
        {
            XmlDocument documento = new XmlDocument();
            documento.Load(Path.Combine(inst.Carpeta, ruta));
            XmlNode nodo = documento.SelectSingleNode(xpath);
            return nodo == null ? null : nodo.Attributes[atributo].Value;
        }

        [Fact]
        public void RestauraYActualizaLosRespaldosCifrados()
        {
            using (Instalacion inst = new Instalacion())
            {
                // ProxyPassword must come back encrypted, next to a ProxyPassword_Crypto="true"
                // marker. Because Encrypt is deterministic, a fresh Encrypt("proxy") is the
                // expected value.
                Respaldo(inst, SA + "Saci_Resp.config", @"<configuration><appSettings><add key=""ProxyPassword"" value=""proxy"" /></appSettings></configuration>");
                // In the Fiscal backup, URLCancelacionCFD is expected to be removed,
                // URLRetenciones added and PathCatalogsDoctosDigitales pointed at the
                // application's Extras folder.
                Respaldo(inst, SA + "Fiscal_Resp.config", @"<configuration><appSettings><add key=""URLCancelacionCFD"" value=""https://viejo"" /></appSettings>"
                    + "<appSettingsDescriptionManager><AppSettingsDescription /></appSettingsDescriptionManager></configuration>");
                Respaldo(inst, SA + "DigitalStorage_Resp.config", "<configuration><appSettings /></configuration>");
                Respaldo(inst, "inst/ConfiguradorADD/ConfigurationClient_Resp.config", "<configuration>"
                    + @"<ServidorBDDComercial><ServidorBDDComercialSection><add key=""password"" value=""bdd"" /></ServidorBDDComercialSection></ServidorBDDComercial>"
                    + "<AddViewer><AddViewerSection /></AddViewer></configuration>");
                // Saci.exe.config is not a backup. It still gains a binding with sendTimeout
                // 00:05:00 and an endpoint address on 127.0.0.1.
                inst.Escribe(SA + "Saci.exe.config", "<configuration><system.serviceModel><bindings><basicHttpBinding /></bindings><client /></system.serviceModel></configuration>");

                new saciConfig().configuraReistalar();

                // No report file means every backup was decrypted.
                Assert.False(File.Exists(Path.Combine(inst.Carpeta, "InstallConfig_fp.txt")));
                Assert.Equal(CryptoProvider.Encrypt("proxy"), Valor(inst, SA + "Saci.config", "//add[@key='ProxyPassword']"));
                Assert.Equal("true", Valor(inst, SA + "Saci.config", "//add[@key='ProxyPassword_Crypto']"));
                Assert.Null(Valor(inst, SA + "Fiscal.config", "//add[@key='URLCancelacionCFD']"));
                Assert.NotNull(Valor(inst, SA + "Fiscal.config", "//add[@key='URLRetenciones']"));
                // The expected path mixes Path.Combine for the folder with a literal backslash
                // suffix.
                Assert.Equal(Path.Combine(inst.Servidor, "Servidor de Aplicaciones") + @"\Extras\CatalogsDoctosDigitales.xml",
                    Valor(inst, SA + "Fiscal.config", "//add[@key='PathCatalogsDoctosDigitales']"));
                Assert.Equal("Compras|Gastos|Gastos fijos", Valor(inst, SA + "DigitalStorage.config", "//add[@key='Procesos']"));
                Assert.Equal(CryptoProvider.Encrypt("bdd"), Valor(inst, "inst/ConfiguradorADD/ConfigurationClient.config", "//add[@key='password']"));
                Assert.Equal("00:05:00", Valor(inst, SA + "Saci.exe.config", "//binding[@name='BasicHttpBinding_IStampServiceDocStyle']", "sendTimeout"));
                Assert.Equal("http://127.0.0.1:9080/saci/fiscalDocStyle", Valor(inst, SA + "Saci.exe.config", "//endpoint[@name='BasicHttpBinding_IStampServiceDocStyle']", "address"));
            }
        }

        /// <summary>
        /// A ProxyPassword_Crypto="true" marker already in the backup keeps the value exactly as
        /// written.
        /// </summary>
        [Fact]
        public void UnaClaveYaCifradaNoSeCifraOtraVez()
        {
            using (Instalacion inst = new Instalacion())
            {
                Respaldo(inst, SA + "Saci_Resp.config", "<configuration><appSettings>"
                    + @"<add key=""ProxyPassword"" value=""cifrada"" /><add key=""ProxyPassword_Crypto"" value=""true"" /></appSettings></configuration>");

                new saciConfig().configuraReistalar();

                Assert.Equal("cifrada", Valor(inst, SA + "Saci.config", "//add[@key='ProxyPassword']"));
            }
        }

        /// <summary>
        /// Plain XML is not valid Base64, so decryption fails and the fixed message goes to
        /// InstallConfig_fp.txt in the working directory. Saci.config keeps its previous content.
        /// </summary>
        [Fact]
        public void UnRespaldoSinCifrarSeReportaYNoSeCopia()
        {
            using (Instalacion inst = new Instalacion())
            {
                inst.Escribe(SA + "Saci_Resp.config", "<configuration><appSettings /></configuration>");
                inst.Escribe(SA + "Saci.config", "<configuration />");

                new saciConfig().configuraReistalar();

                Assert.Equal("No fué posible desencriptar los archivos de configuración de componentes.", File.ReadAllText(Path.Combine(inst.Carpeta, "InstallConfig_fp.txt")));
                Assert.Equal(new[] { "<configuration />" }, inst.Lee(SA + "Saci.config"));
            }
        }
    }
}
