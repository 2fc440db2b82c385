/*
 * Rewrites the installed configuration files of a server and its client tools so that folder
 * paths, endpoints, credentials and settings match the folders recorded in the registry. Each
 * entry point reads install folders from HKEY_LOCAL_MACHINE, first in the native view and then in
 * the 32-bit view under Wow6432Node, and builds file paths from them. configuraReistalar rebuilds
 * each component's .config from its _Resp.config copy when that copy exists. It then migrates the
 * file through XPath helpers that each load, change and save it, so their calls take effect on
 * disk in the order they are made. configura instead rewrites <add> lines as plain text, one file
 * per try block whose errors are swallowed, and configuraBDADD hands the database credentials held
 * in Program.Globals to ScriptApplier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using UtilsCryptography;


// Configurador para Formatos Digitales


namespace ConfiguradorSaci
{
    /// <summary>
    /// Groups the file helpers, the XML helpers and the three configuration routines. The class
    /// declares a single field, the static IPAddressSelected, so an instance only serves to reach
    /// the non-static helpers. Separate instances therefore share nothing except that address.
    /// </summary>
    class saciConfig
    {
        #region fManipulacionArchivos
        
        /// <summary>
        /// Creates the file at aRuta + aNombreArchivo, or truncates it to zero length if it exists.
        /// The two parts are joined by plain concatenation, so aRuta must end with a separator.
        /// configuraReistalar passes an empty aRuta, which places its log file in the process's
        /// current directory. Returns an empty string on success and the exception's full text on
        /// failure, so callers test the result instead of catching.
        /// </summary>
        public string CreaArchivo(string aRuta, string aNombreArchivo)
        {
            // Every failure, whether a bad path, a missing folder or denied access, is turned into
            // the returned text instead of escaping to the caller.
            try
            {
                // Opening a StreamWriter on a path creates the file, or empties an existing one,
                // before anything is written.
                StreamWriter sw = new StreamWriter(aRuta + aNombreArchivo);
                // Closing at once leaves an empty file and releases the handle, so a following
                // EscribirContenido on the same path can open it without a sharing conflict.
                sw.Close();
                return "";
            }
            catch (Exception ex)
            {
                // ToString carries the exception type, message and stack trace, which is more than
                // the message alone.
                return ex.ToString();
            }
        }
        /// <summary>
        /// Writes aContenido as the whole content of the file at aRuta, creating the file when it
        /// is absent. Like CreaArchivo, it reports failure only through the returned exception
        /// text, with an empty string meaning success, so a caller that ignores the result never
        /// learns that the write failed.
        /// </summary>
        public static string EscribirContenido(string aRuta, string aContenido)
        {
            try
            {
                // The false argument turns appending off, so any earlier content is replaced
                // rather than extended.
                StreamWriter sw = new StreamWriter(aRuta, false);
                sw.Write(aContenido);
                // Close flushes the buffered text to disk; the file content is only complete once
                // this returns.
                sw.Close();
                return "";
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
        }
        /// <summary>
        /// File.Exists returns false rather than throwing for a null, empty or malformed path and
        /// for files the process may not read, so false does not prove the file is absent.
        /// </summary>
        public static bool ExisteArchivo(string aRuta)
        {
            return File.Exists(aRuta);
        }

        /// <summary>
        /// Returns the parent folder of Ruta with its trailing backslash kept. Example: for
        /// C:\Datos\ADD\ (length 13), index 12 is a backslash, so the scan starts at 11, walks back
        /// over the letters of ADD to the backslash at 8, and Substring(0, 9) gives C:\Datos\.
        /// C:\Datos\ADD without the trailing backslash yields the same result, since the scan then
        /// simply starts on the last letter.
        /// </summary>
        public string quitaUltimaCarpeta(string Ruta)  //-- Mov. 30/10/2018
        {
            string ruta = "";
            // The scan index starts on the last character and only moves towards the front of the
            // string.
            int ultimaPosicion = Ruta.Length - 1;
            ruta = Ruta;
            // Eliminamos las barras diagonales al final de la ruta
            if (ruta[ultimaPosicion] == @"\"[0])
            {
                ultimaPosicion = ultimaPosicion - 1;
            }
            // Eliminamos todo hasta la siguiente barra diagonal
            while (ultimaPosicion > 0)
            {
                if (ruta[ultimaPosicion] == @"\"[0])
                    break;
                else
                    ultimaPosicion = ultimaPosicion - 1;
            }
            // The length ultimaPosicion + 1 keeps the found backslash, which lets callers append a
            // name such as index directly without adding a separator.
            ruta = ruta.Substring(0, (ultimaPosicion + 1));
            return ruta;
        }

        /// <summary>
        /// Returns the part of an &lt;add&gt; line that follows the value text, starting at its
        /// closing quote, so callers can put a new value in front and keep whatever attributes came
        /// after it. Example: for &lt;add key="K" value="old" lockItem="true"/&gt;,
        /// IndexOf("value=") + 6 lands on the opening quote; the loop increments before testing, so
        /// it passes that quote and the letters of old and stops on the closing quote, returning "
        /// lockItem="true"/&gt;.
        /// </summary>
        public string getlaststr(string line)    //-- Mov. 14/11/2018
        {

            // This default ending, a closing quote and a self-closing tag, is returned only when
            // the computed start does not fall inside the line.
            string strlast = "\"/>";
            int deleteS = 0;
            if (line.Contains("value="))
            {
                // Six is the length of value=, so deleteS now points at the opening quote of the
                // value.
                deleteS = line.IndexOf("value=") + 6;
                // Incrementing before the test skips the opening quote itself; the loop then stops
                // on the next quote, which closes the value.
                for (; deleteS < line.Length;) { deleteS = deleteS + 1; if (line[deleteS] == '\"') { break; } }
            }
            if (deleteS < line.Length)
                strlast = line.Substring(deleteS);

            return strlast;
        }
        #endregion
        
        /// <summary>
        /// Loads the XML file, finds the first node matching the childItem XPath and returns the
        /// text of its atr attribute, or "true" when no node matches. The result depends only on
        /// childItem and atr. The file is saved back after the lookup, so even this read rewrites
        /// the file through XmlDocument.Save.
        /// </summary>
        private string GetAtribNode(string file, string parentItem, string childItem, string element, string atr)               //-- Mov. 18/07/2019
        {

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(file);
            XmlNode parent = xmlDoc.SelectSingleNode(parentItem);
            XmlElement child = (XmlElement)xmlDoc.SelectSingleNode(childItem);
            // "true" is the answer when the node does not exist yet.
            string valuenode = "true";
            if (child != null) //node already exist
            {
                // The matching node must carry atr; Attributes[atr] is null otherwise, and reading
                // Value then throws.
                valuenode = child.Attributes[atr].Value;
            }
            // Saving rewrites the file from the loaded document, even though nothing was changed.
            xmlDoc.Save(file);
            return valuenode;

        }
        /// <summary>
        /// Removes the first node matching the childItem XPath from its own parent, then saves the
        /// file. The result is true in both cases, so it carries no information about whether a
        /// node was actually removed. Callers in configuraReistalar use it to clear keys before
        /// re-adding them with new values, or to drop keys entirely.
        /// </summary>
        private bool DeleteNode(string file, string parentItem, string childItem, string element)                              //-- Mov. 17/07/2019
        {

            // Each call loads the file fresh from disk, so it sees the changes saved by the helper
            // calls made before it.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(file);
            XmlNode parent = xmlDoc.SelectSingleNode(parentItem);
            // Only the first match is taken; a second node with the same key stays in the file.
            XmlElement child = (XmlElement)xmlDoc.SelectSingleNode(childItem);
            if (child != null) //node already exist
            {
                // Removing through child.ParentNode takes the node out wherever it sits, so
                // parentItem does not need to match its real parent.
                child.ParentNode.RemoveChild(child);
            }
            // The file is saved whether or not a node was found.
            xmlDoc.Save(file);
            return true;

        }
        /// <summary>
        /// Appends each listed attribute to the first node matching childItem, then saves.
        /// XmlAttributeCollection.Append removes an existing attribute of the same name before
        /// adding the new one, so repeated runs overwrite values instead of duplicating attributes.
        /// Returns true when the node was found and false when nothing matched; the file is saved
        /// in both cases.
        /// </summary>
        private bool AddAttribute(string file, string childItem, List<Attribute> attributes)                                   //-- Mov. 17/07/2019
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(file);
            // Only the first match is changed, even if the XPath selects several nodes.
            XmlNode child = xmlDoc.SelectSingleNode(childItem);
            if (child != null)
            {
                foreach (Attribute attr in attributes)
                {
                    // Attributes are created by the document that owns the target node, which
                    // XmlDocument requires for nodes inserted into it.
                    XmlAttribute attrnode = xmlDoc.CreateAttribute(attr.name);
                    attrnode.Value = attr.value;
                    // A replaced attribute moves to the end of the attribute list, so attribute
                    // order in the saved file may shift between runs.
                    child.Attributes.Append(attrnode);
                }
                xmlDoc.Save(file);
                return true;
            }
            xmlDoc.Save(file);
            return false;
        }
        /// <summary>
        /// Adds a new element named element, carrying the given attributes, under the first
        /// parentItem match, but only when the childItem XPath finds nothing; this makes the call
        /// safe to repeat on every run. Returns true only when it added the element.
        /// configuraReistalar uses that result as its encrypt flag: on the first run the _Crypto
        /// marker is added and the password is encrypted, while later runs find the marker, get
        /// false, and leave the already encrypted value alone.
        /// </summary>
        private bool AddNode(string file, string parentItem, string childItem, string element, List<Attribute> attributes)                     //-- Mov. 17/07/2019
        {

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(file);
            // The existence test runs on childItem only; parentItem just tells where a new element
            // goes.
            XmlNode parent = xmlDoc.SelectSingleNode(parentItem);
            XmlNode child = xmlDoc.SelectSingleNode(childItem);
            // childItem has to select exactly the element this call would create, for example
            // add[@key='X'] paired with a key attribute of X; otherwise the test never sees the
            // added node and each run appends another copy.
            if (child == null) //node not exist
            {
                // parentItem must match when the child is missing; a null parent here throws
                // NullReferenceException, which in configuraReistalar ends the whole run through
                // its outer catch.
                XmlElement newelement = parent.OwnerDocument.CreateElement(element);
                // Attributes are added in list order, so the saved element shows them in the order
                // the caller built the list.
                foreach (Attribute attr in attributes)
                {
                    XmlAttribute attrnode = newelement.OwnerDocument.CreateAttribute(attr.name);
                    attrnode.Value = attr.value;
                    newelement.Attributes.Append(attrnode);
                }
                // The clone is appended as the parent's last child, so new entries land after the
                // existing ones in the section.
                parent.AppendChild(newelement.Clone());
                xmlDoc.Save(file);
                return true;
            }
            // Nothing was added, but the file is still rewritten.
            xmlDoc.Save(file);
            return false;

        }
        /// <summary>
        /// Sets one attribute of the first node matching the element XPath to value, then saves.
        /// The change is made only when the node exists and the attribute currently holds non-empty
        /// text; the attribute itself must be present, because Attributes[attribute] is null
        /// otherwise and reading Value throws. Passing an empty value clears the attribute, and a
        /// later call then finds it empty and leaves it as it is.
        /// </summary>
        private void ModifyAttribute(string file, string element, string attribute, string value)                               //-- Mov. 17/07/2019
        {

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(file);
            XmlNode nodeElement = xmlDoc.SelectSingleNode(element);
            // A node with an empty attribute is treated like a missing node: nothing is written to
            // it.
            if (nodeElement != null && nodeElement.Attributes[attribute].Value != "")  //element not found or empty
            {
                nodeElement.Attributes[attribute].Value = value;
            }
            xmlDoc.Save(file);

        }
        /// <summary>
        /// Replaces the attribute's text with the result of CryptoProvider.Encrypt when encrypt is
        /// true, the node exists and the current value is non-empty. An empty value stays empty,
        /// and a false flag leaves the node unchanged; the file is still loaded and saved in every
        /// case. Callers pass the result of AddNode as encrypt so that the same value is encrypted
        /// on one run only.
        /// </summary>
        private void EncryptPassword(string file, string element, string attribute, bool encrypt)                               //-- Mov. 17/07/2019
        {

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(file);
            // element is the XPath of the password entry, not of its _Crypto marker.
            XmlNode nodeElement = xmlDoc.SelectSingleNode(element);
            if (nodeElement != null && nodeElement.Attributes[attribute].Value != "")  //element not found or empty
            {
                // The flag is tested only after the node and value checks, so an empty password
                // never reaches Encrypt.
                if (encrypt)    //encryption allowed
                    nodeElement.Attributes[attribute].Value = CryptoProvider.Encrypt(nodeElement.Attributes[attribute].Value);
            }
            xmlDoc.Save(file);
        }

        #region configuraReistalar
        /// <summary>
        /// Restores and migrates the component configuration files after a reinstall. It finds the
        /// base folder in the registry, rebuilds each .config from its _Resp.config copy, then
        /// applies per-component XPath edits: adding missing keys, replacing some keys by
        /// delete-then-add, clearing or changing attributes, and encrypting passwords behind
        /// _Crypto marker entries. Saci.exe.config then gets extra binding attributes, a binding
        /// and an endpoint. Any exception stops the remaining work, and its message is written to
        /// InstallConfig_fp.txt in the current directory.
        /// </summary>
        public void configuraReistalar()
        {


            // Claves para acceder al Registry de windows
            const string userRoot = @"HKEY_LOCAL_MACHINE\SOFTWARE\Computación en Acción, SA CV\LORLEREL I Servidor de Aplicaciones\";
            // Name of the registry value that holds the base installation folder under each
            // product key.
            string sDIRBASE = @"DIRECTORIOBASE";
            
            //Archivos de nuevos config
            string strErrorDesc = "InstallConfig_fp.txt";

            // Holds each component path without its extension; the loop appends _Resp.config or
            // .config as needed.
            List<string> filenames = new List<string>();    //-- Mov. 17/07/2019

            try
            {


                // Si existe el archivo de txt de errores lo eliminamos para crear el nuevo
                if (ExisteArchivo(strErrorDesc))
                {
                    // A failed delete is ignored, since the catch at the end truncates and
                    // rewrites the same file anyway when an error occurs.
                    try
                    { File.Delete(strErrorDesc); }
                    catch (Exception)
                    { }
                }

                //Obtenemos la ruta del archivo de saci.
                string ruta = "";
                // Registry.GetValue returns null when the key or the value is missing, and null
                // triggers the retry in the 32-bit view. A value that is not a string makes the
                // cast throw, which lands in the outer catch and is logged.
                ruta = (string)Microsoft.Win32.Registry.GetValue(userRoot, sDIRBASE, null);

                if (ruta == null) //--Mov 14/02/2019
                {
                    // The same key under Wow6432Node, where 32-bit installers write on 64-bit
                    // Windows.
                    ruta = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\LORLEREL I Servidor de Aplicaciones\", sDIRBASE, null);
                }
                
                string strdir = "";
                // An empty result is treated like a missing one, so only a non-empty server folder
                // is used directly.
                if (ruta != "" && ruta != null)
                { strdir = ruta; }
                else
                {
                    
                    //--Mov 18/07/2019 Busca el componente en la carpeta del configurador binario en caso de no pertenecer a ningun sistema
                    ruta = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Computación en Acción, SA CV\LORLEREL I Formatos Digitales\", sDIRBASE, null);

                    // The second product key is looked up in the same order, native view first and
                    // then Wow6432Node.
                    if (ruta == null)
                        ruta = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\LORLEREL I Formatos Digitales\", sDIRBASE, null);

                    //--
                    strdir = ruta;


                    // The second key names the product's own folder; the steps below cut that
                    // folder off to reach the shared parent folder.
                    if (strdir != null)
                    {
                        // String.Replace is case-sensitive, so the path is upper-cased first to
                        // let the folder name match however the registry spells it. Windows paths
                        // ignore case, so the upper-cased folder still resolves. The first Replace
                        // removes the folder name together with its trailing backslash, leaving
                        // the parent with its own backslash; the second covers a value stored
                        // without a trailing backslash.
                        strdir = strdir.ToUpper();
                        strdir = strdir.Replace("FORMATOS DIGITALES\\", "");
                        strdir = strdir.Replace("FORMATOS DIGITALES", "");
                    }
                }

                // No folder was found under either product key, so the method returns without
                // writing the error file and without touching any configuration.
                if (strdir == null || strdir == "")

                    return;

                // Path.Combine inserts a separator only when strdir lacks one, so both forms of
                // the registry value give the same subfolder paths.
                string strdirSA = Path.Combine(strdir, "Servidor de Aplicaciones");
                // The client-side configuration folder sits beside the server folder under the
                // same parent.
                string strdirFD = Path.Combine(strdir, @"ConfiguradorADD");

                //--Agregado 17/07/2019 archivos config

                filenames.Add(Path.Combine(strdirFD, @"ConfigurationClient"));  //--Agregado 02/09/2019
                filenames.Add(Path.Combine(strdirSA, @"Saci"));
                filenames.Add(Path.Combine(strdirSA, @"Fiscal"));
                filenames.Add(Path.Combine(strdirSA, @"DigitalStorage"));
                filenames.Add(Path.Combine(strdirSA, @"AdminPAQ"));
                filenames.Add(Path.Combine(strdirSA, @"Delivery"));
                filenames.Add(Path.Combine(strdirSA, @"Reporting"));
                // Seven server components plus the client file make up the list; each is handled
                // only if its backup copy exists.
                filenames.Add(Path.Combine(strdirSA, @"Security"));

                // Files are handled in list order; an exception from any file ends the loop, so
                // later components and the Saci.exe.config step are skipped on that run.
                foreach (string filename in filenames)
                {

                    // Components without a _Resp.config copy are skipped, and their current
                    // .config is left untouched.
                    if (File.Exists(filename + "_Resp.config"))
                    {
                        // OldDecrypt.DecryptCompleteConfigurationFile is given the backup path;
                        // only a result of 1 lets the component continue, and any other value
                        // reaches the throw below.
                        if (OldDecrypt.DecryptCompleteConfigurationFile(filename + "_Resp.config") == 1) //--Mov. 18/07/2019
                        {
                            // The .config is overwritten with the backup's lines, so every run
                            // starts from the same backup and the edits below are re-applied to it
                            // rather than stacked on an earlier result.
                            string[] textplain = File.ReadAllLines(filename + "_Resp.config");
                            File.WriteAllLines(filename + ".config", textplain);

                            //--Resp
                            if (Path.GetFileName(filename) == "DigitalStorage")
                            {

                                // Path.GetFileName on the extension-less path returns just the
                                // component name, which selects the edits. For this component two
                                // appSettings keys are added when absent, and an existing Procesos
                                // or DiasBusquedaResponsable entry keeps its current value.
                                string parentItem = "//configuration/appSettings";
                                // The XPath matches the add element by its key attribute, the same
                                // key the new element receives, which keeps the AddNode call
                                // repeatable.
                                string childItem = "//configuration/appSettings/add[@key='Procesos']";
                                List<Attribute> attributes = new List<Attribute>();
                                attributes.Add(new Attribute("key", "Procesos"));
                                attributes.Add(new Attribute("value", "Compras|Gastos|Gastos fijos"));
                                // lockItem is written as an ordinary attribute on the new entry.
                                attributes.Add(new Attribute("lockItem", "true"));
                                AddNode(filename + ".config", parentItem, childItem, "add", attributes);
                                // Clearing after the call is safe because AddNode has already
                                // copied the values into the XML element it built.
                                attributes.Clear();

                                childItem = "//configuration/appSettings/add[@key='DiasBusquedaResponsable']";
                                attributes.Add(new Attribute("key", "DiasBusquedaResponsable"));
                                // The value is stored as the text 90; nothing here converts or
                                // checks it.
                                attributes.Add(new Attribute("value", "90"));
                                AddNode(filename + ".config", parentItem, childItem, "add", attributes);
                            }

                            //--
                            if (Path.GetFileName(filename) == "Saci")
                            {

                                // ProxyPassword_Crypto marks that ProxyPassword has already been
                                // encrypted, so the two entries always travel together.
                                string parentItem = "//configuration/appSettings";
                                string childItem = "//configuration/appSettings/add[@key='ProxyPassword_Crypto']";
                                // childEncrypt selects the password entry itself, whose value
                                // attribute is what gets encrypted.
                                string childEncrypt = "//configuration/appSettings/add[@key='ProxyPassword']";
                                List<Attribute> attributes = new List<Attribute>();
                                attributes.Add(new Attribute("key", "ProxyPassword_Crypto"));
                                attributes.Add(new Attribute("value", "true"));
                                attributes.Add(new Attribute("lockItem", "true"));
                                // encrypt is true only on the run that adds the marker, which is
                                // the one run that encrypts ProxyPassword; an empty password stays
                                // empty even then.
                                bool encrypt = AddNode(filename + ".config", parentItem, childItem, "add", attributes);
                                EncryptPassword(filename + ".config", childEncrypt, "value", encrypt);

                            }
                            if (Path.GetFileName(filename) == "Fiscal")
                            {
                                // Fiscal.config gets the most edits: an encrypted FTP password,
                                // URL keys added only when missing, description entries removed,
                                // changed or added, and two URL keys replaced outright by deleting
                                // them first. parentItemDesc is the section that holds the
                                // description entries, separate from appSettings.
                                string parentItemDesc = "//configuration/appSettingsDescriptionManager/AppSettingsDescription";                                                        //-- Mov. 31/07/2019
                                string parentItem = "//configuration/appSettings";
                                string childItem = "//configuration/appSettings/add[@key='FtpSATPassword_Crypto']";
                                string childEncrypt = "//configuration/appSettings/add[@key='FtpSATPassword']";
                                List<Attribute> attributes = new List<Attribute>();
                                attributes.Add(new Attribute("key", "FtpSATPassword_Crypto"));
                                attributes.Add(new Attribute("value", "true"));
                                attributes.Add(new Attribute("lockItem", "true"));
                                // The marker test and the encryption follow the same pattern as
                                // the proxy password above.
                                bool encrypt = AddNode(filename + ".config", parentItem, childItem, "add", attributes);
                                // By this point the marker exists, so this call finds it, adds
                                // nothing, and its result is not used.
                                AddNode(filename + ".config", parentItem, childItem, "add", attributes);                                                                               //-- Mov. 16/07/2019
                                EncryptPassword(filename + ".config", childEncrypt, "value", encrypt);

                                childItem = "//configuration/appSettings/add[@key='URLCancelacionCFD']";                                                                                 //-- Mov. 11/08/2019
                                // Each DeleteNode call loads and saves the file on its own;
                                // removing a key that is not present leaves the content as it was.
                                DeleteNode(filename + ".config", parentItem, childItem, "add");

                                childItem = "//configuration/appSettings/add[@key='URLCancelacionCFDAdminPAQ']";                                                                         //-- Mov. 11/08/2019
                                List<Attribute> attributes1 = new List<Attribute>();
                                attributes1.Add(new Attribute("key", "URLCancelacionCFDAdminPAQ"));
                                attributes1.Add(new Attribute("value", "https://pac-service.example/StampingCancelacion/CancelacionCFD.asmx"));
                                // AddNode leaves an existing key alone, so these URL entries
                                // receive the value shown here only on files that lack them.
                                AddNode(filename + ".config", parentItem, childItem, "add", attributes1);

                                childItem = "//configuration/appSettings/add[@key='URLCancelacionCFDNominas']";
                                List<Attribute> attributes2 = new List<Attribute>();
                                attributes2.Add(new Attribute("key", "URLCancelacionCFDNominas"));
                                attributes2.Add(new Attribute("value", "https://nomina.pac-service.example/stampingcancelacionnominas/cancelacionCFD.asmx"));
                                AddNode(filename + ".config", parentItem, childItem, "add", attributes2);

                                childItem = "//configuration/appSettings/add[@key='URLRetenciones']";
                                // A new list is built for each entry, so no attributes from the
                                // previous call carry over.
                                attributes2 = new List<Attribute>();
                                attributes2.Add(new Attribute("key", "URLRetenciones"));
                                attributes2.Add(new Attribute("value", "https://retenciones.pac-service.example/stampingretencion/Lorlereli.asmx"));
                                AddNode(filename + ".config", parentItem, childItem, "add", attributes2);

                                childItem = "//configuration/appSettings/add[@key='URLCancelacionRetenciones']";
                                attributes2 = new List<Attribute>();
                                attributes2.Add(new Attribute("key", "URLCancelacionRetenciones"));
                                attributes2.Add(new Attribute("value", "https://retenciones.pac-service.example/stampingcancelacionretencion/CancelacionCFD.asmx"));
                                AddNode(filename + ".config", parentItem, childItem, "add", attributes2);

                                childItem = "//configuration/appSettings/add[@key='URLPACService']";
                                attributes2 = new List<Attribute>();
                                attributes2.Add(new Attribute("key", "URLPACService"));
                                // This entry holds a bare host name rather than a full URL.
                                attributes2.Add(new Attribute("value", "pac-service.example"));
                                AddNode(filename + ".config", parentItem, childItem, "add", attributes2);

                                childItem = "//configuration/appSettingsDescriptionManager/AppSettingsDescription/add[@key='2.5']";                                                      //-- Mov. 13/11/2019
                                // Description entries are removed by key; entries that are already
                                // gone cost only a load and save.
                                DeleteNode(filename + ".config", parentItemDesc, childItem, "add");

                                childItem = "//configuration/appSettingsDescriptionManager/AppSettingsDescription/add[@key='2.6']";                                                      //-- Mov. 13/11/2019
                                DeleteNode(filename + ".config", parentItemDesc, childItem, "add");

                                childItem = "//configuration/appSettingsDescriptionManager/AppSettingsDescription/add[@key='4.1']";                                                      //-- Mov. 13/11/2019
                                DeleteNode(filename + ".config", parentItemDesc, childItem, "add");

                                childItem = "//configuration/appSettingsDescriptionManager/AppSettingsDescription/add[@key='4.2']";                                                      //-- Mov. 13/11/2019
                                DeleteNode(filename + ".config", parentItemDesc, childItem, "add");

                                childItem = "//configuration/appSettingsDescriptionManager/AppSettingsDescription/add[@key='2.4']";
                                // The trailing tab is part of the stored description.
                                // ModifyAttribute changes it only when the entry exists with a
                                // non-empty description.
                                ModifyAttribute(filename + ".config", childItem, "description", "El certificado del comprobante corresponde a un CSD o FIEL\t");

                                childItem = "//configuration/appSettingsDescriptionManager/AppSettingsDescription/add[@key='5.1']";                               //-- Mov. 31/07/2019
                                // Same rule as above: the description is replaced only when the
                                // entry exists and already has text.
                                ModifyAttribute(filename + ".config", childItem, "description", "En cargar Recibidos: El RFC del comprobante Recibido corresponde con el RFC del ADD\t");

                                childItem = "//configuration/appSettingsDescriptionManager/AppSettingsDescription/add[@key='6.1']";
                                List<Attribute> attributes6 = new List<Attribute>();
                                attributes6.Add(new Attribute("key", "6.1"));
                                attributes6.Add(new Attribute("description", "En cargar Emitidos: El RFC del comprobante Emitido corresponde con el RFC del ADD\t"));
                                attributes6.Add(new Attribute("value", "true"));
                                // Added under the description section rather than appSettings, and
                                // only if no entry with key 6.1 exists there yet.
                                AddNode(filename + ".config", parentItemDesc, childItem, "add", attributes6);

                                childItem = "//configuration/appSettings/add[@key='URLPSRDDBroker']";                                                                                  //-- Mov. 17/07/2019
                                // Deleting these keys before the AddNode calls below forces them
                                // to the new URLs; AddNode alone would keep an existing entry with
                                // its old value.
                                DeleteNode(filename + ".config", parentItem, childItem, "add");

                                childItem = "//configuration/appSettings/add[@key='URLPSRDDFileSharing']";                                                                              //-- Mov. 17/07/2019
                                DeleteNode(filename + ".config", parentItem, childItem, "add");

                                string childItemURL = "//configuration/appSettings/add[@key='URLPSRDDBroker']";                                                                         //-- Mov. 17/07/2019
                                List<Attribute> attributes3 = new List<Attribute>();
                                attributes3.Add(new Attribute("key", "URLPSRDDBroker"));
                                attributes3.Add(new Attribute("value", "https://servicios.broker-service.example/Broker/BrokerService.svc/soap"));
                                // The entry was removed just above, so this call finds no match
                                // unless a second entry with the same key was present, and then
                                // adds it under appSettings.
                                AddNode(filename + ".config", parentItem, childItemURL, "add", attributes3);

                                childItemURL = "//configuration/appSettings/add[@key='URLPSRDDFileSharing']";                                                                           //-- Mov. 17/07/2019
                                attributes3 = new List<Attribute>();
                                attributes3.Add(new Attribute("key", "URLPSRDDFileSharing"));
                                attributes3.Add(new Attribute("value", "https://recepcion.broker-service.example/PublicFileSharing/FileSharingService.svc/soap"));
                                AddNode(filename + ".config", parentItem, childItemURL, "add", attributes3);

                                childItemURL = "//configuration/appSettings/add[@key='PathCatalogsDoctosDigitales']";                                                                    //-- Mov. 11/08/2019
                                List<Attribute> attributes4 = new List<Attribute>();
                                attributes4.Add(new Attribute("key", "PathCatalogsDoctosDigitales"));
                                // strdirSA comes from Path.Combine without a trailing separator,
                                // which is why the relative part starts with a backslash. The
                                // catalog path is only set when the key is missing.
                                attributes4.Add(new Attribute("value", strdirSA + @"\Extras\CatalogsDoctosDigitales.xml"));
                                AddNode(filename + ".config", parentItem, childItemURL, "add", attributes4);

                                string childItemRDNC = "//configuration/appSettings/add[@key='RetencionNameSpaceCancel']";                                                              //-- Mov. 11/08/2019
                                List<Attribute> attributes5 = new List<Attribute>();
                                attributes5.Add(new Attribute("key", "RetencionNameSpaceCancel"));
                                attributes5.Add(new Attribute("value", "http://www.sat.gob.mx/esquemas/retencionpago/1"));
                                attributes5.Add(new Attribute("lockItem", "true"));
                                // Added only when missing, with lockItem set on the new entry.
                                AddNode(filename + ".config", parentItem, childItemRDNC, "add", attributes5);

                                childItemURL = "//configuration/appSettings/add[@key='FTPCerSAT']";                                                                                     //-- Mov. 11/08/2019
                                // The last key of this block is removed without any replacement.
                                DeleteNode(filename + ".config", parentItem, childItemURL, "add");
                            }

                            if (Path.GetFileName(filename) == "ConfigurationClient")                                                                                                    //-- Mov. 13/11/2019
                            {
                                // The client configuration lives in the client folder rather than
                                // the server folder; its sections hold database and viewer
                                // credentials, each password guarded by its own _Crypto marker
                                // entry.
                                string parentItem = "//configuration/ServidorBDDComercial/ServidorBDDComercialSection";                                                                

                                string childItem = "//configuration/ServidorBDDComercial/ServidorBDDComercialSection/add[@key='password_Crypto']";
                                string childEncrypt = "//configuration/ServidorBDDComercial/ServidorBDDComercialSection/add[@key='password']";
                                List<Attribute> attributes = new List<Attribute>();
                                attributes.Add(new Attribute("key", "password_Crypto"));
                                // Unlike the appSettings markers, this one stores an empty value
                                // with enabled set to false; only its presence matters to the
                                // AddNode test.
                                attributes.Add(new Attribute("value", ""));
                                attributes.Add(new Attribute("enabled", "false"));
                                bool encrypt = AddNode(filename + ".config", parentItem, childItem, "add", attributes);
                                // Encrypts the database password once, on the run that added its
                                // marker.
                                EncryptPassword(filename + ".config", childEncrypt, "value", encrypt);

                                childItem = "//configuration/ServidorBDDComercial/ServidorBDDComercialSection/add[@key='provider']";
                                // Provider options are replaced only when the attribute already
                                // exists with non-empty text.
                                ModifyAttribute(filename + ".config", childItem, "options", "SQLNCLI.1=2005,SQLNCLI10.1=2008,SQLNCLI11.1=2012/2014");

                                childItem = "//configuration/ServidorBDDComercial/ServidorBDDComercialSection/add[@key='servidor']";
                                // mask and tooltip are cleared one call at a time; each must
                                // already exist on the node, or ModifyAttribute throws and ends
                                // the run.
                                ModifyAttribute(filename + ".config", childItem, "mask", "");
                                ModifyAttribute(filename + ".config", childItem, "tooltip", "");

                                string childItemshow = "//configuration/ServidorBDDComercial/ServidorBDDComercialSection/add[@key='servidor']";
                                List<Attribute> attributes2 = new List<Attribute>();
                                attributes2.Add(new Attribute("show_on", "Servidor"));
                                // AddAttribute replaces any existing show_on, so the value is the
                                // same after every run.
                                AddAttribute(filename + ".config", childItemshow, attributes2);

                                childItem = "//configuration/SaciClient/SaciClientSection/add[@key='Saci']";
                                // The same clearing is applied to the client's server entry in a
                                // different section.
                                ModifyAttribute(filename + ".config", childItem, "mask", "");
                                ModifyAttribute(filename + ".config", childItem, "tooltip", "");

                                parentItem = "//configuration/AddViewer/AddViewerSection";
                                childItem = "//configuration/AddViewer/AddViewerSection/add[@key='AddAdminUserPswd_Crypto']";
                                childEncrypt = "//configuration/AddViewer/AddViewerSection/add[@key='AddAdminUserPswd']";
                                attributes = new List<Attribute>();
                                attributes.Add(new Attribute("key", "AddAdminUserPswd_Crypto"));
                                attributes.Add(new Attribute("value", ""));
                                attributes.Add(new Attribute("enabled", "false"));
                                // encrypt is reassigned for each marker, so each AddNode result
                                // decides only the EncryptPassword call right after it.
                                encrypt = AddNode(filename + ".config", parentItem, childItem, "add", attributes);
                                EncryptPassword(filename + ".config", childEncrypt, "value", encrypt);

                                parentItem = "//configuration/AddViewer/AddViewerSection";
                                childItem = "//configuration/AddViewer/AddViewerSection/add[@key='AppUserPswd_Crypto']";
                                childEncrypt = "//configuration/AddViewer/AddViewerSection/add[@key='AppUserPswd']";
                                attributes = new List<Attribute>();
                                attributes.Add(new Attribute("key", "AppUserPswd_Crypto"));
                                attributes.Add(new Attribute("value", ""));
                                attributes.Add(new Attribute("enabled", "false"));
                                // The second viewer password gets its own marker and its own
                                // single encryption.
                                encrypt = AddNode(filename + ".config", parentItem, childItem, "add", attributes);
                                EncryptPassword(filename + ".config", childEncrypt, "value", encrypt);
                            }
                            }
                        else
                        {
                           // Throwing ends the loop, and the outer catch writes this message to
                           // the error file.
                           throw new Exception("No fué posible desencriptar los archivos de configuración de componentes.");
                        }
                    }
                }

                //--Agregado 02/09/2019 Saci.exe.config
                if (File.Exists(Path.Combine(strdirSA, @"Saci.exe.config")))
                {

                    // Saci.exe.config is edited in place on each run, with no backup restore.
                    // AddAttribute overwrites same-named attributes and AddNode skips entries that
                    // already exist, so repeated runs reach the same result.
                    string childItem = "//configuration/system.serviceModel/bindings/basicHttpBinding/binding[@name='BasicHttpBinding_IDigitalStorage']";
                    List<Attribute> attributes = new List<Attribute>();
                    // 2147483647 is Int32.MaxValue, the largest value an int attribute can hold.
                    attributes.Add(new Attribute("maxReceivedMessageSize", "2147483647"));
                    AddAttribute(Path.Combine(strdirSA, @"Saci.exe.config"), childItem, attributes);

                    // The list is cleared between targets so each AddAttribute call receives only
                    // its own attributes.
                    attributes.Clear();
                    childItem = "//configuration/system.serviceModel/bindings/basicHttpBinding/binding[@name='BasicHttpBinding_IDelivery']";
                    attributes.Add(new Attribute("transferMode", "Streamed"));
                    // Streamed transfer is set together with a buffer size and the maximum message
                    // size on this binding.
                    attributes.Add(new Attribute("maxBufferSize", "65536"));
                    attributes.Add(new Attribute("maxReceivedMessageSize", "2147483647"));
                    AddAttribute(Path.Combine(strdirSA, @"Saci.exe.config"), childItem, attributes);

                    attributes.Clear();
                    // The third binding receives the same three attributes as the one before it.
                    childItem = "//configuration/system.serviceModel/bindings/basicHttpBinding/binding[@name='BasicHttpBinding_IStampService']";
                    attributes.Add(new Attribute("transferMode", "Streamed"));
                    attributes.Add(new Attribute("maxBufferSize", "65536"));
                    attributes.Add(new Attribute("maxReceivedMessageSize", "2147483647"));
                    AddAttribute(Path.Combine(strdirSA, @"Saci.exe.config"), childItem, attributes);

                    attributes.Clear();
                    // This XPath has no leading //; evaluated on the document it starts at the
                    // root, so configuration must be the name of the top element.
                    string parentRootItem = "configuration/system.serviceModel/bindings/basicHttpBinding";
                    childItem = "//configuration/system.serviceModel/bindings/basicHttpBinding/binding[@name='BasicHttpBinding_IStampServiceDocStyle']";
                    attributes.Add(new Attribute("name", "BasicHttpBinding_IStampServiceDocStyle"));
                    attributes.Add(new Attribute("sendTimeout", "00:05:00"));
                    attributes.Add(new Attribute("receiveTimeout", "00:05:00"));
                    // The binding is named so that the endpoint added below can refer to it
                    // through bindingConfiguration; both are added only when missing.
                    AddNode(Path.Combine(strdirSA, @"Saci.exe.config"), parentRootItem, childItem, "binding", attributes);

                    attributes.Clear();
                    // Endpoints are added under the client element, located with the same
                    // root-relative form of XPath.
                    parentRootItem = "configuration/system.serviceModel/client";
                    childItem = "//configuration/system.serviceModel/client/endpoint[@name='BasicHttpBinding_IStampServiceDocStyle']";
                    // The endpoint address uses the loopback host on port 9080.
                    attributes.Add(new Attribute("address", "http://127.0.0.1:9080/saci/fiscalDocStyle"));
                    attributes.Add(new Attribute("binding", "basicHttpBinding"));
                    attributes.Add(new Attribute("bindingConfiguration", "BasicHttpBinding_IStampServiceDocStyle"));
                    attributes.Add(new Attribute("contract", "FiscalDocStyleService.IStampServiceDocStyle"));
                    attributes.Add(new Attribute("name", "BasicHttpBinding_IStampServiceDocStyle"));
                    // The element name endpoint and the name attribute must agree with childItem,
                    // or a copy would be appended on each run.
                    AddNode(Path.Combine(strdirSA, @"Saci.exe.config"), parentRootItem, childItem, "endpoint", attributes);

                }
                
            }
            catch (Exception ex)
            {
                // CreaArchivo with an empty folder creates the file in the current directory;
                // EscribirContenido then writes only the exception message. Both helpers swallow
                // their own errors, so a failure to write the log passes silently.
                CreaArchivo("", strErrorDesc);
                EscribirContenido(strErrorDesc, ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Rewrites lines of each installed configuration file so that folder paths and endpoints
        /// follow the registry values. Every file is handled in its own try block with an empty
        /// catch, so a missing registry value, a missing file or any other error skips just that
        /// file. A file is read whole, each line is tested against an ordered chain of substring
        /// checks, and the first matching check replaces the whole line with a rebuilt &lt;add&gt;;
        /// unmatched lines are copied as they are. Some blocks keep trailing attributes through
        /// getlaststr, others rebuild the line without them.
        /// </summary>
        public void configura()
        {

            // Nombre Archivos
            string strRPTCLD = "ReportingCloud.Designer.exe.config";
            // File names of the client tools' configuration files; which of them exist decides the
            // files edited in the client block.
            string strFD = "FormatosDigitales.exe.config";
            string strVIEWCLD = "ReportingCloud.Viewer.exe.config";
            string strViewer = "Visor.exe.config";
            string strReportFromViewer = "ReportFromViewer.exe.config";
            // Server-side configuration names; each block below tries the server subfolder first,
            // then the base folder.
            string strSACICFG = "Saci.exe.config";
            string strSACI = "Saci.config";
            string strREPORTING = "Reporting.config";
            string strDIGSTORAGE = "DigitalStorage.config";
            string strFISCAL = "Fiscal.config";
            string strDELIVERY = "Delivery.config";       //--Mov. 11/08/2018
            string strSECURITY = "Security.config";       //--Mov. 11/08/2018
            // The importer's configuration, looked up in the converter subfolder.
            string strAPPMIGRADORDOCTOS = "Importador_Documentos.exe.config";    //--Mov. 01/04/2019

            // 
            string strCarpetaServidor = "Servidor de Aplicaciones\\";    //--Mod. 10/07/2019
            // Both folder names end in a backslash, so concatenating a file name forms a relative
            // path that Path.Combine then attaches to the base folder.
            string strCarpetaConvertidor = "ConvertidorADD\\";     //--Mov. 01/04/2019

            // Claves para acceder al Registry de windows
            const string userRoot = @"HKEY_LOCAL_MACHINE\SOFTWARE\Computación en Acción, SA CV\LORLEREL I Servidor de Aplicaciones\";
            // Key of the client tools, holding their own base and data folders.
            const string userRootFD = @"HKEY_LOCAL_MACHINE\SOFTWARE\Computación en Acción, SA CV\LORLEREL I Formatos Digitales\";

            // Registry value names read under the product keys: data folder, base folder and
            // installation type.
            string sDIRDATOS = @"DIRECTORIODATOS";
            string sDIRBASE = @"DIRECTORIOBASE";
            string sDIRTYPE = @"TIPOINSTALACION";    //--Mov. 11/08/2018

            // Loopback address used in every endpoint URL this method writes, and as the fallback
            // host for temporallyUri.
            string strIP = "127.0.0.1";    //--Mov. 16/07/2019

            // Lee la ruta de instalación.
            string valorDatosSACI;
            // Read before the first try block; a null here reaches the trailing-backslash test
            // inside that block, where the exception makes the block skip its file.
            valorDatosSACI = (string)Microsoft.Win32.Registry.GetValue(userRoot, sDIRDATOS, null);
            if (valorDatosSACI == null) //--Mov 14/02/2019
            {
                valorDatosSACI = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\LORLEREL I Servidor de Aplicaciones\", sDIRDATOS, null);
            }

            string valFDP, valueFD, valueFP;
            //    Servidor de Aplicaciones  
            try //--Mov. 01/04/2019 //-- Mod. 28/10/2018
            {

                // If both lookups return null, Path.Combine below throws on the null folder and
                // this block skips its file.
                valFDP = (string)Microsoft.Win32.Registry.GetValue(userRoot, sDIRBASE, null);
                if (valFDP == null) //--Mov 14/02/2019
                {
                    valFDP = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\LORLEREL I Servidor de Aplicaciones\", sDIRBASE, null);
                }

                string RutaArchivosConf = "";
                StringBuilder TextoEnviado = new StringBuilder();
                // Lookup order: the server subfolder, the base folder itself, then app.config in
                // the base folder. When none of them exists, ReadAllLines throws
                // FileNotFoundException and the block ends without writing anything.
                if (File.Exists(Path.Combine(valFDP, strCarpetaServidor + strSACI))) //--Mod. 28/10/2018
                {
                    RutaArchivosConf = Path.Combine(valFDP, strCarpetaServidor + strSACI); //--Mod. 28/10/2018
                }
                else if (File.Exists(Path.Combine(valFDP, strSACI))) //--Mod. 28/10/2018
                {
                    RutaArchivosConf = Path.Combine(valFDP, strSACI); //--Mod. 28/10/2018
                }
                else
                {
                    RutaArchivosConf = Path.Combine(valFDP, @"app.config"); //--Mov. 28/10/2018
                }
                string nuevaCadena = "";
                // The whole file is held in memory, and the same path is overwritten once all
                // lines are processed.
                String[] contenidoArr = File.ReadAllLines(RutaArchivosConf);

                // Trailing backslashes are ensured so that plain concatenation forms valid paths.
                // Example: D:\Datos becomes D:\Datos\, while C:\App\ is left as it is.
                if (valorDatosSACI[valorDatosSACI.Length - 1] != @"\"[0])
                {
                    valorDatosSACI += @"\";
                }
                if (valFDP[valFDP.Length - 1] != @"\"[0])
                {
                    valFDP += @"\";
                }
                // In this block the base folder itself is the root of the rebuilt paths, unlike
                // later blocks that append the server subfolder.
                string RutaExtraeCarpeta = valFDP;


                // Each rewritten line is indented four spaces and ends in a self-closing tag, so
                // any attributes the old line carried after its value are dropped. Lines are
                // rejoined with CRLF, which gives the file CRLF endings and a final line break.
                foreach (string LineaArchivo in contenidoArr)
                {
                    // & on bool operands evaluates both sides but gives the same result as &&.
                    // Contains is ordinal and case-sensitive, so ReportingPath does not match a
                    // line holding reportingPathTemp; the lowercase r keeps the two keys in
                    // separate branches.
                    if ((LineaArchivo.Contains("ReportingPath")) & (LineaArchivo.Contains("<add")) & (LineaArchivo.Contains(@"/>")))
                    {
                        nuevaCadena = @"    <add key=""ReportingPath"" value=""";
                        // Example: with valFDP C:\App\ the value is C:\App\ followed directly by
                        // the fixed reports subfolder, with no extra separator needed.
                        nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"Reportes\Formatos Digitales\reportes_Servidor""/>";
                        TextoEnviado.Append(nuevaCadena + "\r\n");


                    }
                    else
                        if ((LineaArchivo.Contains("reportingPathTemp")) & (LineaArchivo.Contains("<add")) & (LineaArchivo.Contains(@"/>")))
                        {
                            nuevaCadena = @"    <add key=""reportingPathTemp"" value=""";
                            // The temporary folder is the same reports path with Temp appended.
                            nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"Reportes\Formatos Digitales\reportes_Servidor\Temp""/>";
                            TextoEnviado.Append(nuevaCadena + "\r\n");

                        }
                        else
                            if ((LineaArchivo.Contains("rutadiccionario")) & (LineaArchivo.Contains("<add")) & (LineaArchivo.Contains(@"/>")))
                            {
                                nuevaCadena = @"    <add key=""rutadiccionario"" value=""";
                                // The dictionary folder is the same reports path with Xml
                                // appended.
                                nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"Reportes\Formatos Digitales\reportes_Servidor\Xml""/>";
                                TextoEnviado.Append(nuevaCadena + "\r\n");

                            }
                            else
                                if ((LineaArchivo.Contains("rutaXMLdata")) & (LineaArchivo.Contains("<add")) & (LineaArchivo.Contains(@"/>")))
                                {
                                    nuevaCadena = @"    <add key=""rutaXMLdata"" value=""";
                                    // Path.Combine gives the same result as concatenation here,
                                    // because RutaExtraeCarpeta already ends in a backslash.
                                    nuevaCadena = nuevaCadena + Path.Combine (RutaExtraeCarpeta, @"Reportes\Formatos Digitales\reportes_Servidor\DATA") + @"""/>";
                                    TextoEnviado.Append(nuevaCadena + "\r\n");

                                }
                                else
                                    if (LineaArchivo.Contains("ReportingEndPoint") & LineaArchivo.Contains("9080/saci") & LineaArchivo.Contains("<add"))
                                    {
                                        nuevaCadena = @"    <add key=""ReportingEndPoint"" value=""";
                                        nuevaCadena = nuevaCadena + @"http://" + strIP + @":9080/saci/reporting""/>"; 
                                        TextoEnviado.Append(nuevaCadena + "\r\n");
                                    }
                                    else
                                        if (LineaArchivo.Contains("SessionsEndPoint") & LineaArchivo.Contains("9080/saci") & LineaArchivo.Contains("<add"))
                                        {
                                            nuevaCadena = @"    <add key=""SessionsEndPoint"" value=""";
                                            nuevaCadena = nuevaCadena + @"http://" + strIP + @":9080/saci/sessions""/>"; 
                                            TextoEnviado.Append(nuevaCadena + "\r\n");
                                        }
                                        else
                                            if (LineaArchivo.Contains("ServiceLoader") & LineaArchivo.Contains("ServiceLoader.xml") & LineaArchivo.Contains("<add"))
                                            {
                                                nuevaCadena = @"    <add key=""ServiceLoader"" value=""";
                                                // ServiceLoader points at the XML file that sits
                                                // directly in the base folder.
                                                nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"ServiceLoader.xml""/>"; //--Mod. 28/10/2018
                                                TextoEnviado.Append(nuevaCadena + "\r\n");
                                            }
                                            else
                                                if (LineaArchivo.Contains("AdminpaqEndPoint") & LineaArchivo.Contains("9080/saci") & LineaArchivo.Contains("<add"))
                                                {
                                                    nuevaCadena = @"    <add key=""AdminpaqEndPoint"" value=""";
                                                    // Built in two steps, the finished line has the same
                                                    // shape as the other endpoint lines.
                                                    nuevaCadena = nuevaCadena + @"http://" + strIP + @":9080/saci/adminpaq"""; //--Mod. 16/07/2019
                                                    nuevaCadena = nuevaCadena + @"/>";
                                                    TextoEnviado.Append(nuevaCadena + "\r\n");
                                                }
                                                else
                                                {
                                                    // Lines that match no rule, including blank lines
                                                    // and comments, pass through unchanged.
                                                    TextoEnviado.Append(LineaArchivo + "\r\n");
                                                }

                }

                // File.WriteAllText replaces the whole file and writes UTF-8 without a byte-order
                // mark.
                File.WriteAllText(RutaArchivosConf, TextoEnviado.ToString());
                TextoEnviado.Clear();
            }
            catch (Exception ) //--Mov. 01/04/2019
            {
            }

            //  Formatos Digitales
            ////--Mov 14/02/2019
            valueFD = (string)Microsoft.Win32.Registry.GetValue(userRootFD, sDIRDATOS, null);
            // Data folder of the client tools, used for their temporary, data and dictionary
            // subfolders.
            if (valueFD == null)
            {
                valueFD = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\LORLEREL I Formatos Digitales\", sDIRDATOS, null);
            }
            try //--Mov. 01/04/2019 
            {

                // Base folder of the client tools; if both lookups fail, Path.Combine throws on
                // null and the whole client block, which covers four files, is skipped.
                valueFP = (string)Microsoft.Win32.Registry.GetValue(userRootFD, sDIRBASE, null);
                if (valueFP == null) //--Mov 14/02/2019
                {
                    valueFP = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\LORLEREL I Formatos Digitales\", sDIRBASE, null);
                }
                string RutaArchivosConf = "";
                StringBuilder TextoEnviado = new StringBuilder();
                // Only one of the tool's two main config files is edited: the first one found,
                // with app.config as the last resort.
                if (File.Exists(Path.Combine(valueFP, strFD)))
                {
                    RutaArchivosConf = Path.Combine(valueFP, strFD);
                }
                else
                    if (File.Exists(Path.Combine(valueFP, strRPTCLD)))
                    {
                        // Reached only when the first tool's file is absent from the client
                        // folder.
                        RutaArchivosConf = Path.Combine(valueFP, strRPTCLD); //--Mov 28/10/2018
                    }
                    else
                    {
                        RutaArchivosConf = Path.Combine(valueFP, @"app.config"); //--Mov 28/10/2018
                    }
                string nuevaCadena = "";
                // A missing app.config makes ReadAllLines throw here, which also skips the viewer
                // files handled later in this block.
                String[] contenidoArr = File.ReadAllLines(RutaArchivosConf);

                // These backslashes keep the folder strings uniform; the client paths are built
                // with Path.Combine, which inserts one itself.
                if (valueFD[valueFD.Length - 1] != @"\"[0])
                {
                    valueFD += @"\";
                }
                if (valueFP[valueFP.Length - 1] != @"\"[0])
                {
                    valueFP += @"\";
                }



                foreach (string LineaArchivo in contenidoArr)
                {
                    // Example: with valueFD D:\Datos\ the temporary reports value becomes
                    // D:\Datos\REPORTES_Cliente.
                    if ((LineaArchivo.Contains("reportingPathTemp")) & (LineaArchivo.Contains("<add")) & (LineaArchivo.Contains(@"/>")))
                    {
                        nuevaCadena = @"    <add key=""reportingPathTemp"" value=""";
                        nuevaCadena = nuevaCadena + Path.Combine (valueFD, @"REPORTES_Cliente") + @"""/>"; //--Mov 28/10/2018
                        TextoEnviado.Append(nuevaCadena + "\r\n");

                    }
                    else
                        if ((LineaArchivo.Contains("rutaXMLdata")) & (LineaArchivo.Contains("<add")) & (LineaArchivo.Contains(@"/>")))
                        {
                            nuevaCadena = @"    <add key=""rutaXMLdata"" value=""";
                            // The data subfolder is combined under the same client data folder.
                            nuevaCadena = nuevaCadena + Path.Combine(valueFD, @"DATA_Cliente") + @"""/>"; //--Mov 28/10/2018
                            TextoEnviado.Append(nuevaCadena + "\r\n");

                        }
                        else
                            if ((LineaArchivo.Contains("rutadiccionario")) & (LineaArchivo.Contains("<add")) & (LineaArchivo.Contains(@"/>")))
                            {
                                nuevaCadena = @"    <add key=""rutadiccionario"" value=""";
                                // The dictionary subfolder also sits directly under the client
                                // data folder.
                                nuevaCadena = nuevaCadena + Path.Combine(valueFD, @"diccionario_Cliente") + @"""/>"; //--Mov 28/10/2018
                                TextoEnviado.Append(nuevaCadena + "\r\n");

                            }
                            else
                                if ((LineaArchivo.Contains(@"applicationServerUrl""")) & (LineaArchivo.Contains("9080/saci")) & (LineaArchivo.Contains("<add key=")))
                                {
                                    nuevaCadena = @"     <add key=""applicationServerUrl"" value=""";
                                    // Client lines are indented five spaces, one more than the
                                    // server-side lines.
                                    nuevaCadena = nuevaCadena + @"http://" + strIP + @":9080/saci/reporting""/>"; 
                                    TextoEnviado.Append(nuevaCadena + "\r\n");
                                }
                                else if ((LineaArchivo.Contains(@"applicationServerUrlSesion")) & (LineaArchivo.Contains("9080/saci")) & (LineaArchivo.Contains("<add key=")))
                                {
                                    nuevaCadena = @"     <add key=""applicationServerUrlSesion"" value=""";
                                    nuevaCadena = nuevaCadena + @"http://" + strIP + @":9080/saci/sessions""/>"; 
                                    TextoEnviado.Append(nuevaCadena + "\r\n");
                                }
                                else if ((LineaArchivo.Contains(@"applicationServerUrlAdminpaq")) & (LineaArchivo.Contains("9080/saci")) & (LineaArchivo.Contains("<add key=")))
                                {
                                    nuevaCadena = @"     <add key=""applicationServerUrlAdminpaq"" value=""";
                                    nuevaCadena = nuevaCadena + @"http://" + strIP + @":9080/saci/adminpaq""/>"; 
                                    TextoEnviado.Append(nuevaCadena + "\r\n");
                                }
                                else
                                {
                                    // Unmatched client lines are copied with the same CRLF ending
                                    // as rewritten ones.
                                    TextoEnviado.Append(LineaArchivo + "\r\n"); //--Mov 28/10/2018
                                }
                }

                // The first client file is written before the viewer files are read, so a failure
                // below leaves it already updated.
                File.WriteAllText(RutaArchivosConf, TextoEnviado.ToString());
                TextoEnviado.Clear();

                //Configuramos Visor (Magic)

                RutaArchivosConf = "";
                // The viewer file repeats the same rewrite rules; if it is missing, app.config in
                // the client folder is rewritten again, which yields the same text because its
                // values were already set.
                if (File.Exists(Path.Combine(valueFP, strVIEWCLD)))
                {
                    RutaArchivosConf = Path.Combine(valueFP, strVIEWCLD);
                }
                else //--Mov 28/10/2018
                {
                    RutaArchivosConf = Path.Combine(valueFP, @"app.config");
                }
                nuevaCadena = "";
                contenidoArr = File.ReadAllLines(RutaArchivosConf);

                // valueFD already ends in a backslash from the earlier check, so this test changes
                // nothing on this path.
                if (valueFD[valueFD.Length - 1] != @"\"[0])
                {
                    valueFD += @"\";
                }

                // The builder is cleared so text from the previous file is not written into this
                // one.
                TextoEnviado.Clear();
                foreach (string LineaArchivo in contenidoArr)
                {
                    if ((LineaArchivo.Contains("reportingPathTemp")) & (LineaArchivo.Contains("<add")) & (LineaArchivo.Contains(@"/>")))
                    {
                        nuevaCadena = @"    <add key=""reportingPathTemp"" value=""";
                        nuevaCadena = nuevaCadena + Path.Combine (valueFD, @"REPORTES_Cliente") + @"""/>"; //--Mov 28/10/2018
                        TextoEnviado.Append(nuevaCadena + "\r\n");

                    }
                    else
                        if ((LineaArchivo.Contains("rutaXMLdata")) & (LineaArchivo.Contains("<add")) & (LineaArchivo.Contains(@"/>")))
                        {
                            nuevaCadena = @"    <add key=""rutaXMLdata"" value=""";
                            nuevaCadena = nuevaCadena + Path.Combine(valueFD, @"DATA_Cliente") + @"""/>"; //--Mov 28/10/2018
                            TextoEnviado.Append(nuevaCadena + "\r\n");

                        }
                        else
                            if ((LineaArchivo.Contains("rutadiccionario")) & (LineaArchivo.Contains("<add")) & (LineaArchivo.Contains(@"/>")))
                            {
                                nuevaCadena = @"    <add key=""rutadiccionario"" value=""";
                                nuevaCadena = nuevaCadena + Path.Combine(valueFD, @"diccionario_Cliente") + @"""/>";//--Mov 28/10/2018
                                TextoEnviado.Append(nuevaCadena + "\r\n");

                            }
                            else
                                if ((LineaArchivo.Contains(@"applicationServerUrl""")) & (LineaArchivo.Contains("9080/saci")) & (LineaArchivo.Contains("<add key=")))
                                {
                                    nuevaCadena = @"     <add key=""applicationServerUrl"" value=""";
                                    nuevaCadena = nuevaCadena + @"http://" + strIP + @":9080/saci/reporting""/>"; 
                                    TextoEnviado.Append(nuevaCadena + "\r\n");
                                }
                                else if ((LineaArchivo.Contains(@"applicationServerUrlSesion")) & (LineaArchivo.Contains("9080/saci")) & (LineaArchivo.Contains("<add key=")))
                                {
                                    nuevaCadena = @"     <add key=""applicationServerUrlSesion"" value=""";
                                    nuevaCadena = nuevaCadena + @"http://" + strIP + @":9080/saci/sessions""/>"; 
                                    TextoEnviado.Append(nuevaCadena + "\r\n");
                                }
                                else if ((LineaArchivo.Contains(@"applicationServerUrlAdminpaq")) & (LineaArchivo.Contains("9080/saci")) & (LineaArchivo.Contains("<add key=")))
                                {
                                    nuevaCadena = @"     <add key=""applicationServerUrlAdminpaq"" value=""";
                                    nuevaCadena = nuevaCadena + @"http://" + strIP + @":9080/saci/adminpaq""/>"; 
                                    TextoEnviado.Append(nuevaCadena + "\r\n");
                                }
                                else
                                {
                                    TextoEnviado.Append(LineaArchivo + "\r\n");
                                }
                }

                // The viewer file is written before the next one is read; each file is saved as
                // soon as it is done.
                File.WriteAllText(RutaArchivosConf, TextoEnviado.ToString());
                TextoEnviado.Clear();

                RutaArchivosConf = "";
                // The second viewer's file gets the same rules.
                if (File.Exists(Path.Combine(valueFP, strViewer)))
                {
                    RutaArchivosConf = Path.Combine(valueFP, strViewer);
                }
                else //--Mov 28/10/2018
                {
                    RutaArchivosConf = Path.Combine(valueFP, @"app.config");
                }

                nuevaCadena = "";
                contenidoArr = File.ReadAllLines(RutaArchivosConf);

                if (valueFD[valueFD.Length - 1] != @"\"[0])
                {
                    valueFD += @"\";
                }

                TextoEnviado.Clear();
                foreach (string LineaArchivo in contenidoArr)
                {
                    if ((LineaArchivo.Contains("reportingPathTemp")) & (LineaArchivo.Contains("<add")) & (LineaArchivo.Contains(@"/>")))
                    {
                        nuevaCadena = @"    <add key=""reportingPathTemp"" value=""";
                        nuevaCadena = nuevaCadena + Path.Combine (valueFD, @"REPORTES_Cliente") + @"""/>"; //--Mov 28/10/2018
                        TextoEnviado.Append(nuevaCadena + "\r\n");

                    }
                    else
                        if ((LineaArchivo.Contains("rutaXMLdata")) & (LineaArchivo.Contains("<add")) & (LineaArchivo.Contains(@"/>")))
                        {
                            nuevaCadena = @"    <add key=""rutaXMLdata"" value=""";
                            nuevaCadena = nuevaCadena + Path.Combine(valueFD, @"DATA_Cliente") + @"""/>"; //--Mov 28/10/2018
                            TextoEnviado.Append(nuevaCadena + "\r\n");

                        }
                        else
                            if ((LineaArchivo.Contains("rutadiccionario")) & (LineaArchivo.Contains("<add")) & (LineaArchivo.Contains(@"/>")))
                            {
                                nuevaCadena = @"    <add key=""rutadiccionario"" value=""";
                                nuevaCadena = nuevaCadena + Path.Combine(valueFD, @"diccionario_Cliente") + @"""/>"; //--Mov 28/10/2018
                                TextoEnviado.Append(nuevaCadena + "\r\n");

                            }
                            else
                                if ((LineaArchivo.Contains(@"applicationServerUrl""")) & (LineaArchivo.Contains("9080/saci")) & (LineaArchivo.Contains("<add key=")))
                                {
                                    nuevaCadena = @"     <add key=""applicationServerUrl"" value=""";
                                    nuevaCadena = nuevaCadena + @"http://" + strIP + @":9080/saci/reporting""/>"; 
                                    TextoEnviado.Append(nuevaCadena + "\r\n");
                                }
                                else if ((LineaArchivo.Contains(@"applicationServerUrlSesion")) & (LineaArchivo.Contains("9080/saci")) & (LineaArchivo.Contains("<add key=")))
                                {
                                    nuevaCadena = @"     <add key=""applicationServerUrlSesion"" value=""";
                                    nuevaCadena = nuevaCadena + @"http://" + strIP + @":9080/saci/sessions""/>"; 
                                    TextoEnviado.Append(nuevaCadena + "\r\n");
                                }
                                else if ((LineaArchivo.Contains(@"applicationServerUrlAdminpaq")) & (LineaArchivo.Contains("9080/saci")) & (LineaArchivo.Contains("<add key=")))
                                {
                                    nuevaCadena = @"     <add key=""applicationServerUrlAdminpaq"" value=""";
                                    nuevaCadena = nuevaCadena + @"http://" + strIP + @":9080/saci/adminpaq""/>"; 
                                    TextoEnviado.Append(nuevaCadena + "\r\n");
                                }
                                else
                                {
                                    TextoEnviado.Append(LineaArchivo + "\r\n");
                                }
                }

                File.WriteAllText(RutaArchivosConf, TextoEnviado.ToString());
                TextoEnviado.Clear();

                RutaArchivosConf = "";
                // Same rules once more for the last client tool; an exception anywhere earlier in
                // this block means this file is never reached.
                if (File.Exists(Path.Combine(valueFP, strReportFromViewer)))
                {
                    RutaArchivosConf = Path.Combine(valueFP, strReportFromViewer);
                }
                else //--Mov 28/10/2018
                {
                    RutaArchivosConf = Path.Combine(valueFP, @"app.config");
                }

                nuevaCadena = "";
                contenidoArr = File.ReadAllLines(RutaArchivosConf);

                if (valueFD[valueFD.Length - 1] != @"\"[0])
                {
                    valueFD += @"\";
                }

                TextoEnviado.Clear();
                foreach (string LineaArchivo in contenidoArr)
                {
                    if ((LineaArchivo.Contains("reportingPathTemp")) & (LineaArchivo.Contains("<add")) & (LineaArchivo.Contains(@"/>")))
                    {
                        nuevaCadena = @"    <add key=""reportingPathTemp"" value=""";
                        nuevaCadena = nuevaCadena + Path.Combine(valueFD, @"REPORTES_Cliente") + @"""/>"; //--Mov 28/10/2018
                        TextoEnviado.Append(nuevaCadena + "\r\n");

                    }
                    else
                        if ((LineaArchivo.Contains("rutaXMLdata")) & (LineaArchivo.Contains("<add")) & (LineaArchivo.Contains(@"/>")))
                        {
                            nuevaCadena = @"    <add key=""rutaXMLdata"" value=""";
                            nuevaCadena = nuevaCadena + Path.Combine(valueFD, @"DATA_Cliente") + @"""/>"; //--Mov 28/10/2018
                            TextoEnviado.Append(nuevaCadena + "\r\n");

                        }
                        else
                            if ((LineaArchivo.Contains("rutadiccionario")) & (LineaArchivo.Contains("<add")) & (LineaArchivo.Contains(@"/>")))
                            {
                                nuevaCadena = @"    <add key=""rutadiccionario"" value=""";
                                nuevaCadena = nuevaCadena + Path.Combine(valueFD, @"diccionario_Cliente") + @"""/>"; //--Mov 28/10/2018
                                TextoEnviado.Append(nuevaCadena + "\r\n");

                            }
                            else
                                if ((LineaArchivo.Contains(@"applicationServerUrl""")) & (LineaArchivo.Contains("9080/saci")) & (LineaArchivo.Contains("<add key=")))
                                {
                                    nuevaCadena = @"     <add key=""applicationServerUrl"" value=""";
                                    nuevaCadena = nuevaCadena + @"http://" + strIP + @":9080/saci/reporting""/>"; 
                                    TextoEnviado.Append(nuevaCadena + "\r\n");
                                }
                                else if ((LineaArchivo.Contains(@"applicationServerUrlSesion")) & (LineaArchivo.Contains("9080/saci")) & (LineaArchivo.Contains("<add key=")))
                                {
                                    nuevaCadena = @"     <add key=""applicationServerUrlSesion"" value=""";
                                    nuevaCadena = nuevaCadena + @"http://" + strIP + @":9080/saci/sessions""/>"; 
                                    TextoEnviado.Append(nuevaCadena + "\r\n");
                                }
                                else if ((LineaArchivo.Contains(@"applicationServerUrlAdminpaq")) & (LineaArchivo.Contains("9080/saci")) & (LineaArchivo.Contains("<add key=")))
                                {
                                    nuevaCadena = @"     <add key=""applicationServerUrlAdminpaq"" value=""";
                                    nuevaCadena = nuevaCadena + @"http://" + strIP + @":9080/saci/adminpaq""/>"; 
                                    TextoEnviado.Append(nuevaCadena + "\r\n");
                                }
                                else
                                {
                                    TextoEnviado.Append(LineaArchivo + "\r\n");
                                }
                }

                File.WriteAllText(RutaArchivosConf, TextoEnviado.ToString());
                TextoEnviado.Clear();


            }
            catch (Exception ) //--Mov. 01/04/2019
            {
            }

            // Configuración SACI
            try //--Mov. 01/04/2019 //-- Mod. 28/10/2018
            {

                // Each block reads the registry again instead of reusing earlier values, so it
                // does not depend on an earlier block having succeeded.
                valFDP = (string)Microsoft.Win32.Registry.GetValue(userRoot, sDIRBASE, null);
                //--Mov 14/02/2019
                if (valFDP == null)
                {
                    valFDP = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\LORLEREL I Servidor de Aplicaciones\", sDIRBASE, null);
                }
                // The data folder is needed here for report paths and for the sibling index
                // folder.
                valorDatosSACI = (string)Microsoft.Win32.Registry.GetValue(userRoot, sDIRDATOS, null);
                if (valorDatosSACI == null)
                {
                    valorDatosSACI = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\LORLEREL I Servidor de Aplicaciones\", sDIRDATOS, null);
                }

                string RutaArchivosConf = "";
                StringBuilder TextoEnviado = new StringBuilder();
                // This block edits the server executable's own config file, found through the same
                // three-step fallback.
                if (File.Exists(Path.Combine(valFDP, strCarpetaServidor + strSACICFG))) //--Mod. 28/10/2018
                {
                    RutaArchivosConf = Path.Combine(valFDP, strCarpetaServidor + strSACICFG); //--Mod. 28/10/2018
                }
                else if (File.Exists(Path.Combine(valFDP, strSACICFG))) //--Mod. 28/10/2018
                {
                    RutaArchivosConf = Path.Combine(valFDP, strSACICFG); //--Mod. 28/10/2018
                }
                else
                {
                    // As in the other blocks, app.config is used only when neither named file
                    // exists.
                    RutaArchivosConf = Path.Combine(valFDP, @"app.config"); //--Mov. 28/10/2018
                }
                string nuevaCadena = "";
                String[] contenidoArr = File.ReadAllLines(RutaArchivosConf);
                // Database instance, user and password come from Program.Globals; an empty value
                // leaves the matching DB line as it is.
                String instancia = Program.Globals.instanciaBDADD;
                String usuario = Program.Globals.usuarioBDADD;
                String clave = Program.Globals.passBDADD;

                if (valorDatosSACI[valorDatosSACI.Length - 1] != @"\"[0])
                {
                    valorDatosSACI += @"\";
                }
                if (valFDP[valFDP.Length - 1] != @"\"[0])
                {
                    valFDP += @"\";
                }
                // Root of the server subfolder, used for files installed with the server such as
                // ServiceLoader.xml and the Extras folder.
                string RutaExtraeCarpeta = valFDP + strCarpetaServidor; 


                TextoEnviado.Clear();


                foreach (string LineaArchivo in contenidoArr)
                {
                    // Reportes
                    if ((LineaArchivo.Contains("ReportingPath")) && (LineaArchivo.Contains("<add")) && (LineaArchivo.Contains(@"/>")))
                    {
                        nuevaCadena = @"    <add key=""ReportingPath"" value=""";
                        // getlaststr keeps the rest of the original line after the old value.
                        // Example: D:\Datos\ plus the fixed reports subpath, then the old line's
                        // tail such as a closing quote and />, make the new line.
                        nuevaCadena = nuevaCadena + valorDatosSACI + @"Reportes\Formatos Digitales\reportes_Servidor" + getlaststr(LineaArchivo); //--Mov. 01/04/2019
                        TextoEnviado.Append(nuevaCadena + "\r\n");

                    }
                    else
                        if ((LineaArchivo.Contains("reportingPathTemp")) && (LineaArchivo.Contains("<add")) && (LineaArchivo.Contains(@"/>")))
                        {
                            nuevaCadena = @"    <add key=""reportingPathTemp"" value=""";
                            // Here the temporary folder is appended in upper case, TEMP, unlike
                            // the first block.
                            nuevaCadena = nuevaCadena + valorDatosSACI + @"Reportes\Formatos Digitales\reportes_Servidor\TEMP" + getlaststr(LineaArchivo);//--Mov. 01/04/2019
                            TextoEnviado.Append(nuevaCadena + "\r\n");

                        }
                        else
                            if ((LineaArchivo.Contains("rutadiccionario")) && (LineaArchivo.Contains("<add")) && (LineaArchivo.Contains(@"/>")))
                            {
                                nuevaCadena = @"    <add key=""rutadiccionario"" value=""";
                                nuevaCadena = nuevaCadena + valorDatosSACI + @"Reportes\Formatos Digitales\reportes_Servidor\XML" + getlaststr(LineaArchivo);//--Mov. 01/04/2019
                                TextoEnviado.Append(nuevaCadena + "\r\n");

                            }
                            else
                                if ((LineaArchivo.Contains("rutaXMLdata")) && (LineaArchivo.Contains("<add")) && (LineaArchivo.Contains(@"/>")))
                                {
                                    nuevaCadena = @"    <add key=""rutaXMLdata"" value=""";
                                    // Path.Combine and concatenation agree here because
                                    // valorDatosSACI ends in a backslash.
                                    nuevaCadena = nuevaCadena + Path.Combine(valorDatosSACI, @"Reportes\Formatos Digitales\reportes_Servidor\DATA") + getlaststr(LineaArchivo);//--Mov. 01/04/2019
                                    TextoEnviado.Append(nuevaCadena + "\r\n");

                                }
                                else
                                    if (LineaArchivo.Contains("SaciEndPoint") && LineaArchivo.Contains("9080/saci") && LineaArchivo.Contains("<add"))
                                    {
                                        // The service root URL gets no service suffix; the
                                        // getlaststr tail supplies the closing quote and anything
                                        // after it.
                                        nuevaCadena = @"    <add key=""SaciEndPoint"" value=""";
                                        nuevaCadena = nuevaCadena + @"http://" + strIP + @":9080/saci" + getlaststr(LineaArchivo); //--Mov. 01/04/2019
                                        TextoEnviado.Append(nuevaCadena + "\r\n");
                                    }
                                    else
                                        if (LineaArchivo.Contains("ServiceLoader") && LineaArchivo.Contains("ServiceLoader.xml") && LineaArchivo.Contains("<add"))
                                        {
                                            nuevaCadena = @"    <add key=""ServiceLoader"" value=""";
                                            // ServiceLoader.xml is taken from the server subfolder
                                            // in this block, not from the base folder.
                                            nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"ServiceLoader.xml" + getlaststr(LineaArchivo);//--Mov. 01/04/2019
                                            TextoEnviado.Append(nuevaCadena + "\r\n");
                                        }
                                        else                                                                                                        //--Mov. 01/04/2019
                                            if (LineaArchivo.Contains("temporally") && LineaArchivo.Contains("HttpDefault") && LineaArchivo.Contains("<add"))
                                            {
                                                // temporally is tested before ApplicationPath, and a
                                                // matching line must also contain HttpDefault.
                                                nuevaCadena = @"    <add key=""temporally"" value=""";
                                                nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"HttpDefault\temporally" + getlaststr(LineaArchivo);//--Mov. 01/04/2019
                                                TextoEnviado.Append(nuevaCadena + "\r\n");
                                            }
                                                else                                                                                                       //--Mov. 01/04/2019
                                                    if (LineaArchivo.Contains("ApplicationPath") && LineaArchivo.Contains(" ") && LineaArchivo.Contains("<add"))
                                                    {
                                                        nuevaCadena = @"    <add key=""ApplicationPath"" value=""";
                                                        nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"HttpDefault" + getlaststr(LineaArchivo);//--Mov. 01/04/2019
                                                        TextoEnviado.Append(nuevaCadena + "\r\n");
                                                    }
                                                    else
                                                        if (LineaArchivo.Contains("indexLocationPath") && LineaArchivo.Contains("index") && LineaArchivo.Contains("<add"))
                                                        {
                                                            nuevaCadena = @"    <add key=""indexLocationPath"" value=""";
                                                            // indexLocationPath sits beside the data folder, not
                                                            // inside it. Example: D:\Datos\ADD\ through
                                                            // quitaUltimaCarpeta gives D:\Datos\, so the value
                                                            // becomes D:\Datos\index followed by the old tail.
                                                            nuevaCadena = nuevaCadena + quitaUltimaCarpeta(valorDatosSACI) + @"index" + getlaststr(LineaArchivo); //--Mod. 29/10/2018
                                                            TextoEnviado.Append(nuevaCadena + "\r\n");
                                                        }
                                                        else
                                                            if (LineaArchivo.Contains("pathLocalDS") && LineaArchivo.Contains("value") && LineaArchivo.Contains("<add"))
                                                            {
                                                                nuevaCadena = @"    <add key=""pathLocalDS"" value=""";
                                                                // The dsl folder path ends in a backslash before the
                                                                // old tail is appended.
                                                                nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"Extras\dsl\" + getlaststr(LineaArchivo); //--Mod. 28/10/2018
                                                                TextoEnviado.Append(nuevaCadena + "\r\n");
                                                            }
                                                            else
                                                                if (LineaArchivo.Contains("PathErrorDictionary") && LineaArchivo.Contains("Error") && LineaArchivo.Contains("<add"))
                                                                {
                                                                    nuevaCadena = @"    <add key=""PathErrorDictionary"" value=""";
                                                                    // The error dictionary file is expected directly in
                                                                    // the server subfolder.
                                                                    nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"ErrorDictionary.xml" + getlaststr(LineaArchivo); //--Mod. 28/10/2018
                                                                    TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                }
                                                                else
                                                                    if (LineaArchivo.Contains("PathXSD") && LineaArchivo.Contains("localxsd") && LineaArchivo.Contains("<add"))
                                                                    {
                                                                        nuevaCadena = @"    <add key=""PathXSD"" value=""";
                                                                        // Both schema keys point at the same local folder
                                                                        // under Extras.
                                                                        nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"Extras\schemas\localxsd\" + getlaststr(LineaArchivo); //--Mod. 28/10/2018
                                                                        TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                    }
                                                                    else
                                                                        if (LineaArchivo.Contains("UrlLocalHttp") && LineaArchivo.Contains("localxsd") && LineaArchivo.Contains("<add"))
                                                                        {
                                                                            nuevaCadena = @"    <add key=""UrlLocalHttp"" value=""";
                                                                            nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"Extras\schemas\localxsd\" + getlaststr(LineaArchivo); //--Mod. 28/10/2018
                                                                            TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                        }
                                                                        else
                                                                            if (LineaArchivo.Contains("pathCerSAT") && LineaArchivo.Contains("CertificadoSAT") && LineaArchivo.Contains("<add"))
                                                                            {
                                                                                nuevaCadena = @"    <add key=""pathCerSAT"" value=""";
                                                                                // The certificate folder path also ends with a
                                                                                // backslash.
                                                                                nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"Extras\CertificadoSAT\" + getlaststr(LineaArchivo);//--Mod. 28/10/2018
                                                                                TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                            }
                                                                            else
                                                                                if (LineaArchivo.Contains("FullPathCSDUpload") && LineaArchivo.Contains(" ") && LineaArchivo.Contains("<add"))
                                                                                {
                                                                                    nuevaCadena = @"    <add key=""FullPathCSDUpload"" value=""";
                                                                                    // Upload files go to the same sibling index folder:
                                                                                    // D:\Datos\ADD\ gives D:\Datos\index\CSD.txt.
                                                                                    nuevaCadena = nuevaCadena + quitaUltimaCarpeta(valorDatosSACI) + @"index\CSD.txt" + getlaststr(LineaArchivo); //--Mov. 01/04/2019
                                                                                    TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                                }
                                                                                else
                                                                                    if (LineaArchivo.Contains("FullPathFoliosCFDUpload") && LineaArchivo.Contains(" ") && LineaArchivo.Contains("<add"))
                                                                                    {
                                                                                        nuevaCadena = @"    <add key=""FullPathFoliosCFDUpload"" value=""";
                                                                                        // The folio upload file sits beside CSD.txt in the
                                                                                        // same index folder.
                                                                                        nuevaCadena = nuevaCadena + quitaUltimaCarpeta(valorDatosSACI) + @"index\FoliosCFD.txt" + getlaststr(LineaArchivo); //--Mov. 01/04/2019
                                                                                        TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                                    }
                                                                                    else
                                                                                        if (LineaArchivo.Contains("PathXSLT") && LineaArchivo.Contains("localxslt") && LineaArchivo.Contains("<add"))
                                                                                        {
                                                                                            nuevaCadena = @"    <add key=""PathXSLT"" value=""";
                                                                                            // The transform folder sits next to the schema
                                                                                            // folder under Extras.
                                                                                            nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"Extras\schemas\localxslt\" + getlaststr(LineaArchivo); //--Mov. 01/04/2019
                                                                                            TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                                        }
                                                                                        else                                                                    //--Mov. 11/08/2019
                                                                                            if (LineaArchivo.Contains("PathCatalogsDoctosDigitales") && LineaArchivo.Contains("localxslt") && LineaArchivo.Contains("<add"))
                                                                                            {
                                                                                                nuevaCadena = @"    <add key=""PathCatalogsDoctosDigitales"" value=""";
                                                                                                nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"Extras\CatalogsDoctosDigitales.xml" + getlaststr(LineaArchivo);//--Mov. 01/04/2019
                                                                                                TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                                            }
                                                                                            else
                                                                                                if (LineaArchivo.Contains("pathDictionaryFix") && LineaArchivo.Contains(" ") && LineaArchivo.Contains("<add"))
                                                                                                {
                                                                                                    nuevaCadena = @"    <add key=""pathDictionaryFix"" value=""";
                                                                                                    // pathDictionaryFix points at the server subfolder
                                                                                                    // itself, so its value ends in a backslash followed
                                                                                                    // by the old tail.
                                                                                                    nuevaCadena = nuevaCadena + RutaExtraeCarpeta + getlaststr(LineaArchivo); //--Mov. 01/04/2019
                                                                                                    TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                                                }
                                                                                                else
                                                                                                    if (LineaArchivo.Contains("EmailProvidersConfiguration") && LineaArchivo.Contains("EmailProvidersConfiguration.xml") && LineaArchivo.Contains("<add"))
                                                                                                    {
                                                                                                        nuevaCadena = @"    <add key=""EmailProvidersConfiguration"" value=""";
                                                                                                        // The e-mail provider file is expected in the server
                                                                                                        // subfolder.
                                                                                                        nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"EmailProvidersConfiguration.xml" + getlaststr(LineaArchivo); //--Mov. 01/04/2019
                                                                                                        TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                                                    }
                                                                                                    else
                                                                                                        if (LineaArchivo.Contains("RelationshipFeaturesList") && LineaArchivo.Contains(" ") && LineaArchivo.Contains("<add"))
                                                                                                        {
                                                                                                            nuevaCadena = @"    <add key=""RelationshipFeaturesList"" value=""";
                                                                                                            // The relationship list keeps its tail here, unlike
                                                                                                            // the security block further down, which writes its
                                                                                                            // own lockItem.
                                                                                                            nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"RelationshipFeaturesList.xml" + getlaststr(LineaArchivo); //--Mov. 01/04/2019
                                                                                                            TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                                                        }
                                                                                                        else  //--Mov. 01/04/2019
                                                                                                            if ((LineaArchivo.Contains("DBServerName")) && (LineaArchivo.Contains("<add")) && instancia != "")
                                                                                                            {
                                                                                                                nuevaCadena = @"    <add key=""DBServerName"" value=""" + instancia + @"""/>";
                                                                                                                TextoEnviado.Append(nuevaCadena + "\r\n");

                                                                                                            }
                                                                                                            else
                                                                                                                if ((LineaArchivo.Contains("DBUserName")) && (LineaArchivo.Contains("<add")) && usuario != "")
                                                                                                                {

                                                                                                                    // The user line follows the same rule and is
                                                                                                                    // rewritten only when usuario is set.
                                                                                                                    nuevaCadena = @"    <add key=""DBUserName"" value=""" + usuario + @"""/>";
                                                                                                                    TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                                                                }
                                                                                                                else
                                                                                                                    if ((LineaArchivo.Contains("DBPassword")) && (LineaArchivo.Contains("<add")) && clave != "")
                                                                                                                    {
                                                                                                                        // The password is written as given in
                                                                                                                        // Program.Globals, with no encryption in this
                                                                                                                        // method.
                                                                                                                        nuevaCadena = @"    <add key=""DBPassword"" value=""" + clave + @"""/>";
                                                                                                                        TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                                                                    }
                                                                                                                    else
                                                                                                                        if ((LineaArchivo.Contains("DB_Directory")) && (LineaArchivo.Contains("<add")) && (LineaArchivo.Contains("connectionString")))
                                                                                                                        {
                                                                                                                            // The rebuilt entry names System.Data.SqlClient as
                                                                                                                            // provider and points at the DB_Directory catalog.
                                                                                                                            nuevaCadena = @"    <add name=""DB_Directory"" connectionString=""Data Source=" + instancia + @";Initial Catalog=DB_Directory;Integrated Security=true;" + @""" providerName=""System.Data.SqlClient""/>";
                                                                                                                            TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                                                                        }
                                                                                                                        else
                                                                                                                            if ((LineaArchivo.Contains("MASTER")) && (LineaArchivo.Contains("<add")) && (LineaArchivo.Contains("connectionString")))
                                                                                                                            {
                                                                                                                                // The master connection string targets the master
                                                                                                                                // catalog on the same instance.
                                                                                                                                nuevaCadena = @"    <add name=""MASTER"" connectionString=""Data Source=" + instancia + @";Initial Catalog=master;Integrated Security=true;" + @""" providerName=""System.Data.SqlClient""/>";
                                                                                                                                TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                                                                            }
                                                                                                                            else
                                                                                                                                if ((LineaArchivo.Contains("DirScripts")) && (LineaArchivo.Contains("<add")))
                                                                                                                                {
                                                                                                                                    // DirScripts and the Migrador_ entries all point
                                                                                                                                    // into the ScriptsDB folder under the server
                                                                                                                                    // subfolder.
                                                                                                                                    nuevaCadena = @"    <add key=""DirScripts"" value=""" + RutaExtraeCarpeta + @"ScriptsDB""/>";
                                                                                                                                    TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                                                                                }
                                                                                                                                else
                                                                                                                                    if ((LineaArchivo.Contains("DictionaryPath")) && (LineaArchivo.Contains("<add")))
                                                                                                                                    {
                                                                                                                                        nuevaCadena = @"    <add key=""DictionaryPath"" value=""" + RutaExtraeCarpeta + @"DiccionarioDatos.csv""/>";
                                                                                                                                        TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                                                                                    }
                                                                                                                                    else
                                                                                                                                        if ((LineaArchivo.Contains("Migrador_DB_Directory")) && (LineaArchivo.Contains("<add")))
                                                                                                                                        {
                                                                                                                                            // Each Migrador_ key gets its own ScriptsDB
                                                                                                                                            // subfolder.
                                                                                                                                            nuevaCadena = @"    <add key=""Migrador_DB_Directory"" value=""" + RutaExtraeCarpeta + @"ScriptsDB\DB_Directory""/>";
                                                                                                                                            TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                                                                                        }
                                                                                                                                        else
                                                                                                                                            if ((LineaArchivo.Contains("Migrador_Log")) && (LineaArchivo.Contains("<add")))
                                                                                                                                            {
                                                                                                                                                nuevaCadena = @"    <add key=""Migrador_Log"" value=""" + RutaExtraeCarpeta + @"ScriptsDB\Log""/>";
                                                                                                                                                TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                                                                                            }
                                                                                                                                            else
                                                                                                                                                if ((LineaArchivo.Contains("Migrador_Catalogos")) && (LineaArchivo.Contains("<add")))
                                                                                                                                                {
                                                                                                                                                    nuevaCadena = @"    <add key=""Migrador_Catalogos"" value=""" + RutaExtraeCarpeta + @"ScriptsDB\ADD_Catalogos""/>";
                                                                                                                                                    TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                                                                                                }
                                                                                                                                                else
                                                                                                                                                    if ((LineaArchivo.Contains("Migrador_Master")) && (LineaArchivo.Contains("<add")))
                                                                                                                                                    {
                                                                                                                                                        nuevaCadena = @"    <add key=""Migrador_Master"" value=""" + RutaExtraeCarpeta + @"ScriptsDB\Master""/>";
                                                                                                                                                        TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                                                                                                    }
                                                                                                                                                    else
                                                                                                                                                        if ((LineaArchivo.Contains("Migrador_DocumentContent")) && (LineaArchivo.Contains("<add")))
                                                                                                                                                        {
                                                                                                                                                            nuevaCadena = @"    <add key=""Migrador_DocumentContent"" value=""" + RutaExtraeCarpeta + @"ScriptsDB\Content""/>";
                                                                                                                                                            TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                                                                                                        }
                                                                                                                                                        else
                                                                                                                                                            if ((LineaArchivo.Contains("Migrador_DocumentMetadata")) && (LineaArchivo.Contains("<add")))
                                                                                                                                                            {
                                                                                                                                                                nuevaCadena = @"    <add key=""Migrador_DocumentMetadata"" value=""" + RutaExtraeCarpeta + @"ScriptsDB\DocumentMetadata""/>";
                                                                                                                                                                TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                                                                                                            }
                                                                                                                                                            else
                                                                                                                                                                if ((LineaArchivo.Contains("Migrador_OtherContent")) && (LineaArchivo.Contains("<add")))
                                                                                                                                                                {
                                                                                                                                                                    // Both content keys, document and other, point at
                                                                                                                                                                    // the same ScriptsDB\Content folder.
                                                                                                                                                                    nuevaCadena = @"    <add key=""Migrador_OtherContent"" value=""" + RutaExtraeCarpeta + @"ScriptsDB\Content""/>";
                                                                                                                                                                    TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                                                                                                                }
                                                                                                                                                                else
                                                                                                                                                                    if ((LineaArchivo.Contains("Migrador_OtherMetadata")) && (LineaArchivo.Contains("<add")))
                                                                                                                                                                    {
                                                                                                                                                                        // The other-metadata key is the last rule; every
                                                                                                                                                                        // line that reaches the else below is copied
                                                                                                                                                                        // unchanged.
                                                                                                                                                                        nuevaCadena = @"    <add key=""Migrador_OtherMetadata"" value=""" + RutaExtraeCarpeta + @"ScriptsDB\OtherMetadata""/>";
                                                                                                                                                                        TextoEnviado.Append(nuevaCadena + "\r\n");
                                                                                                                                                                    }
                                                                                                                                                                    else
                                                                                                                                                                    {
                                                                                                                                                                        TextoEnviado.Append(LineaArchivo + "\r\n");  //-- Mod. 29/10/2018
                                                                                                                                                                    }

                }

                // The server executable's file is replaced as a whole, like the files in the
                // blocks above.
                File.WriteAllText(RutaArchivosConf, TextoEnviado.ToString());
                TextoEnviado.Clear();
            }
            catch (Exception ) //--Mov. 01/04/2019
            {
            }

            //  Servidor de Aplicaciones Reporting
            try //--Mov. 01/04/2019
            {

                // Reporting.config receives the server report paths under the data folder, not
                // under the base folder used in the first block.
                valFDP = (string)Microsoft.Win32.Registry.GetValue(userRoot, sDIRBASE, null);
                if (valFDP == null) //--Mov 14/02/2019
                {
                    valFDP = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\LORLEREL I Servidor de Aplicaciones\", sDIRBASE, null);
                }
                valorDatosSACI = (string)Microsoft.Win32.Registry.GetValue(userRoot, sDIRDATOS, null);
                if (valorDatosSACI == null) //--Mov 14/02/2019
                {
                    valorDatosSACI = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\LORLEREL I Servidor de Aplicaciones\", sDIRDATOS, null);
                }

                string RutaArchivosConf = "";
                StringBuilder TextoEnviado = new StringBuilder();
                // Reporting.config is looked up with the same fallback order as the other server
                // files.
                if (File.Exists(Path.Combine(valFDP, strCarpetaServidor + strREPORTING))) //--Mod. 28/10/2018
                {
                    RutaArchivosConf = Path.Combine(valFDP, strCarpetaServidor + strREPORTING); //--Mod. 28/10/2018
                }
                else if (File.Exists(Path.Combine(valFDP, strREPORTING))) //--Mod. 28/10/2018
                {
                    RutaArchivosConf = Path.Combine(valFDP, strREPORTING); //--Mod. 28/10/2018
                }
                else
                {
                    // If both named files are missing, the base folder's app.config gets these
                    // rules instead.
                    RutaArchivosConf = Path.Combine(valFDP, @"app.config"); //--Mod. 28/10/2018
                }
                string nuevaCadena = "";
                String[] contenidoArr = File.ReadAllLines(RutaArchivosConf);

                if (valorDatosSACI[valorDatosSACI.Length - 1] != @"\"[0])
                {
                    valorDatosSACI += @"\";
                }
                if (valFDP[valFDP.Length - 1] != @"\"[0])
                {
                    valFDP += @"\";
                }
                TextoEnviado.Clear();




                foreach (string LineaArchivo in contenidoArr)
                {
                    // Reportes
                    if ((LineaArchivo.Contains("ReportingPath")) && (LineaArchivo.Contains("<add")) && (LineaArchivo.Contains(@"/>")))
                    {
                        // These lines are rebuilt without getlaststr, so any attributes after
                        // value on the old line are dropped.
                        nuevaCadena = @"    <add key=""ReportingPath"" value=""";
                        nuevaCadena = nuevaCadena + valorDatosSACI + @"Reportes\Formatos Digitales\reportes_Servidor""/>";
                        TextoEnviado.Append(nuevaCadena + "\r\n");

                    }
                    else
                        if ((LineaArchivo.Contains("reportingPathTemp")) && (LineaArchivo.Contains("<add")) && (LineaArchivo.Contains(@"/>")))
                        {
                            nuevaCadena = @"    <add key=""reportingPathTemp"" value=""";
                            nuevaCadena = nuevaCadena + valorDatosSACI + @"Reportes\Formatos Digitales\reportes_Servidor\TEMP""/>";
                            TextoEnviado.Append(nuevaCadena + "\r\n");

                        }
                        else
                            if ((LineaArchivo.Contains("rutadiccionario")) && (LineaArchivo.Contains("<add")) && (LineaArchivo.Contains(@"/>")))
                            {
                                nuevaCadena = @"    <add key=""rutadiccionario"" value=""";
                                nuevaCadena = nuevaCadena + valorDatosSACI + @"Reportes\Formatos Digitales\reportes_Servidor\XML""/>";
                                TextoEnviado.Append(nuevaCadena + "\r\n");

                            }
                            else
                                if ((LineaArchivo.Contains("rutaXMLdata")) && (LineaArchivo.Contains("<add")) && (LineaArchivo.Contains(@"/>")))
                                {
                                    nuevaCadena = @"    <add key=""rutaXMLdata"" value=""";
                                    // The DATA subfolder is combined under the data folder's
                                    // report path.
                                    nuevaCadena = nuevaCadena + Path.Combine(valorDatosSACI, @"Reportes\Formatos Digitales\reportes_Servidor\DATA") + @"""/>";
                                    TextoEnviado.Append(nuevaCadena + "\r\n");

                                }
                                else
                                {
                                    // Lines not matched by the four rules pass through unchanged.
                                    TextoEnviado.Append(LineaArchivo + "\r\n"); //-- Mod. 29/10/2018
                                }

                }

                File.WriteAllText(RutaArchivosConf, TextoEnviado.ToString());
                TextoEnviado.Clear();
            }
            catch (Exception )
            {
            }

            // Servidor de Aplicaciones Saci
            try
            {

                // Saci.config is edited a second time: the first block set report paths and most
                // endpoints against the base folder, while this one sets the endpoint, loader,
                // temporary and application paths against the server subfolder.
                valFDP = (string)Microsoft.Win32.Registry.GetValue(userRoot, sDIRBASE, null);
                if (valFDP == null)
                {
                    valFDP = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\LORLEREL I Servidor de Aplicaciones\", sDIRBASE, null);
                }
                valorDatosSACI = (string)Microsoft.Win32.Registry.GetValue(userRoot, sDIRDATOS, null);
                if (valorDatosSACI == null)
                {
                    valorDatosSACI = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\LORLEREL I Servidor de Aplicaciones\", sDIRDATOS, null);
                }

                string RutaArchivosConf = "";
                StringBuilder TextoEnviado = new StringBuilder();
                // The same file as in the first block, found through the same fallback order.
                if (File.Exists(Path.Combine(valFDP, strCarpetaServidor + strSACI)))
                {
                    RutaArchivosConf = Path.Combine(valFDP, strCarpetaServidor + strSACI);
                }
                else if (File.Exists(Path.Combine(valFDP, strSACI)))
                {
                    RutaArchivosConf = Path.Combine(valFDP, strSACI);
                }
                else
                {
                    RutaArchivosConf = Path.Combine(valFDP, @"app.config");
                }
                string nuevaCadena = "";
                String[] contenidoArr = File.ReadAllLines(RutaArchivosConf);

                if (valorDatosSACI[valorDatosSACI.Length - 1] != @"\"[0])
                {
                    valorDatosSACI += @"\";
                }
                if (valFDP[valFDP.Length - 1] != @"\"[0])
                {
                    valFDP += @"\";
                }
                // Root for the loader, the temporary folder and the application path written
                // below.
                string RutaExtraeCarpeta = valFDP + strCarpetaServidor;
                TextoEnviado.Clear();

                foreach (string LineaArchivo in contenidoArr)
                {
                    if (LineaArchivo.Contains("SaciEndPoint") && LineaArchivo.Contains("9080/saci") && LineaArchivo.Contains("<add"))
                    {
                        nuevaCadena = @"    <add key=""SaciEndPoint"" value=""";
                        // The getlaststr tail keeps the closing quote and any attributes that
                        // followed the old value.
                        nuevaCadena = nuevaCadena + @"http://" + strIP + @":9080/saci" + getlaststr(LineaArchivo);
                        TextoEnviado.Append(nuevaCadena + "\r\n");
                    }
                    else if (LineaArchivo.Contains("ServiceLoader") && LineaArchivo.Contains("ServiceLoader.xml") && LineaArchivo.Contains("<add"))
                    {
                        nuevaCadena = @"    <add key=""ServiceLoader"" value=""";
                        nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"ServiceLoader.xml" + getlaststr(LineaArchivo);
                        TextoEnviado.Append(nuevaCadena + "\r\n");
                    }
                    else if (LineaArchivo.Contains("temporally") && LineaArchivo.Contains("HttpDefault") && LineaArchivo.Contains("<add"))
                    {
                        nuevaCadena = @"    <add key=""temporally"" value=""";
                        nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"HttpDefault\temporally" + getlaststr(LineaArchivo);
                        TextoEnviado.Append(nuevaCadena + "\r\n");
                    }
                    else if (LineaArchivo.Contains("temporallyUri") && LineaArchivo.Contains("temporally") && LineaArchivo.Contains("<add")) //--Mov. 08/07/2019
                    {
                        // Chooses the host for temporallyUri: the loopback address for the
                        // installation type coded as 301, otherwise an address taken from the
                        // network adapters.
                        string ipaddress = string.Empty;    //--Mov. 31/07/2019
                        //-- Mod 31/07/2019 Seleccionar el tipo de configuracion
                        string tipoInstalacion = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Computación en Acción, SA CV\LORLEREL I Almacen Digital\", sDIRTYPE, null);
                        if (tipoInstalacion == null)
                        {
                            tipoInstalacion = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\LORLEREL I Almacen Digital\", sDIRTYPE, null);
                        }
                        // The comparison is exact text; a missing value, null, falls through to
                        // the adapter scan.
                        if (tipoInstalacion == "301") //--Mov. 31/07/2019 Si es local toma la ip de loopback
                        {
                            ipaddress = strIP;
                        }
                        else //-- Si no es local la obtiene de las tarjetas de red
                        {
                            try
                            {
                                List<System.Net.NetworkInformation.IPAddressInformation> IPAddresses = new List<System.Net.NetworkInformation.IPAddressInformation>();
                                foreach (var networkInterface in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
                                {
                                    if (networkInterface.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Wireless80211)   //--Mov. 12/06/2019
                                    {
                                        var properties = networkInterface.GetIPProperties();
                                        var collection = properties.UnicastAddresses;
                                        // Addresses from every eligible adapter are collected in
                                        // adapter order, so the first candidate belongs to the
                                        // first adapter listed.
                                        IPAddresses.AddRange(from interfaceIp in collection
                                                             where
                                                             interfaceIp.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork &&
                                                             interfaceIp.IsDnsEligible &&
                                                             interfaceIp.Address.ToString().Length > 7 &&
                                                             !interfaceIp.Address.ToString().Contains("ocal") &&
                                                             !interfaceIp.Address.ToString().Contains(strIP)
                                                             select interfaceIp);
                                    }
                                }
                                // No address gives loopback, one address is used directly, and
                                // several are offered for selection in FrmSeleccionIP.
                                if (IPAddresses.Count == 0) //-- Sin direcciones en las tarjetas de red toma la ip de loopback
                                {
                                    ipaddress = strIP;
                                }
                                else if (IPAddresses.Count == 1)
                                {
                                    ipaddress = IPAddresses[0].Address.ToString();
                                }
                                else
                                {
                                    // Formulario
                                    using (FrmSeleccionIP f = new FrmSeleccionIP())
                                    {
                                        // The dialog's list is emptied and then filled with each
                                        // candidate address as text.
                                        f.mIPClear();
                                        foreach (var ip in IPAddresses)
                                        {
                                            f.mIPADDItem(ip.Address.ToString());
                                        }

                                        // IPAddressSelected is set to the first candidate before
                                        // the dialog opens, and ipaddress is read from it after
                                        // ShowDialog returns, so the first candidate is used
                                        // unless the static field changes while the dialog is
                                        // open.
                                        IPAddressSelected = IPAddresses[0].Address.ToString();
                                        f.mIPADDtext(IPAddressSelected);
                                        // ShowDialog blocks until the form closes, so the rewrite
                                        // of this file waits for it.
                                        f.ShowDialog();
                                        ipaddress = IPAddressSelected;
                                    }
                                }

                            }
                            catch { }
                        }

                        // If the adapter lookup threw, the empty catch leaves ipaddress empty, and
                        // the URL is written with no host.
                        nuevaCadena = @"    <add key=""temporallyUri"" value=""";
                        // The text [port] is written literally; this method does not fill it in.
                        nuevaCadena = nuevaCadena + @"http://" + ipaddress + @":[port]/temporally/" + getlaststr(LineaArchivo);//--Mov. 08/07/2019
                        TextoEnviado.Append(nuevaCadena + "\r\n");
                    }
                    else if (LineaArchivo.Contains("ApplicationPath") && LineaArchivo.Contains(" ") && LineaArchivo.Contains("<add"))
                    {
                        nuevaCadena = @"    <add key=""ApplicationPath"" value=""";
                        // ApplicationPath points at the HttpDefault folder, the same folder that
                        // holds temporally.
                        nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"HttpDefault" + getlaststr(LineaArchivo);
                        TextoEnviado.Append(nuevaCadena + "\r\n");
                    }
                    else
                    {
                        // Unmatched lines, including every key this block does not handle, are
                        // copied unchanged.
                        TextoEnviado.Append(LineaArchivo + "\r\n");
                    }
                }

                File.WriteAllText(RutaArchivosConf, TextoEnviado.ToString());
                TextoEnviado.Clear();
            }
            catch (Exception )
            {
            }

            // Servidor de Aplicaciones DigitalStorage
            try//--Mov. 01/04/2019
            {

                // DigitalStorage.config gets index and schema paths and is made to contain
                // Procesos and DiasBusquedaResponsable with fixed values.
                valFDP = (string)Microsoft.Win32.Registry.GetValue(userRoot, sDIRBASE, null);
                if (valFDP == null) //--Mov 14/02/2019
                {
                    valFDP = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\LORLEREL I Servidor de Aplicaciones\", sDIRBASE, null);
                }
                valorDatosSACI = (string)Microsoft.Win32.Registry.GetValue(userRoot, sDIRDATOS, null);
                if (valorDatosSACI == null) //--Mov 14/02/2019
                {
                    valorDatosSACI = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\LORLEREL I Servidor de Aplicaciones\", sDIRDATOS, null);
                }

                string RutaArchivosConf = "";
                StringBuilder TextoEnviado = new StringBuilder();
                if (File.Exists(Path.Combine(valFDP, strCarpetaServidor + strDIGSTORAGE))) //--Mod. 28/10/2018
                {
                    RutaArchivosConf = Path.Combine(valFDP, strCarpetaServidor + strDIGSTORAGE); //--Mod. 28/10/2018
                }
                else if (File.Exists(Path.Combine(valFDP, strDIGSTORAGE))) //--Mod. 28/10/2018
                {
                    RutaArchivosConf = Path.Combine(valFDP, strDIGSTORAGE); //--Mod. 28/10/2018
                }
                else
                {
                    RutaArchivosConf = Path.Combine(valFDP, @"app.config"); //--Mod. 28/10/2018
                }
                string nuevaCadena = "";
                String[] contenidoArr = File.ReadAllLines(RutaArchivosConf);

                if (valorDatosSACI[valorDatosSACI.Length - 1] != @"\"[0])
                {
                    valorDatosSACI += @"\";
                }
                if (valFDP[valFDP.Length - 1] != @"\"[0])
                {
                    valFDP += @"\";
                }
                // Root of the server subfolder, used for the dsl, error dictionary, schema and
                // certificate paths below.
                string RutaExtraeCarpeta = valFDP + strCarpetaServidor;
                TextoEnviado.Clear();
                // The flags record whether each key was met; at the closing appSettings tag the
                // missing ones are inserted before it. Example: a file with Procesos but no
                // DiasBusquedaResponsable gets the latter written just above </appSettings>.
                bool esProcesos = false;
                bool esDias = false;


                foreach (string LineaArchivo in contenidoArr)
                {

                    if ((LineaArchivo.Contains("indexLocationPath")) && (LineaArchivo.Contains("index")) && (LineaArchivo.Contains("<add")))
                    {
                        nuevaCadena = @"    <add key=""indexLocationPath"" value=""";
                        // D:\Datos\ADD\ gives D:\Datos\index, the same sibling index folder used
                        // by the other blocks.
                        nuevaCadena = nuevaCadena + quitaUltimaCarpeta(valorDatosSACI) + @"index""/>";   //-- Mod. 30/10/2018
                        TextoEnviado.Append(nuevaCadena + "\r\n");

                    }

                    else
                        if ((LineaArchivo.Contains("pathLocalDS")) && (LineaArchivo.Contains("value")) && (LineaArchivo.Contains("<add")))
                        {
                            nuevaCadena = @"    <add key=""pathLocalDS"" value=""";
                            // Rebuilt without getlaststr, so the line ends right after the folder
                            // path.
                            nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"Extras\dsl\""/>";    //-- Mod. 30/10/2018
                            TextoEnviado.Append(nuevaCadena + "\r\n");

                        }
                        else
                            if ((LineaArchivo.Contains("PathErrorDictionary")) && (LineaArchivo.Contains("Error")) && (LineaArchivo.Contains("<add")))
                            {
                                nuevaCadena = @"    <add key=""PathErrorDictionary"" value=""";
                                nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"ErrorDictionary.xml""/>"; //-- Mod. 30/10/2018
                                TextoEnviado.Append(nuevaCadena + "\r\n");

                            }
                            else
                                if ((LineaArchivo.Contains("PathXSD")) && (LineaArchivo.Contains("localxsd")) && (LineaArchivo.Contains("<add")))
                                {
                                    nuevaCadena = @"    <add key=""PathXSD"" value=""";
                                    // The closing quote is appended with the path, and the tag end
                                    // on the next step.
                                    nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"Extras\schemas\localxsd\"""; //-- Mod. 30/10/2018
                                    nuevaCadena = nuevaCadena + @"/>";
                                    TextoEnviado.Append(nuevaCadena + "\r\n");

                                }
                                else
                                    if ((LineaArchivo.Contains("UrlLocalHttp")) && (LineaArchivo.Contains("localxsd")) && (LineaArchivo.Contains("<add")))
                                    {
                                        nuevaCadena = @"    <add key=""UrlLocalHttp"" value=""";
                                        nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"Extras\schemas\localxsd\"""; //-- Mod. 30/10/2018
                                        nuevaCadena = nuevaCadena + @"/>";
                                        TextoEnviado.Append(nuevaCadena + "\r\n");

                                    }
                                    else
                                        if ((LineaArchivo.Contains("pathCerSAT")) && (LineaArchivo.Contains("CertificadoSAT")) && (LineaArchivo.Contains("<add")))
                                        {
                                            nuevaCadena = @"    <add key=""pathCerSAT"" value=""";
                                            nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"Extras\CertificadoSAT\"""; //-- Mod. 30/10/2018
                                            nuevaCadena = nuevaCadena + @"/>";
                                            TextoEnviado.Append(nuevaCadena + "\r\n");

                                        }
                                        else                                                     //--Mov. 31/07/2019
                                        if ((LineaArchivo.Contains("Procesos")) && (LineaArchivo.Contains("<add")))
                                        {
                                            nuevaCadena = @"    <add key=""Procesos"" value=""Compras|Gastos|Gastos fijos"" lockItem=""true"" />";
                                            TextoEnviado.Append(nuevaCadena + "\r\n");
                                            esProcesos = true;
                                        }
                                        else if ((LineaArchivo.Contains("DiasBusquedaResponsable")) && (LineaArchivo.Contains("<add")))
                                        {
                                            // An existing entry is reset to 90 on every run,
                                            // without keeping its earlier value.
                                            nuevaCadena = @"    <add key=""DiasBusquedaResponsable"" value=""90"" />";
                                            TextoEnviado.Append(nuevaCadena + "\r\n");
                                            esDias = true;
                                        }
    
                                        else
                                        {

                                            // Inserted entries come before the closing tag line,
                                            // DiasBusquedaResponsable first; setting each flag
                                            // makes sure each entry is inserted at most once.
                                            if (LineaArchivo.Contains("</appSettings>") && esDias == false)
                                            {
                                                nuevaCadena = @"    <add key=""DiasBusquedaResponsable"" value=""90"" />";
                                                TextoEnviado.Append(nuevaCadena + "\r\n");
                                                esDias = true;
                                            }

                                            if (LineaArchivo.Contains("</appSettings>") && esProcesos == false)
                                            {
                                                nuevaCadena = @"    <add key=""Procesos"" value=""Compras|Gastos|Gastos fijos"" lockItem=""true"" />";
                                                TextoEnviado.Append(nuevaCadena + "\r\n");
                                                esProcesos = true;
                                            }
                                            // The current line, including </appSettings> itself,
                                            // is always copied after any insertion.
                                            TextoEnviado.Append(LineaArchivo + "\r\n"); //-- Mod. 29/10/2018
                                        }
                }

                // The file keeps its other lines in their original order, with the two keys either
                // rewritten in place or added at the end of appSettings.
                File.WriteAllText(RutaArchivosConf, TextoEnviado.ToString());
                TextoEnviado.Clear();
            }
            catch (Exception )
            {
            }

            //  Servidor de Aplicaciones fiscal
            try
            {

                // In Fiscal.config the upload paths use the sibling index folder, while the schema
                // and catalog paths use the server subfolder.
                valFDP = (string)Microsoft.Win32.Registry.GetValue(userRoot, sDIRBASE, null);
                if (valFDP == null)  //--Mov 14/02/2019
                {
                    valFDP = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\LORLEREL I Servidor de Aplicaciones\", sDIRBASE, null);
                }
                valorDatosSACI = (string)Microsoft.Win32.Registry.GetValue(userRoot, sDIRDATOS, null);
                if (valorDatosSACI == null) //--Mov 14/02/2019
                {
                    valorDatosSACI = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\LORLEREL I Servidor de Aplicaciones\", sDIRDATOS, null);
                }

                string RutaArchivosConf = "";
                StringBuilder TextoEnviado = new StringBuilder();
                if (File.Exists(Path.Combine(valFDP, strCarpetaServidor + strFISCAL))) //--Mod. 28/10/2018
                {
                    RutaArchivosConf = Path.Combine(valFDP, strCarpetaServidor + strFISCAL); //--Mod. 28/10/2018
                }
                else if (File.Exists(Path.Combine(valFDP, strFISCAL))) //--Mod. 28/10/2018
                {
                    RutaArchivosConf = Path.Combine(valFDP, strFISCAL); //--Mod. 28/10/2018
                }
                else
                {
                    RutaArchivosConf = Path.Combine(valFDP, @"app.config"); //--Mod. 28/10/2018
                }
                string nuevaCadena = "";
                String[] contenidoArr = File.ReadAllLines(RutaArchivosConf);

                if (valorDatosSACI[valorDatosSACI.Length - 1] != @"\"[0])
                {
                    valorDatosSACI += @"\";
                }
                if (valFDP[valFDP.Length - 1] != @"\"[0])
                {
                    valFDP += @"\";
                }
                string RutaExtraeCarpeta = valFDP + strCarpetaServidor;
                TextoEnviado.Clear();                

                foreach (string LineaArchivo in contenidoArr)
                {  
                    if ((LineaArchivo.Contains("FullPathCSDUpload")) && (LineaArchivo.Contains(" ")) && (LineaArchivo.Contains("<add")))
                    {
                        nuevaCadena = @"    <add key=""FullPathCSDUpload"" value=""";
                        // D:\Datos\ADD\ gives D:\Datos\index\CSD.txt, the same path the server
                        // executable's file receives.
                        nuevaCadena = nuevaCadena + quitaUltimaCarpeta(valorDatosSACI) + @"index\CSD.txt""/>";   //-- Mod. 30/10/2018
                        TextoEnviado.Append(nuevaCadena + "\r\n");

                    } 
                    else
                        if ((LineaArchivo.Contains("FullPathFoliosCFDUpload")) && (LineaArchivo.Contains(" ")) && (LineaArchivo.Contains("<add")))
                        {
                            nuevaCadena = @"    <add key=""FullPathFoliosCFDUpload"" value=""";
                            nuevaCadena = nuevaCadena + quitaUltimaCarpeta(valorDatosSACI) + @"index\FoliosCFD.txt""/>"; //-- Mod. 30/10/2018
                            TextoEnviado.Append(nuevaCadena + "\r\n");

                        } 
                        else
                            if ((LineaArchivo.Contains("PathXSLT")) && (LineaArchivo.Contains("localxslt")) && (LineaArchivo.Contains("<add")))
                            {
                                nuevaCadena = @"    <add key=""PathXSLT"" value=""";
                                // The transform folder ends in a backslash, followed by the
                                // closing quote.
                                nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"Extras\schemas\localxslt\"""; //-- Mod. 30/10/2018
                                nuevaCadena = nuevaCadena + @"/>"; 
                                TextoEnviado.Append(nuevaCadena + "\r\n");

                            }
                            else                                                                       //--Mov. 11/08/2019
                                if ((LineaArchivo.Contains("PathCatalogsDoctosDigitales")) && (LineaArchivo.Contains("<add")))
                                {
                                    nuevaCadena = @"    <add key=""PathCatalogsDoctosDigitales"" value=""";
                                    nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"Extras\CatalogsDoctosDigitales.xml""";
                                    nuevaCadena = nuevaCadena + @"/>";
                                    TextoEnviado.Append(nuevaCadena + "\r\n");

                                }
                                else
                                {
                                    // Lines other than these four keys are copied unchanged.
                                    TextoEnviado.Append(LineaArchivo + "\r\n"); //-- Mod. 29/10/2018
                                }
                }

                File.WriteAllText(RutaArchivosConf, TextoEnviado.ToString());
                TextoEnviado.Clear();
            }
            catch (Exception ) 
            {
            }

            // Servidor de Aplicaciones delivery
            try
            {
                // In Delivery.config the dictionary path becomes the server subfolder, and the
                // e-mail provider file is expected inside it.
                valFDP = (string)Microsoft.Win32.Registry.GetValue(userRoot, sDIRBASE, null);
                if (valFDP == null) //--Mov 14/02/2019
                {
                    valFDP = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\LORLEREL I Servidor de Aplicaciones\", sDIRBASE, null);
                }
                valorDatosSACI = (string)Microsoft.Win32.Registry.GetValue(userRoot, sDIRDATOS, null);
                if (valorDatosSACI == null) //--Mov 14/02/2019
                {
                    valorDatosSACI = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\LORLEREL I Servidor de Aplicaciones\", sDIRDATOS, null);
                }

                string RutaArchivosConf = "";
                StringBuilder TextoEnviado = new StringBuilder();
                if (File.Exists(Path.Combine(valFDP, strCarpetaServidor + strDELIVERY))) //--Mod. 28/10/2018
                {
                    RutaArchivosConf = Path.Combine(valFDP, strCarpetaServidor + strDELIVERY); //--Mod. 28/10/2018
                }
                else if (File.Exists(Path.Combine(valFDP, strDELIVERY))) //--Mod. 28/10/2018
                {
                    RutaArchivosConf = Path.Combine(valFDP, strDELIVERY); //--Mod. 28/10/2018
                }
                else
                {
                    RutaArchivosConf = Path.Combine(valFDP, @"app.config"); //--Mod. 28/10/2018
                }
                string nuevaCadena = "";
                String[] contenidoArr = File.ReadAllLines(RutaArchivosConf);

                if (valorDatosSACI[valorDatosSACI.Length - 1] != @"\"[0])
                {
                    valorDatosSACI += @"\";
                }
                if (valFDP[valFDP.Length - 1] != @"\"[0])
                {
                    valFDP += @"\";
                }
                string RutaExtraeCarpeta = valFDP + strCarpetaServidor;
                TextoEnviado.Clear();
                

                foreach (string LineaArchivo in contenidoArr)
                {
                    if ((LineaArchivo.Contains("pathDictionaryFix")) && (LineaArchivo.Contains(" ")) && (LineaArchivo.Contains("<add")))
                    {
                        nuevaCadena = @"    <add key=""pathDictionaryFix"" value=""";
                        // The value is the folder itself, ending in a backslash and then a closing
                        // quote.
                        nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @""""; //-- Mod. 30/10/2018
                        nuevaCadena = nuevaCadena + @"/>";
                        TextoEnviado.Append(nuevaCadena + "\r\n");

                    } 
                    else
                        if ((LineaArchivo.Contains("EmailProvidersConfiguration")) && (LineaArchivo.Contains("EmailProvidersConfiguration.xml")) && (LineaArchivo.Contains("<add")))
                        {
                            nuevaCadena = @"    <add key=""EmailProvidersConfiguration"" value=""";
                            // The provider file name is appended to the server subfolder.
                            nuevaCadena = nuevaCadena + RutaExtraeCarpeta +@"EmailProvidersConfiguration.xml"""; //-- Mod. 30/10/2018
                            nuevaCadena = nuevaCadena + @"/>";
                            TextoEnviado.Append(nuevaCadena + "\r\n");

                        }
                        else
                        {
                            TextoEnviado.Append(LineaArchivo + "\r\n"); //-- Mod. 29/10/2018
                        }
                }

                File.WriteAllText(RutaArchivosConf, TextoEnviado.ToString());
                TextoEnviado.Clear();
            }
            catch (Exception ) 
            {
            }


            // Configuracion security
            try
            {
                // In Security.config only the relationship list line is rewritten.
                valFDP = (string)Microsoft.Win32.Registry.GetValue(userRoot, sDIRBASE, null);
                if (valFDP == null) //--Mov 14/02/2019
                {
                    valFDP = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\LORLEREL I Servidor de Aplicaciones\", sDIRBASE, null);
                }
                valorDatosSACI = (string)Microsoft.Win32.Registry.GetValue(userRoot, sDIRDATOS, null);
                if (valorDatosSACI == null) //--Mov 14/02/2019
                {
                    valorDatosSACI = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\LORLEREL I Servidor de Aplicaciones\", sDIRDATOS, null);
                }

                string RutaArchivosConf = "";
                StringBuilder TextoEnviado = new StringBuilder();
                if (File.Exists(Path.Combine(valFDP, strCarpetaServidor + strSECURITY))) //--Mod. 28/10/2018
                {
                    RutaArchivosConf = Path.Combine(valFDP, strCarpetaServidor + strSECURITY); //--Mod. 28/10/2018
                }
                else if (File.Exists(Path.Combine(valFDP, strSECURITY))) //--Mod. 28/10/2018
                {
                    RutaArchivosConf = Path.Combine(valFDP, strSECURITY); //--Mod. 28/10/2018
                }
                else
                {
                    RutaArchivosConf = Path.Combine(valFDP, @"app.config"); //--Mod. 28/10/2018
                }
                string nuevaCadena = "";
                String[] contenidoArr = File.ReadAllLines(RutaArchivosConf);

                if (valorDatosSACI[valorDatosSACI.Length - 1] != @"\"[0])
                {
                    valorDatosSACI += @"\";
                }
                if (valFDP[valFDP.Length - 1] != @"\"[0])
                {
                    valFDP += @"\";
                }
                string RutaExtraeCarpeta = valFDP + strCarpetaServidor;
                TextoEnviado.Clear();

                foreach (string LineaArchivo in contenidoArr)
                {
                    if ((LineaArchivo.Contains("RelationshipFeaturesList")) && (LineaArchivo.Contains(" ")) && (LineaArchivo.Contains("<add")))
                    {
                        nuevaCadena = @"    <add key=""RelationshipFeaturesList"" value=""";
                        // The rebuilt line always carries lockItem set to true, whatever the old
                        // line had.
                        nuevaCadena = nuevaCadena + RutaExtraeCarpeta + @"RelationshipFeaturesList.xml"" lockItem=""true""/>"; //-- Mod. 30/10/2018
                        TextoEnviado.Append(nuevaCadena + "\r\n");

                    }
                    else
                    {
                        TextoEnviado.Append(LineaArchivo + "\r\n"); //-- Mod. 29/10/2018
                    }
                }

                File.WriteAllText(RutaArchivosConf, TextoEnviado.ToString());
                TextoEnviado.Clear();
            }
            catch (Exception ) 
            {
            }

            //    Servidor de Aplicaciones importador de documentos    
            try
            {
                // Importer configuration, found in the converter subfolder or in the base folder;
                // trailing backslashes are added before the file lookup here.
                valFDP = (string)Microsoft.Win32.Registry.GetValue(userRoot, sDIRBASE, null);
                if (valFDP == null) //--Mov 14/02/2019
                {
                    valFDP = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\LORLEREL I Servidor de Aplicaciones\", sDIRBASE, null);
                }
                valorDatosSACI = (string)Microsoft.Win32.Registry.GetValue(userRoot, sDIRDATOS, null);
                if (valorDatosSACI == null)  //--Mov 14/02/2019
                {
                    valorDatosSACI = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\LORLEREL I Servidor de Aplicaciones\", sDIRDATOS, null);
                }
                if (valFDP[valFDP.Length - 1] != @"\"[0])
                {
                    valFDP += @"\";
                }
                if (valorDatosSACI[valorDatosSACI.Length - 1] != @"\"[0])
                {
                    valorDatosSACI += @"\";
                }

                string RutaArchivosConf = "";
                StringBuilder TextoEnviado = new StringBuilder();
                // The converter subfolder is tried first, then the base folder, then app.config.
                if (File.Exists(Path.Combine(valFDP, strCarpetaConvertidor + strAPPMIGRADORDOCTOS))) 
                {
                    RutaArchivosConf = Path.Combine(valFDP, strCarpetaConvertidor + strAPPMIGRADORDOCTOS); 
                }
                else if (File.Exists(Path.Combine(valFDP, strAPPMIGRADORDOCTOS))) 
                {
                    RutaArchivosConf = Path.Combine(valFDP, strAPPMIGRADORDOCTOS); 
                }
                else
                {
                    RutaArchivosConf = Path.Combine(valFDP, @"app.config");
                }
                string nuevaCadena = "";
                // A missing file ends the block here without writing.
                String[] contenidoArr = File.ReadAllLines(RutaArchivosConf);
                
                TextoEnviado.Clear();                


                foreach (string LineaArchivo in contenidoArr)
                {

                    if ((LineaArchivo.Contains("rutaCarpetaCargado")) && (LineaArchivo.Contains(" ")) && (LineaArchivo.Contains("<add")))
                    {
                        nuevaCadena = @"    <add key=""rutaCarpetaCargado"" value=""";
                        // D:\Datos\ADD\ gives D:\Datos\index\Doctos_Para_Cargado\.
                        nuevaCadena = nuevaCadena + quitaUltimaCarpeta(valorDatosSACI) + @"index\Doctos_Para_Cargado\""/>";   //-- Mod. 30/10/2018
                        TextoEnviado.Append(nuevaCadena + "\r\n");

                    }
                    else
                        if ((LineaArchivo.Contains("rutaCarpetaIndexada")) && (LineaArchivo.Contains(" ")) && (LineaArchivo.Contains("<add")))
                        {
                            nuevaCadena = @"    <add key=""rutaCarpetaIndexada"" value=""";
                            // The indexed folder is the docs subfolder of the load folder.
                            nuevaCadena = nuevaCadena + quitaUltimaCarpeta(valorDatosSACI) + @"index\Doctos_Para_Cargado\docs\""/>";   //-- Mod. 30/10/2018
                            TextoEnviado.Append(nuevaCadena + "\r\n");

                        }
                        else
                            if ((LineaArchivo.Contains("rutaIndices")) && (LineaArchivo.Contains(" ")) && (LineaArchivo.Contains("<add")))
                            {
                                nuevaCadena = @"    <add key=""rutaIndices"" value=""";
                                // The indices path is the sibling index folder itself, ending in a
                                // backslash.
                                nuevaCadena = nuevaCadena + quitaUltimaCarpeta(valorDatosSACI) + @"index\"""; //-- Mod. 30/10/2018
                                nuevaCadena = nuevaCadena + @"/>";
                                TextoEnviado.Append(nuevaCadena + "\r\n");

                            }
                            else
                                if ((LineaArchivo.Contains("rutaEmpresas")) && (LineaArchivo.Contains(" ")) && (LineaArchivo.Contains("<add")))
                                {
                                    // rutaEmpresas takes the data folder stored under a separate
                                    // product key; if neither view has it, indexing null throws,
                                    // the block ends before writing, and the importer file keeps
                                    // its previous content.
                                    string RutaDirectorioDatos = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Computación en Acción, SA CV\AdminPAQ\", sDIRDATOS, null);
                                    if (RutaDirectorioDatos == null)  
                                    {
                                        RutaDirectorioDatos = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\AdminPAQ\", sDIRDATOS, null);
                                    }

                                    // A trailing backslash is ensured, so the written value always
                                    // ends with one.
                                    if (RutaDirectorioDatos[RutaDirectorioDatos.Length - 1] != @"\"[0])
                                    {
                                        RutaDirectorioDatos += @"\";
                                    }
                                    nuevaCadena = @"    <add key=""rutaEmpresas"" value=""";
                                    nuevaCadena = nuevaCadena + RutaDirectorioDatos + @"""/>";
                                    TextoEnviado.Append(nuevaCadena + "\r\n");

                                }
                                else
                                {
                                    TextoEnviado.Append(LineaArchivo + "\r\n"); //-- Mod. 29/10/2018
                                }

                }

                File.WriteAllText(RutaArchivosConf, TextoEnviado.ToString());
                TextoEnviado.Clear();
            }
            catch (Exception )
            {
            }
        }


        /// <summary>
        /// Creates the application databases when an instance, a user and a password are all set in
        /// Program.Globals. ScriptApplier connects to the master database with those credentials. A
        /// false result from initInstallDB, or an exception from it, writes the ErrorDescripcion
        /// text to installConfig_FP.log in the server subfolder. Every other error, including a
        /// failed log write, ends in the empty outer catch.
        /// </summary>
        public void configuraBDADD()
        {
            string sDIRBASE = @"DIRECTORIOBASE";
            // Credentials are read once at the start; later changes to Program.Globals do not
            // affect this call.
            String instancia = Program.Globals.instanciaBDADD;
            String usuario = Program.Globals.usuarioBDADD;
            String clave = Program.Globals.passBDADD;

            string ruta = string.Empty;

            try
            {

                // An empty value in any of the three skips the database work entirely, with no
                // log.
                if (instancia != "" && usuario != "" && clave != "")
                {                    
                    //Obtenemos la ruta del archivo de saci.
                    ruta = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Computación en Acción, SA CV\LORLEREL I Servidor de Aplicaciones\", sDIRBASE, null);
                    // Same two-view lookup as in the other methods; the folder is needed only to
                    // place the log.
                    if (ruta == null)
                    {
                        ruta = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\LORLEREL I Servidor de Aplicaciones\", sDIRBASE, null);
                    }

                    // Databases Scripts
                    ScriptApplier.ScriptApplier mScriptApplier = new ScriptApplier.ScriptApplier(instancia, usuario, clave, "master");

                    try
                    {
                        // A false return is treated as a failed install and logged with the
                        // applier's error text.
                        if (!mScriptApplier.initInstallDB())
                        {
                            // File.WriteAllText replaces the log instead of appending, so only the
                            // latest failure is kept.
                            File.WriteAllText(Path.Combine(ruta + "\\Servidor de Aplicaciones", "installConfig_FP.log"), "Ocurrio un error al crear la BD: " + mScriptApplier.ErrorDescripcion);
                        }
                    }
                    catch
                    {
                        // An exception gets the same message, built from whatever ErrorDescripcion
                        // holds at that point.
                        File.WriteAllText(Path.Combine(ruta + "\\Servidor de Aplicaciones", "installConfig_FP.log"), "Ocurrio un error al crear la BD: " + mScriptApplier.ErrorDescripcion);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shared with the address-selection dialog: configura sets it to the first candidate and
        /// reads it back after the dialog closes. Because it is static, it keeps the last chosen
        /// address across calls and across instances.
        /// </summary>
        public static string IPAddressSelected = "";

    }
}
