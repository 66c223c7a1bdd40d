/*
 * Gives each data field exchanged with the payment terminal its own byte code, so packets can be
 * built and read by field name rather than by raw number. The codes are explicit and sparse, with
 * 2, 3, 5 and 7 skipped for example, so a byte read from the terminal may match no member, and
 * casting it yields an unnamed value rather than failing. The byte base caps codes at 255.
 * Administrator fields repeat card fields under other codes: PAN 10 becomes AdminPAN 42 and TRACK2
 * 12 becomes AdminTrack2 40. The void totals 49 to 52 likewise mirror the debit and credit totals
 * 29 to 32.
 */
namespace Sydatra.Hardware.Processing.Inpas.Enums;

/// <summary>
/// Пакет
/// </summary>
enum SaPacket : byte {
	/// <summary>
	/// Сумма
	/// </summary>
	Amount = 0,

	/// <summary>
	/// Дополнительная сумма
	/// </summary>
	AdditionalAmount = 1,

	/// <summary>
	/// Код валюты
	/// </summary>
	CurrencyCode = 4,

	/// <summary>
	/// Дата и время на хосте
	/// </summary>
	DateTimeHost = 6,

	/// <summary>
	/// Тип ввода карты
	/// </summary>
	CardEntryMode = 8,

	/// <summary>
	/// Режим ввода пин-кода
	/// </summary>
	PINCodingMode = 9,

	/// <summary>
	/// PAN
	/// </summary>
	PAN = 10,

	/// <summary>
	/// Срок действия карты
	/// </summary>
	CardExpiryDate = 11,

	/// <summary>
	/// TRACK2
	/// </summary>
	TRACK2 = 12,

	/// <summary>
	/// Код авторизации
	/// </summary>
	AuthorizationCode = 13,

	/// <summary>
	/// Номер ссылки
	/// </summary>
	ReferenceNumber = 14,

	/// <summary>
	/// Код ответа хоста
	/// </summary>
	ResponseCodeHost = 15,

	/// <summary>
	/// Блок в формате с шифрованием
	/// </summary>
	PinBlock = 16,

	/// <summary>
	/// Ключ работы с ПИН в формате с шифрованием
	/// </summary>
	PinKey = 17,

	/// <summary>
	/// Ключ работы в формате с шифрованием
	/// </summary>
	WorkKey = 18,

	/// <summary>
	/// Текст ответа
	/// </summary>
	TextResponse = 19,

	/// <summary>
	/// Дата и время на терминале
	/// </summary>
	TerminalDateTime = 21,

	/// <summary>
	/// TRX ID
	/// </summary>
	TrxID = 23,

	/// <summary>
	/// Код операции
	/// </summary>
	OperationCode = 25,

	/// <summary>
	/// Номер TERMINALTRANSACTIONID
	/// </summary>
	TerminalTrxID = 26,

	/// <summary>
	/// Идентификатор терминала
	/// </summary>
	TerminalID = 27,

	/// <summary>
	/// Идентификатор предприятия
	/// </summary>
	MerchantID = 28,

	/// <summary>
	/// Сумма дебетовых операций
	/// </summary>
	DebitAmount = 29,

	/// <summary>
	/// Количество дебетовых операций
	/// </summary>
	DebitCount = 30,

	/// <summary>
	/// Сумма кредитовых операций
	/// </summary>
	CreditAmount = 31,

	/// <summary>
	/// Количество кредитовых операций
	/// </summary>
	CreditCount = 32,

	/// <summary>
	/// Тип оригинальной операции
	/// </summary>
	OrigOperation = 34,

	/// <summary>
	/// Проверка МАС
	/// </summary>
	MAC = 36,

	/// <summary>
	/// Статус
	/// </summary>
	Status = 39,

	/// <summary>
	/// Используется для ввода администратора. TRACK2
	/// </summary>
	AdminTrack2 = 40,

	/// <summary>
	/// Используется для ввода администратора. PIN
	/// </summary>
	AdminPinBlock = 41,

	/// <summary>
	/// Используется для ввода администратора. PAN
	/// </summary>
	AdminPAN = 42,

	/// <summary>
	/// Используется для ввода администратора. Дата окончания действия карты
	/// </summary>
	AdminCardExpiryDate = 43,

	/// <summary>
	/// Используется для ввода администратора. Тип ввода карты
	/// </summary>
	AdminCardEntryMode = 46,

	/// <summary>
	/// Сумма отмененных дебетовых операций с последнего закрытия сессии
	/// </summary>
	VoidDebitAmount = 49,

	/// <summary>
	/// Количество отмененных дебетовых операций с последнего закрытия сессии
	/// </summary>
	VoidDebitCount = 50,

	/// <summary>
	/// Сумма отмененных кредитовых операций
	/// </summary>
	VoidCreditAmount = 51,

	/// <summary>
	/// Количество отмененных кредитовых операций с последнего закрытия сессии
	/// </summary>
	VoidCreditCount = 52,

	/// <summary>
	/// Флаг использования овердрафта
	/// </summary>
	ProcessingFlag = 53,

	/// <summary>
	/// Уникальный номер транзакции процессинга
	/// </summary>
	HostTrxID = 54,

	/// <summary>
	/// Адрес получателя
	/// </summary>
	RecipientAddress = 56,

	/// <summary>
	/// Время ожидания хоста
	/// </summary>
	CardWaitTimeout = 57,

	/// <summary>
	/// Серийный номер устройства
	/// </summary>
	DeviceSerNumber = 63,

	/// <summary>
	/// Код режима
	/// </summary>
	CommandMode = 64,

	/// <summary>
	/// Код режима
	/// </summary>
	CommandMode2 = 65,

	/// <summary>
	/// Результат выполнения команды
	/// </summary>
	CommandResult = 67,

	/// <summary>
	/// Файл ресурсов часть
	/// </summary>
	FileData = 70,

	/// <summary>
	/// Сообщение при открытии сессии
	/// </summary>
	MessageED = 71,

	/// <summary>
	/// Запросы кассира
	/// </summary>
	CashierRequest = 76,

	/// <summary>
	/// Ответы кассира
	/// </summary>
	CashierResponse = 77,

	/// <summary>
	/// Тип устройства через запятую
	/// </summary>
	AccountType = 79,

	/// <summary>
	/// Код товара или услуги
	/// </summary>
	CommodityCode = 80,

	/// <summary>
	/// Детали платежа
	/// </summary>
	PaymentDetails = 81,

	/// <summary>
	/// Код поставщика (Coral)
	/// </summary>
	ProviderCode = 82,

	/// <summary>
	/// Идентификация банка-эквайера
	/// </summary>
	Acquirer = 83,

	/// <summary>
	/// Additional Data
	/// </summary>
	AdditionalData = 86,

	/// <summary>
	/// Модель терминала
	/// </summary>
	ModelNo = 89,
	/// <summary>
	/// Highest code in the set. Codes between named
	/// members stay unused: after AdditionalData 86 the next is ModelNo 89, so 87 and 88 have no
	/// name. CommandMode 64 and CommandMode2 65 carry the same description but are separate codes,
	/// so merging them would change what is sent. The enum has no access modifier, so it is
	/// internal and only this assembly can name these codes.
	/// </summary>
	ReceiptData = 90
}
