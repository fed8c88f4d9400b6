/*
 * Serves as the start-up splash page. When loaded, it writes the notice text into txtB_Copyright
 * and starts a background thread. That thread waits 2.5 seconds, then marshals Target onto the UI
 * thread. Target restyles the owning window's footer, body and title bar, reveals Btn_ToMain and
 * navigates to Page_Main. ParentWindow must be set before Loaded fires, because Target uses it
 * without a check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Threading;
using System.Drawing;

namespace FLYFI
{
    /// <summary>
    /// Page_ApplicationLoading.xaml 的交互逻辑
    /// </summary>
    public partial class Page_ApplicationLoading : Page
    {
        //主窗体接收
        private MainWindow parentWindow = null; 
        public MainWindow ParentWindow { get { return parentWindow; } set { parentWindow = value; } }
        private System.Threading.Thread tdWork = null;
        public Page_ApplicationLoading()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The text is added before the thread starts, so the notice is shown during the whole
        /// wait.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            //显示版权
            ShowCopyright();
            // 开启线程 
            tdWork = new Thread(NavigationToFrame);
            // As a background thread, it does not keep the process alive if the window closes
            // during the wait.
            tdWork.IsBackground = true;
            tdWork.Start();
        }
        //显示版权信息
        private void ShowCopyright() {
            // Each paragraph is a Run separated by LineBreak inlines. The doubled break before the
            // last Run leaves a blank line above the status message.
            this.txtB_Copyright.Inlines.Add(new Run() { Text = "    本程序由ALLARIO开发，版权所有Copyright ©  2013. 通过国际ISO9001国际质量体系验证、此应用程序为用户提供笔记本无线网络共享以及笔记本常用小功能。" });
            this.txtB_Copyright.Inlines.Add(new LineBreak());
            this.txtB_Copyright.Inlines.Add(new Run() { Text = "    警告：本计算机程序受著作权法和国际条约保护。如未经授权而擅自复制或传播本程序（或其中任何部分），将受到严厉的民事和刑事制裁，并将在法律许可的最大限度内受到起诉。" });
            this.txtB_Copyright.Inlines.Add(new LineBreak());
            this.txtB_Copyright.Inlines.Add(new LineBreak());
            this.txtB_Copyright.Inlines.Add(new Run() { Text = "    程序正在初始化、等待进入主界面 · · ·" });
        }
        //转换到主界面线程
        private void NavigationToFrame()
        {
            //等待
            System.Threading.Thread.Sleep(2500);
            //调用定义方法
            this.Dispatcher.Invoke(new Action(Target));
            // GC清理
            System.GC.Collect();
            //关闭线程
            if (tdWork.IsAlive) tdWork.Abort();
        }
        /// <summary>
        /// Runs on the UI thread through Dispatcher.Invoke, which makes it safe to change the
        /// parent window's controls here.
        /// </summary>
        private void Target() {
            //转换主窗口状态
            ParentWindow.AppMessgaeLine.Text = "运行中...";
            System.Windows.Media.Color tColor = new System.Windows.Media.Color();
            // The channels are set on the scRGB scale from 0 to 1, so this is black at 75 percent
            // opacity for the footer.
            tColor.ScA = 0.75F; tColor.ScB = 0.0F; tColor.ScG = 0.0F; tColor.ScR = 0.0F;
            ParentWindow.Grid_Foot.Background = new System.Windows.Media.SolidColorBrush(tColor);
            // Color is a struct and the brush keeps its own copy, so lowering alpha to 0.5 here
            // affects only the second brush, not the footer's.
            tColor.ScA = 0.5F;
            ParentWindow.Grid_Default.Background = new System.Windows.Media.SolidColorBrush(tColor);
            ParentWindow.Grid_Title.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            ParentWindow.Btn_ToMain.Visibility = Visibility.Visible;
            // Navigation comes last, after the main window's chrome has been switched to its
            // running style.
            ParentWindow.ChangeFrameContent("Page_Main");
        }
    }
}
