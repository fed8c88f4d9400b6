using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace FLYFI_BLL
{
    /// <summary>
    /// 笔记本屏幕开合状态，由隐藏窗口接收盖子开关的电源设置通知
    /// </summary>
    public class SYSTEM_SCREEN_STATUS : NativeWindow
    {
        private const int WM_POWERBROADCAST = 0x0218;
        private const int PBT_POWERSETTINGCHANGE = 0x8013;
        private const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;
        private static Guid GUID_LIDSWITCH_STATE_CHANGE = new Guid("BA3E0F4D-B817-4094-A2D1-D56379E6A0F3");

        [StructLayout(LayoutKind.Sequential)]
        private struct POWERBROADCAST_SETTING
        {
            public Guid PowerSetting;
            public int DataLength;
            public int Data;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr RegisterPowerSettingNotification(IntPtr hRecipient, ref Guid PowerSettingGuid, int Flags);

        //屏幕是否合上
        public bool IsClosedStatus { get; private set; }

        public SYSTEM_SCREEN_STATUS()
        {
            this.CreateHandle(new CreateParams());
            RegisterPowerSettingNotification(this.Handle, ref GUID_LIDSWITCH_STATE_CHANGE, DEVICE_NOTIFY_WINDOW_HANDLE);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_POWERBROADCAST && m.WParam.ToInt32() == PBT_POWERSETTINGCHANGE)
            {
                POWERBROADCAST_SETTING setting = (POWERBROADCAST_SETTING)Marshal.PtrToStructure(m.LParam, typeof(POWERBROADCAST_SETTING));
                //数据为0表示合上
                if (setting.PowerSetting == GUID_LIDSWITCH_STATE_CHANGE) this.IsClosedStatus = setting.Data == 0;
            }
            base.WndProc(ref m);
        }
    }
}
