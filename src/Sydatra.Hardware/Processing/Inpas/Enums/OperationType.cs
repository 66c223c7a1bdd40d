namespace Sydatra.Hardware.Processing.Inpas.Enums;

/// <summary>
/// Типы операций
/// </summary>
public enum OperationType : byte {
	/// <summary>
	/// Продажа
	/// </summary>
	Sell = 1,

	/// <summary>
	/// Отмена операции продажа
	/// </summary>
	CancelSell = 4,

	/// <summary>
	/// Проверка наличия связи с терминалом
	/// </summary>
	CheckConnection = 0x1A,

	/// <summary>
	/// Возврат
	/// </summary>
	Refund = 0x1D,

	/// <summary>
	/// Отмена операции последней операции (независимо от ее типа) на терминале
	/// </summary>
	EmergencyCancelSell = 0x35,

	/// <summary>
	/// Закрытие сессии
	/// </summary>
	CloseSession = 0x3B,

	/// <summary>
	/// Вызов пользовательской команды
	/// </summary>
	UserCommand = 0x3F
}
