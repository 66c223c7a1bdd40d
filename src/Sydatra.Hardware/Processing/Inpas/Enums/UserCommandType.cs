/*
 * Byte codes for terminal user commands: short report 0x14, detailed report 0x15, receipt copy
 * 0x16.
 */
namespace Sydatra.Hardware.Processing.Inpas.Enums;

public enum UserCommandType : byte {
	ShortReport = 0x14,
	DetailReport = 0x15,
	ReceiptCopy = 0x16,
}
