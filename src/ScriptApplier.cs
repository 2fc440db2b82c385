using System;
using System.Data.SqlClient;

namespace ScriptApplier
{
    // Crea la base de datos del producto en la instancia de SQL Server que recibe el configurador
    public class ScriptApplier
    {
        public string ErrorDescripcion = "";

        private readonly string cadenaConexion;

        public ScriptApplier(string servidor, string usuario, string clave, string baseDatos)
        {
            SqlConnectionStringBuilder constructor = new SqlConnectionStringBuilder();
            constructor.DataSource = servidor;
            constructor.UserID = usuario;
            constructor.Password = clave;
            constructor.InitialCatalog = baseDatos;
            cadenaConexion = constructor.ConnectionString;
        }

        // Crea DB_Directory (el catálogo de la cadena de conexión de Saci.exe.config) si no existe
        public bool initInstallDB()
        {
            try
            {
                using (SqlConnection conexion = new SqlConnection(cadenaConexion))
                {
                    conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IF DB_ID('DB_Directory') IS NULL CREATE DATABASE [DB_Directory]", conexion))
                    {
                        comando.ExecuteNonQuery();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                ErrorDescripcion = ex.Message;
                return false;
            }
        }
    }
}
