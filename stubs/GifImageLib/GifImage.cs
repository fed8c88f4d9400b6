// Stand-in for the outside GifImageLib library, which can't be had here: a WPF Image that plays a GIF.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace GifImageLib
{
    /// <summary>
    /// 播放GIF各帧的图片控件，Source为图片的pack URI
    /// </summary>
    public class GifImage : Image
    {
        private string source;
        private GifBitmapDecoder decoder;
        private int frameIndex = 0;
        private DispatcherTimer timer = new DispatcherTimer();

        public GifImage()
        {
            this.timer.Tick += new EventHandler(this.timer_Tick);
        }

        public new string Source
        {
            get { return this.source; }
            set
            {
                this.source = value;
                this.timer.Stop();
                this.decoder = new GifBitmapDecoder(Application.GetResourceStream(new Uri(value, UriKind.RelativeOrAbsolute)).Stream,
                    BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                this.frameIndex = 0;
                this.ShowFrame();
                if (this.decoder.Frames.Count > 1) this.timer.Start();
            }
        }

        //显示当前帧，并按其延迟（1/100秒）设置下一帧的时间
        private void ShowFrame()
        {
            BitmapFrame frame = this.decoder.Frames[this.frameIndex];
            base.Source = frame;
            object delay = ((BitmapMetadata)frame.Metadata).GetQuery("/grctlext/Delay");
            this.timer.Interval = TimeSpan.FromMilliseconds(delay is ushort && (ushort)delay > 0 ? (ushort)delay * 10 : 100);
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            this.frameIndex = (this.frameIndex + 1) % this.decoder.Frames.Count;
            this.ShowFrame();
        }
    }
}
