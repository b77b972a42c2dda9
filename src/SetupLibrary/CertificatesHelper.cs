namespace SetupLibrary
{
    using System;
    using System.Collections.Generic;
    using System.Security.Cryptography.X509Certificates;

    class CertificatesHelper
    {
        /// <summary>
        /// Common names of the signers whose files may be started.
        /// </summary>
        internal static readonly List<String> CN_BRIVERIA_List = new List<String>
        {
            "BRIVERIA COMPUTER INC.",
        };

        /// <summary>
        /// True only when the file's Authenticode signer has one of the names and its chain builds
        /// to a trusted root. Revocation is not checked.
        /// </summary>
        internal static bool IsSignLegal(String path, List<String> names)
        {
            bool ret = false;
            try
            {
                using (X509Certificate2 cert = new X509Certificate2(X509Certificate.CreateFromSignedFile(path)))
                using (X509Chain chain = new X509Chain())
                {
                    chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                    ret = names.Contains(cert.GetNameInfo(X509NameType.SimpleName, false)) && chain.Build(cert);
                }
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Verify Signature Exception, Reason:\n{0}", e.ToString());
            }
            Logger.WriteLine(Logger.Loglevel.INFO, "Verify Signature: {0}, Legal: {1}", path, ret);
            return ret;
        }
    }
}
