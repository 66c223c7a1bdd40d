/*
 * Loads PEM-encoded RSA keys and certificates with BouncyCastle and turns them into .NET objects.
 * One method fills an existing RSA instance with a private key; the other pairs a certificate with
 * its key through an in-memory PKCS#12 store and loads it as an X509Certificate2.
 */
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using System.Security.Cryptography;
namespace Sydatra.Hardware.SbpRs.Http;

using System.IO;

internal static class Extensions
{
    public static RSA ImportRSAPrivateKey(this RSA rsa, string filename)
    {
        TextReader privateKeyTextReader = File.OpenText(filename);
        PemReader pr = new PemReader(privateKeyTextReader);
        // The PEM must decode to a key pair, or this cast throws InvalidCastException; the next
        // cast also needs a CRT private key.
        AsymmetricCipherKeyPair KeyPair = (Org.BouncyCastle.Crypto.AsymmetricCipherKeyPair)pr.ReadObject();
        RsaPrivateCrtKeyParameters rsaParams = (RsaPrivateCrtKeyParameters)KeyPair.Private;
        var rsaParameters = Org.BouncyCastle.Security.DotNetUtilities.ToRSAParameters(rsaParams);
        rsa.ImportParameters(rsaParameters);

        return rsa;
    }



    public static X509Certificate2 CreateFromPemFile(string pemFile, string pemKey)
    {
        Org.BouncyCastle.X509.X509Certificate cert = new X509CertificateParser().ReadCertificate(File.ReadAllBytes(pemFile));
        PemReader pr = new PemReader(File.OpenText(pemKey));
        // The key file must also decode to a key pair, and only its private half is kept.
        AsymmetricKeyParameter privateKey = ((Org.BouncyCastle.Crypto.AsymmetricCipherKeyPair)pr.ReadObject()).Private;

        return GetWindowsCertFromGenerated(cert, "",
            privateKey, new SecureRandom());
    }

    private static X509Certificate2 GetWindowsCertFromGenerated(Org.BouncyCastle.X509.X509Certificate cert, string friendlyName, AsymmetricKeyParameter privateKey, SecureRandom random)
    {
        var storeBuilder = new Pkcs12StoreBuilder();
        storeBuilder.SetUseDerEncoding(true);
        var store = storeBuilder.Build();

        // Certificate and key share one alias, the empty friendly name, so the key entry is linked
        // to this certificate.
        var certEntry = new X509CertificateEntry(cert);

        // set the attribute for friendliness
        store.SetCertificateEntry(friendlyName, certEntry);

        // and finally the private key
        store.SetKeyEntry(
          friendlyName
          , new AsymmetricKeyEntry(privateKey)
          , new[] { certEntry }
        );

        var pfxStream = new MemoryStream();
        // Saved with an empty password, matching the string.Empty passed when loading below.
        store.Save(pfxStream, new char[] { }, random);
        // MachineKeySet and PersistKeySet keep the private key in the machine key store after
        // disposal; Exportable allows re-export.
        return new X509Certificate2(
            pfxStream.ToArray(),
            string.Empty,
            X509KeyStorageFlags.MachineKeySet
            | X509KeyStorageFlags.Exportable
            | X509KeyStorageFlags.PersistKeySet
        );
    }
}
