/*
 * Tests the database step against a real TCP port. The first test starts stubs/sqlserver.py with
 * Python on a free port, runs the built configurator with that "host,port" instance, and reads the
 * script's output for the login and the CREATE DATABASE statement. The second test calls
 * configuraBDADD on a port where nothing listens and checks whether installConfig_FP.log is
 * written.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace ConfiguradorSaci.Tests
{
    public class BaseDatosTests
    {
        const string Bitacora = "inst/Servidor de Aplicaciones/installConfig_FP.log";

        /// <summary>
        /// Port 0 makes the OS choose a free port, which is then released. After Stop nothing
        /// listens on it, which the error-log test relies on.
        /// </summary>
        static int PuertoLibre()
        {
            TcpListener escucha = new TcpListener(IPAddress.Loopback, 0);
            escucha.Start();
            int puerto = ((IPEndPoint)escucha.LocalEndpoint).Port;
            escucha.Stop();
            return puerto;
        }

        /// <summary>
        /// Walks up from the test binary folder to the folder that holds stubs/sqlserver.py. If
        /// there is none, GetDirectoryName finally returns null and Path.Combine throws.
        /// </summary>
        static string Raiz()
        {
            string carpeta = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(carpeta, "stubs", "sqlserver.py")))
                carpeta = Path.GetDirectoryName(carpeta);
            return carpeta;
        }

        [Fact]
        public void ElArranqueCreaLaBaseDeDatosEnLaInstanciaDada()
        {
            using (Instalacion inst = new Instalacion())
            {
                int puerto = PuertoLibre();
                ProcessStartInfo servidor = new ProcessStartInfo("python3", "\"" + Path.Combine(Raiz(), "stubs", "sqlserver.py") + "\" " + puerto);
                servidor.UseShellExecute = false;
                servidor.RedirectStandardOutput = true;
                string salida;
                using (Process sql = Process.Start(servidor))
                {
                    // Waits at most about 10 s (100 tries of 100 ms) for the script to accept
                    // connections. If it never does, the loop ends and the test goes on anyway.
                    for (int intento = 0; intento < 100; intento++)
                    {
                        try { new TcpClient("127.0.0.1", puerto).Close(); break; }
                        catch (SocketException) { Thread.Sleep(100); }
                    }
                    inst.Corre("mono", "ConfiguradorSaci.exe 127.0.0.1," + puerto + " usuario clave");
                    sql.Kill();
                    // The output is read after Kill, so ReadToEnd gets everything the script wrote
                    // before it stopped.
                    salida = sql.StandardOutput.ReadToEnd();
                }

                // Expects a login to master with the given user, then the exact statement from
                // ScriptApplier.initInstallDB. After a success no error log may exist.
                Assert.Contains("LOGIN user=usuario database=master\n", salida);
                Assert.Contains("SQL IF DB_ID('DB_Directory') IS NULL CREATE DATABASE [DB_Directory]\n", salida);
                Assert.False(File.Exists(Path.Combine(inst.Carpeta, Bitacora)));
            }
        }

        /// <summary>
        /// With a password, the failed connection must leave a log starting with the fixed prefix.
        /// With an empty password the test expects no connection attempt and no log file.
        /// </summary>
        [Theory]
        [InlineData("clave", true)]
        [InlineData("", false)]
        public void SinServidorSeAnotaElErrorYSinClaveNoSeConecta(string clave, bool seConecta)
        {
            using (Instalacion inst = new Instalacion())
            {
                Program.Globals.instanciaBDADD = "127.0.0.1," + PuertoLibre();
                Program.Globals.usuarioBDADD = "usuario";
                Program.Globals.passBDADD = clave;

                new saciConfig().configuraBDADD();

                string bitacora = Path.Combine(inst.Carpeta, Bitacora);
                Assert.Equal(seConecta, File.Exists(bitacora));
                if (seConecta)
                    Assert.StartsWith("Ocurrio un error al crear la BD: ", File.ReadAllText(bitacora));
            }
        }
    }
}
