/*
 * Holds everything one background download needs: its worker, the owning update, target location,
 * execute flag and a communication object.
 */
using System.ComponentModel;
using VelriVia;

namespace JaldeMex.SesuBrick
{
    public class DownloadContext
    {
        public BackgroundWorker  Worker;
        public BaseUpdate        Update;
        public string            TargetFolderPath;
        public string            TargetFileName;
        public bool              WithExecute;
        internal IComm           Comm = CommFactory.Create();
    }
}
