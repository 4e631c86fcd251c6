/*
 * Exercises Gardalor's building blocks: ReusableArray slices and resized copies, raw frames and
 * the FrameIds of their dependencies, FrameId serialization and equality, dynamic XML access
 * through DynamicXmlParser, and the motion analysis types MotionObject, MotionMap, MDZone and
 * MotionDetector. Each test builds small literal inputs and checks the derived bounds, copies or
 * clamped values directly. Flatten lets two-dimensional zone maps be checked element by element,
 * and CountingDetector is a do-nothing detector that only counts zone-change notifications.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Gardalor;
using Gardalor.Analysis;
using Gardalor.RealTimeFrameProviding;
using Xunit;

namespace Tests
{
    public class GardalorTests
    {
        [Fact]
        public void ReusableArrayWrapsCopiesAndResizes()
        {
            // Wrapping a whole array starts at offset 0 and spans its full length.
            var wrapped = new byte[] { 1, 2, 3 }.AsReusableArray();
            Assert.Equal(0, wrapped.Offset);
            Assert.Equal(3, wrapped.Length);

            // Offset 2 and length 3 select 4, 5, 6 from the surrounding 9s.
            var slice = new ReusableArray<byte>(new byte[] { 9, 9, 4, 5, 6, 9 }, 2, 3);
            Assert.Equal(new byte[] { 4, 5, 6 }, slice.GetBytesCopy());

            // Asking for 8 bytes grows the backing array to 8 while Length stays at the 3 bytes of
            // real data.
            var grown = slice.GetCopyOptimizedForBytes(8);
            Assert.Equal(8, grown.Data.Length);
            Assert.Equal(3, grown.Length);
            Assert.Equal(new byte[] { 4, 5, 6 }, grown.GetBytesCopy());

            // Asking for 2 bytes cuts the copy down to the first two, 4 and 5.
            var shrunk = slice.GetCopyOptimizedForBytes(2);
            Assert.Equal(2, shrunk.Length);
            Assert.Equal(new byte[] { 4, 5 }, shrunk.GetBytesCopy());
        }

        [Fact]
        public void RawFramesWrapTheirBytesAndKeepDependencies()
        {
            var jpeg = new RawMJPEGFrame(new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }) { Id = new FrameId { SeqId = Guid.NewGuid(), NumInSeq = 1 } };
            var sound = new RawG711UFrame(new byte[160]);
            Assert.Equal(4, jpeg.Data.Length);
            Assert.Equal(160, sound.Data.Length);

            var next = new RawMJPEGFrame(new byte[2]);
            // Dependencies are stored as the frames' ids; a null frame becomes FrameId.Empty.
            next.SetDependencies(new RawFrame[] { jpeg, null });
            Assert.Equal(jpeg.Id, next.Dependencies[0]);
            Assert.Equal(FrameId.Empty, next.Dependencies[1]);

            var alone = new RawMJPEGFrame(new byte[2]);
            // An empty dependency array leaves Dependencies null rather than an empty array.
            alone.SetDependencies(new RawFrame[0]);
            Assert.Null(alone.Dependencies);
        }

        [Fact]
        public void FrameIdRoundTripsThroughBytes()
        {
            var id = new FrameId { SeqId = Guid.NewGuid(), NumInSeq = 42 };
            var bytes = new byte[FrameId.Len + 3];
            // The id's bytes are placed at offset 3 of a larger buffer so FromByteArray must
            // honour its offset argument.
            Buffer.BlockCopy(id.ToByteArray(), 0, bytes, 3, FrameId.Len);
            var back = new FrameId();
            back.FromByteArray(bytes, 3);
            // The == and != operators compare by value, and Equals(null) is false.
            Assert.True(back == id);
            Assert.False(back != id);
            Assert.False(id.Equals(null));
        }

        [Fact]
        public void DynamicXmlParserReadsElementsAttributesAndNamespaces()
        {
            dynamic plain = DynamicXmlParser.CreateFromString("<Camera model=\"AV\"><Port>8080</Port><Name>Gate</Name></Camera>");
            // An element converts to int through the dynamic result, or to its text through
            // ToString.
            int port = plain.Port;
            Assert.Equal(8080, port);
            Assert.Equal("Gate", plain.Name.ToString());
            Assert.Equal("AV", plain["model"]);
            // A missing attribute reads as an empty string, while a missing child element is null.
            Assert.Equal(string.Empty, plain["missing"]);
            Assert.Null(plain.Missing);
            Assert.Equal(2, ((List<object>)plain.Children).Count);

            const string xml = "<Camera xmlns=\"urn:cam\"><Port>554</Port></Camera>";
            // With the second argument true the namespaced Port is found; without it the same
            // lookup gives null.
            dynamic withNs = DynamicXmlParser.CreateFromString(xml, true);
            dynamic withoutNs = DynamicXmlParser.CreateFromString(xml);
            Assert.Equal("554", withNs.Port.ToString());
            Assert.Null(withoutNs.Port);
        }

        [Fact]
        public void MotionObjectKeepsBoundsAndRelativeRectangles()
        {
            // Pixels (3,2), (5,2) and (4,6) in a 10 by 10 frame.
            var mo = new MotionObject(new short[] { 3, 5, 4 }, new short[] { 2, 2, 6 }, 10, 10);
            Assert.Equal(3, mo.MinX);
            Assert.Equal(5, mo.MaxX);
            Assert.Equal(2, mo.MinY);
            Assert.Equal(6, mo.MaxY);
            // Bounds are inclusive: width 5-3+1 = 3 and height 6-2+1 = 5; dividing by the 10 by 10
            // frame gives 0.3, 0.2, 0.3, 0.5.
            Assert.Equal(new Rect(3, 2, 3, 5), mo.GetRect());
            Assert.Equal(new Rect(0.3, 0.2, 0.3, 0.5), mo.GetRelativeResponse());

            // Adding pixel (1,8) raises the count to 4 and widens MinX to 1 and MaxY to 8.
            mo.AddMotionPixels(new short[] { 1 }, new short[] { 8 });
            Assert.Equal(4, mo.ObjectPixelsCount);
            Assert.True(mo.HasMotionPixel(1, 8));
            Assert.Equal(1, mo.MinX);
            Assert.Equal(8, mo.MaxY);

            // After ExtendMotionObject(1) the bounds span the whole 10 by 10 frame, 0 to 9 on both
            // axes.
            mo.ExtendMotionObject(1);
            Assert.Equal(0, mo.MinX);
            Assert.Equal(0, mo.MinY);
            Assert.Equal(9, mo.MaxX);
            Assert.Equal(9, mo.MaxY);
        }

        [Fact]
        public void MotionObjectRejectsMismatchedOrEmptyArrays()
        {
            // Assert.Throws checks the exact type, so both cases must throw a plain Exception.
            Assert.Throws<Exception>(() => new MotionObject(new short[] { 1, 2 }, new short[] { 1 }, 4, 4));
            Assert.Throws<Exception>(() => new MotionObject(new short[0], new short[0], 4, 4));
        }

        [Fact]
        public void MotionMapCopyIsDeep()
        {
            // The first dimension is the height, so this map is 3 wide and 2 tall and [1,2] is row
            // 1, column 2.
            var map = new short[2, 3];
            map[1, 2] = 1;
            var source = new MotionMap(map, new List<MotionObject> { new MotionObject(new short[] { 2 }, new short[] { 1 }, 3, 2) });
            var copy = new MotionMap(source);

            Assert.Equal(3, copy.Width);
            Assert.Equal(2, copy.Height);
            Assert.Equal(1, copy.motionObjectMap[1, 2]);
            Assert.True(copy.MotionExists);
            // Changing the source's map and object afterwards leaves the copy untouched, proving
            // both were copied deeply.
            source.motionObjectMap[1, 2] = 0;
            source.motionObjects[0].AddMotionPixels(new short[] { 0 }, new short[] { 0 });
            Assert.Equal(1, copy.motionObjectMap[1, 2]);
            Assert.Equal(1, copy.motionObjects[0].ObjectPixelsCount);
        }

        [Fact]
        public void MDZoneClampsLimitsAndFillsMap()
        {
            // Noise level 1.5 is clamped to 1 and minimum width -1 to 0; 0.25 lies in range and is
            // kept.
            var zone = new MDZone(new byte[2, 3], 1.5f, -1f, 0.25f);
            Assert.Equal(3, zone.MapWidth);
            Assert.Equal(2, zone.MapHeight);
            Assert.Equal(1f, zone.NoiseLevel);
            Assert.Equal(0f, zone.MinObjWidth);
            Assert.Equal(0.25f, zone.MinObjHeight);

            zone.FillMap();
            Assert.All(Flatten(zone.Map), b => Assert.Equal(1, b));
            zone.ClearMap();
            Assert.All(Flatten(zone.Map), b => Assert.Equal(0, b));

            // The default zone has noise level 0.3 and a filled map covering the whole frame.
            var full = new MDZone();
            Assert.Equal(0.3f, full.NoiseLevel);
            Assert.Equal(1, full.Map[0, 0]);
        }

        [Fact]
        public void MotionDetectorCountsZonesAndReportsChanges()
        {
            var detector = new CountingDetector();
            // Three zones are added by three calls, and OnZonesChanged fires once for each.
            detector.AddFullFrameZone();
            detector.AddFullFrameZone(0.1f, 0.2f);
            detector.AddZone(new MDZone(new byte[1, 1], 0, 0, 0));
            Assert.Equal(3, detector.ZonesCount);
            Assert.Equal(3, detector.Changes);
        }

        /// <summary>
        /// Enumerates a two-dimensional map row by row so Assert.All can check every cell.
        /// </summary>
        private static IEnumerable<byte> Flatten(byte[,] map)
        {
            foreach (var b in map)
            {
                yield return b;
            }
        }

        /// <summary>
        /// Detection always returns null; only the zone bookkeeping of MotionDetector is under
        /// test, counted through OnZonesChanged.
        /// </summary>
        private class CountingDetector : MotionDetector
        {
            public int Changes;

            public override MotionMap Detect(int width, int height, int offset, int stride, byte[] bgr24bytes, DateTime timestamp)
            {
                return null;
            }

            protected override void OnZonesChanged()
            {
                Changes++;
            }
        }
    }
}
