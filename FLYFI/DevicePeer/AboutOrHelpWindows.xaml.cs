using System.Reflection;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
namespace FLYFI.DevicePeer
{
    /// <summary>
    /// Interaction logic for AboutOrHelpWindows.xaml
    /// </summary>
    public partial class AboutOrHelpWindows : Window
    {

        public AboutOrHelpWindows(bool IsVersionAbout)
        {
            // Must run before the assignments below, because the named text blocks are created by
            // the XAML load and are null until then.
            InitializeComponent();
            txtB_Title.Text = AssemblyTitle;
            txtB_Copyright.Text = AssemblyCopyright;
            txtB_Version.Text = string.Format("版本 {0}", AssemblyVersion);
            txtB_CompanyName.Text = AssemblyCompany;
            txtB_Description.Text = AssemblyDescription;
            // True shows the release notes and false shows the usage steps; both fill the same
            // text block and set the heading above it.
            if (IsVersionAbout)
            {
                VersionAbout();
            }else
            {
                UserHelp();
            }
        }

        private void VersionAbout()
        {
            // Each entry is a Run followed by a LineBreak, except the last one, so the block ends
            // without a trailing empty line.
            txtB_AboutOrHelp.Text = "关于版本：";
            txtB_VersionAbout.Inlines.Add(new Run() { Text = "1.透明版，全部采用透明元素。" });
            txtB_VersionAbout.Inlines.Add(new LineBreak());
            txtB_VersionAbout.Inlines.Add(new Run() { Text = "2.优化后台查询语句。" });
            txtB_VersionAbout.Inlines.Add(new LineBreak());
            txtB_VersionAbout.Inlines.Add(new Run() { Text = "3.解决上版本出现关闭程序后还在后台运行。" });
            txtB_VersionAbout.Inlines.Add(new LineBreak());
            txtB_VersionAbout.Inlines.Add(new Run() { Text = "4.解决重复进入小功能界面，界面数据重复加载。" });
            txtB_VersionAbout.Inlines.Add(new LineBreak());
            txtB_VersionAbout.Inlines.Add(new Run() { Text = "5.解决由于查询死锁引起的网卡不兼容导致重启。" });
            txtB_VersionAbout.Inlines.Add(new LineBreak());
            txtB_VersionAbout.Inlines.Add(new Run() { Text = "6.增加电脑抑制休眠功能。" });
            txtB_VersionAbout.Inlines.Add(new LineBreak());
            txtB_VersionAbout.Inlines.Add(new Run() { Text = "7.界面全部重做，添加透明主题。" });
            txtB_VersionAbout.Inlines.Add(new LineBreak());
            txtB_VersionAbout.Inlines.Add(new Run() { Text = "8.增加程序“关于”界面。" });
            txtB_VersionAbout.Inlines.Add(new LineBreak());
            txtB_VersionAbout.Inlines.Add(new Run() { Text = "9.连接设备中增加魅族设备图标。" });
            txtB_VersionAbout.Inlines.Add(new LineBreak());
            txtB_VersionAbout.Inlines.Add(new Run() { Text = "10.增加“帮助”界面。" });
            txtB_VersionAbout.Inlines.Add(new LineBreak());
            txtB_VersionAbout.Inlines.Add(new Run() { Text = "11.增加托盘“帮助”选项。" });
            txtB_VersionAbout.Inlines.Add(new LineBreak());
            txtB_VersionAbout.Inlines.Add(new Run() { Text = "12.优化软件“退出”策略，释放程序资源，同时解决定时关机冲突引起的软件意外停止。" });
        }
        /// <summary>
        /// Appends the usage steps in the same Run and LineBreak pattern as VersionAbout, ending
        /// with a closing note that has no break after it.
        /// </summary>
        private void UserHelp()
        {
            txtB_AboutOrHelp.Text = "使用帮助：";
            txtB_VersionAbout.Inlines.Add(new Run() { Text = "1.需管理员方式启动应用程序。" });
            txtB_VersionAbout.Inlines.Add(new LineBreak());
            txtB_VersionAbout.Inlines.Add(new Run() { Text = "2.点击“开”按钮，打开无线共享。" });
            txtB_VersionAbout.Inlines.Add(new LineBreak());
            txtB_VersionAbout.Inlines.Add(new Run() { Text = "3.点击“配”按钮，打开“网络链接”界面。" });
            txtB_VersionAbout.Inlines.Add(new LineBreak());
            txtB_VersionAbout.Inlines.Add(new Run() { Text = "4.选择您已链接网络的网卡图标-鼠标右击-属性-共享-勾选“允许其他网络用户通过此计算机的Internet连接来连接”。" });
            txtB_VersionAbout.Inlines.Add(new LineBreak());
            txtB_VersionAbout.Inlines.Add(new Run() { Text = "5.在下拉选项中选择在第2步操作后新增加的“虚拟网卡”（可重复执行第2步查看）标识。" });
            txtB_VersionAbout.Inlines.Add(new LineBreak());
            txtB_VersionAbout.Inlines.Add(new Run() { Text = "6.回到程序主界面，重新“开”、“关”一次无线共享，即可正常使用。" });
            txtB_VersionAbout.Inlines.Add(new LineBreak());
            txtB_VersionAbout.Inlines.Add(new Run() { Text = "7.点击用户图标可修改用户名称或图标。" });
            txtB_VersionAbout.Inlines.Add(new LineBreak());
            txtB_VersionAbout.Inlines.Add(new Run() { Text = "8.点击“小”可打开“小软件”集合；可在列表中执行您的操作。" });
            txtB_VersionAbout.Inlines.Add(new LineBreak());
            txtB_VersionAbout.Inlines.Add(new Run() { Text = "注：配置网络只需一次，以后则只需“开”、“关”无线共享；如果出现“网卡端口占用”，则请暂时关闭第4步中的共享，而后开启即可。" });

        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// DragMove only works while the left mouse button is held down, which is true here because
        /// it runs from the press handler; it returns when the button is released.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        #region 程序集属性访问器
        public string AssemblyTitle
        {
            get
            {
                // Takes the first title attribute found on the assembly that contains this
                // window's code.
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                if (attributes.Length > 0)
                {
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    // An empty title is treated as missing and falls through to the file-name
                    // fallback below.
                    if (titleAttribute.Title != "")
                    {
                        return titleAttribute.Title;
                    }
                }
                // CodeBase is a URI to the assembly file; the call strips the folders and the
                // extension, so a code base ending in /FLYFI.exe yields FLYFI.
                return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        public string AssemblyVersion
        {
            get
            {
                // Reads the version from the assembly name, which ToString renders as dotted
                // components, for example 1.0.0.0.
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        public string AssemblyDescription
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                // With no description attribute, an empty string is returned and the text block
                // stays blank instead of showing a placeholder.
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }

        public string AssemblyProduct
        {
            get
            {
                // Follows the same pattern as the other attribute getters: the first attribute
                // wins, and none yields an empty string.
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        public string AssemblyCopyright
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }

        public string AssemblyCompany
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }
        #endregion
    }
}
