// Stand-in for AForge.NET's AForge.Controls.VideoSourcePlayer (outside code, not to be had here):
// the Windows Forms control the camera windows host. It passes Start/stop to its video source, and
// as no camera is found no frame ever arrives.
using System.Drawing;
using System.Windows.Forms;
using AForge.Video;

namespace AForge.Controls
{
    public class VideoSourcePlayer : Control
    {
        public delegate void NewFrameHandler(object sender, ref Bitmap image);

        public event NewFrameHandler NewFrame;

        public IVideoSource VideoSource { get; set; }

        public bool IsRunning
        {
            get { return VideoSource != null && VideoSource.IsRunning; }
        }

        public void Start()
        {
            if (VideoSource != null)
            {
                VideoSource.Start();
            }
        }

        public void SignalToStop()
        {
            if (VideoSource != null)
            {
                VideoSource.SignalToStop();
            }
        }

        public void WaitForStop()
        {
            if (VideoSource != null)
            {
                VideoSource.WaitForStop();
            }
        }

        public Bitmap GetCurrentVideoFrame()
        {
            return null;
        }
    }
}
