using System;
using System.IO;
using Xunit;

// 工作目录是进程级的，测试不能并行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FLYFI.Tests
{
    /// <summary>
    /// 每个测试一个新的临时工作目录，netsh/arp/powercfg 替身的状态也放在其中
    /// </summary>
    public abstract class WorkingFolder : IDisposable
    {
        private readonly string oldDirectory = Environment.CurrentDirectory;
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "FLYFI_" + Guid.NewGuid().ToString("N"));
        protected readonly string NetshState;

        protected WorkingFolder()
        {
            this.NetshState = Path.Combine(this.Folder, "netsh");
            Directory.CreateDirectory(this.NetshState);
            Environment.CurrentDirectory = this.Folder;
            Environment.SetEnvironmentVariable("NETSH_STATE", this.NetshState);
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = this.oldDirectory;
            Environment.SetEnvironmentVariable("NETSH_STATE", null);
            Directory.Delete(this.Folder, true);
        }
    }
}
