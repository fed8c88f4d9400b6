using System.Runtime.InteropServices;

namespace FLYFI_BLL
{
    /// <summary>
    /// 阻止与恢复系统休眠
    /// </summary>
    public class SYSTEM_SLEEP_Management
    {
        private const uint ES_CONTINUOUS = 0x80000000;
        private const uint ES_SYSTEM_REQUIRED = 0x00000001;
        private const uint ES_DISPLAY_REQUIRED = 0x00000002;

        [DllImport("kernel32.dll")]
        private static extern uint SetThreadExecutionState(uint esFlags);

        /// <summary>
        /// 阻止系统休眠，includeDisplay为true时屏幕也保持常亮
        /// </summary>
        public static void PreventSleep(bool includeDisplay)
        {
            if (includeDisplay)
                SetThreadExecutionState(ES_CONTINUOUS | ES_SYSTEM_REQUIRED | ES_DISPLAY_REQUIRED);
            else
                SetThreadExecutionState(ES_CONTINUOUS | ES_SYSTEM_REQUIRED);
        }

        /// <summary>
        /// 恢复系统休眠策略
        /// </summary>
        public static void ResotreSleep()
        {
            SetThreadExecutionState(ES_CONTINUOUS);
        }
    }
}
