// Stand-in for AForge.NET's AForge.Video.DirectShow camera (outside code, not to be had here): the
// device a moniker names is never found, so it lists no capabilities and never runs.
using AForge.Video;

namespace AForge.Video.DirectShow
{
    public class VideoCapabilities
    {
    }

    public class VideoCaptureDevice : IVideoSource
    {
        public VideoCaptureDevice(string deviceMoniker)
        {
            VideoCapabilities = new VideoCapabilities[0];
        }

        public VideoCapabilities[] VideoCapabilities { get; private set; }

        public VideoCapabilities VideoResolution { get; set; }

        public bool IsRunning
        {
            get { return false; }
        }

        public void Start()
        {
        }

        public void SignalToStop()
        {
        }

        public void WaitForStop()
        {
        }
    }
}
