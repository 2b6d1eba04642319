/*
 * Holds the application's configuration in one static instance and stores it with XmlSerializer as
 * config.xml under the common application data folder. LoadSettings replaces CurrentSettings with
 * a freshly read object, or with defaults when the file is missing, and SaveSettings overwrites
 * the file with it. The password and id token are not serialized directly; their protected
 * counterparts encrypt on write and decrypt on read, so the file holds base64 ciphertext.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.IO;
using Retailer.Helpers;
using Retailer.Models;
using Newtonsoft.Json;
using System.Xml.Serialization;
using System.Timers;
using System.Text;
using System.Security.Cryptography;

namespace Retailer
{
    /// <summary>
    /// XmlSerializer needs the public parameterless constructor below and writes every public
    /// read/write instance property that is not marked XmlIgnore.
    /// </summary>
    [Serializable()]
    public class Settings
    {
        internal static string appDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\solreMex";
        /// <summary>
        /// LoadSettings replaces this object rather than updating it, so unsaved changes are lost
        /// on the next load, and references to the old object keep stale values.
        /// </summary>
        public static Settings CurrentSettings = new Settings();

        public bool isConfigured { get; set; }
        public string username { get; set; }
        // The password and the id token are written encrypted for the signed-in Windows user,
        // since config.xml lies in a folder that every local user can read.
        [XmlIgnore]
        public string password { get; set; }
        /// <summary>
        /// Serialized under the element name password; the getter encrypts and the setter decrypts,
        /// so every write and read goes through Protect and Unprotect.
        /// </summary>
        [XmlElement("password")]
        public string protectedPassword { get { return Protect(password); } set { password = Unprotect(value); } }
        public bool UseReceiptPrinter { get; set; }
        public string ReceiptPrinter { get; set; }
        public string ConnectionStatus { get; set; }
        public Color ConnectionColor { get; set; }
        [XmlIgnore]
        public string idToken { get; set; }
        [XmlElement("idToken")]
        public string protectedIdToken { get { return Protect(idToken); } set { idToken = Unprotect(value); } }
        public string path { get; set; }
        public DateTime lastRefreshTime { get; set; }
        public string pdfPath { get; set; }
        public bool FutureNetStatus { get; set; }
        public bool LearningMode { get; set; }
        public bool UseFixedPrinterIP { get; set; }
        public string FixedPrinterIP { get; set; }
        public string FixedPrinterIPPort { get; set; }

        public bool SwiftPOSStatus { get; set; }
        public string SwiftPOSPartnerName { get; set; }
        public bool AutoMute { get; set; }

        public string PrinterName { get; set; }

        public int NoActionTime { get; set; }

        public POSType POSType { get; set; }

        /// <summary>
        /// Required by XmlSerializer and by the new() constraint; every property starts at its
        /// type's default.
        /// </summary>
        public Settings()
        {

        }

        public static void LoadSettings()
        {
            //Create the common application data folder that contains settings and configs
            if (!Directory.Exists(appDirectory))
            {
                Directory.CreateDirectory(appDirectory);
            }
            //Search for config.xml with username and password
            if (File.Exists(appDirectory + "\\config.xml"))
            {
                // A deserialization error reaches the caller, and CurrentSettings then keeps its
                // previous object.
                CurrentSettings = ReadFromXmlFile<Settings>(appDirectory + "\\config.xml");
            }
            else
            {
                CurrentSettings = new Settings();
            }

        }
        public static void SaveSettings()
        {
            // With append set to false, the file is rewritten rather than added to.
            WriteToXmlFile(appDirectory + "\\config.xml", CurrentSettings, false);
        }
        private static string Protect(string value)
        {
            // Null and empty values pass through unchanged, so they stay empty in the file.
            if (String.IsNullOrEmpty(value)) return value;
            // CurrentUser scope means only the same Windows account can decrypt; for another
            // account Unprotect fails, and the base64 text itself becomes the value.
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.CurrentUser));
        }
        private static string Unprotect(string value)
        {
            try
            {
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(value), null, DataProtectionScope.CurrentUser));
            }
            catch (Exception)
            {
                // empty, or written in plain text before it was encrypted
                return value;
            }
        }
        private static void WriteToXmlFile<T>(string filePath, T objectToWrite, bool append = false) where T : new()
        {
            TextWriter writer = null;
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                writer = new StreamWriter(filePath, append);
                serializer.Serialize(writer, objectToWrite);
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }
        }
        private static T ReadFromXmlFile<T>(string filePath) where T : new()
        {
            TextReader reader = null;
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                reader = new StreamReader(filePath);
                return (T)serializer.Deserialize(reader);
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
        }
    }
}
