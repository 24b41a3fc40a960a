/*
 * ptyserial.c - an LD_PRELOAD shim for the device stand-in (see stubs/device.sh).
 * It is not part of TeldaVik and not part of any real device's software.
 *
 * TeldaVik talks to its devices through Mono's System.IO.Ports.SerialPort. The stand-in device sits
 * on a pseudo-terminal, and Mono's SerialPort cannot open a pty as it is:
 *   - the modem-line ioctls TIOCMGET / TIOCMSET / TIOCMBIS / TIOCMBIC answer ENOTTY on a pty;
 *   - glibc's tcsetattr answers EINVAL on a pty that keeps 8 data bits without parity when nothing
 *     else changed (a reopen at the same speed).
 * This shim wraps ioctl and tcsetattr (the real ones found with dlsym(RTLD_NEXT)) and turns just those
 * answers into success; every other call and every other answer passes through unchanged.
 *
 * One more Mono difference, not a pty one: ReadExisting() on an empty input buffer asks for 0 bytes,
 * and Mono polls for data first, so it waits the whole ReadTimeout and throws TimeoutException where
 * .NET returns "" at once (and the program calls it unguarded before each read request). Mono's
 * sequence there is ioctl(FIONREAD) -> 0, then poll on that fd: on a terminal, that one poll is
 * answered at once as readable, and the read of 0 bytes that follows returns "". Any read or write on
 * the fd clears the mark, so a ReadTo after a request polls as usual.
 *
 * Build: gcc -shared -fPIC -o libptyserial.so ptyserial.c -ldl
 * Use:   LD_PRELOAD=/path/to/libptyserial.so mono TeldaVik.exe
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stddef.h>
#include <poll.h>
#include <sys/ioctl.h>
#include <termios.h>
#include <unistd.h>

typedef int (*ioctl_fn)(int, unsigned long, ...);
typedef int (*tcsetattr_fn)(int, int, const struct termios *);

/* Modem lines a pty "has": DTR and RTS up, and the lines a cable would raise (CTS, DSR, CD). */
#define PTYSERIAL_LINES (TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD)

/* fds whose last FIONREAD said "nothing buffered" (terminals only) */
#define PTYSERIAL_FDS 4096
static unsigned char empty_asked[PTYSERIAL_FDS];

static void *real(const char *name)
{
    return dlsym(RTLD_NEXT, name);
}

static int is_modem_request(unsigned long req)
{
    return req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC;
}

int ioctl(int fd, unsigned long req, ...)
{
    static ioctl_fn real_ioctl = NULL;
    va_list ap;
    void *arg;
    int saved_errno = errno;
    int r;

    va_start(ap, req);
    arg = va_arg(ap, void *);
    va_end(ap);

    if (real_ioctl == NULL)
    {
        real_ioctl = (ioctl_fn)dlsym(RTLD_NEXT, "ioctl");
        if (real_ioctl == NULL)
        {
            errno = ENOSYS;
            return -1;
        }
    }

    r = real_ioctl(fd, req, arg);
    if (req == FIONREAD && r == 0 && arg != NULL && fd >= 0 && fd < PTYSERIAL_FDS)
        empty_asked[fd] = (*(int *)arg == 0 && isatty(fd));
    if (r == -1 && errno == ENOTTY && is_modem_request(req))
    {
        if (req == TIOCMGET && arg != NULL)
            *(int *)arg = PTYSERIAL_LINES;
        errno = saved_errno;
        return 0;
    }
    return r;
}

int tcsetattr(int fd, int optional_actions, const struct termios *termios_p)
{
    static tcsetattr_fn real_tcsetattr = NULL;
    int saved_errno = errno;
    int r;

    if (real_tcsetattr == NULL)
    {
        real_tcsetattr = (tcsetattr_fn)dlsym(RTLD_NEXT, "tcsetattr");
        if (real_tcsetattr == NULL)
        {
            errno = ENOSYS;
            return -1;
        }
    }

    r = real_tcsetattr(fd, optional_actions, termios_p);
    if (r == -1 && errno == EINVAL)
    {
        errno = saved_errno;
        return 0;
    }
    return r;
}

int poll(struct pollfd *fds, nfds_t nfds, int timeout)
{
    static int (*real_poll)(struct pollfd *, nfds_t, int) = NULL;

    if (nfds == 1 && fds[0].fd >= 0 && fds[0].fd < PTYSERIAL_FDS && empty_asked[fds[0].fd])
    {
        empty_asked[fds[0].fd] = 0;
        fds[0].revents = fds[0].events & POLLIN;
        return 1;
    }
    if (real_poll == NULL)
        real_poll = (int (*)(struct pollfd *, nfds_t, int))real("poll");
    return real_poll(fds, nfds, timeout);
}

ssize_t read(int fd, void *buf, size_t count)
{
    static ssize_t (*real_read)(int, void *, size_t) = NULL;

    if (fd >= 0 && fd < PTYSERIAL_FDS)
        empty_asked[fd] = 0;
    if (real_read == NULL)
        real_read = (ssize_t (*)(int, void *, size_t))real("read");
    return real_read(fd, buf, count);
}

ssize_t write(int fd, const void *buf, size_t count)
{
    static ssize_t (*real_write)(int, const void *, size_t) = NULL;

    if (fd >= 0 && fd < PTYSERIAL_FDS)
        empty_asked[fd] = 0;
    if (real_write == NULL)
        real_write = (ssize_t (*)(int, const void *, size_t))real("write");
    return real_write(fd, buf, count);
}
