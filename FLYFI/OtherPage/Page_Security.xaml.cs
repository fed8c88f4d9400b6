/*
 * Watches power and lid state and sounds a looping alarm when an armed condition is met. Loading
 * the page starts a background loop. Every two seconds the loop refreshes SPS, tests the trigger
 * and pushes the battery text to the UI thread. Arming through Btn_Operation turns the checked
 * boxes into a mode string ("AC", "SC" or "ALL"), sets IsOpenST and INSecurityEd, and locks the
 * boxes. The worker thread reads these fields, and the UI thread writes them. Disarming stops and
 * disposes the player and unlocks the boxes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using FLYFI_BLL;
using System.Threading;

namespace FLYFI.OtherPage
{
    /// <summary>
    /// Page_Security.xaml 的交互逻辑
    /// </summary>
    public partial class Page_Security : Page
    {
        //主窗体传递
        private MainWindow parentWindow = null;
        /// <summary>
        /// Must be assigned by the owner before Button_Click runs, because that handler uses it
        /// without a null check.
        /// </summary>
        public MainWindow ParentWindow { get { return parentWindow; } set { parentWindow = value; } }

        //声音播放工具
        private System.Media.SoundPlayer SPlayer;
        //电池获取工具
        private SYSTEM_POWER_STATUS SPS = null;
        //屏幕开合检测工具
        private SYSTEM_SCREEN_STATUS SSS = null;
        //电池以及开合检测线程
        private System.Threading.Thread tdWork = null;
        //线程是否在运行
        private bool Site = false;
        //功能是否开启
        private bool IsOpenST = false;
        //触发事件
        private bool INSecurityEd = false;
        //安全保护类型
        private string SecurityByStr = null;

        public Page_Security()
        {
            InitializeComponent();
            // Both status objects are created before Loaded fires, so the first pass of the worker
            // loop and UpdateUI can already read them.
            SPS = new SYSTEM_POWER_STATUS();
            SSS = new SYSTEM_SCREEN_STATUS();
        }

        /// <summary>
        /// Polling starts even while protection is disarmed, so the battery text stays current.
        /// StartThread's guard keeps a later arming from starting a second loop.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            //开启线程
            StartThread();
        }
        #region "线程方法"
        //线程检测电池和开合
        private void Thread_Main()
        {
            // Site is re-read on every pass, so clearing it in StopThread lets the loop end after
            // its current sleep.
            while (Site)
            {
                //刷新相应信息
                this.SPS.Refresh();
                //判断是否触发
                CheckIsTrigger();
                // Invoke is synchronous and runs UpdateUI on the dispatcher thread, because WPF
                // controls can only be touched from the thread that owns them.
                this.Dispatcher.Invoke(new Action(UpdateUI));
                //GC
                System.GC.Collect();
                //设置刷新频率
                Thread.Sleep(2000);
            }
        }
        //判断是否触发
        private void CheckIsTrigger()
        {
            //是否开启了检测
            if (IsOpenST && INSecurityEd)
            {
                // The mode comes from CheckingCheck. For example, with only the lid box checked
                // the mode is "SC" and only SSS.IsClosedStatus is tested. ACLineStatus 0 means the
                // AC line is off, so in "ALL" either condition fires the alarm.
                switch (SecurityByStr)
                {
                    case "AC":
                        //AC触发
                        if (SPS.ACLineStatus == 0) SongAndChangeStatus();
                        break;
                    case "SC":
                        //SC触发
                        if (SSS.IsClosedStatus == true) SongAndChangeStatus();
                        break;
                    case "ALL":
                        //全触发
                        if (SPS.ACLineStatus == 0 || SSS.IsClosedStatus == true) SongAndChangeStatus();
                        break;
                    default:
                        break;
                }
            }
        }

        //程序执行喇叭和功能关闭
        private void SongAndChangeStatus()
        {
            try
            {
                // The wave file is located relative to the executable's folder. The catch covers a
                // file that cannot be found or loaded when playback begins.
                SPlayer = new System.Media.SoundPlayer(AppDomain.CurrentDomain.BaseDirectory + "Resources/Audio/Audio.wav");
                SPlayer.PlayLooping();
            }
            catch (Exception)
            {
                MessageBox.Show("对不起、音频文件丢失！");
                StopThread();
            }
            finally
            {
                // The finally clears the trigger whether or not playback started, so the alarm
                // fires at most once per arming. Without it, PlayLooping would be restarted every
                // two seconds. Re-arming through the button sets the trigger again.
                INSecurityEd = false;
            }
        }
        //线程控制
        public void StartThread()
        {
            // The guard makes repeated calls harmless: the page load and each arming both call
            // this, but only one loop runs.
            if (!Site)
            {
                Site = true;
                tdWork = new Thread(Thread_Main);
                tdWork.IsBackground = true;
                tdWork.Start();
            }
        }
        //停止线程
        public void StopThread()
        {
            if (Site)
            {
                // The flag is cleared before the abort, so a loop that is still alive would also
                // stop at its next check.
                Site = false;
                if (tdWork.IsAlive) tdWork.Abort();
            }
        }
        //更新UI数据
        private void UpdateUI() {
            TB_AC.Text = "AC状态：" + SPS.GetACLineStatus();
            TB_BF.Text = "电池状态：" + SPS.GetBatteryFlag();
            TB_BLF.Text = "剩余电量：" + SPS.GetBatteryLifePercent();
            TB_BLT.Text = "使用剩余时间：" + SPS.GetBatteryLifeTime();
            TB_BFLT.Text = "充电剩余时间：" + SPS.GetBatteryFullLifeTime();
        }
        //检测勾选的CheckBox
        private bool CheckingCheck()
        {
            // The field is reset first so a stale mode cannot survive. For example, with both
            // boxes checked it becomes "AC" and then "ALL". With none checked it stays null and
            // false is returned.
            SecurityByStr = null;
            if (Convert.ToBoolean(CB_AC.IsChecked))
            {
                SecurityByStr = "AC";
            }
            if (Convert.ToBoolean(CB_SC.IsChecked))
            {
                if(string.IsNullOrEmpty(SecurityByStr)){
                    SecurityByStr = "SC";
                }else{
                    SecurityByStr = "ALL";
                }
            }
            //没有一个选择
            if (string.IsNullOrEmpty(SecurityByStr))
            {
                return false;
            }
            return true;
        }
        //增加checkbox锁定
        private void LockCheck()
        {
            CB_AC.IsEnabled = false;
            CB_SC.IsEnabled = false;
        }
        //增加checkbox解锁
        private void UnLockCheck()
        {
            CB_AC.IsEnabled = true;
            CB_SC.IsEnabled = true;
        }
        #endregion
        #region "按钮事件"
        private void Btn_Operation_Click(object sender, RoutedEventArgs e)
        {
            //此时关闭了安全保护功能
            if (IsOpenST)
            {
                //关闭音频
                if (SPlayer != null && SPlayer.IsLoadCompleted == true)
                {
                    SPlayer.Stop();
                    SPlayer.Dispose();
                    SPlayer = null;
                }
                //设置为关闭
                IsOpenST = false;
                //按钮
                Btn_Operation.Content = "打开";
                //解锁
                UnLockCheck();
            }
            else
            {
                //如果选择了CheckBox
                if (CheckingCheck())
                {
                    //开启触发事件
                    INSecurityEd = true;
                    // Both flags must be true for CheckIsTrigger to act. The worker thread reads
                    // them on its next pass, within about two seconds.
                    IsOpenST = true;
                    Btn_Operation.Content = "关闭";
                    //开启线程
                    StartThread();
                    //锁定
                    LockCheck();
                }
                else
                {
                    MessageBox.Show("您未选中任何的方式！");
                }
            }
        }

        /// <summary>
        /// Navigation goes through the owning window by page name.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ParentWindow.ChangeFrameContent("Page_SelectList");
        }
        #endregion
    }
}
