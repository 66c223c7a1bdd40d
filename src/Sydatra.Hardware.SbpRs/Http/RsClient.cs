using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Org.BouncyCastle.X509;
using Sydatra.Hardware.SbpRs.Properties;

namespace Sydatra.Hardware.SbpRs.Http;

/// <summary>
/// Client of the SBP service of the RS: cash QR codes (create, activate, status, deactivate) and refunds.
/// Every call is a POST of the request's JSON to the service of the same name; the client presents
/// its certificate, trusts the server through the bank's root certificate and signs refunds.
/// </summary>
public class RsClient
{
    /// <summary>Client certificate (PEM) in the certificates folder.</summary>
    public const string CertFileName = "client.crt";

    /// <summary>Private key of the client certificate (PEM) in the certificates folder.</summary>
    public const string KeyFileName = "client.key";

    /// <summary>RSA key (PEM) that signs refunds, in the certificates folder.</summary>
    public const string RefundKeyFileName = "refund.key";

    /// <summary>Root certificate of the bank (PEM) in the certificates folder.</summary>
    public const string RootCertFileName = "root.crt";

    private readonly HttpClient _httpClient;
    private readonly ILogger _logger;
    private readonly RSA _refundKey;
    private readonly X509Certificate2 _rootCert;

    /// <summary>
    /// Initializes a new instance of the RsClient class.
    /// </summary>
    /// <param name="baseAddress">Address of the SBP service.</param>
    /// <param name="userLogin">Login of the trader, sent in the <c>login</c> header.</param>
    /// <param name="loggerFactory">Logger factory.</param>
    /// <param name="certificatesPath">Folder with the client certificate, its key, the refund key and the root certificate.</param>
    public RsClient(string baseAddress, string userLogin, ILoggerFactory loggerFactory, string certificatesPath = "Certificates")
    {
        _logger = loggerFactory.CreateLogger<RsClient>();
        if (!Directory.Exists(certificatesPath))
            throw new SbpRsException(string.Format(Resources.CertificateFolderNotFound, certificatesPath));

        var clientCert = Extensions.CreateFromPemFile(
            GetFile(certificatesPath, CertFileName, Resources.MissingCert),
            GetFile(certificatesPath, KeyFileName, Resources.MissingKeyFile));
        _refundKey = RSA.Create().ImportRSAPrivateKey(GetFile(certificatesPath, RefundKeyFileName, Resources.MissingRefundKeyFile));
        _rootCert = new X509Certificate2(new X509CertificateParser()
            .ReadCertificate(File.ReadAllBytes(GetFile(certificatesPath, RootCertFileName, Resources.MissingRootCert))).GetEncoded());
        ExpiredCert = clientCert.NotAfter;

        var handler = new HttpClientHandler { ClientCertificateOptions = ClientCertificateOption.Manual };
        handler.ClientCertificates.Add(clientCert);
        handler.ServerCertificateCustomValidationCallback = ValidateServerCertificate;
        _httpClient = new HttpClient(handler) { BaseAddress = new Uri(baseAddress.TrimEnd('/') + "/") };
        _httpClient.DefaultRequestHeaders.Add("login", userLogin);
    }

    /// <summary>
    /// Gets the expiry date of the client certificate.
    /// </summary>
    public DateTime? ExpiredCert { get; }

    /// <summary>
    /// Activates the cash QR code for a payment (service ActivateCashQr).
    /// </summary>
    public Task<ActivateCashQrResponse> ActivateCashQrAsync(ActivateCashQrRequest request, CancellationToken? token = null)
        => PostAsync<ActivateCashQrResponse>("ActivateCashQr", request, token);

    /// <summary>
    /// Creates (registers) the cash QR code (service CreateCashQr).
    /// </summary>
    public Task<CreateCashQrResponse> CreateCashQrAsync(QrcRequest request)
        => PostAsync<CreateCashQrResponse>("CreateCashQr", request);

    /// <summary>
    /// Gets the status of an activation of the cash QR code (service GetCashQrStatus).
    /// </summary>
    public Task<GetCashQrStatusResponse> GetCashQrStatusAsync(GetCashQrStatusRequest request)
        => PostAsync<GetCashQrStatusResponse>("GetCashQrStatus", request);

    /// <summary>
    /// Deactivates the cash QR code (service DeActivateCashQr).
    /// </summary>
    public Task<DeActivateCashQrResponse> DeActivateCashQrAsync(DeActivateCashQrRequest request)
        => PostAsync<DeActivateCashQrResponse>("DeActivateCashQr", request);

    /// <summary>
    /// Refunds a payment (service RefundPayment); the request is signed with the refund key.
    /// </summary>
    public Task<QrRefundResponse> QrRefundAsync(QrRefundRequest request)
    {
        request.MsgSign = Convert.ToBase64String(_refundKey.SignData(Encoding.UTF8.GetBytes(GetSignedText(request)),
            HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
        return PostAsync<QrRefundResponse>("RefundPayment", request);
    }

    /// <summary>
    /// Gets the refund made for a payment (service RefundStatus).
    /// </summary>
    public Task<RefundStatusResponse> GetRefundStatusAsync(RefundStatusRequest request)
        => PostAsync<RefundStatusResponse>("RefundStatus", request);

    /// <summary>
    /// Text signed in <see cref="QrRefundRequest.MsgSign"/> (RSA, SHA-256, PKCS#1):
    /// sourceId|activationSourceId|amount|currency|terminalId|merchantId.
    /// </summary>
    private static string GetSignedText(QrRefundRequest request)
        => string.Join("|", request.SourceId, request.ActivationSourceID, request.Amount, request.Currency,
            request.TerminalId, request.MerchantId);

    private static string GetFile(string folder, string name, string missingMessage)
    {
        var path = Path.Combine(folder, name);
        if (!File.Exists(path))
            throw new SbpRsException(string.Format(missingMessage, path));
        return path;
    }

    private bool ValidateServerCertificate(HttpRequestMessage request, X509Certificate2 certificate, X509Chain chain,
        SslPolicyErrors errors)
    {
        if (errors == SslPolicyErrors.None)
            return true;
        if (certificate == null || (errors & ~SslPolicyErrors.RemoteCertificateChainErrors) != 0)
            return false;
        var bankChain = new X509Chain();
        bankChain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
        bankChain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
        bankChain.ChainPolicy.ExtraStore.Add(_rootCert);
        return bankChain.Build(certificate) &&
               bankChain.ChainElements.Cast<X509ChainElement>().Last().Certificate.Thumbprint == _rootCert.Thumbprint;
    }

    private async Task<T> PostAsync<T>(string service, RsRequest request, CancellationToken? token = null)
        where T : RsResponse
    {
        var body = JsonConvert.SerializeObject(request);
        _logger.LogDebug("{Service} -> {Body}", service, body);
        string text;
        try
        {
            using var content = new StringContent(body, Encoding.UTF8, "application/json");
            using var response = await _httpClient.PostAsync(service, content, token ?? CancellationToken.None)
                .ConfigureAwait(false);
            text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            _logger.LogDebug("{Service} <- {Status} {Body}", service, (int)response.StatusCode, text);
            if (!response.IsSuccessStatusCode)
                throw new SbpRsException((int)response.StatusCode,
                    string.Format(Resources.ErrorRequest, service, $"{(int)response.StatusCode} {response.ReasonPhrase}"));
        }
        catch (HttpRequestException e)
        {
            throw new SbpRsException(string.Format(Resources.ErrorRequest, service, e.Message), e);
        }

        try
        {
            return JsonConvert.DeserializeObject<T>(text) ?? throw new JsonSerializationException(text);
        }
        catch (JsonException e)
        {
            throw new SbpRsException(string.Format(Resources.ErrorReadingRequestData, service), e);
        }
    }
}
