/*
 * Defines the event argument types for plot state changes, series added or removed by id, and
 * measurement or image value updates, plus progress data with an index, a maximum and the elapsed
 * time. PlotMeasurementShape holds a pre-filled list of measurements and a pair of identities, and
 * MeasurementReplicate pairs an original identity with a replicate one.
 */
using System;
using System.Collections.Generic;

namespace ImgProc.Plot
{
    public class PlotStateEventArgs : EventArgs
    {
        public PlotStateEventArgs(PlotState state)
        {
            State = state;
        }

        public PlotState State { get; }
    }

    public class PlotMeasurementShape
    {
        public PlotMeasurementShape(int items)
        {
            // The capacity equals the fill count, so the list never grows while it is filled; a
            // negative count makes the List constructor throw ArgumentOutOfRangeException.
            Measurements = new List<Measurement>(items);

            // Each slot gets its own new Measurement, so indexes 0 to items-1 can be used at once;
            // zero items leaves the list empty.
            for (int i = 0; i < items; i++)
            {
                Measurements.Add(new Measurement());
            }
        }

        public List<Measurement> Measurements { get; }
        public Guid IdentityOriginal;
        public Guid IdentityCopy;

        /// <summary>
        /// The constructor does not set this flag, so it starts false.
        /// </summary>
        public bool IsInitialized { get; set; }
    }

    internal class MeasurementReplicate
    {
        public Guid OriginalIdentity;

        public Guid ReplicateIdentity;
    }

    public class PlotSeriesRemovedEventArgs : EventArgs
    {
        public PlotSeriesRemovedEventArgs(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }
    }

    public class PlotSeriesAddedEventArgs : EventArgs
    {
        public PlotSeriesAddedEventArgs(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }
    }

    public class MeasurementPlotValueUpdatedEventArgs : EventArgs
    {
        public MeasurementPlotValueUpdatedEventArgs(Measurement measurement)
        {
            Measurement = measurement;
        }

        public Measurement Measurement { get; }
    }

    public class ImagePlotValueUpdatedEventArgs : EventArgs
    {
        public ImagePlotValueUpdatedEventArgs(ImageResult measurement)
        {
            Measurement = measurement;
        }

        public ImageResult Measurement { get; }
    }

    /// <summary>
    /// Event args for a plot update
    /// </summary>
    public class PlotUpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// The values are stored as given; nothing checks that index stays within max.
        /// </summary>
        public PlotUpdatedEventArgs(int index, int max, TimeSpan elapsedTime)
        {
            Index = index;
            Max = max;
            ElapsedTime = elapsedTime;
        }

        public int Index { get; }

        public int Max { get; }

        public TimeSpan ElapsedTime { get; }
    }
}
