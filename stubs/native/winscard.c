/*
 * Stand-in for the PC/SC library (winscard.dll, with SCardGetStatusChangeA also imported as
 * WinSCard.dll): the calls WinscardCardReader makes, with DWORD as the 32-bit uint it declares.
 * It serves one contactless reader and the card on it, as described by the file ./winscard.reader
 * in the working directory: first line the reader's name (none: no reader), second line the UID
 * of the card lying on it in hex (none: no card). GET DATA (FF CA 00 00 00) returns that UID.
 * Mapped by dllmap lines in stubs/Sydatra.Hardware.dll.config.
 */
#include <stdint.h>
#include <stdio.h>
#include <string.h>

#define SCARD_S_SUCCESS 0x00000000u
#define SCARD_E_INVALID_HANDLE 0x80100003u
#define SCARD_E_INSUFFICIENT_BUFFER 0x80100008u
#define SCARD_E_UNKNOWN_READER 0x80100009u
#define SCARD_E_NO_SMARTCARD 0x8010000Cu
#define SCARD_E_NO_READERS_AVAILABLE 0x8010002Eu
#define SCARD_E_UNSUPPORTED_FEATURE 0x80100022u
#define SCARD_STATE_CHANGED 0x0002u
#define SCARD_STATE_UNKNOWN 0x0004u
#define SCARD_STATE_EMPTY 0x0010u
#define SCARD_STATE_PRESENT 0x0020u
#define SCARD_PROTOCOL_T1 2u
#define SCARD_ATTR_ATR_STRING 0x00090303u

typedef struct {
    const char *szReader;
    void *pvUserData;
    uint32_t dwCurrentState;
    uint32_t dwEventState;
    uint32_t cbAtr;
    uint8_t rgbAtr[36];
} READER_STATE;

typedef struct {
    uint32_t dwProtocol;
    uint32_t cbPciLength;
} IO_REQUEST;

static const uint8_t atr[] = { 0x3B, 0x8F, 0x80, 0x01, 0x80, 0x4F, 0x0C, 0xA0, 0x00, 0x00, 0x03, 0x06,
                               0x03, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00, 0x6A };
static intptr_t next_handle = 0x100;
static char reader[256];
static uint8_t uid[32];
static size_t uid_len;

/* Reads ./winscard.reader: the reader and the card on it now. */
static void load(void)
{
    char line[256];
    FILE *f = fopen("winscard.reader", "r");
    reader[0] = 0;
    uid_len = 0;
    if (!f)
        return;
    if (fgets(reader, sizeof reader, f))
        reader[strcspn(reader, "\r\n")] = 0;
    if (fgets(line, sizeof line, f)) {
        unsigned b;
        for (char *p = line; uid_len < sizeof uid && sscanf(p, "%2x", &b) == 1; p += 2)
            uid[uid_len++] = (uint8_t)b;
    }
    fclose(f);
}

uint32_t SCardEstablishContext(uint32_t scope, void *r1, void *r2, intptr_t *context)
{
    *context = next_handle++;
    return SCARD_S_SUCCESS;
}

uint32_t SCardReleaseContext(intptr_t context)
{
    return context ? SCARD_S_SUCCESS : SCARD_E_INVALID_HANDLE;
}

uint32_t SCardListReadersA(intptr_t context, const char *groups, char *readers, uint32_t *length)
{
    uint32_t need;
    load();
    if (!reader[0]) {
        *length = 0;
        return SCARD_E_NO_READERS_AVAILABLE;
    }
    need = (uint32_t)strlen(reader) + 2;
    if (readers && *length < need)
        return SCARD_E_INSUFFICIENT_BUFFER;
    if (readers) {
        memcpy(readers, reader, need - 1);
        readers[need - 1] = 0;
    }
    *length = need;
    return SCARD_S_SUCCESS;
}

uint32_t SCardGetStatusChangeA(intptr_t context, uint32_t timeout, READER_STATE *states, uint32_t count)
{
    load();
    for (uint32_t i = 0; i < count; i++) {
        if (strcmp(states[i].szReader, reader) != 0) {
            states[i].dwEventState = SCARD_STATE_UNKNOWN | SCARD_STATE_CHANGED;
            states[i].cbAtr = 0;
        } else if (uid_len) {
            states[i].dwEventState = SCARD_STATE_PRESENT | SCARD_STATE_CHANGED;
            states[i].cbAtr = sizeof atr;
            memcpy(states[i].rgbAtr, atr, sizeof atr);
        } else {
            states[i].dwEventState = SCARD_STATE_EMPTY | SCARD_STATE_CHANGED;
            states[i].cbAtr = 0;
        }
    }
    return SCARD_S_SUCCESS;
}

uint32_t SCardConnectA(intptr_t context, const char *name, uint32_t share, uint32_t protocols,
                       intptr_t *card, uint32_t *protocol)
{
    load();
    if (strcmp(name, reader) != 0)
        return SCARD_E_UNKNOWN_READER;
    if (!uid_len)
        return SCARD_E_NO_SMARTCARD;
    *card = next_handle++;
    *protocol = SCARD_PROTOCOL_T1;
    return SCARD_S_SUCCESS;
}

uint32_t SCardDisconnect(intptr_t card, uint32_t disposition)
{
    return card ? SCARD_S_SUCCESS : SCARD_E_INVALID_HANDLE;
}

uint32_t SCardTransmit(intptr_t card, const IO_REQUEST *send_pci, const uint8_t *send, uint32_t send_len,
                       IO_REQUEST *recv_pci, uint8_t *recv, uint32_t *recv_len)
{
    static const uint8_t get_uid[] = { 0xFF, 0xCA, 0x00, 0x00, 0x00 };
    if (!card)
        return SCARD_E_INVALID_HANDLE;
    load();
    if (!uid_len)
        return SCARD_E_NO_SMARTCARD;
    if (send_len == sizeof get_uid && memcmp(send, get_uid, sizeof get_uid) == 0) {
        if (*recv_len < uid_len + 2)
            return SCARD_E_INSUFFICIENT_BUFFER;
        memcpy(recv, uid, uid_len);
        recv[uid_len] = 0x90;
        recv[uid_len + 1] = 0x00;
        *recv_len = (uint32_t)uid_len + 2;
    } else {
        if (*recv_len < 2)
            return SCARD_E_INSUFFICIENT_BUFFER;
        recv[0] = 0x6D; /* instruction not supported */
        recv[1] = 0x00;
        *recv_len = 2;
    }
    return SCARD_S_SUCCESS;
}

uint32_t SCardGetAttrib(intptr_t card, uint32_t id, uint8_t *attr, intptr_t *attr_len)
{
    if (!card)
        return SCARD_E_INVALID_HANDLE;
    if (id != SCARD_ATTR_ATR_STRING)
        return SCARD_E_UNSUPPORTED_FEATURE;
    if (attr && *attr_len < (intptr_t)sizeof atr)
        return SCARD_E_INSUFFICIENT_BUFFER;
    if (attr)
        memcpy(attr, atr, sizeof atr);
    *attr_len = sizeof atr;
    return SCARD_S_SUCCESS;
}
