using System.Diagnostics;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Sydatra.Hardware.SbpRs.Http;

namespace Sydatra.Hardware.Tests.Sbp
{
    /// <summary>Test certificates for the RS client, made afresh: a bank root, a client certificate valid 10 days, a refund key.</summary>
    internal static class RsCertificates
    {
        /// <summary>
        /// The worker's fixed folder C:\Sbp\SbpRs\Certificates. Under Mono (MONO_IOMAP=all) the existence checks see that
        /// literal name in the working directory and file reads the path C:/Sbp/SbpRs/Certificates: the files go to the
        /// latter, the literal name is a link to it.
        /// </summary>
        private static readonly Lazy<RSA> WorkerFolder = new Lazy<RSA>(() =>
        {
            var key = Write(Path.Combine("C:", "Sbp", "SbpRs", "Certificates"));
            using var link = Process.Start("ln", "-sfn C:/Sbp/SbpRs/Certificates C:\\\\Sbp\\\\SbpRs\\\\Certificates");
            link.WaitForExit();
            return key;
        });

        /// <summary>Fills the worker's folder once; returns the public refund key that checks signatures.</summary>
        public static RSA ForWorker => WorkerFolder.Value;

        private static RSA Write(string folder)
        {
            Directory.CreateDirectory(folder);
            var generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
            AsymmetricCipherKeyPair root = generator.GenerateKeyPair(), client = generator.GenerateKeyPair(), refund = generator.GenerateKeyPair();
            Pem(folder, RsClient.RootCertFileName, Certificate("Test bank root", root.Public, root.Private));
            Pem(folder, RsClient.CertFileName, Certificate("Test kiosk", client.Public, root.Private));
            Pem(folder, RsClient.KeyFileName, client.Private);
            Pem(folder, RsClient.RefundKeyFileName, refund.Private);
            var publicKey = RSA.Create();
            publicKey.ImportParameters(DotNetUtilities.ToRSAParameters((RsaKeyParameters)refund.Public));
            return publicKey;
        }

        private static X509Certificate Certificate(string subject, AsymmetricKeyParameter key, AsymmetricKeyParameter signer)
        {
            var generator = new X509V3CertificateGenerator();
            generator.SetSerialNumber(BigInteger.ValueOf(DateTime.Now.Ticks));
            generator.SetSubjectDN(new Org.BouncyCastle.Asn1.X509.X509Name("CN=" + subject));
            generator.SetIssuerDN(new Org.BouncyCastle.Asn1.X509.X509Name("CN=Test bank root"));
            generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            generator.SetNotAfter(DateTime.UtcNow.AddDays(10));
            generator.SetPublicKey(key);
            return generator.Generate(new Asn1SignatureFactory("SHA256WithRSA", signer));
        }

        private static void Pem(string folder, string name, object value)
        {
            using var writer = new StreamWriter(Path.Combine(folder, name));
            new PemWriter(writer).WriteObject(value);
        }
    }
}
