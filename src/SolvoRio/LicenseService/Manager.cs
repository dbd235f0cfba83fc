/*
 * Decides whether the program is licensed from a value kept in the current user's registry.
 * checkValidLicense reads the stored Base64 text and decrypts it with the public key. It accepts
 * "OK", or a dd/MM/yyyy date later than now, and otherwise fetches a fresh reply through
 * getLicense and checks again. getLicense downloads plain text from licenseServer, encrypts it
 * with the private key and writes it back to the registry. The two methods share rawLicense, sMsg
 * and expireDate.
 */
namespace SolvoRio.LicenseService
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Text;
    using Microsoft.Win32;
    using RSAEncryptionLib;

    /// <summary>
    /// License management.
    /// </summary>
    public static class Manager
    {
        private static string pubKey = "RSA_PUBLIC_KEY_PLACEHOLDER";
        private static string privKey = "RSA_PRIVATE_KEY_PLACEHOLDER";
        private static string rawLicense = "";
        /// <summary>
        /// Public copy of the last license text, whether "OK", a date or anything else; nothing
        /// here parses this field.
        /// </summary>
        public static string expireDate = "";
        private static string sMsg = "";
        private static RSAEncryption myRsa = new RSAEncryption();
        public static string licenseServer = "http://203.0.113.10:5005/";

        /// <summary>
        /// Check valid license.
        /// </summary>
        public static bool checkValidLicense()
        {
            try
            {
                // If the key or value is missing, GetValue returns null and ToString throws. That
                // sends control to the catch block, which downloads a license instead.
                rawLicense = Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Vellafen\licenses\", "license", string.Empty).ToString();
            }
            catch (Exception)
            {
                rawLicense = string.Empty;
                // On success getLicense has already stored the new encrypted value in rawLicense,
                // so the decryption below works on the freshly downloaded text.
                if (!getLicense())
                {
                    return false;
                }
            }

            RSAEncryption rsa = new RSAEncryption();
            rsa.LoadPublicFromString(pubKey);
            byte[] raw = Convert.FromBase64String(rawLicense);
            byte[] enc = null;

            enc = rsa.PublicDecryption(raw);
            sMsg = Encoding.UTF8.GetString(enc);
            expireDate = sMsg;

            // Si el mensaje encriptado es "OK" tiene licencia.
            if (sMsg == "OK")
            {
                return true;
            }
            else
            {
                // Si el mensaje no esta encriptado puede ser que haya sido cambiado o esté vacio, realiza 1 vez mas la comprovación.
                getLicense();
                if (sMsg == "OK")
                {
                    return true;
                }
                else
                {
                    // Comprueba que el mensaje, esta dentro del periodo de validez.
                    DateTime expireDate;

                    // This local shadows the static expireDate, which keeps the raw text. If
                    // parsing fails, the local stays DateTime.MinValue, the comparison is never
                    // negative, and the method returns false.
                    DateTime.TryParseExact(sMsg, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out expireDate);
                    if (DateTime.Now.CompareTo(expireDate) < 0)
                    {
                        return true;
                    }
                    else
                    {
                        // Retorna false si no continua activa la licencia.
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Get license.
        /// </summary>
        private static bool getLicense()
        {
            try
            {
                /// Obté la licencia per primera vegada desde el servidor
                /// i la guarda dins el registre
                string msg = string.Empty;

                using (WebClient client = new WebClient())
                {
                    client.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                    Stream stream = client.OpenRead(licenseServer);
                    StreamReader reader = new StreamReader(stream);
                    msg = reader.ReadToEnd();
                }

                sMsg = msg; // Guarda licencia a la clase general
                expireDate = sMsg;
                byte[] plain = Encoding.UTF8.GetBytes(msg);
                byte[] enc = null;

                myRsa.LoadPrivateFromString(privKey);
                // Encrypting with the private key makes the stored value readable by the
                // public-key decryption in checkValidLicense, which is how the two methods
                // round-trip.
                enc = myRsa.PrivateEncryption(plain);
                string base64Encrypted = Convert.ToBase64String(enc);
                rawLicense = base64Encrypted;
                Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\Vellafen\licenses\", "license", base64Encrypted); // Guarda la licencia al registre
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Placeholder for a resume of the licenses in the system.
        /// </summary>
        private static string getSystemResume()
        {
            return "To-Do";
        }

        /// <summary>
        /// Update license.
        /// </summary>
        private static bool updateLicense()
        {
            return true;
        }
    }
}
