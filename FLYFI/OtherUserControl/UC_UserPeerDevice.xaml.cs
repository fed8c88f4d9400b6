/*
 * Shows one peer device, identified by its MAC address, as a button with a name letter, an icon, a
 * tooltip and a delay readout. On load, a short-lived thread builds the FLYFI_SHARE_CONNECTION for
 * the MAC off the UI thread, fills the UI through the dispatcher, and then starts a second thread
 * that refreshes the delay every three seconds. Clicking the button opens DevicePeerIcon on the
 * same FSC and redraws the control when the dialog closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Threading;
using FLYFI.DevicePeer;
using FLYFI_BLL;

namespace FLYFI.OtherUserControl
{
    /// <summary>
    /// UC_UserPeerDevice.xaml 的交互逻辑
    /// </summary>
    public partial class UC_UserPeerDevice : System.Windows.Controls.UserControl
    {
        public string UserMacAddress
        {
            get;
            set;
        }

        /// <summary>
        /// The last value from FLYFI_SHARE_CONNECTION.GetDelay, written by the delay thread and
        /// shown by InitializationDelay.
        /// </summary>
        public Int32 UserDelay
        {
            get;
            set;
        }

        /// <summary>
        /// Null until ThreadProperty builds it; Btn_UserControl is enabled only in
        /// InitializationUI, after FSC has been set.
        /// </summary>
        private FLYFI_SHARE_CONNECTION FSC = null;

        private Thread tdProperty = null;
        private Thread tdDelay = null;

        public UC_UserPeerDevice(string mac)
        {
            this.InitializeComponent();
            UserMacAddress = mac;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.tdProperty = new Thread(new ThreadStart(ThreadProperty));
            this.tdProperty.IsBackground = true;
            this.tdProperty.Start();


        }

        //控件移除时停止延迟线程，再次加载时由UserControl_Loaded重新开启
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (this.tdDelay != null && this.tdDelay.IsAlive == true) this.tdDelay.Abort();
        }

        private void ThreadProperty()
        {
            this.FSC = new FLYFI_SHARE_CONNECTION(UserMacAddress);

            // Dispatcher.Invoke waits for InitializationUI to finish, so tdDelay starts only after
            // the name, tooltip and icon are filled in.
            this.Dispatcher.Invoke(new Action(InitializationUI), null);
            
            this.tdDelay = new Thread(new ThreadStart(ThreadDelay));
            this.tdDelay.IsBackground = true;
            this.tdDelay.Start();

            GC.Collect();
            if (this.tdProperty.IsAlive == true) this.tdProperty.Abort();
        }

        private void ThreadDelay() 
        {
            while (true)
            {
                // The sleep comes first, so the first delay appears about three seconds after
                // load.
                Thread.Sleep(3000);

                UserDelay = FLYFI_SHARE_CONNECTION.GetDelay(FSC.UserIPAddress);

                try
                {
                    this.Dispatcher.Invoke(new Action(InitializationDelay), null);
                }
                catch (Exception)
                {
                    // An exception from Invoke or from InitializationDelay ends the polling loop
                    // instead of escaping the thread.
                    break;
                }
                finally
                {
                    GC.Collect();
                }


            }

            this.tdDelay.Abort();
        }

        private void InitializationUI()
        {
            if (string.IsNullOrEmpty(FSC.UserName) == false)
            {
                // Only the first letter is shown, upper-cased, so "user" becomes "U"; a null or
                // empty name leaves the current text and tooltip unchanged.
                this.TBl_UserName.Text = FSC.UserName.Substring(0, 1).ToUpper();
                TBl_UserName.ToolTip = FSC.UserName;
            }

            this.Btn_UserControl.ToolTip = "HostName: " + FSC.UserHostName
                            + "\nIP: " + FSC.UserIPAddress
                            + "\nMac: " + this.UserMacAddress;
            UpdateDeviceIcon();

            Btn_UserControl.IsEnabled = true;

        }

        private void InitializationDelay()
        {
            this.TBl_UserDelay.Text = UserDelay.ToString();
            this.TBl_UserDelay.ToolTip = "延迟:" + UserDelay.ToString();
        }

        private void UpdateDeviceIcon()
        {
            try
            {
                // UserImage is used as a resource key; a missing or null key makes FindResource
                // throw, and the generic "Icon" resource is shown instead.
                this.Img_UserImage.Source = (ImageSource)(this.FindResource(FSC.UserImage));
            }
            catch (Exception)
            {
                this.Img_UserImage.Source = (ImageSource)(this.FindResource("Icon"));
            }
        }

        private void Btn_UserControl_Click(object sender, RoutedEventArgs e)
        {
            DevicePeerIcon form = new DevicePeerIcon();
            form.FSC = FSC;
            form.ShowDialog();
            // Re-reads FSC after the modal dialog closes, so the name letter, tooltip and icon
            // show its current values.
            this.InitializationUI();
        }
    }
}
