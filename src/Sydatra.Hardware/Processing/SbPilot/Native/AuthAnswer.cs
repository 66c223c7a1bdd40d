/*
 * Mirrors, byte for byte, the structures, callback and codes exchanged with the bank card payment
 * library. Both answer structs are sequential with Pack = 1, so their fields sit back to back with
 * no padding. Field order, types and SizeConst lengths must therefore match the native side
 * exactly, or every later field is read from the wrong offset. TransactionType is an int enum, so
 * as the first field it fills exactly four bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace Sydatra.Hardware.Processing.SbPilot.Native;

/// <summary>
/// With the default ANSI charset each ByValTStr takes SizeConst bytes. The size is 4
/// (TransactionType) + 4 + 3 + 16 + 4, plus the pointer-sized Cheque, which gives 39 bytes in a
/// 64-bit process and 35 in a 32-bit one.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct AuthAnswer {
	/// <summary> Тип операции </summary>
	public TransactionType TransactionType;
	/// <summary> Сумма операции </summary>
	public Int32 Amount;
	/// <summary> Код результата выполнения </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
	public String ResultCode;
	/// <summary> Сообщение от банка </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
	public String Message;
	/// <summary>
	/// TRUE: Карта Сбербанка России
	/// </summary>
	public Int32 CardType;
	/// <summary>
	/// Чек (<see cref="ChequeFormat"/>)
	/// </summary>
	public nint Cheque;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct AuthAnswer14 {
	/// <summary>
	/// Must stay the first field, so that the extended answer begins with the exact AuthAnswer
	/// layout and every field below starts after those 35 or 39 bytes.
	/// </summary>
	public AuthAnswer ans;
	/// <summary>
	/// <para>Код авторизации</para>
	/// <para>Только для кода ответа 0</para>
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
	public String AuthCode;
	/// <summary>
	/// <para>Номер карты</para>
	/// <para>Только для кода ответа 0</para>
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 25)]
	public String CardID;
	public int ErrorCode;
	/// <summary>
	/// <para>Дата и время транзакции</para>
	/// <para>Только для кода ответа 0 и кода ошибки 1</para>
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
	public String TransDate;
	/// <summary>
	/// <para>Номер транзакции</para>
	/// <para>Только для кода ответа 0 и кода ошибки 1</para>
	/// </summary>
	public Int32 TransNumber;
	/// <summary>
	/// <para>TRUE - карта Сбербанка</para>
	/// </summary>
	public Int32 SberOwnCard;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
	public String Hash;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 104)]
	public String Track3;
	public uint RequestID;
	public uint Department;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
	public String RRN;
	public uint CurrencyCode;
	public byte CardEntryMode;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public String CardName;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public String AID;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
	public String FullErrorText;
	// аргументы ErrorCode==6
	public uint GoodsPrice;
	public uint GoodsVolume;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 25)]
	public String GoodsCode;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 25)]
	public String GoodsName;
}

internal enum EParameterName : int {
	//по номеру карты
	PAR_LLT_ID = 1,          //(типа string (8 байт + 1)) - ID LLT
	PAR_PAN = 2,          //(типа string (19 байт + 1)) – номер карты 
	PAR_HASH = 3,          //(типа string (40 байт + 1)) – HASH - при операции оплаты заменить код авторизации
	PAR_CARD_TYPE = 4,          //(типа integer) – тип карты (TRUE: Карта Сбербанка РФ)
	PAR_OWN_CARD = 5,          //(типа integer) – TRUE – карта своя, FALSE - нет

	// по VAS
	PAR_VAS_LENGTH = 6,          //(типа integer) – длина VAS
	PAR_VAS_STRING = 7,          //(типа string) – строка VAS

	// по данным банковской карты
	PAR_ENCRYPTED_DATA = 8,          //(типа string) данные с банковской карты, переданные от них в зашифрованном виде
	PAR_LLT_DATA = 9,          //(типа string) структура ServerRequest от них в XML-формате

	PAR_AMOUNT_OTHER = 10,          // запрос какой сумма кешбэка внести
}

/// <summary>
/// Cdecl matches the native caller's convention. A delegate instance handed to native code must
/// stay referenced from managed code for as long as native code may call it, or the garbage
/// collector can reclaim it.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int NotificationCallback(int cmd, nint data, int par2);

public enum NotificationCommand : int {
	ICMD_DISP_STRING_1 = 1,
	ICMD_DISP_STRING_2 = 2,
	ICMD_DISP_CLEAR = 3,
	ICMD_SHOW_INPUT = 4,
	ICMD_GET_KEY = 5
}

/// <summary>
/// Values are sparse, with 2 and 4 to 6 unnamed, so a code read back into AuthAnswer may match no
/// member.
/// </summary>
public enum TransactionType : int {
	None = 0,
	Purchase = 1,
	Refund = 3,
	CancelAuthorization = 7,
	/// <summary>Полная отмена транзакции</summary>
	Cancel = 8
}
