/*
 * Contract for a disposable video display: callers push frames with SetFrame and fetch its sound
 * queue for audio. It also exposes the current timestamp and delay, zoom and rotation, sound and
 * volume, screenshots as bytes, and the UI element to host, and it raises StreamNotSupported as an
 * event.
 */
using System;
using System.Windows;
using System.Windows.Media;
using CydaTra.BrirarelManagerFiles;
using CydaTra.Utils;

namespace CydaTra {
    public interface IFrameDisplayer : IDisposable
    {
        void SetFrame(FrameInfo frame);

        FrameQueue<SoundFrameInfo> GetSoundQueue();

        bool CanShowTimestamp { get; }

        TimeSpan GetDelayMs();

        DateTime GetCurTimeStamp();

        event EventHandler StreamNotSupported;

        void SetRotationAngle(int angle);

        void Zoom(Point center, double scaleX, double scaleY);

        ScaleTransform GetScaleTransform();

        void ResetZoom();

        void SwitchSound(bool soundOn);

        void SetVolume(double volume);

        byte[] TakeScreenshot();

        FrameworkElement GetVideoControl();
    }
}
