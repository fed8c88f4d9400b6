/*
 * Serves as a menu page. Three buttons ask the owning window to switch pages by name, and one
 * opens the help window. It also toggles the system keep-awake state through
 * SYSTEM_SLEEP_Management, using KeepAwake as the record of whether prevention is active. Closed
 * lets the owner undo prevention when the application shuts down.
 */
using System.Windows;
using System.Windows.Controls;

namespace FLYFI.OtherPage
{
    /// <summary>
    /// Page_SelectList.xaml 的交互逻辑
    /// </summary>
    public partial class Page_SelectList : Page
    {
        //电脑保持唤醒
        private bool keepAwake = false; 
        //主窗体传递
        private MainWindow parentWindow = null;
        /// <summary>
        /// True only between a successful "prevent" click and the next toggle or Closed call. Both
        /// reset paths depend on it to decide whether restoring is needed.
        /// </summary>
        public bool KeepAwake { get { return keepAwake; } set { keepAwake = value; } }
        public MainWindow ParentWindow { get { return parentWindow; } set { parentWindow = value; } }

        public Page_SelectList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing unless prevention is active, so calling it more than once is harmless.
        /// </summary>
        public void Closed()
        {
            if (KeepAwake == true)
            {
                // The flag is cleared before the call so PreventSleep receives false, and then
                // ResotreSleep runs. This is the same sequence as the button's "off" branch, so
                // both paths leave the same state.
                KeepAwake = false;
                FLYFI_BLL.SYSTEM_SLEEP_Management.PreventSleep(KeepAwake);
                FLYFI_BLL.SYSTEM_SLEEP_Management.ResotreSleep();
            }
        }

        private void Btn_Security_Click(object sender, RoutedEventArgs e)
        {
            // ParentWindow must be set before any navigation button is clicked, since these
            // handlers dereference it directly.
            ParentWindow.ChangeFrameContent("Page_Security");
        }

        private void Btn_WindowsShutdown_Click(object sender, RoutedEventArgs e)
        {
            ParentWindow.ChangeFrameContent("Page_WindowsShutdown");
        }

        private void Btn_Main_Click(object sender, RoutedEventArgs e)
        {
            ParentWindow.ChangeFrameContent("Page_Main");
        }

        private void Btn_SleepManagement_Click(object sender, RoutedEventArgs e)
        {
            //是否已经运行
            if (KeepAwake==true)
            {
                KeepAwake = false;
                FLYFI_BLL.SYSTEM_SLEEP_Management.PreventSleep(KeepAwake);
                FLYFI_BLL.SYSTEM_SLEEP_Management.ResotreSleep();
                Btn_SleepManagement.ToolTip = "未运行...";
                Btn_SleepManagement.Content = "防止电脑系统休眠";
            }else{
                KeepAwake=true;
                FLYFI_BLL.SYSTEM_SLEEP_Management.PreventSleep(KeepAwake);
                Btn_SleepManagement.ToolTip = "正在运行，阻止系统休眠中.";
                Btn_SleepManagement.Content = "恢复系统休眠策略";
            }
        }

        private void Btn_Help_Click(object sender, RoutedEventArgs e)
        {
            // Show is modeless, so each click opens another help window.
            new FLYFI.DevicePeer.AboutOrHelpWindows(false).Show();
        }
    }
}
