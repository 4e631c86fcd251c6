/*
 * Shows one camera's stream in a UserControl, switching between JPEG images and an H.264
 * MediaElement, and plays its sound through a second media element. MJPEG frames go to an Image
 * until the MediaElement has begun playing. H.264 frames are held back until an SPS arrives; the
 * SPS gives the resolution, which is passed to the stream source. A 50 ms timer shows a
 * "Buffering" text and raises StreamNotSupported if playback never starts, and a Position listener
 * marks when it does. Stretch mode, rotation and zoom are applied to the display elements from
 * ApplicationState settings and the known image size.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ImageTools;
using ImageTools.IO.Jpeg;
using CydaTra;
using CydaTra.BrirarelManagerFiles;
using CydaTra.Sound;
using Utils = CydaTra.Utils;

namespace CameraView.Brirarel
{
    //нужен Slverlight 5+, Suound pipe
    public partial class H264Displayer : UserControl, IFrameDisplayer, IDisposable
    {
        private readonly H264MediaStreamSource _h264VideoSource = new H264MediaStreamSource();
        private readonly BrirarelAudioMediaStreamSource _audioSource = new BrirarelAudioMediaStreamSource();
        private readonly DispatcherTimer _displayStatusChecktimer = new DispatcherTimer();
        private readonly DependencyPropertyChangedListener _listener;
        /// <summary>
        /// Set once the MediaElement position first moves off zero. From then on MJPEG frames are
        /// no longer shown.
        /// </summary>
        private volatile bool _startedDisplaying;
        private volatile bool _canShowTimestamp;
        private int _delay;
        private ApplicationState.RatioSettings _ratio;
        private BitmapImage _lastJpeg;
        private volatile bool _receivedIFrame;
        /// <summary>
        /// Set when the SPS resolution is over MaxResolution; it also stops the buffering timer.
        /// </summary>
        private volatile bool _cantDecodeH264;
        /// <summary>
        /// Counts H.264 frames fed to the source, capped at MaxMediaElementFrameBuffer; it is used
        /// only by the start timeout.
        /// </summary>
        private int _h264StartFrameCount;
        /// <summary>
        /// Environment.TickCount at the first SPS, used for the start timeout and the measured
        /// delay.
        /// </summary>
        private int _firstInitInfoReceivedTick;
        private DateTime _timeStamp;
        private int _videoWidth;
        private int _videoHeight;
        private const double MaxResolution = 2202009.6;
        private const int MaxFrameDisplayTimeoutMs = 10000;
        private const int MaxMediaElementFrameBuffer = 100;
        /// <summary>
        /// Set only on the MJPEG path, so TakeScreenshot can return those bytes directly.
        /// </summary>
        private FrameInfo _lastFrame;
        private int _rotationAngle;

        public H264Displayer()
        {
            this.InitializeComponent();
            VideoDisplay.Stop();
            // The listener reports every change of VideoDisplay.Position; see
            // listener_ValueChanged.
            _listener = DependencyPropertyChangedListener.Create(VideoDisplay, "Position");
            _listener.ValueChanged += listener_ValueChanged;
            _displayStatusChecktimer.Interval = TimeSpan.FromMilliseconds(50);
            _displayStatusChecktimer.Tick += DisplayStatusChecktimerTick;
            _displayStatusChecktimer.Start();
            _audioSource.BufferLength = 1000;
            VideoDisplay.SetSource(_h264VideoSource);

            VideoDisplay.BufferingTime = new TimeSpan(10);
            AdjustRatio();

            if (ApplicationState.ShowDebugInfo)
            {
                StateGrid.Visibility= Visibility.Visible;
                DebugGrid.Visibility = Visibility.Visible;
            }

            // Sound has its own media element and source. SwitchSound and SetVolume act on it
            // separately from the video.
            SoundPlayer.SetSource(_audioSource);
            SoundPlayer.BufferingTime = new TimeSpan(0);
        }
        
        public DateTime GetCurTimeStamp()
        {
            return _timeStamp;
        }

        public event EventHandler StreamNotSupported;

        public void SetRotationAngle(int angle)
        {
            _rotationAngle = angle;
        }

        /// <summary>
        /// Scales multiply onto the current zoom, so two calls with 2.0 give 4.0 until ResetZoom.
        /// </summary>
        public void Zoom(Point center, double scaleX, double scaleY)
        {
            ZoomScale.CenterX = center.X;
            ZoomScale.CenterY = center.Y;
            ZoomScale.ScaleX *= scaleX;
            ZoomScale.ScaleY *= scaleY;
        }

        public ScaleTransform GetScaleTransform()
        {
            return ZoomScale;
        }

        public void ResetZoom()
        {
            ZoomScale.ScaleX = 1;
            ZoomScale.ScaleY = 1;
            ZoomScale.CenterX = 0;
            ZoomScale.CenterY = 0;
        }

        public void SwitchSound(bool soundOn)
        {
            if (soundOn)
            {
                SoundPlayer.Play();
            }
            else
            {
                SoundPlayer.Stop();
            }
        }

        public void SetVolume(double volume)
        {
            SoundPlayer.Volume = volume;
        }

        /// <summary>
        /// For MJPEG, returns the last frame's bytes as received. Otherwise it renders VideoDisplay
        /// into a WriteableBitmap and JPEG-encodes it. Any exception returns null.
        /// </summary>
        public byte[] TakeScreenshot()
        {
            try
            {
                if (_lastFrame != null && _lastFrame.IsMjpegFrame())
                {
                    return _lastFrame.Frame;
                }
                var writeableBitmap = new WriteableBitmap(VideoDisplay, new TranslateTransform());
                JpegEncoder jpgEnc = new JpegEncoder();
                var image = writeableBitmap.ToImage();
                MemoryStream jpg = new MemoryStream();
                jpgEnc.Encode(image, jpg);
                return jpg.ToArray();
            }
            catch (Exception)
            {
                return null;
            }
        }

        public FrameworkElement GetVideoControl()
        {
            return VideoDisplay;
        }

        /// <summary>
        /// Does nothing for angle 0 or before layout gives a size. Any angle other than 180 is also
        /// rescaled to fit the swapped axes.
        /// </summary>
        private void SetRotation()
        {
            if (_rotationAngle == 0)
            {
                return;
            }
            double width = ChannelContainerManager.FindWidth(this);
            double height = ChannelContainerManager.FindHeight(this);

            if (width < 1 || height < 1)
            {
                return;
            }

            VideoRotate.CenterX = width/2; 
            VideoRotate.CenterY = height/2; 
            VideoRotate.Angle = _rotationAngle;

            if (_rotationAngle == 180)
            {
                return;
            }
            double scale;

            Stretch? stretch = GetStretch();

            if (stretch == null)
            {
                return;
            }

            // Fill: for a 400x300 area, scale is 0.75, so ScaleX becomes 1.333 and ScaleY 0.75.
            // Otherwise both axes use the video aspect: 1920x1080 gives 0.5625.
            if (stretch == Stretch.Fill)
            {
                scale = height/(1.0*width);
                VideoScale.ScaleX = 1/scale;
            }
            else
            {
                scale = _videoHeight/(1.0*_videoWidth);
                VideoScale.ScaleX = scale;
            }
            VideoScale.ScaleY = scale;
            VideoScale.CenterX = width/2;
            VideoScale.CenterY = height/2;
        }

        /// <summary>
        /// Stops for good once playback has started or H.264 was rejected. Before the first SPS it
        /// does nothing.
        /// </summary>
        private void DisplayStatusChecktimerTick(object sender, EventArgs e)
        {
            if (_startedDisplaying || _cantDecodeH264)
            {
                State.Text = "";
                _displayStatusChecktimer.Stop();
                return;
            }
            if (!_receivedIFrame)
            {
                return;
            }
            //если все еще буферизируем и таймаут
            if (Common.IsTimeOver(_firstInitInfoReceivedTick, MaxFrameDisplayTimeoutMs) && _h264StartFrameCount >= MaxMediaElementFrameBuffer)
            {
                State.Text = "";
                _displayStatusChecktimer.Stop();
                if (StreamNotSupported != null)
                {
                    StreamNotSupported(this, new EventArgs());
                }
                DebugInfo.Text = "Could not start H264 \nrequested MJPEG";
                return;
            }
            const int maxCount = 20;
            // Adds one dot per tick after "Buffering" (9 characters) until the text reaches 21
            // characters, that is 12 dots, and then starts over.
            if (State.Text.Length>maxCount || State.Text.Length == 0)
            {
                State.Text = "Buffering";
            }
            else
            {
                State.Text+=".";
            }
            
        }

        /// <summary>
        /// The first move of Position away from zero marks the start of playback: the JPEG image is
        /// hidden, the delay since the first SPS is recorded, and the source is told. Every later
        /// change takes the next queued timestamp, when there is one, as the current time.
        /// </summary>
        void listener_ValueChanged(object sender, DependencyPropertyValueChangedEventArgs e)
        {
            if (!e.OldValue.Equals(e.NewValue) && e.OldValue.Equals(TimeSpan.FromSeconds(0)))
            {
                _startedDisplaying = true;
                _canShowTimestamp = true;
                ImgJpegDisplayer.Visibility = Visibility.Collapsed;
                _delay = Environment.TickCount - _firstInitInfoReceivedTick;
                _h264VideoSource.SetVideoStarted();
            }
            if (!e.OldValue.Equals(e.NewValue))
            {
                DateTime? time = _h264VideoSource.DequeueTimeStamp();
                if (time == null)
                {
                    return;
                }
                _timeStamp = (DateTime) time;
            }
        }

 
        public void SetFrame(FrameInfo frame)
        {
            // MJPEG frames are shown only until H.264 starts playing. After that they fall through
            // to the H.264 check below.
            if (frame.IsMjpegFrame()&&!_startedDisplaying)
            {
                SetJpegFrame(frame);
                _lastFrame = frame;
                return;
            }

            // H264
            if (frame.Frame[0] == 0 && _h264VideoSource != null)
            {
                SetH264Frame(frame);
            }
        }

        public Utils.FrameQueue<SoundFrameInfo> GetSoundQueue()
        {
            return _audioSource.GetQueue();
        }

        private void SetJpegFrame(FrameInfo frame)
        {
           
            _canShowTimestamp = true;
            ImgJpegDisplayer.Visibility = Visibility.Visible;
            _lastJpeg = new BitmapImage();
            _lastJpeg.SetSource((Stream)new MemoryStream(frame.Frame, 0, frame.Frame.Length));
            ImgJpegDisplayer.Source = _lastJpeg;
            _timeStamp = frame.TimeStamp;
            AdjustRatio();
        }
        private void SetH264Frame(FrameInfo frame)
        {
            AdjustRatio();
            SetRotation();
            //init
            if (GetNaLuType(frame.Frame, 4) == 7)//sps =7 pps =8 idr=5
            {
                if (!HandleFrameWithInitInfo(frame))
                {
                    return;
                }
            }
            // Frames before the first SPS are dropped, so decoding starts from init data.
            if (!_receivedIFrame)
            {
                return;
            }
            _h264VideoSource.SetFrame(frame);
            if (_h264StartFrameCount < MaxMediaElementFrameBuffer)
            {
                _h264StartFrameCount++;
            }
        }

        private bool HandleFrameWithInitInfo(FrameInfo frame)
        {
            // Only the first SPS sets the start tick; later SPS frames leave it alone.
            if (!_receivedIFrame)
            {
                _firstInitInfoReceivedTick = Environment.TickCount;
            }
            _receivedIFrame = true;
            try
            {
                // A parse exception is logged and still returns true, so the frame is passed on.
                // Only a too-large resolution stops it.
                if (!ParseResolution(frame)) return false;
            }
            catch (Exception ex)
            {
                Utils.SLogger.LogException(ex);
            }
            return true;
        }

        private bool ParseResolution(FrameInfo frame)
        {
            H264SpsHelper sps = H264SpsHelper.Read(frame.Frame);
            _videoWidth = sps.Width;
            _videoHeight = sps.Height;
            
            // The limit applies only when someone handles StreamNotSupported. For example,
            // 1920x1080 = 2,073,600 passes, while 2048x1536 = 3,145,728 is rejected.
            if (_videoWidth * _videoHeight > MaxResolution && StreamNotSupported != null)
            {
                DebugInfo.Text = "H264 resolution:\n" + _videoWidth + "x" + _videoHeight + "\n too big - requesting MJPEG";
                StreamNotSupported(this, new EventArgs());
                _cantDecodeH264 = true;
                return false;
            }
            DebugInfo.Text="H264 resolution:\n" + _videoWidth + "x" + _videoHeight;
            
            DebugInfo.Text += "\nDecodingOnGPU=" + VideoDisplay.IsDecodingOnGPU.ToString();
            // The source keeps the first resolution it was given; later SPS values only update the
            // fields and debug text.
            if (!_h264VideoSource.IsResolutionSet())
            {
                _h264VideoSource.SetResolution(_videoWidth, _videoHeight);
            }
            return true;
        }

        private void AdjustRatio()
        {
            Stretch? stretch = GetStretch();
            if (!stretch.HasValue)
            {
                return;
            }
            ImgJpegDisplayer.Stretch = (Stretch)stretch;
            VideoDisplay.Stretch = (Stretch)stretch;
        }

        /// <summary>
        /// Reads ApplicationState.RatioValue on every call. None gives Fill and Uniform gives
        /// Uniform. Any other setting picks a mode from the image aspect, using the last JPEG first
        /// and then the SPS size. Null means no size is known yet, and callers keep the current
        /// stretch.
        /// </summary>
        private Stretch? GetStretch()
        {
            _ratio = ApplicationState.RatioValue;
            if (_ratio == null) return null;
            if (_ratio.Ratio == ApplicationState.RatioValues.None)
            {
                return Stretch.Fill;
            }
            if (_ratio.Ratio == ApplicationState.RatioValues.Uniform)
            {
                return Stretch.Uniform;
            }

            if (_lastJpeg!=null)
            {
                double aImage = (1.0*_lastJpeg.PixelWidth)/_lastJpeg.PixelHeight;
                return StretchFromImageRatio(aImage);
            }
            if (_receivedIFrame && _videoHeight > 1 && _videoWidth > 1)
            {
                double aImage = (1.0*_videoWidth)/_videoHeight;
                return StretchFromImageRatio(aImage);
            }
            return null;
        }

        /// <summary>
        /// Divides the control's aspect by the image's aspect and fills when the result is between
        /// 1/1.35 (about 0.741) and 1.6. For example, an 800x450 area showing a 4:3 image gives
        /// 1.333, so Fill; a 1600x450 area gives 2.667, so Uniform.
        /// </summary>
        private Stretch StretchFromImageRatio(double imageprop)
        {
            double wRatio = LayoutRoot.ActualWidth/LayoutRoot.ActualHeight/imageprop;
            if (wRatio < 1.6f && wRatio > 1.0f/1.35f)
            {
                return Stretch.Fill;
            }
            return Stretch.Uniform;
        }

        /// <summary>
        /// The low five bits of an H.264 NAL header byte are the NAL unit type.
        /// </summary>
        protected int GetNaLuType(Byte[] bytes5, int offset)
        {
            return bytes5[offset] & 31;
        }
        public void Dispose()
        {
            if (_displayStatusChecktimer.IsEnabled)
            {
                _displayStatusChecktimer.Stop();
            }
            VideoDisplay.Stop();
            SoundPlayer.Stop();
        }

        /// <summary>
        /// Zero until playback has started.
        /// </summary>
        public TimeSpan GetDelayMs()
        {
            return TimeSpan.FromMilliseconds(_delay);
        }

        public bool CanShowTimestamp
        {
            get { return _canShowTimestamp; }
        }


    }
}
