using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace FLYFI_BLL
{
    /// <summary>
    /// 电池与电源状态，Win32 SYSTEM_POWER_STATUS 结构
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class SYSTEM_POWER_STATUS
    {
        //交流电源：0离线，1在线，255未知
        public byte ACLineStatus;
        //电池标志：1高，2低，4严重不足，8充电中，128无电池，255未知
        public byte BatteryFlag;
        //剩余电量百分比，255未知
        public byte BatteryLifePercent;
        public byte SystemStatusFlag;
        //剩余使用秒数，-1未知
        public int BatteryLifeTime;
        //充满后可使用秒数，-1未知
        public int BatteryFullLifeTime;

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetSystemPowerStatus([In, Out] SYSTEM_POWER_STATUS lpSystemPowerStatus);

        /// <summary>
        /// 刷新电源状态
        /// </summary>
        public void Refresh()
        {
            GetSystemPowerStatus(this);
        }

        public string GetACLineStatus()
        {
            switch (this.ACLineStatus)
            {
                case 0:
                    return "离线";
                case 1:
                    return "在线";
                default:
                    return "未知";
            }
        }

        public string GetBatteryFlag()
        {
            if (this.BatteryFlag == 255) return "未知";
            if ((this.BatteryFlag & 128) != 0) return "无电池";
            List<string> flags = new List<string>();
            if ((this.BatteryFlag & 1) != 0) flags.Add("高");
            if ((this.BatteryFlag & 2) != 0) flags.Add("低");
            if ((this.BatteryFlag & 4) != 0) flags.Add("严重不足");
            if ((this.BatteryFlag & 8) != 0) flags.Add("充电中");
            //电量在33%与66%之间且未充电时没有标志
            return flags.Count == 0 ? "正常" : string.Join("，", flags);
        }

        public string GetBatteryLifePercent()
        {
            return this.BatteryLifePercent == 255 ? "未知" : this.BatteryLifePercent + "%";
        }

        public string GetBatteryLifeTime()
        {
            return FormatTime(this.BatteryLifeTime);
        }

        public string GetBatteryFullLifeTime()
        {
            return FormatTime(this.BatteryFullLifeTime);
        }

        //秒数转为小时分钟
        private static string FormatTime(int seconds)
        {
            return seconds == -1 ? "未知" : (seconds / 3600) + "小时" + (seconds % 3600 / 60) + "分钟";
        }
    }
}
