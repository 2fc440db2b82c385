/*
 * Builds a temporary install for each test. The constructor creates a temp folder with server,
 * tool and client subfolders, writes registry values under HKLM that point at them, clears
 * Program.Globals, and makes the folder the working directory. Dispose restores the working
 * directory and deletes the folder, while the registry values stay until the next constructor
 * overwrites them. Parallel tests are disabled because the registry, Globals and the current
 * directory are shared by the whole process.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ConfiguradorSaci.Tests
{
    // Árbol de instalación en una carpeta temporal, con sus valores en el registro de Mono
    sealed class Instalacion : IDisposable
    {
        /// <summary>
        /// These Windows-style data folders are only written to the registry and compared in
        /// expectations. Nothing is created at these paths.
        /// </summary>
        public const string DatosServidor = @"D:\Datos\Servidor";
        public const string DatosCliente = @"D:\Datos\Cliente";

        /// <summary>
        /// A random name gives each instance its own folder.
        /// </summary>
        public readonly string Carpeta = Path.Combine(Path.GetTempPath(), "ConfiguradorSaci." + Path.GetRandomFileName());
        public string Servidor { get { return Path.Combine(Carpeta, "inst"); } }
        public string Cliente { get { return Path.Combine(Carpeta, "cliente"); } }
        /// <summary>
        /// Built with backslashes, not Path.Combine, to match how the expected config values are
        /// concatenated.
        /// </summary>
        public string Aplicaciones { get { return Servidor + @"\Servidor de Aplicaciones\"; } }

        private readonly string carpetaAnterior = Environment.CurrentDirectory;

        static Instalacion()
        {
            // Antes de la primera llamada al registro: HKEY_LOCAL_MACHINE queda en una carpeta propia
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "ConfiguradorSaci.registro." + Guid.NewGuid()));
        }

        /// <summary>
        /// Each call rewrites all six registry values, which undoes changes an earlier test made,
        /// such as TIPOINSTALACION = 300.
        /// </summary>
        public Instalacion()
        {
            Directory.CreateDirectory(Path.Combine(Servidor, "Servidor de Aplicaciones"));
            Directory.CreateDirectory(Path.Combine(Servidor, "ConfiguradorADD"));
            Directory.CreateDirectory(Path.Combine(Servidor, "ConvertidorADD"));
            Directory.CreateDirectory(Cliente);
            Registro("LORLEREL I Servidor de Aplicaciones", "DIRECTORIOBASE", Servidor);
            Registro("LORLEREL I Servidor de Aplicaciones", "DIRECTORIODATOS", DatosServidor);
            Registro("LORLEREL I Formatos Digitales", "DIRECTORIOBASE", Cliente);
            Registro("LORLEREL I Formatos Digitales", "DIRECTORIODATOS", DatosCliente);
            Registro("LORLEREL I Almacen Digital", "TIPOINSTALACION", "301");
            Registro("AdminPAQ", "DIRECTORIODATOS", @"D:\Empresas");
            Program.Globals.instanciaBDADD = "";
            Program.Globals.usuarioBDADD = "";
            Program.Globals.passBDADD = "";
            // ReinstalarTests looks for InstallConfig_fp.txt in Carpeta because that is the
            // working directory during the test.
            Environment.CurrentDirectory = Carpeta;
        }

        public static void Registro(string clave, string nombre, string valor)
        {
            // CreateSubKey opens the key if it exists, so a repeated call only overwrites the
            // value.
            using (RegistryKey llave = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Computación en Acción, SA CV\" + clave))
            {
                llave.SetValue(nombre, valor);
                llave.Flush();
            }
        }

        // Corre el configurador compilado en la carpeta de la instalación, como lo corre el instalador
        public void Corre(string comando, string argumentos)
        {
            // The bare exe name is replaced by the quoted full path next to the test assembly.
            // That lets the command be a wrapper such as mono or unshare.
            ProcessStartInfo inicio = new ProcessStartInfo(comando, argumentos.Replace("ConfiguradorSaci.exe",
                "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConfiguradorSaci.exe") + "\""));
            inicio.UseShellExecute = false;
            inicio.WorkingDirectory = Carpeta;
            using (Process programa = Process.Start(inicio))
            {
                // The test fails if the process runs longer than 60 s. The exit code is not
                // checked.
                Assert.True(programa.WaitForExit(60000));
            }
        }

        public string Escribe(string ruta, params string[] lineas)
        {
            string completa = Path.Combine(Carpeta, ruta);
            // Overwrites any existing file. The folder in ruta must exist, which holds for the
            // folders the constructor creates.
            File.WriteAllLines(completa, lineas);
            return completa;
        }

        public string[] Lee(string ruta)
        {
            return File.ReadAllLines(Path.Combine(Carpeta, ruta));
        }

        public void Dispose()
        {
            // The working directory is restored first, then the whole tree is removed recursively.
            Environment.CurrentDirectory = carpetaAnterior;
            Directory.Delete(Carpeta, true);
        }
    }
}
