/*
 * Stand-in for the Pointman TP7900/TD1000 card dispenser and its vendor library (mapped from
 * TP7900.dll by stubs/Sydatra.Hardware.dll.config). It keeps one stacker of cards that share one
 * UID (none: cards without a chip), the card in the channel (at the RF reader or at the mouth) and
 * the bin. Its RF module is the one TP7900.ini in the working directory names in [TP7900]
 * RF_Module (0 HF, 1 dual, 2 LF; dual without the file; any other value: none, and GetSerialNumber
 * then leaves bit 0x2 of its eighth byte clear); the other module calls fail. Every call returns 0
 * on success, else 1 with Get_Status telling why: 0x31 0x30 stacker empty, 0x31 0x31 card jammed,
 * 0x31 0x32 no card in the channel, 0x31 0x36 no such RF module, 0x31 0x33 device not open.
 * pointman_stub_load (a fresh device with a filled stacker), pointman_stub_jam (the card in the
 * channel sticks: it goes neither out nor into the bin) and pointman_stub_state let a test set the
 * device up and look at it.
 */
#include <stdio.h>
#include <string.h>

enum { NONE, READER, MOUTH };

static int opened, cards, bin, position, module = 1, uid_len, jammed;
static unsigned char uid[16];
static unsigned char st1 = 0x30, st2 = 0x30;

void pointman_stub_load(int count, const unsigned char *card_uid, int len)
{
    cards = count;
    bin = 0;
    position = NONE;
    jammed = 0;
    uid_len = len;
    memcpy(uid, card_uid, len);
}

void pointman_stub_jam(int on)
{
    jammed = on;
}

void pointman_stub_state(int *count, int *binned, int *where)
{
    *count = cards;
    *binned = bin;
    *where = position;
}

static int status(unsigned char s1, unsigned char s2)
{
    st1 = s1;
    st2 = s2;
    return s1 == 0x30 ? 0 : 1;
}

#define REQUIRE_OPEN if (!opened) return status(0x31, 0x33)

static void read_ini(void)
{
    char line[256];
    int in_section = 0;
    FILE *ini = fopen("TP7900.ini", "r");
    module = 1;
    if (!ini)
        return;
    while (fgets(line, sizeof line, ini))
    {
        if (line[0] == '[')
            in_section = strncmp(line, "[TP7900]", 8) == 0;
        else if (in_section)
            sscanf(line, " RF_Module = %d", &module);
    }
    fclose(ini);
}

int Get_Status(unsigned char *s1, unsigned char *s2) { *s1 = st1; *s2 = st2; return 0; }
int SetLogPathFile(const char *path, const char *prefix, int month) { return 0; }
int GetNumOfConnectedDevices(int type, int *count) { *count = 0; return 0; }
int Get_DeviceFullName(int index, char *name) { return 1; }
int OpenDeviceEx(int type, int port, int baud, char *name) { return 1; }
int OpenDevice(int type, int port, int baud) { read_ini(); opened = 1; return status(0x30, 0x30); }
int CloseDevice(void) { opened = 0; return 0; }

int InitDevice(void)
{
    REQUIRE_OPEN;
    if (position != NONE)
        bin++;
    position = NONE;
    return status(0x30, 0x30);
}

int GetSensorStatus(unsigned char *device, unsigned char *rfm, unsigned int *flags)
{
    REQUIRE_OPEN;
    *device = position == READER ? 0x10 : 0;
    *rfm = 0;
    *flags = cards > 0 ? 0x2 : 0;
    return status(0x30, 0x30);
}

int GetSerialNumber(unsigned char *stackers, unsigned char *info)
{
    REQUIRE_OPEN;
    *stackers = 0x31;
    memcpy(info, "0000001", 7);
    info[7] = module >= 0 && module <= 2 ? 0x2 : 0;
    return status(0x30, 0x30);
}

static int feed(unsigned char stacker, int to)
{
    REQUIRE_OPEN;
    if (stacker != 0x31)
        return 1;
    if (position == to)
        return status(0x30, 0x30);
    if (cards == 0)
        return status(0x31, 0x30);
    cards--;
    position = to;
    return status(0x30, 0x30);
}

int SupplyCard(unsigned char stacker) { return feed(stacker, MOUTH); }
int RF_Ready_Position(unsigned char stacker, int retract) { return feed(stacker, READER); }

int EjectCard(void)
{
    REQUIRE_OPEN;
    if (position == NONE)
        return status(0x31, 0x32);
    if (jammed)
        return status(0x31, 0x31);
    position = position == READER ? MOUTH : NONE;
    return status(0x30, 0x30);
}

int RejectCard(void)
{
    REQUIRE_OPEN;
    if (position == NONE)
        return status(0x31, 0x32);
    if (jammed)
        return status(0x31, 0x31);
    position = NONE;
    bin++;
    return status(0x30, 0x30);
}

static int power(int which, int on, unsigned char *out, int *len)
{
    REQUIRE_OPEN;
    if (module != which)
        return status(0x31, 0x36);
    *len = 0;
    if (on && position == READER && uid_len > 0)
    {
        out[0] = (unsigned char)uid_len;
        memcpy(out + 1, uid, uid_len);
        *len = uid_len + 1;
    }
    return status(0x30, 0x30);
}

int RFM_Power(int mode, int type, int pwr, unsigned char *out, int *len) { return power(0, pwr > 0, out, len); }
int RFM_DUAL_Power(int on, int type, unsigned char *out, int *len) { return power(1, on, out, len); }
int RFM_TIT_Power(int pwr, int mode, int type, unsigned char *out, int *len) { return power(2, pwr > 0, out, len); }

int RFM_DUAL_GetErrorCodeString(char *message)
{
    strcpy(message, module == 1 ? (uid_len > 0 ? "OK" : "No card in field") : "No dual RF module");
    return 0;
}
