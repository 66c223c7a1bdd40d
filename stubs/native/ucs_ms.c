/*
 * Stand-in for the UCS EFTPOS library (C:\UCS\BIN\ucs_ms.dll, mapped by Sydatra.Hardware.dll.config):
 * a terminal with a card account, a shift journal and a receipt roll. eftp_do takes a text command
 * (login 30, sale 10, cancel 1A, refund 14, close day 21, report 25) and queues the reply parts in
 * the UCS formats; each later eftp_do with no input hands out the next part and returns 0, then 1
 * when none is left. The configuration file named at eftp_create is read at login: "paper=N" is
 * the number of receipt lines left on the roll (none given: unlimited); "online=0" is a terminal cut
 * off from its host, which answers login with status 51 (log in again).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define PART 320
#define MAXREC 256

typedef struct { char type; char rrn[13]; long amount; int active; } rec_t;
typedef struct {
    char cfg[256], tid[11];
    long balance, next_rrn;
    int paper, online, nrec, nparts, cur;
    rec_t rec[MAXREC];
    char parts[24][PART];
} term_t;

void *eftp_create(void *cfg) {
    term_t *t = calloc(1, sizeof(term_t));
    snprintf(t->cfg, sizeof t->cfg, "%s", cfg ? (char *)cfg : "");
    strcpy(t->tid, "0012345678");
    t->balance = 10000000;          /* 100 000.00 on the card account */
    t->next_rrn = 100000000000L + time(NULL) % 100000 * 1000;
    t->paper = -1;
    t->online = 1;
    return t;
}

void eftp_destroy(void *h) { free(h); }

static void part(term_t *t, const char *text) {
    if (t->nparts < 24) snprintf(t->parts[t->nparts++], PART, "%s", text);
}

/* Receipt text as parts of at most 200 characters: "62" TID length(hex) '0' text. */
static void receipt(term_t *t, const char *text) {
    char buf[PART];
    size_t len = strlen(text);
    for (size_t off = 0; off < len; off += 200) {
        size_t n = len - off > 200 ? 200 : len - off;
        snprintf(buf, sizeof buf, "62%s%02X0%.*s", t->tid, (unsigned)(n + 1), (int)n, text + off);
        part(t, buf);
    }
    for (const char *p = text; *p && t->paper != 0; p++)
        if (*p == '\n' && t->paper > 0) t->paper--;
}

static void result(term_t *t, long amount, const char *rrn, const char *code, const char *status) {
    char buf[PART], stamp[15];
    time_t now = time(NULL);
    strftime(stamp, sizeof stamp, "%Y%m%d%H%M%S", localtime(&now));
    snprintf(buf, sizeof buf, "60%s000%012ld%s%06ld000000000000%s%s\x1b" "40817810000000000001\x1bX\x1b%s\x1bVISA:411111******1111\x1b",
             t->tid, amount, stamp, atol(rrn) % 1000000, rrn, code, status);
    part(t, buf);
}

static void operation(term_t *t, char type, long amount, const char *orig) {
    char rrn[13], slip[PART];
    rec_t *o = NULL;
    if (orig) {
        for (int i = 0; i < t->nrec; i++)
            if (t->rec[i].type == '0' && t->rec[i].active && !strncmp(t->rec[i].rrn, orig, 12)) o = &t->rec[i];
        if (!o) { result(t, amount, "000000000000", "25", "NO ORIGINAL"); return; }
    }
    if (type == '0' && amount > t->balance) { result(t, amount, "000000000000", "51", "DECLINED"); return; }
    if (t->nrec >= MAXREC) { result(t, amount, "000000000000", "96", "JOURNAL FULL"); return; }
    snprintf(rrn, sizeof rrn, "%012ld", t->next_rrn++);
    if (o) o->active = 0;
    t->balance += type == '0' ? -amount : amount;
    rec_t *r = &t->rec[t->nrec++];
    r->type = type; r->amount = amount; r->active = 1; strcpy(r->rrn, rrn);
    result(t, amount, rrn, "00", "APPROVED");
    snprintf(slip, sizeof slip, "UCS TEST TERMINAL\nTID %s\n%s\nRRN %s\nSUM %ld.%02ld\nAPPROVED",
             t->tid, type == '0' ? "SALE" : type == '4' ? "REFUND" : "CANCEL", rrn, amount / 100, amount % 100);
    receipt(t, slip);
}

static void totals(term_t *t, char *out, size_t size, int detailed) {
    const char types[] = "049";
    size_t n = snprintf(out, size, "UCS TEST TERMINAL\nTID %s", t->tid);
    for (int i = 0; i < t->nrec && detailed; i++)
        n += snprintf(out + n, size - n, "\n%c %s %ld", t->rec[i].type, t->rec[i].rrn, t->rec[i].amount);
    for (int k = 0; k < 3; k++) {
        int count = 0; long sum = 0;
        for (int i = 0; i < t->nrec; i++)
            if (t->rec[i].type == types[k]) { count++; sum += t->rec[i].amount; }
        n += snprintf(out + n, size - n, "\n%c %d %ld", types[k], count, sum);
    }
}

static void command(term_t *t, const char *cmd) {
    char buf[PART], text[4096];
    char code[3] = { cmd[0], cmd[1], 0 };
    if (!strcmp(code, "30")) {
        FILE *f = fopen(t->cfg, "r");
        int paper, online;
        char line[64];
        while (f && fgets(line, sizeof line, f)) {
            if (sscanf(line, "paper=%d", &paper) == 1) t->paper = paper;
            if (sscanf(line, "online=%d", &online) == 1) t->online = online;
        }
        if (f) fclose(f);
        if (t->online)
            snprintf(buf, sizeof buf, "30%s020%c", t->tid, t->paper == 0 ? '2' : '0');
        else
            snprintf(buf, sizeof buf, "51%s00", t->tid);
        part(t, buf);
    } else if (!strcmp(code, "10") || !strcmp(code, "14")) {
        snprintf(buf, sizeof buf, "52%s00", t->tid);
        part(t, buf);
        operation(t, code[0] == '1' && code[1] == '0' ? '0' : '4', atol(cmd + 14), NULL);
    } else if (!strcmp(code, "1A")) {
        char rrn[13];
        snprintf(rrn, sizeof rrn, "%.12s", cmd + 14);
        operation(t, '9', atol(cmd + 26), rrn);
    } else if (!strcmp(code, "21")) {
        const char types[] = "049";
        int len = 0;
        char rec[PART] = "";
        for (int k = 0; k < 3; k++) {
            int count = 0; long sum = 0;
            for (int i = 0; i < t->nrec; i++)
                if (t->rec[i].type == types[k]) { count++; sum += t->rec[i].amount; }
            if (count) len += sprintf(rec + len, "%c%05d%012ld", types[k], count, sum);
        }
        snprintf(buf, sizeof buf, "22%s000", t->tid); part(t, buf);
        snprintf(buf, sizeof buf, "23%s000", t->tid); part(t, buf);
        snprintf(buf, sizeof buf, "24%s%02X%s", t->tid, len, rec); part(t, buf);
        totals(t, text, sizeof text, 0);
        receipt(t, text);
        t->nrec = 0;
    } else if (!strcmp(code, "25")) {
        totals(t, text, sizeof text, !strncmp(cmd + 12, "013", 3));
        receipt(t, text);
    } else {
        snprintf(buf, sizeof buf, "5X%s02E2", t->tid);
        part(t, buf);
    }
}

int eftp_do(void *h, void *in, void *out, void *idle, void *data) {
    term_t *t = h;
    (void)idle; (void)data;
    if (in && *(char *)in) {
        char cmd[PART];
        snprintf(cmd, sizeof cmd, "%s", (char *)in);
        t->nparts = t->cur = 0;
        command(t, cmd);
    }
    if (t->cur >= t->nparts) return 1;
    memcpy(out, t->parts[t->cur++], PART);
    return 0;
}
