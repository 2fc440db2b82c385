/*
 * Entry point the installer runs. It takes an optional SQL Server instance, user and password,
 * then runs the reinstall step, the general configuration and the database step, in that order.
 */
using System;

namespace ConfiguradorSaci
{
    static class Program
    {
        public static class Globals
        {
            public static string instanciaBDADD = "";
            public static string usuarioBDADD = "";
            public static string passBDADD = "";
        }

        // El instalador llama: ConfiguradorSaci.exe [instancia usuario clave]
        [STAThread]
        static void Main(string[] args)
        {
            // Any other argument count, including none, leaves all three Globals as empty strings.
            if (args.Length == 3)
            {
                Globals.instanciaBDADD = args[0];
                Globals.usuarioBDADD = args[1];
                Globals.passBDADD = args[2];
            }

            saciConfig configurador = new saciConfig();
            configurador.configuraReistalar();
            configurador.configura();
            configurador.configuraBDADD();
        }
    }
}
