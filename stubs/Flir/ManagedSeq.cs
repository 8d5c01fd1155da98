// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Flir.Cronos.IR.Formats
{
    /// <summary>
    ///     A SEQ/CSQ sequence: FFF frames one after another, all read into frames; the selected one is shown through the
    ///     base class. The FFF layout has no compressed form and no header besides the frames' own.
    /// </summary>
    public partial class ManagedSeq : ManagedFffBase
    {
        List<FffData> frames = new List<FffData>();
        int selectedIndex;
        Stream source;
        long start;

        /// <summary>
        ///     Reads the frames from the stream's position on, up to the first place where no FFF frame with pixels starts
        /// </summary>
        public override void Open(Stream stream, bool upsample)
        {
            source = stream;
            start = stream.Position;
            frames = FffData.ReadSequence(ReadAll(stream));
            selectedIndex = 0;
            Open(frames.FirstOrDefault()?.ToArray(), upsample);
        }

        /// <summary>
        ///     Reads only the first frame and shows it as a sequence of one; null when none starts at the stream's position
        /// </summary>
        public byte[] GetFirstFrame(Stream stream)
        {
            var header = new byte[12];
            int length = stream.ReadAtLeast(header, 12, false) < 12 || Encoding.ASCII.GetString(header, 0, 4) != "FFF\0" ? 0 : BitConverter.ToInt32(header, 8);
            if (length < 20)
            {
                return null;
            }
            var fff = new byte[length];
            header.CopyTo(fff, 0);
            stream.ReadAtLeast(fff.AsSpan(12), length - 12, false);
            var frame = FffData.Read(fff);
            if (frame == null)
            {
                return null;
            }
            frames = new List<FffData> { frame };
            MoveTo(0);
            return fff;
        }

        public int Count => frames.Count;

        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                if (!MoveTo(value))
                {
                    throw new ArgumentOutOfRangeException(nameof(value), "No frame with this index");
                }
            }
        }

        /// <summary>
        ///     Shows frame index; false when there is none
        /// </summary>
        public bool MoveTo(int index)
        {
            if (index < 0 || index >= frames.Count)
            {
                return false;
            }
            Load(frames[index].ToArray());
            selectedIndex = index;
            return true;
        }

        public void First()
        {
            MoveTo(0);
        }

        public void Last()
        {
            MoveTo(frames.Count - 1);
        }

        public bool Next()
        {
            return MoveTo(selectedIndex + 1);
        }

        public bool Previous()
        {
            return MoveTo(selectedIndex - 1);
        }

        /// <summary>
        ///     Frames per second from the first to the last frame's time; 0 when they are not apart
        /// </summary>
        public double FrameRate => Duration > TimeSpan.Zero ? (frames.Count - 1) / Duration.TotalSeconds : 0;

        public TimeSpan Duration
        {
            get
            {
                var times = GetUnixTimestampsInMilli();
                return times.Length == 0 ? TimeSpan.Zero : TimeSpan.FromMilliseconds(times.Last() - times.First());
            }
        }

        /// <summary>
        ///     Each frame's TIME record; 0 for a frame without one
        /// </summary>
        public long[] GetUnixTimestampsInMilli()
        {
            return frames.Select(UnixTimeInMilli).ToArray();
        }

        static long UnixTimeInMilli(FffData frame)
        {
            var time = frame.Get(FffData.TIME);
            return time == null ? 0 : BitConverter.ToInt64(time, 0);
        }

        /// <summary>
        ///     Keeps the changed records with the selected frame, its own pixels aside
        /// </summary>
        private protected override void Edited(FffData frame)
        {
            var kept = frames[selectedIndex].Clone();
            var pixels = kept.Get(FffData.PIXELS);
            kept.Records = frame.Records.Select(r => r.Key == FffData.PIXELS ? new KeyValuePair<ushort, byte[]>(r.Key, pixels) : r).ToList();
            frames[selectedIndex] = kept;
        }

        /// <summary>
        ///     Writes the frames back where they were read from
        /// </summary>
        public void Save()
        {
            source.Position = start;
            Save(source);
        }

        public void Save(Stream stream)
        {
            Save(stream, false);
        }

        /// <summary>
        ///     Writes the frames, or only those listed, in the list's order; the first header holds their count
        /// </summary>
        public void Save(Stream stream, bool compress, List<int> frames = null, bool onlyFrames = false)
        {
            var chosen = frames?.Select(i => this.frames[i]).ToList() ?? this.frames;
            for (int i = 0; i < chosen.Count; i++)
            {
                var frame = chosen[i].Clone();
                frame.FrameCount = i == 0 ? chosen.Count : 1;
                var bytes = frame.ToArray();
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        ///     All frames are in memory: there is nothing to load ahead, only the switch is kept
        /// </summary>
        public bool IsAsyncEnabled { get; private set; }

        public void SetAsync(bool enable, int increment)
        {
            IsAsyncEnabled = enable;
        }
    }
}
