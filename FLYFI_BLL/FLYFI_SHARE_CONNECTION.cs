using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using FLYFI_DAL;

namespace FLYFI_BLL
{
    /// <summary>
    /// 一个已连接设备：MAC、名称、图标、IP与主机名
    /// </summary>
    public class FLYFI_SHARE_CONNECTION
    {
        public string UserMacAddress { get; set; }
        public string UserName { get; set; }
        public string UserImage { get; set; }
        public string UserIPAddress { get; set; }
        public string UserHostName { get; set; }

        /// <summary>
        /// 在后台线程中创建，不抛出异常
        /// </summary>
        public FLYFI_SHARE_CONNECTION(string mac)
        {
            this.UserMacAddress = mac;
            this.UserName = FLYFI_DATA_OPERATION.Select_Connect_Xml(mac, "UserName");
            this.UserImage = FLYFI_DATA_OPERATION.Select_Connect_Xml(mac, "UserImage");
            this.UserIPAddress = "";
            try
            {
                //ARP表中查找此MAC的IP，netsh用“:”，arp用“-”
                string output;
                FLYFI_SHARE_ADMIN.RunCommand("arp", "-a", out output);
                foreach (Match match in Regex.Matches(output, @"^\s*(\d+\.\d+\.\d+\.\d+)\s+(" + FLYFI_SHARE_ADMIN.MacPattern + ")", RegexOptions.Multiline))
                {
                    if (string.Equals(match.Groups[2].Value.Replace('-', ':'), mac.Replace('-', ':'), StringComparison.OrdinalIgnoreCase))
                    {
                        this.UserIPAddress = match.Groups[1].Value;
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            this.UserHostName = this.UserIPAddress;
            try
            {
                //反向解析主机名，失败则为IP
                if (this.UserIPAddress != "") this.UserHostName = Dns.GetHostEntry(this.UserIPAddress).HostName;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 保存名称与图标
        /// </summary>
        public void SaveNameImage()
        {
            FLYFI_DATA_OPERATION.SET_Connect_Xml(this.UserMacAddress, this.UserName, this.UserImage);
        }

        /// <summary>
        /// Ping延迟（毫秒），无地址或无回应为-1，不抛出异常
        /// </summary>
        public static Int32 GetDelay(string ip)
        {
            if (string.IsNullOrEmpty(ip)) return -1;
            try
            {
                using (Ping ping = new Ping())
                {
                    PingReply reply = ping.Send(ip, 1000);
                    if (reply.Status == IPStatus.Success) return (Int32)reply.RoundtripTime;
                }
            }
            catch (Exception)
            {
            }
            return -1;
        }
    }
}
