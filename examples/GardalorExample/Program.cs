/*
 * Traces a plugin from registration to detection. BlockDifferencePlugin registers a detector type,
 * ConsoleHost records it, and Main creates the detector from that type, adds a full-frame zone and
 * feeds it three synthetic frames. The detector keeps a copy of the previous frame and marks each
 * 8x8 block whose mean byte difference exceeds the first zone's noise level. It reports all marked
 * blocks as one motion object, and the first frame only seeds the copy, so it reports no objects.
 */
using System;
using System.Collections.Generic;
using Gardalor;
using Gardalor.Analysis;
using Gardalor.RealTimeFrameProviding;
using Localization;

namespace GardalorExample
{
    /// <summary>
    /// Plugin as an author writes it: registers its motion detector with the host.
    /// </summary>
    public class BlockDifferencePlugin : IPlugin
    {
        /// <summary>
        /// Fixed GUID, so the plugin has the same identity on every run.
        /// </summary>
        public Guid Id { get { return new Guid("5D0C7E1A-4F7B-4C36-9D8E-0B1F2A3C4D5E"); } }

        public string Name { get { return "Block difference"; } }

        public string Manufacturer { get { return "Example"; } }

        public void Initialize(IPluginHost host)
        {
            // Registers the type, not an instance; whoever uses it creates detectors from the
            // type, as Main does.
            host.RegisterMotionDetector(typeof(BlockDifferenceDetector));
        }
    }

    /// <summary>
    /// Compares each 8x8 block of a BGR24 frame with the previous frame; changed blocks inside the zone form one object.
    /// </summary>
    public class BlockDifferenceDetector : MotionDetector
    {
        private const int BlockSize = 8;
        /// <summary>
        /// Null until the first Detect call, so that call compares nothing.
        /// </summary>
        private byte[] _previous;

        public override MotionMap Detect(int width, int height, int offset, int stride, byte[] bgr24bytes, DateTime timestamp)
        {
            // Integer division drops partial blocks: 64x48 gives an 8x6 map, while a 70-pixel
            // width still gives 8 columns and its last 6 pixels are never compared.
            int mapWidth = width / BlockSize, mapHeight = height / BlockSize;
            var map = new short[mapHeight, mapWidth];
            var xs = new List<short>();
            var ys = new List<short>();
            if (_previous != null)
            {
                for (int by = 0; by < mapHeight; by++)
                {
                    for (int bx = 0; bx < mapWidth; bx++)
                    {
                        // The block's top-left corner, as a fraction of the map, picks the zone
                        // cell; the zone test comes first, so blocks outside every zone skip the
                        // pixel comparison.
                        if (InZones(bx / (double)mapWidth, by / (double)mapHeight) && BlockChanged(bgr24bytes, offset, stride, bx, by))
                        {
                            map[by, bx] = 1;
                            xs.Add((short)bx);
                            ys.Add((short)by);
                        }
                    }
                }
            }
            // Stored on every call, including the first, and cloned so later changes to the
            // caller's array do not alter the previous frame.
            _previous = (byte[])bgr24bytes.Clone();
            var objects = new List<MotionObject>();
            if (xs.Count > 0)
            {
                // All changed blocks form a single object, even when they are separate regions;
                // coordinates are in block units, bounded by the map size.
                objects.Add(new MotionObject(xs.ToArray(), ys.ToArray(), (short)mapWidth, (short)mapHeight));
            }
            return new MotionMap(map, objects);
        }

        private bool InZones(double relX, double relY)
        {
            // With no zones every block is outside, which is why Main calls AddFullFrameZone
            // before detecting.
            foreach (var zone in zones)
            {
                // Scales the relative position to the zone's own map resolution: relX 0.5 on a
                // 16-wide zone map reads column 8.
                if (zone.Map[(int)(relY * zone.MapHeight), (int)(relX * zone.MapWidth)] != 0)
                {
                    return true;
                }
            }
            return false;
        }

        private bool BlockChanged(byte[] frame, int offset, int stride, int bx, int by)
        {
            long diff = 0;
            // Each block row starts at offset + y*stride plus 3 bytes per pixel to the block's
            // left edge: block (2,1) starts at offset + 8*stride + 48 and reads 24 bytes per row.
            for (int y = by * BlockSize; y < (by + 1) * BlockSize; y++)
            {
                int row = offset + y * stride + bx * BlockSize * 3;
                for (int i = 0; i < BlockSize * 3; i++)
                {
                    diff += Math.Abs(frame[row + i] - _previous[row + i]);
                }
            }
            // Mean difference per byte over 192 bytes, against the first zone's NoiseLevel scaled
            // to 0..255 (0.1 gives 25.5), whichever zone matched.
            return diff / (BlockSize * BlockSize * 3.0) > zones[0].NoiseLevel * 255;
        }
    }

    /// <summary>
    /// The smallest host that loads the plugin: it keeps what the plugin registers.
    /// </summary>
    public class ConsoleHost : IPluginHost
    {
        /// <summary>
        /// Registered types in order; Main uses the first.
        /// </summary>
        public readonly List<Type> MotionDetectors = new List<Type>();

        /// <summary>
        /// Services this example does not need return null or ignore the registration.
        /// </summary>
        public IMcLogMgr GetLogManager() { return null; }
        public IMcLogMgr GetCamerasLogManager() { return null; }
        public ILocalizationManager GetLocalizationManager() { return null; }
        public void RegisterDevType(DevType_RegInfo regInfo) { }
        public void RegisterRTFR(RTFR_RegInfo regInfo) { }
        public void RegisterMotionDetector(Type mdType)
        {
            Console.WriteLine("registered motion detector: " + mdType.Name);
            MotionDetectors.Add(mdType);
        }
        public void RegisterRTVisualizer(Type visualizerType, List<Guid> requiredPluginIDs) { }
        public void RegisterIndexator(Type indexatorType) { }
        public void RegisterIndex(Type indexType) { }
        public void RegisterTracker(Type trackerType) { }
        public void RegisterAnalyst(Type analystType) { }
        public void RegisterEventProcessor(Type eventProcessorType) { }
        public void RegisterExternalEvent(Type eventType) { }
        public void RegisterExternalAction(Type actionType) { }
        public void RegisterMenuItem(Type menuItemType, List<Guid> requiredPluginIDs) { }
    }

    public static class Program
    {
        public static void Main()
        {
            var plugin = new BlockDifferencePlugin();
            var host = new ConsoleHost();
            plugin.Initialize(host);
            Console.WriteLine("plugin: {0} by {1}", plugin.Name, plugin.Manufacturer);

            // Creates the detector from the registered type, which needs a public parameterless
            // constructor.
            var detector = (MotionDetector)Activator.CreateInstance(host.MotionDetectors[0]);
            detector.AddFullFrameZone();

            // Three bytes per pixel with no row padding; the frame starts all black.
            const int width = 64, height = 48, stride = width * 3;
            var frame = new byte[stride * height];
            for (int n = 0; n < 3; n++)
            {
                if (n > 0)
                {
                    // Squares accumulate. Frame 1 whitens block columns 1-2 in rows 2-3, and frame
                    // 2 repaints x 16..31, newly changing only block column 3 in those rows.
                    PaintSquare(frame, stride, 8 * n, 16, 16);
                }
                var data = frame.AsReusableArray();
                var motion = detector.Detect(width, height, data.Offset, stride, data.GetBytesCopy(), DateTime.UtcNow);
                Console.Write("frame {0}: {1} object(s)", n, motion.MotionObjectsCount);
                foreach (var mo in motion.motionObjects)
                {
                    Console.Write(", blocks {0}, rect {1}, relative {2}", mo.ObjectPixelsCount, mo.GetRect(), mo.GetRelativeResponse());
                }
                Console.WriteLine();
            }
        }

        /// <summary>
        /// left and size are in pixels, turned into byte columns at 3 bytes per pixel; every
        /// channel is set to 255.
        /// </summary>
        private static void PaintSquare(byte[] frame, int stride, int left, int top, int size)
        {
            for (int y = top; y < top + size; y++)
            {
                for (int x = left * 3; x < (left + size) * 3; x++)
                {
                    frame[y * stride + x] = 255;
                }
            }
        }
    }
}
