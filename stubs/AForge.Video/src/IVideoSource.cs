// Stand-in for AForge.NET's AForge.Video assembly (outside code, not to be had here): the video
// source interface that VideoSourcePlayer drives. No camera is reached through it.
namespace AForge.Video
{
    public interface IVideoSource
    {
        bool IsRunning { get; }

        void Start();

        void SignalToStop();

        void WaitForStop();
    }
}
