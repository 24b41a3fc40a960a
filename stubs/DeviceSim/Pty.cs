// DeviceSim, the device stand-in for TeldaVik: not part of TeldaVik and not a
// real device's software. This file opens the simulator's end of the pseudo-terminal (made raw by
// socat in stubs/device.sh) and moves bytes through it with plain libc calls (open/read/write), so
// nothing of a serial-port library gets in the way: a pty has no speed, data bits or parity.
using System;
using System.Runtime.InteropServices;

namespace DeviceSim
{
    sealed class Pty : IDisposable
    {
        const string Libc = "libc.so.6";
        const int O_RDWR = 2;
        const int O_NOCTTY = 0x100;
        const int EINTR = 4;

        [DllImport(Libc, SetLastError = true)] static extern int open([MarshalAs(UnmanagedType.LPStr)] string path, int flags);
        [DllImport(Libc, SetLastError = true)] static extern int close(int fd);
        [DllImport(Libc, SetLastError = true)] static extern nint read(int fd, byte[] buf, nint count);
        [DllImport(Libc, SetLastError = true)] static extern nint write(int fd, byte[] buf, nint count);

        readonly int fd;
        readonly string path;

        public Pty(string path)
        {
            this.path = path;
            fd = open(path, O_RDWR | O_NOCTTY);
            if (fd < 0)
                throw new PtyClosedException("cannot open " + path + ": " + LastError());
        }

        /// <summary>Waits for bytes and returns how many were read (0 when a signal interrupted the
        /// wait); throws when the other side of the pty is gone.</summary>
        public int Read(byte[] buffer)
        {
            nint n = read(fd, buffer, buffer.Length);
            if (n < 0 && Marshal.GetLastPInvokeError() == EINTR) return 0;
            if (n < 0) throw new PtyClosedException(path + ": read: " + LastError());
            if (n == 0) throw new PtyClosedException(path + ": end of file");
            return (int)n;
        }

        public void Write(byte[] data)
        {
            int done = 0;
            while (done < data.Length)
            {
                byte[] chunk = data[done..];
                nint n = write(fd, chunk, chunk.Length);
                if (n < 0 && Marshal.GetLastPInvokeError() == EINTR) continue;
                if (n < 0) throw new PtyClosedException(path + ": write: " + LastError());
                done += (int)n;
            }
        }

        static string LastError() => Marshal.GetLastPInvokeErrorMessage();

        public void Dispose() => close(fd);
    }

    sealed class PtyClosedException : Exception
    {
        public PtyClosedException(string message) : base(message) { }
    }
}
