/*
 * Stand-in for a serial line to the scale (a device that can't be had here): the line is a pty pair made
 * by socat, and this small LD_PRELOAD library lets Mono's SerialPort open the pty. A pty refuses the
 * modem-line ioctls (TIOCMGET, TIOCMSET, TIOCMBIS, TIOCMBIC) that SerialPort sends for DTR and RTS; here
 * they succeed and the lines' state is kept per descriptor.
 * Build: gcc -shared -fPIC -o libptyserial.so ptyserial.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int linie[1024];

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int rc = real_ioctl(fd, request, arg);
    if (rc == 0 || fd < 0 || fd >= 1024 || (errno != EINVAL && errno != ENOTTY))
        return rc;
    int *bity = (int *)arg;
    switch (request)
    {
    case TIOCMGET: *bity = linie[fd]; return 0;
    case TIOCMSET: linie[fd] = *bity; return 0;
    case TIOCMBIS: linie[fd] |= *bity; return 0;
    case TIOCMBIC: linie[fd] &= ~*bity; return 0;
    }
    return rc;
}
