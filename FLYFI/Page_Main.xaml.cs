/*
 * Serves as the main sharing page, wrapping one FLYFI_SHARE_ADMIN. On load it shows the stored
 * SSID and password and validates them, and the share button stays enabled only for valid input.
 * Starting the share writes the fields into myApp and calls StartShare, which reports failure
 * through a ref message. On success a background thread polls the connected MAC list every five
 * seconds. The list is marshalled to UpdateDisplay, which reconciles panelConnections with it.
 * Stopping, and the Closed call at shutdown, reverse this: stop the thread, stop sharing and any
 * strengthening; Closed then also saves the configuration.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Threading;
using FLYFI.OtherUserControl;
using System.Windows.Threading;

namespace FLYFI
{
    /// <summary>
    /// Page_Main.xaml 的交互逻辑
    /// </summary>
    public partial class Page_Main : Page
    {
        //主窗体传递
        private MainWindow parentWindow = null;
        public MainWindow ParentWindow { get { return parentWindow; } set { parentWindow = value; } }
        //客户端改变线程
        private System.Threading.Thread threadUpdateUI = null; 
        //共享程序
        private FLYFI_BLL.FLYFI_SHARE_ADMIN myApp = null; 
        //判断线程是否在运行的变量
        private bool Site = false; 
        //异步
        private delegate void updateDisplay(List<string> List);

        public Page_Main()
        {
            InitializeComponent();
            // Created in the constructor so Page_Loaded can read the saved SSID and password right
            // away.
            myApp = new FLYFI_BLL.FLYFI_SHARE_ADMIN();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            //初始化主界面
            txtSSID.Text = myApp.ShareSSID;
            // Setting these fields raises the change events, and the explicit check below also
            // covers fields whose values did not change.
            txtPassword.Password = myApp.SharePassword;
            //检测WIFI和密码
            CheckSSIDPsw();
        }
        /// <summary>
        /// 关闭时执行
        /// </summary>
        public void Closed()
        {
            //线程停止
            tdStop();
            //共享停止
            myApp.StopShare();
            //增强停止，恢复电源计划
            if (myApp.IsStrengthen == true) myApp.StopStrengthen();
            //保存共享配置
            myApp.SaveShare();
        }
        //打开关闭共享
        private void btn_SharOperation_Click(object sender, RoutedEventArgs e)
        {
            //如果已经打开就执行
            if (myApp.IsShar)
            {
                //停止线程
                tdStop();
                //共享停止
                myApp.StopShare();
                //替换按钮
                txtSSID.IsEnabled = true;
                // The inputs are unlocked only when sharing stops, so the values StartShare used
                // cannot be edited while it runs.
                txtPassword.IsEnabled = true;
                btn_SharOperation.Content = "开";
                //是否打开增强
                if (myApp.IsStrengthen == true)
                {
                    myApp.StopStrengthen();
                    btn_StrengthenOperation.Content = "增";
                }
                // Strengthening is only offered while sharing: it is disabled here and enabled
                // again after a successful start.
                btn_StrengthenOperation.IsEnabled = false;
                ParentWindow.AppMessgaeLine.Text = "就绪";
                ParentWindow.img_ShareStatus.Visibility = Visibility.Hidden;
            }
            else
            {
                //保存SSID
                myApp.ShareSSID = txtSSID.Text;
                //保存密码
                myApp.SharePassword = txtPassword.Password;
                //错误消息
                string tempService = null;
                //开启
                if (myApp.StartShare(ref tempService))
                {
                    //开启线程
                    tdStart();
                    //替换按钮
                    txtSSID.IsEnabled = false;
                    txtPassword.IsEnabled = false;
                    // Only after StartShare returns true does the UI switch to the sharing state.
                    // On failure, tempService holds the message that is shown instead.
                    btn_SharOperation.Content = "关";
                    btn_StrengthenOperation.IsEnabled = true;
                    ParentWindow.AppMessgaeLine.Text = "共享中...";
                    ParentWindow.img_ShareStatus.Visibility = Visibility.Visible;
                }
                else
                {
                    //错误提示
                    System.Windows.MessageBox.Show(tempService, "FLYFI消息");
                }
            }
        }

        private void Btn_ToPagSelectList_Click(object sender, RoutedEventArgs e)
        {
            ParentWindow.ChangeFrameContent("Page_SelectList");
        }

        private void btn_StrengthenOperation_Click(object sender, RoutedEventArgs e)
        {
            //是否已经在运行
            if (myApp.IsStrengthen)
            {
                //停止
                myApp.StopStrengthen();
                //替换按钮
                btn_StrengthenOperation.Content = "增";
            }
            else
            {
                //开启
                myApp.StartStrengthen();
                //替换按钮
                btn_StrengthenOperation.Content = "减";
            }
        }

        private void btn_OpenNetworkCenter_Click(object sender, RoutedEventArgs e)
        {
            // Delegates directly to myApp and does not touch page state.
            myApp.OpenNetworkCenter();
        }

        #region "客户端检测线程方法"
        //线程异步调用
        private void UpdateUIThread()
        {
            // Site is checked on each pass, so tdStop clearing it ends the loop after the current
            // sleep.
            while (Site)
            {
                // The list is fetched on the worker thread, so a slow query does not freeze the
                // UI.
                List<string> macList = myApp.GetShareMacList();
                // Invoke blocks until UpdateDisplay finishes. The list is passed as the single
                // element of the argument array to match the updateDisplay delegate.
                this.Dispatcher.Invoke(new updateDisplay(UpdateDisplay), new object[] { macList });
                //GC
                System.GC.Collect();
                //设置刷新频率
                Thread.Sleep(5000);
            }
        }
        //线程执行代码
        private void UpdateDisplay(List<string> macList)
        {
            //增加
            foreach (string peer in macList)
            {
                // Matching ignores case. For example, a panel entry "AA-BB" matches the polled
                // "aa-bb", so no duplicate control is added.
                if (!isPeerAlreadyConnected(peer))
                {
                    panelConnections.Children.Add(new UC_UserPeerDevice(peer));
                }
            }
            //删除
            removeDisconnectedPeers(macList);
        }
        //判断是否存在
        private bool isPeerAlreadyConnected(string peer)
        {
            // Only UC_UserPeerDevice children count, so any other element in the panel is ignored.
            foreach (var child in panelConnections.Children)
            {
                UC_UserPeerDevice uc = child as UC_UserPeerDevice;
                if (uc != null)
                {
                    if (uc.UserMacAddress.ToLowerInvariant() == peer.ToLowerInvariant())
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        //判断是否改写
        private void removeDisconnectedPeers(List<string> MacList)
        {
            // Stale controls are collected first and removed afterwards, because removing from
            // Children while enumerating it would break the enumeration.
            List<UC_UserPeerDevice> disconnectedPeers = new List<UC_UserPeerDevice>();
            //判断存储
            foreach (var child in panelConnections.Children)
            {
                UC_UserPeerDevice uc = child as UC_UserPeerDevice;
                if (uc != null)
                {
                    bool foundPeer = false;
                    foreach (string peer in MacList)
                    {
                        // This uses the same case-insensitive comparison as
                        // isPeerAlreadyConnected, so the add and remove passes agree on identity.
                        if (peer.ToLowerInvariant() == uc.UserMacAddress.ToLowerInvariant())
                        {
                            foundPeer = true;
                            break;
                        }
                    }
                    if (!foundPeer)
                    {
                        disconnectedPeers.Add(uc);
                    }
                }
            }
            //处理加载的线程元素
            foreach (UC_UserPeerDevice uc in disconnectedPeers)
            {
                panelConnections.Children.Remove(uc);
            }
        }
        //开启线程
        public void tdStart()
        {
            // The guard prevents a second polling thread if sharing is started again while one is
            // still flagged as running.
            if (!Site)
            {
                Site = true;
                threadUpdateUI = new Thread(UpdateUIThread);
                threadUpdateUI.IsBackground = true;
                threadUpdateUI.Start();
            }
        }
        //关闭线程
        public void tdStop()
        {
            // The panel is cleared first so device entries disappear even when no thread is
            // running. Exceptions are swallowed so the thread-stop steps that follow still run.
            try
            {
                //删除当前连接设备
                panelConnections.Children.Clear();
            }
            catch (Exception)
            { }
            //结束线程
            if (Site)
            {
                // The flag is cleared before the abort, so a still-running loop would also exit at
                // its next check.
                Site = false;
                if (threadUpdateUI.IsAlive) threadUpdateUI.Abort();
            }
            System.GC.Collect();
        }
        #endregion

        #region "WIFI名和密码检测"
        /// <summary>
        /// The share button starts disabled and is enabled only when the SSID is non-empty and the
        /// password has at least 8 characters. For example, SSID "home" with a 7-character password
        /// shows a cross and keeps the button off. With an empty SSID, the password icon is left
        /// unchanged.
        /// </summary>
        private void CheckSSIDPsw()
        {
            //关闭按钮等待
            btn_SharOperation.IsEnabled = false;
            //检测名字
            if (string.IsNullOrEmpty(txtSSID.Text))
            {
                //没输入？叉
                Img_CheckSSID.Source = new BitmapImage(new Uri(@"/FLYFI;component/Resources/Image/ISError.png", UriKind.Relative));
            }
            else
            {
                //有就勾
                Img_CheckSSID.Source = new BitmapImage(new Uri(@"/FLYFI;component/Resources/Image/ISOk.png", UriKind.Relative));
                //密码
                if (string.IsNullOrEmpty(txtPassword.Password) || txtPassword.Password.Length < 8)
                {
                    //没输入？叉
                    Img_CheckPsw.Source = new BitmapImage(new Uri(@"/FLYFI;component/Resources/Image/ISError.png", UriKind.Relative));
                }
                else
                {
                    //有就勾
                    Img_CheckPsw.Source = new BitmapImage(new Uri(@"/FLYFI;component/Resources/Image/ISOk.png", UriKind.Relative));
                    //开启按钮
                    btn_SharOperation.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Every SSID or password edit re-runs the check, so the button's state always follows the
        /// current input.
        /// </summary>
        private void txtSSID_TextChanged(object sender, TextChangedEventArgs e)
        {
            CheckSSIDPsw();
        }

        private void txtPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            CheckSSIDPsw();
        }
        #endregion
    }
}
