/*
 * Wraps the bank's SBP HTTP API for a QR payment link: each public method builds a relative route
 * and an optional request object and passes them to the private SendAsync. SendAsync sends them
 * through one HttpClient that the constructor sets up with the base address and bearer key. Every
 * reply, success or error, comes back as a BaseResponce-derived object carrying the HTTP status in
 * RespCode, so callers check RespCode and Code rather than catch exceptions for non-2xx statuses.
 * Transport failures still surface as exceptions from HttpClient.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Sydatra.Hardware.SbpRaif.Data;

namespace Sydatra.Hardware.SbpRaif
{
    /// <summary>
    /// Клиент API СБП Райффайзенбанка для кассовой ссылки (QRVariable): привязка QR-кода, заказы, возвраты.
    /// Запросы авторизуются секретным ключом (заголовок <c>Authorization: Bearer</c>).
    /// </summary>
    public class SbpRaifClient
    {
        /// <summary>
        /// Shared by all calls; every route is resolved against its BaseAddress.
        /// </summary>
        private readonly HttpClient _httpClient;
        private readonly ILogger _logger;

        /// <param name="baseAddress">Адрес API, например https://pay.raif.ru/api</param>
        /// <param name="secretKey">Секретный ключ мерчанта</param>
        /// <param name="loggerFactory">Фабрика логгеров</param>
        public SbpRaifClient(string baseAddress, string secretKey, ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory.CreateLogger<SbpRaifClient>();
            _httpClient = new HttpClient { BaseAddress = new Uri(baseAddress.TrimEnd('/') + "/") };
            // As a default header, the key goes out with every request made through this client.
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", secretKey);
        }

        /// <summary>Данные зарегистрированного QR-кода</summary>
        public Task<BaseResponce> GetQrStatusAsync(string qrId)
            => SendAsync<BaseResponce>(HttpMethod.Get, $"sbp/v2/qrs/{qrId}", null);

        /// <summary>Привязка драфта кассовой ссылки к мерчанту</summary>
        public Task<BaseResponce> QrDraftsAsync(string qrId, QrDraftsRequest request)
            => SendAsync<BaseResponce>(HttpMethod.Post, $"sbp/v1/qr-drafts/{qrId}", request);

        /// <summary>Срок действия заказа через указанное число минут</summary>
        public string GetExpirationDate(byte minutes)
            => DateTimeOffset.Now.AddMinutes(minutes).ToString("yyyy-MM-dd'T'HH:mm:sszzz");

        /// <summary>Создание заказа на кассовую ссылку</summary>
        public Task<StatusOrderResponce> CreateOrderAsync(CreateOrderRequest request)
            => SendAsync<StatusOrderResponce>(HttpMethod.Post, "payment/v1/orders", request);

        /// <summary>Статус заказа</summary>
        public Task<StatusOrderResponce> GetOrderStatusAsync(string orderId)
            => SendAsync<StatusOrderResponce>(HttpMethod.Get, $"payment/v1/orders/{orderId}", null);

        /// <summary>Отмена заказа, если он не оплачен</summary>
        public Task DeleteOrderAsync(string orderId)
            => SendAsync<BaseResponce>(HttpMethod.Delete, $"payment/v1/orders/{orderId}", null);

        /// <summary>Новый идентификатор (заказа, возврата)</summary>
        public string GenerateId() => Guid.NewGuid().ToString("N");

        /// <summary>Статус возврата по заказу</summary>
        public Task<RefundOrderResponce> GetRefundOrderStatusAsync(string orderId, string refundId)
            => SendAsync<RefundOrderResponce>(HttpMethod.Get, $"payments/v2/orders/{orderId}/refunds/{refundId}", null);

        /// <summary>Оформление возврата по заказу</summary>
        public Task<RefundOrderResponce> RefundOrderAsync(string orderId, string refundId, RefundOrderRequest request)
            => SendAsync<RefundOrderResponce>(HttpMethod.Post, $"payments/v2/orders/{orderId}/refunds/{refundId}", request);

        /// <summary>
        /// T must have a parameterless constructor so that an empty reply can still yield an object
        /// to carry the status.
        /// </summary>
        private async Task<T> SendAsync<T>(HttpMethod method, string route, object? body) where T : BaseResponce, new()
        {
            using var request = new HttpRequestMessage(method, route);
            // GET and DELETE calls pass null and send no content.
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            // No EnsureSuccessStatusCode here, so error statuses reach the code below instead of
            // throwing.
            using var response = await _httpClient.SendAsync(request).ConfigureAwait(false);
            var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            _logger.LogDebug("{Method} {Route} <- {Status} {Body}", method, route, (int)response.StatusCode, text);
            // A blank body, or a JSON null, becomes new T(), so the result is never null.
            var result = (string.IsNullOrWhiteSpace(text) ? null : JsonConvert.DeserializeObject<T>(text)) ?? new T();
            // RespCode is excluded from JSON, so it is always taken from the real status line.
            result.RespCode = (int)response.StatusCode;
            // The API's own message wins; for example, a 404 with an empty body gets Message "Not
            // Found".
            if (!response.IsSuccessStatusCode && result.Message == null)
                result.Message = response.ReasonPhrase;
            return result;
        }
    }
}
