/*
 * Opening a file through an instance holds a static Mutex until Dispose, so only one thread in
 * this process has a file open this way at a time. Because the mutex is unnamed, other processes
 * are not blocked. Dispose must run on the thread that built the instance, since a mutex is owned
 * by the thread that acquired it.
 */
using System;
using System.IO;
using System.Threading;

namespace JaldeMex.Omega.Services.Tracking.Helpers
{
    public class SynchronizedAccess : IDisposable
    {
        private static readonly Mutex _access = new Mutex();

        public FileStream FileStream { get; }

        public SynchronizedAccess(string path, FileMode mode = FileMode.OpenOrCreate, FileAccess access = FileAccess.ReadWrite, FileShare sharing = FileShare.None)
        {
            _access.WaitOne();
            try
            {
                FileStream = File.Open(path, mode, access, sharing);
            }
            catch
            {
                // If the open fails, the mutex is released before rethrowing, because no instance
                // exists to dispose.
                _access.ReleaseMutex();
                throw;
            }
        }

        public void Dispose()
        {
            FileStream.Close();
            _access.ReleaseMutex();
        }
    }
}
