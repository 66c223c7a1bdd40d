/*
 * Stand-in for the serial line of a real COM port: an LD_PRELOAD shim that lets the modem-line
 * ioctls (TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC) succeed on a socat pseudo-terminal, where the
 * kernel refuses them with ENOTTY and Mono's SerialPort.Open() would fail.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int rc;

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    rc = real_ioctl(fd, request, arg);
    if (rc == -1 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET && arg)
            *(int *)arg = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;
        errno = 0;
        return 0;
    }
    return rc;
}

/*
 * A pty keeps no parity or character size (the kernel forces CS8 without PARENB): glibc's tcsetattr
 * then fails with EINVAL when the framing was all that changed, and SerialPort.Open() fails on an
 * even-parity port. The shim lets such a call succeed, remembers per descriptor the framing bits
 * the kernel dropped, and shows them again when the settings are read.
 */
#include <termios.h>

#define FRAMING (CSIZE | PARENB | PARODD | CMSPAR)
static tcflag_t dropped_framing[1024];

int tcsetattr(int fd, int actions, const struct termios *t)
{
    static int (*real_tcsetattr)(int, int, const struct termios *);
    static int (*real_tcgetattr)(int, struct termios *);
    struct termios kept;
    int rc;

    if (!real_tcsetattr) {
        real_tcsetattr = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");
        real_tcgetattr = (int (*)(int, struct termios *))dlsym(RTLD_NEXT, "tcgetattr");
    }
    rc = real_tcsetattr(fd, actions, t);
    if (fd < 0 || fd >= 1024 || real_tcgetattr(fd, &kept) != 0)
        return rc;
    /* glibc fails with EINVAL when nothing it asked for was kept: here only the framing was asked */
    if (rc == -1 && errno == EINVAL && kept.c_iflag == t->c_iflag && kept.c_oflag == t->c_oflag &&
        kept.c_lflag == t->c_lflag && (kept.c_cflag & ~FRAMING) == (t->c_cflag & ~FRAMING))
        rc = 0;
    if (rc == 0)
        dropped_framing[fd] = (kept.c_cflag & FRAMING) != (t->c_cflag & FRAMING) ? t->c_cflag & FRAMING : 0;
    return rc;
}

int tcgetattr(int fd, struct termios *t)
{
    static int (*real_tcgetattr)(int, struct termios *);
    int rc;

    if (!real_tcgetattr)
        real_tcgetattr = (int (*)(int, struct termios *))dlsym(RTLD_NEXT, "tcgetattr");
    rc = real_tcgetattr(fd, t);
    if (rc == 0 && fd >= 0 && fd < 1024 && dropped_framing[fd])
        t->c_cflag = (t->c_cflag & ~FRAMING) | (dropped_framing[fd] & FRAMING);
    return rc;
}
