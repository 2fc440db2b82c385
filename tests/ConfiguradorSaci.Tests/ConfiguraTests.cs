/*
 * Tests configura on a temporary install tree. Each test writes .config files with one setting per
 * line, runs configura, then compares the file line by line. The expectations show that host names
 * become this machine's IP, paths are rebuilt from the registry folders Instalacion sets, text
 * after a value's closing quote is kept, and lines with unknown keys pass through unchanged.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace ConfiguradorSaci.Tests
{
    public class ConfiguraTests
    {
        /// <summary>
        /// Application-server folder, relative to Instalacion.Carpeta.
        /// </summary>
        const string SA = "inst/Servidor de Aplicaciones/";
        /// <summary>
        /// A key configura does not handle. It is added to files to prove other lines are left as
        /// written.
        /// </summary>
        const string Desconocida = @"    <add key=""Desconocida"" value=""igual""/>";

        [Fact]
        public void ServidorDeAplicacionesRecibeRutasYEndpointsDeEsteEquipo()
        {
            using (Instalacion inst = new Instalacion())
            {
                // Database values come from Program.Globals, just as Main fills them from the
                // installer's arguments.
                Program.Globals.instanciaBDADD = @"SRV\SQL";
                Program.Globals.usuarioBDADD = "sa";
                Program.Globals.passBDADD = "clave";
                // These files are bare <add> lines with no single XML root, so configura is
                // expected to edit them as text, not parse them as XML.
                inst.Escribe(SA + "Saci.config",
                    @"    <add key=""ReportingEndPoint"" value=""http://viejo:9080/saci/reporting""/>",
                    @"    <add key=""temporallyUri"" value=""http://viejo:[port]/temporally/""/>",
                    @"    <add key=""ApplicationPath"" value=""C:\viejo\HttpDefault""/>",
                    Desconocida);
                inst.Escribe(SA + "Saci.exe.config",
                    @"    <add key=""ReportingPath"" value=""C:\viejo"" />",
                    @"    <add key=""SaciEndPoint"" value=""http://viejo:9080/saci"" lockItem=""true""/>",
                    @"    <add key=""indexLocationPath"" value=""C:\viejo\index""/>",
                    @"    <add key=""DBServerName"" value=""viejo""/>",
                    @"    <add key=""DBUserName"" value=""viejo""/>",
                    @"    <add key=""DBPassword"" value=""viejo""/>",
                    @"    <add name=""DB_Directory"" connectionString=""Data Source=viejo;Initial Catalog=DB_Directory;Integrated Security=true;"" providerName=""System.Data.SqlClient""/>",
                    @"    <add name=""MASTER"" connectionString=""Data Source=viejo;Initial Catalog=master;Integrated Security=true;"" providerName=""System.Data.SqlClient""/>",
                    Desconocida);
                inst.Escribe(SA + "Reporting.config", @"    <add key=""ReportingPath"" value=""C:\viejo""/>", Desconocida);
                inst.Escribe(SA + "DigitalStorage.config",
                    "  <appSettings>",
                    @"    <add key=""pathLocalDS"" value=""C:\viejo\dsl""/>",
                    "  </appSettings>");
                inst.Escribe(SA + "Fiscal.config",
                    @"    <add key=""FullPathCSDUpload"" value=""C:\viejo\CSD.txt""/>",
                    @"    <add key=""PathXSLT"" value=""C:\viejo\localxslt\""/>",
                    Desconocida);
                inst.Escribe(SA + "Delivery.config", @"    <add key=""EmailProvidersConfiguration"" value=""C:\viejo\EmailProvidersConfiguration.xml""/>", Desconocida);
                inst.Escribe(SA + "Security.config", @"    <add key=""RelationshipFeaturesList"" value=""C:\viejo\RelationshipFeaturesList.xml""/>", Desconocida);

                new saciConfig().configura();

                // Aplicaciones joins with literal backslashes, so expected paths are plain
                // concatenations, for example Servidor + \Servidor de Aplicaciones\HttpDefault.
                string sa = inst.Aplicaciones;
                // Only the host "viejo" becomes 127.0.0.1. Port, path and the literal [port] in
                // temporallyUri stay as they were.
                Assert.Equal(new[]
                {
                    @"    <add key=""ReportingEndPoint"" value=""http://127.0.0.1:9080/saci/reporting""/>",
                    @"    <add key=""temporallyUri"" value=""http://127.0.0.1:[port]/temporally/""/>",
                    @"    <add key=""ApplicationPath"" value=""" + sa + @"HttpDefault""/>",
                    Desconocida
                }, inst.Lee(SA + "Saci.config"));
                // ReportingPath is DIRECTORIODATOS (D:\Datos\Servidor) plus a fixed subfolder, and
                // the old value is dropped. The three DB keys take the Globals as given, in plain
                // text. Inside each connection string only the Data Source changes.
                Assert.Equal(new[]
                {
                    @"    <add key=""ReportingPath"" value=""D:\Datos\Servidor\Reportes\Formatos Digitales\reportes_Servidor"" />",
                    // lo que sigue a la comilla que cierra el valor se conserva
                    @"    <add key=""SaciEndPoint"" value=""http://127.0.0.1:9080/saci"" lockItem=""true""/>",
                    // la carpeta de índices es la carpeta padre de la de datos
                    @"    <add key=""indexLocationPath"" value=""D:\Datos\index""/>",
                    @"    <add key=""DBServerName"" value=""SRV\SQL""/>",
                    @"    <add key=""DBUserName"" value=""sa""/>",
                    @"    <add key=""DBPassword"" value=""clave""/>",
                    @"    <add name=""DB_Directory"" connectionString=""Data Source=SRV\SQL;Initial Catalog=DB_Directory;Integrated Security=true;"" providerName=""System.Data.SqlClient""/>",
                    @"    <add name=""MASTER"" connectionString=""Data Source=SRV\SQL;Initial Catalog=master;Integrated Security=true;"" providerName=""System.Data.SqlClient""/>",
                    Desconocida
                }, inst.Lee(SA + "Saci.exe.config"));
                // ReportingPath gets the same value here as in Saci.exe.config.
                Assert.Equal(new[]
                {
                    @"    <add key=""ReportingPath"" value=""D:\Datos\Servidor\Reportes\Formatos Digitales\reportes_Servidor""/>",
                    Desconocida
                }, inst.Lee(SA + "Reporting.config"));
                // The two missing keys are inserted before </appSettings>, with a space before
                // "/>". pathLocalDS points to Extras\dsl\ under the application folder, ending in
                // a backslash.
                Assert.Equal(new[]
                {
                    "  <appSettings>",
                    @"    <add key=""pathLocalDS"" value=""" + sa + @"Extras\dsl\""/>",
                    @"    <add key=""DiasBusquedaResponsable"" value=""90"" />",
                    @"    <add key=""Procesos"" value=""Compras|Gastos|Gastos fijos"" lockItem=""true"" />",
                    "  </appSettings>"
                }, inst.Lee(SA + "DigitalStorage.config"));
                // The index folder is the parent of D:\Datos\Servidor, so CSD.txt ends up at
                // D:\Datos\index\CSD.txt. PathXSLT goes under Extras\schemas\.
                Assert.Equal(new[]
                {
                    @"    <add key=""FullPathCSDUpload"" value=""D:\Datos\index\CSD.txt""/>",
                    @"    <add key=""PathXSLT"" value=""" + sa + @"Extras\schemas\localxslt\""/>",
                    Desconocida
                }, inst.Lee(SA + "Fiscal.config"));
                // The file is expected directly in the application folder, wherever the old value
                // pointed.
                Assert.Equal(new[]
                {
                    @"    <add key=""EmailProvidersConfiguration"" value=""" + sa + @"EmailProvidersConfiguration.xml""/>",
                    Desconocida
                }, inst.Lee(SA + "Delivery.config"));
                // This is the only key here that gains lockItem="true" when the input had none.
                Assert.Equal(new[]
                {
                    @"    <add key=""RelationshipFeaturesList"" value=""" + sa + @"RelationshipFeaturesList.xml"" lockItem=""true""/>",
                    Desconocida
                }, inst.Lee(SA + "Security.config"));
            }
        }

        /// <summary>
        /// Runs the built exe under unshare -rn, a new user and network namespace whose only
        /// interface is loopback. Even so, temporallyUri must still get 127.0.0.1.
        /// </summary>
        [Fact]
        public void SinDireccionesDeRedElUriTemporalTomaLaDeLoopback()
        {
            using (Instalacion inst = new Instalacion())
            {
                // The child process sees this value because it inherits MONO_REGISTRY_PATH and so
                // uses the same file-based registry. The constructor writes 301, and this
                // overrides it with 300.
                Instalacion.Registro("LORLEREL I Almacen Digital", "TIPOINSTALACION", "300");
                inst.Escribe(SA + "Saci.config", @"    <add key=""temporallyUri"" value=""http://viejo:[port]/temporally/""/>");

                // en una red propia, que solo tiene loopback
                inst.Corre("unshare", "-rn mono ConfiguradorSaci.exe");

                Assert.Equal(new[] { @"    <add key=""temporallyUri"" value=""http://127.0.0.1:[port]/temporally/""/>" }, inst.Lee(SA + "Saci.config"));
            }
        }

        /// <summary>
        /// Client paths are built from the Formatos Digitales DIRECTORIODATOS. URL lines indented
        /// with five spaces must keep that indentation.
        /// </summary>
        [Fact]
        public void ClienteRecibeRutasDeDatosYEndpointsDeEsteEquipo()
        {
            using (Instalacion inst = new Instalacion())
            {
                inst.Escribe("cliente/FormatosDigitales.exe.config",
                    @"    <add key=""reportingPathTemp"" value=""C:\viejo""/>",
                    @"     <add key=""applicationServerUrl"" value=""http://viejo:9080/saci/reporting""/>",
                    Desconocida);
                inst.Escribe("cliente/ReportingCloud.Viewer.exe.config", @"     <add key=""applicationServerUrlSesion"" value=""http://viejo:9080/saci/sessions""/>", Desconocida);
                inst.Escribe("cliente/Visor.exe.config", @"    <add key=""rutadiccionario"" value=""C:\viejo""/>", Desconocida);
                inst.Escribe("cliente/ReportFromViewer.exe.config", @"     <add key=""applicationServerUrlAdminpaq"" value=""http://viejo:9080/saci/adminpaq""/>", Desconocida);

                new saciConfig().configura();

                // The expected paths use Path.Combine on the data folder plus a trailing
                // backslash, so they follow the platform's own separator rule.
                string datos = Instalacion.DatosCliente + @"\";
                Assert.Equal(new[]
                {
                    @"    <add key=""reportingPathTemp"" value=""" + Path.Combine(datos, "REPORTES_Cliente") + @"""/>",
                    @"     <add key=""applicationServerUrl"" value=""http://127.0.0.1:9080/saci/reporting""/>",
                    Desconocida
                }, inst.Lee("cliente/FormatosDigitales.exe.config"));
                Assert.Equal(new[] { @"     <add key=""applicationServerUrlSesion"" value=""http://127.0.0.1:9080/saci/sessions""/>", Desconocida },
                    inst.Lee("cliente/ReportingCloud.Viewer.exe.config"));
                Assert.Equal(new[] { @"    <add key=""rutadiccionario"" value=""" + Path.Combine(datos, "diccionario_Cliente") + @"""/>", Desconocida },
                    inst.Lee("cliente/Visor.exe.config"));
                Assert.Equal(new[] { @"     <add key=""applicationServerUrlAdminpaq"" value=""http://127.0.0.1:9080/saci/adminpaq""/>", Desconocida },
                    inst.Lee("cliente/ReportFromViewer.exe.config"));
            }
        }

        /// <summary>
        /// rutaCarpetaCargado is the index folder plus Doctos_Para_Cargado\. rutaEmpresas is
        /// AdminPAQ's DIRECTORIODATOS (D:\Empresas) with a trailing backslash added.
        /// </summary>
        [Fact]
        public void ImportadorDeDocumentosRecibeIndicesYRutaDeEmpresas()
        {
            using (Instalacion inst = new Instalacion())
            {
                string archivo = "inst/ConvertidorADD/Importador_Documentos.exe.config";
                inst.Escribe(archivo,
                    @"    <add key=""rutaCarpetaCargado"" value=""C:\viejo""/>",
                    @"    <add key=""rutaEmpresas"" value=""C:\viejo""/>",
                    Desconocida);

                new saciConfig().configura();

                Assert.Equal(new[]
                {
                    @"    <add key=""rutaCarpetaCargado"" value=""D:\Datos\index\Doctos_Para_Cargado\""/>",
                    @"    <add key=""rutaEmpresas"" value=""D:\Empresas\""/>",
                    Desconocida
                }, inst.Lee(archivo));
            }
        }

        /// <summary>
        /// A second run must find the keys already present and add none again. &lt;/appSettings&gt;
        /// must remain the last line.
        /// </summary>
        [Fact]
        public void DigitalStorageAgregaProcesosYDiasUnaSolaVez()
        {
            using (Instalacion inst = new Instalacion())
            {
                inst.Escribe(SA + "DigitalStorage.config", "  <appSettings>", "  </appSettings>");

                new saciConfig().configura();
                new saciConfig().configura();

                string[] lineas = inst.Lee(SA + "DigitalStorage.config");
                Assert.Equal(1, lineas.Count(l => l.Contains(@"key=""Procesos""")));
                Assert.Equal(1, lineas.Count(l => l.Contains(@"key=""DiasBusquedaResponsable""")));
                Assert.Equal("  </appSettings>", lineas.Last());
            }
        }

        /// <summary>
        /// With all Globals empty, which is Instalacion's default, the DB lines must stay exactly
        /// as written, including the old password.
        /// </summary>
        [Fact]
        public void SinInstanciaUsuarioNiClaveLasLineasDeBaseDeDatosQuedanIgual()
        {
            using (Instalacion inst = new Instalacion())
            {
                string[] lineas =
                {
                    @"    <add key=""DBServerName"" value=""viejo""/>",
                    @"    <add key=""DBUserName"" value=""usuario""/>",
                    @"    <add key=""DBPassword"" value=""secreto""/>"
                };
                inst.Escribe(SA + "Saci.exe.config", lineas);

                new saciConfig().configura();

                Assert.Equal(lineas, inst.Lee(SA + "Saci.exe.config"));
            }
        }
    }
}
