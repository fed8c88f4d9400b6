using System.Diagnostics;

namespace FLYFI_BLL
{
    /// <summary>
    /// 关机、重启与注销
    /// </summary>
    public class SYSTEM_WINDOWS_SHUTDOWN
    {
        public static void Shutdown()
        {
            Process.Start("shutdown.exe", "-s -t 0");
        }

        public static void Restart()
        {
            Process.Start("shutdown.exe", "-r -t 0");
        }

        public static void Logoff()
        {
            Process.Start("shutdown.exe", "-l");
        }
    }
}
