/*
 * Stand-in for kernel32.dll's GetCPInfoExW (mapped by System.Text.Encoding.CodePages.dll.config),
 * which the code-page provider calls to learn the system's ANSI code page: answers for CP_ACP (and
 * 1251 itself) the Windows-1251 code page of a Russian Windows kiosk; other code pages fail.
 */
#include <stdint.h>
#include <string.h>

typedef struct {
    uint32_t MaxCharSize;
    uint8_t DefaultChar[2], LeadByte[12];
    uint16_t UnicodeDefaultChar;
    uint32_t CodePage;
    uint16_t CodePageName[260];
} cpinfoexw_t;

int GetCPInfoExW(uint32_t codePage, uint32_t flags, cpinfoexw_t *info) {
    const char *name = "1251  (ANSI - Cyrillic)";
    (void)flags;
    if (codePage != 0 && codePage != 1251) return 0;
    memset(info, 0, sizeof *info);
    info->MaxCharSize = 1;
    info->DefaultChar[0] = '?';
    info->UnicodeDefaultChar = '?';
    info->CodePage = 1251;
    for (int i = 0; name[i]; i++) info->CodePageName[i] = (uint16_t)name[i];
    return 1;
}
