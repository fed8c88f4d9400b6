/*
 * Schedules a one-time shutdown, restart or logoff at a chosen time of day. Choosing an action in
 * cb_SelectType reads the hour, minute and second boxes into DT_Operation, locks those boxes and
 * starts a background thread; choosing the "NULL" entry unlocks them and stops the thread. Once a
 * second the thread recomputes the remaining seconds and shows them in txtb_Message through the
 * dispatcher. When none remain, it closes the main and list pages through ParentWindow and runs
 * the chosen action. The Site flag, shared by the UI thread and the worker, both starts and ends
 * the loop.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Threading;
using FLYFI.DevicePeer;
using FLYFI_BLL;
using MessageBox = System.Windows.MessageBox;

namespace FLYFI.OtherPage
{
    /// <summary>
    /// Page_WindowsShutdown.xaml 的交互逻辑
    /// </summary>
    public partial class Page_WindowsShutdown : System.Windows.Controls.Page
    {
        private Thread tdWork = null;

        private string SelectType = null;
        private DateTime DT_Operation;
        /// <summary>
        /// Remaining whole seconds until DT_Operation, written by the worker and formatted by
        /// showUI on the UI thread.
        /// </summary>
        private int ShowStr;

        /// <summary>
        /// ID is the value read back through SelectedValuePath and Name is the text shown; for the
        /// time lists both are the same two-digit number.
        /// </summary>
        private class ComboItem
        {
            public string ID { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// 获取或设置父窗口
        /// </summary>
        private MainWindow pw;
        public MainWindow ParentWindow
        {
            get
            {
                return pw;
            }
            set
            {
                pw = value;
            }
        }

        public Page_WindowsShutdown()
        {
            InitializeComponent();
            this.ComBoBox_Bind();
        }

        /// <summary>
        /// 绑定下拉列表
        /// </summary>
        private void ComBoBox_Bind()
        {
            // GetComboBoxList(23) gives the 24 hours 00 to 23, and GetComboBoxList(59) gives 00 to
            // 59, one list shared by minutes and seconds. Values are strings, so the default has
            // to be "00", not 0.
            this.cb_Hour.ItemsSource = this.GetComboBoxList(23);
            this.cb_Min.ItemsSource = this.cb_Sec.ItemsSource = this.GetComboBoxList(59);
            this.cb_Hour.DisplayMemberPath = this.cb_Min.DisplayMemberPath = this.cb_Sec.DisplayMemberPath = "Name";
            this.cb_Hour.SelectedValuePath = this.cb_Min.SelectedValuePath = this.cb_Sec.SelectedValuePath = "ID";
            this.cb_Hour.SelectedValue = this.cb_Min.SelectedValue = this.cb_Sec.SelectedValue = "00";

            this.cb_SelectType_Bind();
        }

        /// <summary>
        /// 下拉列表数据集
        /// </summary>
        /// <param name="maxNum"></param>
        /// <returns></returns>
        private IList<ComboItem> GetComboBoxList(int maxNum)
        {
            IList<ComboItem> list = new List<ComboItem>();
            for (int i = 0; i <= maxNum; i++)
            {
                // D2 pads to two digits, so 7 becomes "07" and the IDs join into a time string
                // such as "07:05:00" that DateTime.Parse accepts.
                list.Add(new ComboItem() { ID = String.Format("{0:D2}", i), Name = String.Format("{0:D2}", i) });
            }
            return list;
        }

        private void cb_SelectType_Bind()
        {
            IList<ComboItem> list = new List<ComboItem>();
            // ID "NULL" is the no-action entry: cb_SelectType_SelectionChanged stops the countdown
            // on it and starts the countdown on every other ID.
            list.Add(new ComboItem() { ID = "NULL", Name = "不选择" });
            list.Add(new ComboItem() { ID = "Shutdown", Name = "关机" });
            list.Add(new ComboItem() { ID = "Restart", Name = "重启" });
            list.Add(new ComboItem() { ID = "Logoff", Name = "注销" });

            this.cb_SelectType.ItemsSource = list;
            this.cb_SelectType.DisplayMemberPath = "Name";
            this.cb_SelectType.SelectedValuePath = "ID";
            this.cb_SelectType.SelectedValue = "NULL";
        }

        /// <summary>
        /// True unlocks the time boxes and hides the countdown; false captures the current
        /// selections as the action and the target time and locks the boxes so they cannot change
        /// under a running countdown.
        /// </summary>
        private void ChangeUI(bool IsEnable)
        {
            if (IsEnable == true)
            {
                this.txtb_Message.Visibility = Visibility.Hidden;
            }
            else
            {
                this.txtb_Message.Visibility = Visibility.Visible;
                this.SelectType = cb_SelectType.SelectedValue.ToString();
                string str = this.cb_Hour.SelectedValue.ToString() + ":"
                    + this.cb_Min.SelectedValue.ToString() + ":"
                    + this.cb_Sec.SelectedValue.ToString();
                // A bare time parses to that time on today's date, and a time already past moves
                // to tomorrow. For example, at 23:00 choosing 01:30:00 parses to 01:30 today,
                // which is earlier than now, so the target becomes 01:30 tomorrow.
                this.DT_Operation = DateTime.Parse(str);
                if (this.DT_Operation < DateTime.Now)
                    this.DT_Operation = this.DT_Operation.AddDays(1);
            }
            this.cb_Hour.IsEnabled = this.cb_Min.IsEnabled = this.cb_Sec.IsEnabled = IsEnable;
        }

        private void showUI()
        {
            // Splits the seconds without zero padding: 3725 gives 1 hour, 2 minutes and 5 seconds,
            // shown as "1:2:5".
            int hours = this.ShowStr / 3600;
            int min = this.ShowStr % 3600 / 60;
            int sec = this.ShowStr % 3600 % 60;

            this.txtb_Message.Text = hours + ":" + min + ":" + sec;

        }

        private void CaseStart()
        {
            // Closes the main and list pages first; false keeps the tray and the application
            // running. It then runs the action matching SelectType, and any other value runs none.
            this.ParentWindow.WindowsClosed(false);
            switch (SelectType) 
            { 
                case "Shutdown":
                    SYSTEM_WINDOWS_SHUTDOWN.Shutdown();
                    break;
                case "Restart":
                    SYSTEM_WINDOWS_SHUTDOWN.Restart();
                    break;
                case "Logoff":
                    SYSTEM_WINDOWS_SHUTDOWN.Logoff();
                    break;
            }

        }

        /// <summary>
        /// Runs on a background thread, once a second. The action fires once, on the first tick where
        /// the remaining time, rounded to whole seconds, is 0 or less.
        /// </summary>
        private void MianThread()
        {
            while (Site)
            {
                DateTime NowDT = DateTime.Now;
                // Convert.ToInt32 rounds to the nearest second: with 0.4 s left this gives 0 and
                // the action fires on this tick, while 0.6 s gives 1 and it waits one more tick.
                this.ShowStr = Convert.ToInt32(DT_Operation.Subtract(NowDT).TotalSeconds);

                if (this.ShowStr <= 0)
                {
                    //只执行一次
                    Site = false;
                    // Site is cleared before CaseStart, so this is the last pass of the loop, the
                    // action cannot run twice, and tdStart can start a fresh thread later.
                    this.CaseStart();
                }

                // The label belongs to the UI thread, so the update is marshalled there. It still
                // runs on the firing pass.
                this.Dispatcher.Invoke(new Action(showUI), null);


                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Set by tdStart before it starts the worker and cleared by tdStop or by the worker when
        /// it fires; tdStart starts a thread only while this is false.
        /// </summary>
        private bool Site = false;

        public void tdStart()
        {
            if (Site != true)
            {
                Site = true;
                this.tdWork = new Thread(new ThreadStart(MianThread));
                this.tdWork.IsBackground = true;
                this.tdWork.Start();
            }
        }

        public void tdStop()
        {
            if (Site == true)
            {
                Site = false;
                // Aborts a live thread at once instead of letting it notice the cleared flag after
                // its current one-second sleep.
                if (this.tdWork.IsAlive == true)
                    this.tdWork.Abort();
            }
            GC.Collect();
        }

        /// <summary>
        /// Choosing a different action while one is running calls ChangeUI(false) again, which
        /// re-reads SelectType and the target time; tdStart then does nothing, and the running loop
        /// uses the new values on its next pass.
        /// </summary>
        private void cb_SelectType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cb_SelectType.SelectedValue != null)
            {
                switch (cb_SelectType.SelectedValue.ToString())
                {
                    case "NULL":
                        this.ChangeUI(true);
                        tdStop();
                        break;
                    default:
                        this.ChangeUI(false);
                        tdStart();
                        break;
                }
            }

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Returns to the selection list page through the shared main window.
            this.ParentWindow.ChangeFrameContent("Page_SelectList");
        }
    }
}
