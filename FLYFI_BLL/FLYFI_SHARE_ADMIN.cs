using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using FLYFI_DAL;

namespace FLYFI_BLL
{
    /// <summary>
    /// 无线共享管理：承载网络的开关、客户端列表与网卡增强
    /// </summary>
    public class FLYFI_SHARE_ADMIN
    {
        //共享名称
        public string ShareSSID { get; set; }
        //共享密码
        public string SharePassword { get; set; }
        //是否正在共享
        public bool IsShar { get; private set; }
        //是否已经增强
        public bool IsStrengthen { get; private set; }
        //增强前的电源计划
        private string oldSchemeGuid = null;
        //MAC地址格式，netsh用“:”，arp用“-”
        internal const string MacPattern = @"(?:[0-9A-Fa-f]{2}[:-]){5}[0-9A-Fa-f]{2}";

        public FLYFI_SHARE_ADMIN()
        {
            //读取保存的共享配置
            this.ShareSSID = FLYFI_DATA_OPERATION.Select_Share_Xml("ShareSSID");
            this.SharePassword = FLYFI_DATA_OPERATION.Select_Share_Xml("SharePassword");
        }

        /// <summary>
        /// 保存共享配置
        /// </summary>
        public void SaveShare()
        {
            FLYFI_DATA_OPERATION.SET_Share_Xml("ShareSSID", this.ShareSSID);
            FLYFI_DATA_OPERATION.SET_Share_Xml("SharePassword", this.SharePassword);
        }

        #region 共享
        /// <summary>
        /// 设置并开启承载网络，失败时message为netsh的输出
        /// </summary>
        public bool StartShare(ref string message)
        {
            string output;
            if (RunCommand("netsh", "wlan set hostednetwork mode=allow ssid=\"" + this.ShareSSID + "\" key=\"" + this.SharePassword + "\"", out output) != 0
                || RunCommand("netsh", "wlan start hostednetwork", out output) != 0)
            {
                message = output;
                return false;
            }
            this.IsShar = true;
            return true;
        }

        /// <summary>
        /// 停止承载网络
        /// </summary>
        public void StopShare()
        {
            string output;
            RunCommand("netsh", "wlan stop hostednetwork", out output);
            this.IsShar = false;
        }

        /// <summary>
        /// 获取已连接客户端的MAC地址：客户端数之后每行一个地址及其状态，按格式识别，与系统语言无关
        /// </summary>
        public List<string> GetShareMacList()
        {
            string output;
            RunCommand("netsh", "wlan show hostednetwork", out output);
            List<string> macList = new List<string>();
            //BSSID行以名称开头，不会被匹配
            foreach (Match match in Regex.Matches(output, @"^\s*(" + MacPattern + @")\s+\S", RegexOptions.Multiline))
            {
                macList.Add(match.Groups[1].Value);
            }
            return macList;
        }

        /// <summary>
        /// 打开网络连接界面
        /// </summary>
        public void OpenNetworkCenter()
        {
            Process.Start("ncpa.cpl");
        }
        #endregion

        #region 增强
        /// <summary>
        /// 记下当前电源计划，切换到高性能使无线网卡全功率运行
        /// </summary>
        public void StartStrengthen()
        {
            string output;
            RunCommand("powercfg", "-getactivescheme", out output);
            this.oldSchemeGuid = Regex.Match(output, @"[0-9A-Fa-f]{8}(-[0-9A-Fa-f]{4}){3}-[0-9A-Fa-f]{12}").Value;
            RunCommand("powercfg", "-setactive SCHEME_MIN", out output);
            this.IsStrengthen = true;
        }

        /// <summary>
        /// 恢复增强前的电源计划
        /// </summary>
        public void StopStrengthen()
        {
            string output;
            RunCommand("powercfg", "-setactive " + this.oldSchemeGuid, out output);
            this.IsStrengthen = false;
        }
        #endregion

        /// <summary>
        /// 隐藏窗口运行命令，返回退出码，output为其输出
        /// </summary>
        internal static int RunCommand(string fileName, string arguments, out string output)
        {
            ProcessStartInfo psi = new ProcessStartInfo(fileName, arguments);
            psi.UseShellExecute = false;
            psi.CreateNoWindow = true;
            psi.RedirectStandardOutput = true;
            using (Process process = Process.Start(psi))
            {
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}
