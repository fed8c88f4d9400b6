/*
 * Lets the user change the display name and icon of one connection record. On load it copies the
 * record's name, MAC, IP and host into the UI, resolves an icon resource key, and binds a fixed
 * list of icon keys to a combo box. Choosing an item updates the preview from window resources.
 * Confirming writes the name and key back to the record and calls its save method. The FSC
 * property must be set before the window loads, because the load handler dereferences it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FLYFI.DevicePeer
{
    /// <summary>
    /// Interaction logic for DevicePeerIcon.xaml
    /// </summary>
    public partial class DevicePeerIcon : Window
    {
        //下拉项类，配合combox的值绑定使用
        #region ComboItem类
        class ComboItem
        {
            string _imageSource;

            public string ImageSource
            {
                get { return _imageSource; }
                set { _imageSource = value; }
            }
            string _imageName;

            public string ImageName
            {
                get { return _imageName; }
                set { _imageName = value; }
            } 
        }
        #endregion

        /// <summary>
        /// The record being edited; it is read on load and written on confirm.
        /// </summary>
        public FLYFI_BLL.FLYFI_SHARE_CONNECTION FSC { get; set; }
        /// <summary>
        /// Resource key of the icon currently previewed and later saved; it stays null until
        /// InitializationUI runs.
        /// </summary>
        string ImageURL = null;

        public DevicePeerIcon()
        {
            InitializeComponent();
        }

        #region 事件
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // Order matters: InitializationUI sets a default key first, then the binding selects
            // the stored key, and its selection-change handler re-applies the same icon.
            InitializationUI();
            ComboBox_Bind();
        }
        #endregion

        #region 方法
        /// <summary>
        /// 更新图片
        /// </summary>
        private void UpdateDeviceIcon()
        {
            try
            {
                // ImageURL is used as a resource key; a missing key or a non-image resource
                // throws, and the empty catch keeps the previous picture.
                img_Icon.Source = (System.Windows.Media.ImageSource)FindResource(ImageURL);
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// 初始化界面
        /// </summary>
        private void InitializationUI()
        {
            // Both name fields get the stored name, but only txt_Name is read back on confirm.
            txt_Name.Text = txtb_Name.Text = FSC.UserName;
            txtb_Mac.Text = FSC.UserMacAddress;
            txtb_IP.Text = FSC.UserIPAddress;
            txtb_Host.Text = FSC.UserHostName;

            // A null or empty stored icon falls back to the Icon key, which is also the first
            // combo entry.
            if (string.IsNullOrEmpty(FSC.UserImage))
            {
                ImageURL = "Icon";
            }else
            {
                ImageURL = FSC.UserImage;
            }
            UpdateDeviceIcon();
        }
        /// <summary>
        /// 绑定Combox数据源
        /// </summary>
        public void ComboBox_Bind()
        {
            IList<ComboItem> list = new List<ComboItem>();
            // Source and display name are identical; the source is the resource key later passed
            // to FindResource.
            list.Add(new ComboItem() { ImageSource = "Icon", ImageName = "Icon" });
            list.Add(new ComboItem() { ImageSource = "Android", ImageName = "Android" });
            list.Add(new ComboItem() { ImageSource = "Calculator", ImageName = "Calculator" });
            list.Add(new ComboItem() { ImageSource = "Camera", ImageName = "Camera" });
            list.Add(new ComboItem() { ImageSource = "Enticement", ImageName = "Enticement" });
            list.Add(new ComboItem() { ImageSource = "Gear", ImageName = "Gear" });
            list.Add(new ComboItem() { ImageSource = "Globe", ImageName = "Globe" });
            list.Add(new ComboItem() { ImageSource = "Hyperlink", ImageName = "Hyperlink" });
            list.Add(new ComboItem() { ImageSource = "MEIZU", ImageName = "MEIZU" });
            list.Add(new ComboItem() { ImageSource = "Monitor", ImageName = "Monitor" });
            list.Add(new ComboItem() { ImageSource = "PS", ImageName = "PS" });
            list.Add(new ComboItem() { ImageSource = "Telephone", ImageName = "Telephone" });
            list.Add(new ComboItem() { ImageSource = "Zune", ImageName = "Zune" });
            cb_Image.ItemsSource = list;
            cb_Image.DisplayMemberPath = "ImageName";
            cb_Image.SelectedValuePath = "ImageSource";
            // Selects the entry whose key matches the stored icon; a null or unlisted value leaves
            // nothing selected, so the preview stays as InitializationUI set it.
            cb_Image.SelectedValue = FSC.UserImage;
        }
        #endregion

        #region 页面事件相关
        private void cb_Image_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedValue is null when nothing matches or the selection is cleared; skipping
            // that case keeps the last chosen key.
            if (cb_Image.SelectedValue != null)
            {
                ImageURL = cb_Image.SelectedValue.ToString();
                UpdateDeviceIcon();
            }
        }
        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void btn_Confirm_Click(object sender, RoutedEventArgs e)
        {
            FSC.UserName = txt_Name.Text;
            FSC.UserImage = ImageURL;
            // The window stays open after saving and a message is shown; only the cancel button
            // here closes it.
            FSC.SaveNameImage();
            MessageBox.Show("修改成功.");
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        #endregion
    }
}
