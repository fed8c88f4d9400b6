using System;
using System.Drawing;
using System.Windows.Forms;

namespace FLYFI
{
    /// <summary>
    /// 系统托盘图标，包装 Windows Forms 的 NotifyIcon
    /// </summary>
    public class WPFNotifyIcon : IDisposable
    {
        private NotifyIcon notifyIcon = new NotifyIcon();

        public Icon Icon { get { return this.notifyIcon.Icon; } set { this.notifyIcon.Icon = value; } }
        public string Text { get { return this.notifyIcon.Text; } set { this.notifyIcon.Text = value; } }
        public ContextMenuStrip ContextMenuStrip { get { return this.notifyIcon.ContextMenuStrip; } set { this.notifyIcon.ContextMenuStrip = value; } }

        //双击托盘
        public event EventHandler DoubleClick
        {
            add { this.notifyIcon.DoubleClick += value; }
            remove { this.notifyIcon.DoubleClick -= value; }
        }

        public void Show()
        {
            this.notifyIcon.Visible = true;
        }

        public void Hide()
        {
            this.notifyIcon.Visible = false;
        }

        public void Dispose()
        {
            this.notifyIcon.Dispose();
        }
    }
}
