/*
 * Stand-in for the modem lines of a real serial port, so that Mono's SerialPort can open a pty.
 * Mono sets DTR with TIOCMGET/TIOCMSET (or TIOCMBIS/TIOCMBIC) when it opens a port; a pty has no
 * modem lines and answers ENOTTY, and the open fails. Loaded with LD_PRELOAD, this library passes
 * every ioctl on to the C library and answers only those four with success (no lines set) where
 * the real call fails with ENOTTY.
 * Built by src/LaserDraw.csproj into stubs/serial/bin/ptyioctl.so.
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
	int r;

	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);
	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	r = real_ioctl(fd, request, arg);
	if (r == -1 && errno == ENOTTY &&
	    (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
		if (request == TIOCMGET)
			*(int *)arg = 0;
		return 0;
	}
	return r;
}
