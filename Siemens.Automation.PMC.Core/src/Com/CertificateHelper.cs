/*
 * Reads the subject name of an X.509 certificate from a file, an embedded resource or a stream,
 * and checks whether a certificate's chain contains a given root CA. The file reader logs read
 * failures and returns an empty subject, while the resource and stream readers let exceptions
 * propagate. ValidateRootCa changes the policy of the chain object it is given before building it,
 * so the caller's chain is modified by the call.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;

namespace Siemens.Automation.PMC.Core.Com
{
    public class CertificateHelper
    {
        private static readonly Logging.ILog _logger = Logging.Log.GetLogger(typeof(CertificateHelper), "");

        public static string GetSubjectFromFile(string fileName)
        {
            // A null, empty or nonexistent path gives an empty subject without any attempt to
            // read.
            if (fileName.IsNotNullOrEmpty() && File.Exists(fileName))
            {
                try
                {
                    var content = File.ReadAllBytes(fileName);
                    var cert = new X509Certificate2(content);
                    return cert.Subject;
                }
                catch (Exception e)
                {
                    // The exception is logged and not rethrown, so an unreadable certificate also
                    // ends in the empty subject below.
                    CertificateHelper._logger.Error(String.Format("Could not read certificate '{0}': {1}", fileName, e));
                }
            }
            return "";
        }

        public static string GetSubjectFromResource(Assembly assembly, string resourceName)
        {
            // The resource stream is disposed after the subject is read, including when parsing
            // throws.
            using (var stream = assembly.GetManifestResourceStreamEndsWith(resourceName))
            {
                return GetSubjectFromStream(stream);
            }
        }

        public static string GetSubjectFromStream(Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                // The certificate is built from the stream's bytes; the StreamReader is never read
                // from, but disposing it also disposes the stream.
                var cert = new X509Certificate2(stream.ToArray(false));
                return cert.Subject;
            }
        }

        /// <summary>
        /// True only when the chain builds and some element matches rootCa by thumbprint or,
        /// failing that, by subject key identifier together with public key.
        /// </summary>
        public static bool ValidateRootCa(X509Certificate cert, X509Chain chain, X509Certificate2 rootCa, Logging.ILog logger)
        {
            if (rootCa == null)
            {
                return false;
            }
            logger?.Info($"Validating certificate '{cert}'");
            if (cert == null)
            {
                logger?.Error("No certificate found!");
                return false;
            }
            // With no revocation check and unknown root authorities allowed, Build can succeed for
            // a root that is not in the system store, so the element loop below decides whether
            // rootCa is really in the chain.
            chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
            // Putting rootCa in the extra store lets the chain builder find it as an issuer.
            chain.ChainPolicy.ExtraStore.Add(rootCa);
            var retVal = chain.Build((X509Certificate2)cert);
            if (retVal)
            {
                // rootSki is null when the root has no subject key identifier extension; then only
                // thumbprints are compared.
                var rootSki = rootCa.Extensions?.OfType<X509SubjectKeyIdentifierExtension>().FirstOrDefault();
                foreach (var element in chain.ChainElements)
                {
                    // retVal is overwritten for each element, and the loop stops at the first
                    // match, so it ends true only if some element matched.
                    retVal = element.Certificate.Thumbprint == rootCa.Thumbprint;
                    if (!retVal && rootSki != null)
                    {
                        var ski = element.Certificate.Extensions?.OfType<X509SubjectKeyIdentifierExtension>().FirstOrDefault();
                        // Fallback match: both the subject key identifier and the public key
                        // string must equal rootCa's.
                        retVal = ski?.SubjectKeyIdentifier == rootSki.SubjectKeyIdentifier
                            && element.Certificate.GetPublicKeyString() == rootCa.GetPublicKeyString();
                    }
                    if (retVal)
                    {
                        break;
                    }
                }
            }
            // Each chain status is logged on failure, which helps tell a failed build from a built
            // chain without a matching root.
            if (!retVal)
            {
                logger?.Error("Invalid certificate!");
                foreach (var status in chain.ChainStatus)
                {
                    logger?.Error($"Error status: '{status.Status}', '{status.StatusInformation}'");
                }
            }
            logger?.Info($"Certificate validated - {retVal}");
            return retVal;
        }
    }
}
