/*
 * Hosts the application's main window: it refuses to start a second copy, puts an icon with a
 * right-click menu in the system tray, and swaps five pages, built once, in and out of the
 * FM_Content frame by name. Each page gets this window as ParentWindow so it can call
 * ChangeFrameContent or WindowsClosed back. Minimizing hides the window and pauses the main page's
 * worker with tdStop, and reopening from the tray resumes it with tdStart before showing the
 * window. Closing, from the title bar or the tray menu, runs WindowsClosed(true), which closes the
 * main and list pages, removes the tray icon and shuts the application down.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Drawing;
using System.Windows.Forms;

using System.Timers;
using FLYFI.DevicePeer;
using System.Diagnostics;

using GifImageLib;
using FLYFI_BLL;
using MessageBox = System.Windows.MessageBox;
using FLYFI.OtherPage;

namespace FLYFI
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {  
        WPFNotifyIcon trayIcon;

        #region  程序页面对象
        
        /// <summary>
        /// Each page is created once in InitializationPage and reused, so switching pages keeps a
        /// page's state instead of building a new one.
        /// </summary>
        private Page_Main Pag_Main { get; set; }
        private Page_ApplicationLoading Pag_ApplicationLoading { get; set; }
        private Page_Security Pag_Security { get; set; }
        private Page_SelectList Pag_SelectList { get; set; }
        private Page_WindowsShutdown Pag_WindowsShutdown { get; set; }
        #endregion

        /// <summary>
        /// InitializationPage sets its source and its 14 by 12 size, starts it hidden and adds it
        /// to SP_img_ShareStatus.
        /// </summary>
        public GifImageLib.GifImage img_ShareStatus = new GifImageLib.GifImage();
    
        public MainWindow()
        {
            this.InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //判断程序是否有重复运行的，有则退出
            string sProcessName = Process.GetCurrentProcess().ProcessName;
            // Matching is by process name, so any running process with the same executable name
            // counts as a copy; with more than one match this instance shows the message and shuts
            // down without building the tray or the pages.
            if (Process.GetProcessesByName(sProcessName).Length > 1)
            {
                MessageBox.Show("FLYFI无线网络共享程序已经运行！", "启动消息");
                System.Windows.Application.Current.Shutdown();
            }
            else
            {
                // InitializationPage must run before ChangeFrameContent, because until then every
                // page field is null and the frame would be given null content.
                this.Closed += new EventHandler(Window_Closed);
                this.StateChanged += new EventHandler(Window_StateChanged);

                this.NotifyIconMain();
                this.InitializationPage();
                this.ChangeFrameContent("Page_ApplicationLoading");
            }
        }

        /// <summary>
        /// 改变内容框中显示的用户页面
        /// </summary>
        /// <param name="PageName"></param>
        public void ChangeFrameContent(String PageName)
        {
            //清理以前的资源
            this.FM_Content.Resources.Clear();

            switch (PageName)
            {
                case "Page_Main":
                    this.FM_Content.Content = Pag_Main;
                    break;

                case "Page_ApplicationLoading":
                    this.FM_Content.Content = Pag_ApplicationLoading;
                    break;

                case "Page_Security":
                    this.FM_Content.Content = Pag_Security;
                    break;

                case "Page_SelectList":
                    this.FM_Content.Content = Pag_SelectList;
                    break;

                case "Page_WindowsShutdown":
                    this.FM_Content.Content = Pag_WindowsShutdown;
                    break;

                default:
                    this.FM_Content.Content = Pag_ApplicationLoading;
                    break;
            }

            // Btn_ToMain leads back to the main page, so it is hidden on the main and loading
            // pages and shown for every other name passed in, including an unknown name that fell
            // back to the loading page.
            if (PageName == "Page_Main" || PageName == "Page_ApplicationLoading")
            {
                this.Btn_ToMain.Visibility = Visibility.Hidden;
            }
            else
            {
                this.Btn_ToMain.Visibility = Visibility.Visible;
            }
        }


        /// <summary>
        /// 初始化本地应用程序页面
        /// </summary>
        private void InitializationPage()
        {
            //设置图片
            this.img_ShareStatus.Source = "/FLYFI;component/Resources/Image/Status.gif";
            this.img_ShareStatus.Width = 14;
            this.img_ShareStatus.Height = 12;
            this.img_ShareStatus.Visibility = Visibility.Hidden;
            this.SP_img_ShareStatus.Children.Add(img_ShareStatus);


            // ParentWindow lets a page call back into this window; Page_WindowsShutdown, for
            // example, uses it to switch to the list page and to call WindowsClosed(false).
            this.Pag_Main = new Page_Main();
            this.Pag_Main.ParentWindow = this;

            this.Pag_ApplicationLoading = new Page_ApplicationLoading();
            this.Pag_ApplicationLoading.ParentWindow = this;

            this.Pag_SelectList = new FLYFI.OtherPage.Page_SelectList();
            this.Pag_SelectList.ParentWindow = this;

            this.Pag_Security = new FLYFI.OtherPage.Page_Security();
            this.Pag_Security.ParentWindow = this;

            this.Pag_WindowsShutdown = new Page_WindowsShutdown();
            this.Pag_WindowsShutdown.ParentWindow = this;
        }

        /// <summary>
        /// 鼠标拖动事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove moves the window while the left button stays down, and it is only valid
            // from a left-button-down handler such as this one.
            this.DragMove();
        }

        /*
         *
         *标题栏按钮点击事件
         */

        private void Btn_Title_Help_Click(object sender, RoutedEventArgs e)
        {
            // Reuses the tray menu's help handler, so the title bar button and the tray item open
            // the same help window.
            TrayIcon_Menu_Help(sender, e);
        }

        private void Btn_Title_Exit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Btn_Title_Min_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
            this.Hide();
            base.OnActivated(e);

            // Pauses the main page's worker while the window is hidden; trayIcon_DoubleClick
            // starts it again with tdStart.
            this.Pag_Main.tdStop();

        }

        private void Btn_ToMain_Click(object sender, RoutedEventArgs e)
        {
            ChangeFrameContent("Page_Main");
        }
        /*
         *
         *系统托盘部分
         */

        /// <summary>
        /// 初始化系统托盘
        /// </summary>
        private void NotifyIconMain()
        {
            // The icon is found beside the executable, whatever the current directory is.
            Icon appIcon = new Icon(AppDomain.CurrentDomain.BaseDirectory + "Resources/Icon/Icon.ico");
            //将图标和托盘程序关联起来
            trayIcon = new WPFNotifyIcon();
            trayIcon.Icon = appIcon;
            //打开托盘图标
            trayIcon.Show();
            //设置托盘气泡提示信息
            trayIcon.Text = "FLYFI无线网络共享";
            //双击托盘
            trayIcon.DoubleClick += new EventHandler(this.trayIcon_DoubleClick);

            // 创建 菜单窗体对象
            ContextMenuStrip menu_NotifyIcon = new ContextMenuStrip();

            // Label-only item with no click handler, so choosing it does nothing.
            menu_NotifyIcon.Items.Add("SELECTING", null, null);
            menu_NotifyIcon.Items.Add(new ToolStripSeparator());
            // Shares the double-click handler, so it also restarts the main page's worker before
            // showing the window.
            menu_NotifyIcon.Items.Add("打开", null, new EventHandler(this.trayIcon_DoubleClick));
            menu_NotifyIcon.Items.Add("关于", null, new EventHandler(this.TrayIcon_Menu_About));
            menu_NotifyIcon.Items.Add("帮助", null, new EventHandler(this.TrayIcon_Menu_Help));
            menu_NotifyIcon.Items.Add(new ToolStripSeparator());
            // Exit goes through Close, so it takes the same path as the title bar exit button: the
            // Closed event runs WindowsClosed(true).
            menu_NotifyIcon.Items.Add("退出", null, new EventHandler(this.Window_Exit));
            // 设置图标的 上下文菜单 为我们创建的右键菜单
            trayIcon.ContextMenuStrip = menu_NotifyIcon;
        }

        /******************************************************
         * 
         * 系统托盘的事件
         *  1.双击事件                                    （打开主界面）
         *  2.右击的 打开，关于，帮助，退出 菜单事件
         ******************************************************/

        /// <summary>
        /// 托盘图标双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trayIcon_DoubleClick(object sender, EventArgs e)
        {
            // Pairs with the tdStop call in Btn_Title_Min_Click, which stops the worker when the
            // window is hidden.
            Pag_Main.tdStart();
            this.Show();
            //如果处于最小化状态，则恢复默认大小，否侧不做改变
            this.WindowState = System.Windows.WindowState.Normal;
            //获得焦点
            this.Activate();
        }

        private void TrayIcon_Menu_About(object sender, EventArgs e)
        {
            // true opens the about view and false the help view, matching the menu items that call
            // these two handlers.
            new AboutOrHelpWindows(true).Show();
        }

        private void TrayIcon_Menu_Help(object sender, EventArgs e)
        {
            new AboutOrHelpWindows(false).Show();
        }

        private void Window_Exit(object sender, EventArgs e)
        {
            this.Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            this.WindowsClosed(true);

        }

        /// <summary>
        /// Only the main and list pages have Closed called. True, passed when the window itself
        /// closes, also removes the tray icon and shuts the application down; Page_WindowsShutdown
        /// passes false before its shutdown, restart or logoff action, so the window and tray stay
        /// in place.
        /// </summary>
        public void WindowsClosed(bool IsMainWindows)
        {
            Pag_Main.Closed();
            Pag_SelectList.Closed();

            if (IsMainWindows == true)
            {
                trayIcon.Hide();
                trayIcon.Dispose();
                System.Windows.Application.Current.Shutdown();
            }
        }



        private void Window_StateChanged(object sender, EventArgs e)
        {
            if (this.WindowState == System.Windows.WindowState.Minimized)
            {  //判断是否最小化，是则隐藏任务栏图标，可用于程序最小化到右下角托盘
                this.ShowInTaskbar = false;
            }
            else
            {
                // Any state other than minimized, normal or maximized, brings the taskbar button
                // back.
                this.ShowInTaskbar = true;
            }

        }
    }
}
