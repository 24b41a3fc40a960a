// DeviceSim, the device stand-in for TeldaVik (see shared/DEVICE.md): not part of TeldaVik and not a
// real device's software. This file opens the simulator's end of the pseudo-terminal and moves bytes
// through it with plain libc calls (open/poll/read/write), so nothing of a serial-port library gets in
// the way: a pty has no speed, data bits or parity.
using System;
using System.Runtime.InteropServices;

namespace DeviceSim
{
    sealed class Pty : IDisposable
    {
        const string Libc = "libc.so.6";
        const int O_RDWR = 2;
        const int O_NOCTTY = 0x100;
        const short POLLIN = 0x001;
        const short POLLERR = 0x008;
        const short POLLHUP = 0x010;
        const int EINTR = 4;
        const int EAGAIN = 11;
        const int TCSANOW = 0;

        [StructLayout(LayoutKind.Sequential)]
        struct PollFd
        {
            public int fd;
            public short events;
            public short revents;
        }

        [DllImport(Libc, SetLastError = true)] static extern int open([MarshalAs(UnmanagedType.LPStr)] string path, int flags);
        [DllImport(Libc, SetLastError = true)] static extern int close(int fd);
        [DllImport(Libc, SetLastError = true)] static extern nint read(int fd, byte[] buf, nint count);
        [DllImport(Libc, SetLastError = true)] static extern nint write(int fd, byte[] buf, nint count);
        [DllImport(Libc, SetLastError = true)] static extern int poll([In, Out] PollFd[] fds, nuint nfds, int timeout);
        [DllImport(Libc, SetLastError = true)] static extern int tcgetattr(int fd, byte[] termios);
        [DllImport(Libc, SetLastError = true)] static extern int tcsetattr(int fd, int actions, byte[] termios);
        [DllImport(Libc)] static extern void cfmakeraw(byte[] termios);
        [DllImport(Libc)] static extern IntPtr strerror(int errnum);

        readonly int fd;
        public string Path { get; }

        public Pty(string path)
        {
            Path = path;
            fd = open(path, O_RDWR | O_NOCTTY);
            if (fd < 0)
                throw new InvalidOperationException("cannot open " + path + ": " + LastError());
            MakeRaw();
        }

        /// <summary>socat already makes its ptys raw; this also covers a pty made some other way.
        /// The termios struct is only handed between libc calls, so its layout does not matter here.
        /// A pty that is raw already may answer EINVAL: that is fine.</summary>
        void MakeRaw()
        {
            var t = new byte[256];
            if (tcgetattr(fd, t) != 0) return;
            cfmakeraw(t);
            tcsetattr(fd, TCSANOW, t);
        }

        /// <summary>Waits up to timeoutMs for bytes. Returns the count read (0 on timeout);
        /// throws when the other side of the pty is gone.</summary>
        public int Read(byte[] buffer, int timeoutMs)
        {
            var fds = new[] { new PollFd { fd = fd, events = POLLIN } };
            int r = poll(fds, 1, timeoutMs);
            if (r < 0)
            {
                int err = Marshal.GetLastPInvokeError();
                if (err == EINTR) return 0;
                throw new InvalidOperationException("poll: " + Describe(err));
            }
            if (r == 0) return 0;
            if ((fds[0].revents & POLLIN) == 0 && (fds[0].revents & (POLLHUP | POLLERR)) != 0)
                throw new PtyClosedException(Path + ": the other end of the pty has gone (hang-up)");
            nint n = read(fd, buffer, buffer.Length);
            if (n < 0)
            {
                int err = Marshal.GetLastPInvokeError();
                if (err == EINTR || err == EAGAIN) return 0;
                throw new PtyClosedException(Path + ": read: " + Describe(err));
            }
            if (n == 0)
                throw new PtyClosedException(Path + ": end of file");
            return (int)n;
        }

        public void Write(byte[] data)
        {
            int done = 0;
            while (done < data.Length)
            {
                byte[] chunk = done == 0 ? data : data[done..];
                nint n = write(fd, chunk, chunk.Length);
                if (n < 0)
                {
                    int err = Marshal.GetLastPInvokeError();
                    if (err == EINTR || err == EAGAIN) { System.Threading.Thread.Sleep(1); continue; }
                    throw new PtyClosedException(Path + ": write: " + Describe(err));
                }
                done += (int)n;
            }
        }

        static string LastError() => Describe(Marshal.GetLastPInvokeError());

        static string Describe(int err)
        {
            IntPtr p = strerror(err);
            return (Marshal.PtrToStringAnsi(p) ?? "error") + " (errno " + err + ")";
        }

        public void Dispose() => close(fd);
    }

    sealed class PtyClosedException : Exception
    {
        public PtyClosedException(string message) : base(message) { }
    }
}
