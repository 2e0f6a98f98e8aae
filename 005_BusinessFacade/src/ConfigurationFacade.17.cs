namespace BusinessFacade
{
    public partial class ConfigurationFacade
    {
        private const string CookiePassPhrase = "FleetTracking.Cookie";

        /// <summary>
        /// Encrypts a value kept in a cookie, such as the page name of the "CheckExport" cookie.
        /// </summary>
        public static string EncryptSring(string plainText)
        {
            return WebConfigEnDecryption.Encrypt(plainText, CookiePassPhrase);
        }

        /// <summary>
        /// Reads back a cookie value written by EncryptSring.
        /// </summary>
        public static string Decrypt(string cipherText)
        {
            return WebConfigEnDecryption.Decrypt(cipherText, CookiePassPhrase);
        }
    }
}
