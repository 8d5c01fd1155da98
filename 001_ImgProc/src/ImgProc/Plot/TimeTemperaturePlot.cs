/*
 * Builds per-frame temperature series for a thermal sequence without disturbing the image being
 * viewed. It copies the monitored image's measurement shapes onto a private PlotSequenceFile. A
 * background worker then walks every frame and recomputes any entry marked invalid, raising events
 * as each value arrives. Change events from the monitored image (parameters, shapes, rotation,
 * crop) mark entries invalid and wake the worker. lockImage guards the whole-image series and
 * lockMeasurements guards the per-shape series. Run must be called before any values are computed.
 * Close stops the worker, detaches the handlers and disposes the copy.
 */
using Flir.Atlas.Image;
using Flir.Atlas.Image.Measurements;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace ImgProc.Plot
{
    public class TimeTemperaturePlot
    {
        private PlotSequenceFile plotSequenceFile;
        private Thread detectionWorker;
        /// <summary>
        /// When set, this event makes the worker leave both its idle wait and its frame loop.
        /// </summary>
        private readonly ManualResetEvent exitDetectionThread = new ManualResetEvent(false);
        private readonly ManualResetEvent wakeUpDetectionThread = new ManualResetEvent(false);
        /// <summary>
        /// Set when a new series is added, so that a pass already running restarts at frame 0 and
        /// fills the frames it has passed.
        /// </summary>
        private readonly ManualResetEvent resetCurrentIndex = new ManualResetEvent(false);
        private List<ImageResult> imageMeasurements;
        private List<PlotMeasurementShape> plotMeasurementShapes;
        /// <summary>
        /// The exit event sits at index 0. WaitAny reports the lowest signalled index, so a stop
        /// request wins when a wake request arrives at the same moment.
        /// </summary>
        private readonly WaitHandle[] waitMultiple;
        /// <summary>
        /// Maps each monitored shape identity to the identity of its copy on plotSequenceFile. The
        /// whole map is rebuilt by SyncMeasurements.
        /// </summary>
        private List<MeasurementReplicate> replicatedMeasurements = new List<MeasurementReplicate>();
        private int currentIndexWorker;
        internal TimeTemperaturePlot(SequenceThermalImage sequenceThermalImage)
        {
            plotSequenceFile = new PlotSequenceFile(sequenceThermalImage);
            // The copy starts with no shapes, so the only shapes on it are the replicas that
            // SyncMeasurements adds.
            plotSequenceFile.ThermalImage.Measurements.Clear();
            waitMultiple = new WaitHandle[2];
            waitMultiple[0] = exitDetectionThread;
            waitMultiple[1] = wakeUpDetectionThread;
            // These handlers keep the instance reachable from the monitored image until Close
            // removes them.
            sequenceThermalImage.ThermalImage.ThermalParameters.ImageParametersChanged += ThermalParameters_ImageParametersChanged;
            sequenceThermalImage.ThermalImage.Measurements.Changed += Measurements_Changed;
            sequenceThermalImage.ThermalImage.Measurements.Removed += Measurements_Removed;
            sequenceThermalImage.ThermalImage.Measurements.Added += Measurements_Added;
            sequenceThermalImage.RotationChanged += SequenceThermalImage_RotationChanged;
            sequenceThermalImage.CropChanged += SequenceThermalImage_CropChanged;
            SyncMeasurements();
        }

        private void Measurements_Added(object sender, MeasurementEventArgs e)
        {
            SyncMeasurements();
        }

        private void SequenceThermalImage_CropChanged(object sender, CropChangedEventArgs e)
        {
            // A null region of interest means the crop was removed. Either way every series is
            // invalidated, because the pixels under each shape change.
            if (e.RegionOfInterest == null)
                plotSequenceFile.ResetCrop();
            else
                plotSequenceFile.SetCrop(e.RegionOfInterest.Value);
            OnImageParametersChanged();
        }

        private void SequenceThermalImage_RotationChanged(object sender, RotationChangedEventArgs e)
        {
            plotSequenceFile.Rotation = e.Rotation;
            OnImageParametersChanged();
        }

        internal void Close()
        {
            // The worker is stopped first so it no longer uses plotSequenceFile when the copy is
            // disposed. Once the field is null, members that reference it throw
            // NullReferenceException.
            Stop();
            plotSequenceFile.SequenceToMonitor.ThermalImage.ThermalParameters.ImageParametersChanged -= ThermalParameters_ImageParametersChanged;
            plotSequenceFile.SequenceToMonitor.ThermalImage.Measurements.Changed -= Measurements_Changed;
            plotSequenceFile.SequenceToMonitor.ThermalImage.Measurements.Removed -= Measurements_Removed;
            plotSequenceFile.SequenceToMonitor.ThermalImage.Measurements.Added -= Measurements_Added;
            plotSequenceFile.SequenceToMonitor.RotationChanged -= SequenceThermalImage_RotationChanged;
            plotSequenceFile.SequenceToMonitor.CropChanged -= SequenceThermalImage_CropChanged;
            plotSequenceFile.Dispose();
            plotSequenceFile = null;
        }
        private void Measurements_Removed(object sender, MeasurementEventArgs e)
        {
            // The series is dropped before replicas are rebuilt, so its copy shape is removed and
            // SeriesRemoved is raised while its identities still match.
            Unsubscribe(e.MeasurementShape);
            SyncMeasurements();
        }
        /// <summary>
        /// Rebuilds every replica from scratch, which gives each copy a new identity. Every series
        /// is then remapped to the new copy identity, or to Guid.Empty when its original could not
        /// be replicated. The monitored image lock is taken before lockMeasurements, the same order
        /// Subscribe uses.
        /// </summary>
        private void SyncMeasurements()
        {
            try
            {
                plotSequenceFile.SequenceToMonitor.ThermalImage.EnterLock();
                lock (lockMeasurements)
                {
                    plotSequenceFile.ThermalImage.Measurements.Clear();
                    replicatedMeasurements.Clear();
                    foreach (var shape in plotSequenceFile.SequenceToMonitor.ThermalImage.Measurements)
                    {
                        var replicateShape = ReplicateMeasurement(shape);
                        if (replicateShape == null)
                            continue;
                        plotSequenceFile.SyncWithShape(shape.Identity, replicateShape.Identity);
                        replicatedMeasurements.Add(new MeasurementReplicate { OriginalIdentity = shape.Identity, ReplicateIdentity = replicateShape.Identity });
                    }
                    if (plotMeasurementShapes != null)
                    {
                        foreach (var plotMeasurementShape in plotMeasurementShapes)
                        {
                            var replicatedMeasurement = replicatedMeasurements.Where(x => x.OriginalIdentity == plotMeasurementShape.IdentityOriginal).FirstOrDefault();
                            plotMeasurementShape.IdentityCopy = replicatedMeasurement?.ReplicateIdentity ?? Guid.Empty;
                        }
                    }
                }
            }
            finally
            {
                plotSequenceFile.SequenceToMonitor.ThermalImage.ExitLock();
            }
        }
        /// <summary>
        /// Creates an equivalent shape on the copy from the original's geometry, chosen by its
        /// concrete type. A delta measurement is built from the original's two member measurements
        /// and value members. An unlisted type, or an exception from any Add call, yields null, and
        /// the caller skips that shape.
        /// </summary>
        private MeasurementShape ReplicateMeasurement(MeasurementShape shape)
        {
            MeasurementShape replicateShape = null;
            try
            {
                if (shape is MeasurementSpot spotMeasurement)
                    replicateShape = plotSequenceFile.ThermalImage.Measurements.Add(spotMeasurement.Point);
                else if (shape is MeasurementLine lineMeasurement)
                    replicateShape = plotSequenceFile.ThermalImage.Measurements.Add(lineMeasurement.Start, lineMeasurement.End);
                else if (shape is MeasurementPolyLine polyLineMeasurement)
                    replicateShape = plotSequenceFile.ThermalImage.Measurements.AddPolyLine(polyLineMeasurement.Points);
                else if (shape is MeasurementRectangle rectangleMeasurement)
                    replicateShape = plotSequenceFile.ThermalImage.Measurements.Add(rectangleMeasurement.Rectangle);
                else if (shape is MeasurementEllipse ellipseMeasurement)
                    replicateShape = plotSequenceFile.ThermalImage.Measurements.AddEllipse(ellipseMeasurement.Rectangle);
                else if (shape is MeasurementPolygon polygonMeasurement)
                {
                    replicateShape = plotSequenceFile.ThermalImage.Measurements.Add(polygonMeasurement.Points);
                }
                else if (shape is MeasurementDelta deltaMeasurement)
                    replicateShape = plotSequenceFile.ThermalImage.Measurements.Add(deltaMeasurement.Measurement1, deltaMeasurement.ValueMember1, deltaMeasurement.Measurement2, deltaMeasurement.ValueMember2);
            }
            catch
            {
                return null;
            }
            return replicateShape;
        }
        private void Measurements_Changed(object sender, MeasurementEventArgs e)
        {
            // Only shapes that already have a series matter here; other changes are ignored.
            lock (lockMeasurements)
            {
                if (plotMeasurementShapes == null)
                    return;

                var plotMeasurementShape = plotMeasurementShapes.Where(x => x.IdentityOriginal == e.MeasurementShape.Identity).FirstOrDefault();
                if (plotMeasurementShape != null)
                    InvalidatePlotMeasurement(plotMeasurementShape);
            }
        }
        /// <summary>
        /// When SyncWithShape returns false, nothing is invalidated and the worker is not woken.
        /// Otherwise every frame of this series is marked invalid. So is every series, this one
        /// included, whose copy SyncDelta reports as linked to the changed copy.
        /// </summary>
        private void InvalidatePlotMeasurement(PlotMeasurementShape plotMeasurementShape, bool wakeupWorker = true)
        {
            if (!plotSequenceFile.SyncWithShape(plotMeasurementShape.IdentityOriginal, plotMeasurementShape.IdentityCopy))
                return;

            plotMeasurementShape.Measurements.ForEach(x => x.IsValid = false);
            foreach (var plotMeasurementShapeItem in plotMeasurementShapes)
            {
                if (plotSequenceFile.SyncDelta(plotMeasurementShape.IdentityCopy, plotMeasurementShapeItem.IdentityCopy))
                    plotMeasurementShapeItem.Measurements.ForEach(x => x.IsValid = false);
            }
            if (wakeupWorker)
                wakeUpDetectionThread.Set();
        }

        private void ThermalParameters_ImageParametersChanged(object sender, ImageParametersChangedEventArgs e)
        {
            // The change is passed on only when SyncImageParameters reports true.
            if (!plotSequenceFile.SyncImageParameters())
                return;

            OnImageParametersChanged();
        }
        /// <summary>
        /// Invalidates every whole-image entry. Among the shape series, only those whose original
        /// shape does not use custom object parameters are invalidated, unless forceUpdate is set.
        /// A series whose original shape no longer exists is left alone.
        /// </summary>
        private void OnImageParametersChanged(bool forceUpdate = false)
        {
            lock (lockImage)
                InvalidateImageMeasurements();

            lock (lockMeasurements)
                if (plotMeasurementShapes != null)
                    foreach (var plotMeasurementShape in plotMeasurementShapes)
                    {
                        var shape = plotSequenceFile.SequenceToMonitor.ThermalImage.Measurements.Where(x => x.Identity == plotMeasurementShape.IdentityOriginal).FirstOrDefault();
                        if (shape != null && (!shape.ThermalParameters.UseCustomObjectParameters || forceUpdate))
                            plotMeasurementShape.Measurements.ForEach(x => x.IsValid = false);
                    }

            wakeUpDetectionThread.Set();
        }
        private void InvalidateImageMeasurements()
        {
            imageMeasurements?.ForEach(x => x.IsValid = false);
            wakeUpDetectionThread.Set();
        }
        public event EventHandler<MeasurementPlotValueUpdatedEventArgs> MeasurementPlotValueUpdated;
        public event EventHandler<ImagePlotValueUpdatedEventArgs> ImagePlotValueUpdated;
        public int Count => plotSequenceFile.Count;
        /// <summary>
        /// Any running worker is joined first, so at most one worker runs. The exit event is then
        /// cleared so the new thread does not quit at once. The new worker computes nothing until
        /// the wake event is set.
        /// </summary>
        public void Run()
        {
            Stop();

            exitDetectionThread.Reset();

            detectionWorker = new Thread(DetectionWorker)
            {
                Priority = ThreadPriority.Normal
            };
            detectionWorker.Start();
        }
        public void Stop()
        {
            // Locking the event object serialises concurrent Stop calls, so only one caller
            // signals the exit and joins. Join blocks until the worker returns.
            lock (exitDetectionThread)
            {
                if (detectionWorker != null)
                {
                    exitDetectionThread.Set();
                    detectionWorker.Join();
                    detectionWorker = null;
                }
            }
        }
        public PlotState State { get; private set; }
        public event EventHandler<PlotStateEventArgs> StateUpdated;
        private void OnStateChanged(PlotState state)
        {
            // StateUpdated is raised only when the state actually changes, so repeated Idle or
            // Working reports raise no event.
            if (state != this.State)
            {
                this.State = state;
                StateUpdated?.Invoke(this, new PlotStateEventArgs(state));
            }
        }
        public event EventHandler<PlotUpdatedEventArgs> Updated;
        private void OnPlotUpdated(int index, int max)
        {
            Updated?.Invoke(this, new PlotUpdatedEventArgs(index, max, Elapsed));
        }
        /// <summary>
        /// Measures from the first frame refreshed in the latest pass. The stopwatch is stopped
        /// when that pass finishes.
        /// </summary>
        public TimeSpan Elapsed => elapsedTimeUpdate.Elapsed;
        private readonly Stopwatch elapsedTimeUpdate = new Stopwatch();

        private readonly object lockImage = new object();
        private readonly object lockMeasurements = new object();

        /// <summary>
        /// Each pass walks frames 0 to Count - 1, recomputes only frames that hold an invalid
        /// entry, and reports progress for every frame, skipped ones included. A stop request is
        /// checked after each frame. A reset request sends the walk back to frame 0. For example,
        /// with Count 100, a series subscribed at frame 40 makes the next check restart at 0 so
        /// that frames 0 to 39 are filled.
        /// </summary>
        private void DetectionWorker()
        {
            while (true)
            {
                if (WaitHandle.WaitAny(waitMultiple) == 0)
                {
                    OnStateChanged(PlotState.Suspended);
                    break;
                }
                resetCurrentIndex.Reset();
                currentIndexWorker = 0;
                // The wake event is cleared before the pass rather than after it. An invalidation
                // that arrives mid-pass therefore sets it again, and another pass follows instead
                // of the change being lost.
                wakeUpDetectionThread.Reset();
                var timerInitialized = false;
                OnStateChanged(PlotState.Working);
                while (currentIndexWorker < Count)
                {
                    if (IsRefreshNeeded(currentIndexWorker))
                    {
                        if (!timerInitialized)
                        {
                            timerInitialized = true;
                            elapsedTimeUpdate.Restart();
                        }
                        // The copy is moved to the frame once, and both the whole-image and the
                        // per-shape statistics are then read from that frame.
                        plotSequenceFile.MoveTo(currentIndexWorker);
                        UpdateImageMeasurement(currentIndexWorker);
                        UpdateMeasurements(currentIndexWorker);
                    }

                    OnPlotUpdated(currentIndexWorker, Count);
                    currentIndexWorker++;
                    if (exitDetectionThread.WaitOne(0))
                    {
                        OnStateChanged(PlotState.Suspended);
                        return;
                    }
                    if (resetCurrentIndex.WaitOne(0))
                    {
                        currentIndexWorker = 0;
                        resetCurrentIndex.Reset();
                    }
                }
                elapsedTimeUpdate.Stop();
                OnStateChanged(PlotState.Idle);
            }
        }
        /// <summary>
        /// Every series list is assumed to hold Count entries, one for each frame index.
        /// </summary>
        private bool IsRefreshNeeded(int i)
        {
            lock (lockMeasurements)
            {
                if (plotMeasurementShapes != null)
                    foreach (var plotMeasurementShape in plotMeasurementShapes)
                        if (!plotMeasurementShape.Measurements[i].IsValid)
                            return true;
            }

            lock (lockImage)
            {
                if (imageMeasurements != null)
                    if (!imageMeasurements[i].IsValid)
                        return true;
            }

            return false;
        }
        private void UpdateMeasurements(int i)
        {

            lock (lockMeasurements)
            {
                if (plotMeasurementShapes == null)
                    return;

                foreach (var plotMeasurementShape in plotMeasurementShapes)
                {
                    // A series that has never been processed is handled only at frame 0. A newly
                    // subscribed series therefore waits until the pass restarts from the
                    // beginning.
                    if (!plotMeasurementShape.IsInitialized && i > 0)
                        continue;

                    if (!plotMeasurementShape.Measurements[i].IsValid)
                    {
                        var shape = plotSequenceFile.ThermalImage.Measurements.Where(x => x.Identity == plotMeasurementShape.IdentityCopy).FirstOrDefault();
                        if (shape != null)
                        {
                            // When the copy shape is missing or no statistics come back, the entry
                            // stays invalid. The series is still marked initialised, so later
                            // frames are processed.
                            Measurement stat = plotSequenceFile.GetStatistics(shape);
                            if (stat != null)
                            {
                                // The result carries the original shape's identity so listeners
                                // can match it to the shape they know.
                                stat.Id = plotMeasurementShape.IdentityOriginal;
                                plotMeasurementShape.Measurements[i] = stat;
                                // Handlers run on the worker thread while lockMeasurements is
                                // held.
                                MeasurementPlotValueUpdated?.Invoke(this, new MeasurementPlotValueUpdatedEventArgs(stat));
                            }
                        }
                        plotMeasurementShape.IsInitialized = true;
                    }
                }
            }
        }
        private void UpdateImageMeasurement(int index)
        {
            lock (lockImage)
            {
                if (imageMeasurements == null || imageMeasurements[index].IsValid)
                    return;
            }

            // Statistics are computed outside the lock, so readers of ImageMeasurements are not
            // blocked for the length of the calculation.
            var imageStat = plotSequenceFile.GetStatistics();

            lock (lockImage)
            {
                // The list may have been removed by UnsubscribeToImage during the calculation; in
                // that case the result is dropped, but the event below is still raised.
                if (imageMeasurements != null)
                    imageMeasurements[index] = imageStat;
            }
            ImagePlotValueUpdated?.Invoke(this, new ImagePlotValueUpdatedEventArgs(imageStat));
        }
        public ReadOnlyCollection<ImageResult> ImageMeasurements
        {
            get
            {
                // Returns a read-only view of the live list, so its entries change as the worker
                // refreshes them. It is null while there is no image subscription.
                lock (lockImage)
                    return imageMeasurements?.AsReadOnly();
            }
        }
        /// <summary>
        /// Replaces any existing image series with Count new entries. It then requests a restart
        /// from frame 0 and wakes the worker so that the new series is filled.
        /// </summary>
        public void SubscribeToImage()
        {
            lock (lockImage)
            {
                imageMeasurements = new List<ImageResult>(plotSequenceFile.Count);
                for (int i = 0; i < Count; i++)
                    imageMeasurements.Add(new ImageResult());
                resetCurrentIndex.Set();
            }
            wakeUpDetectionThread.Set();
        }
        public void UnsubscribeToImage()
        {
            lock (lockImage)
            {
                imageMeasurements = null;
            }
        }
        public ReadOnlyCollection<PlotMeasurementShape> MeasurementShapes
        {
            get
            {
                lock (lockMeasurements)
                    return plotMeasurementShapes?.AsReadOnly();
            }
        }
        
        /// <summary>
        /// A shape that is already subscribed, or that has no replica (an unlisted type or a failed
        /// copy), is ignored without error. A new series holds Count entries. SyncMeasurements then
        /// rebuilds the replicas, so the new entry's copy identity is replaced by the fresh one.
        /// </summary>
        public void Subscribe(MeasurementShape shape)
        {
            // the monitored image first, as SyncMeasurements takes them
            plotSequenceFile.SequenceToMonitor.ThermalImage.EnterLock();
            try
            {
                lock (lockMeasurements)
                {
                    if (plotMeasurementShapes == null)
                        plotMeasurementShapes = new List<PlotMeasurementShape>();
                    var plotMeasurementShape = plotMeasurementShapes.Where(x => x.IdentityOriginal == shape.Identity).FirstOrDefault();
                    if (plotMeasurementShape != null)
                        return;
                    var replicatedMeasurement = replicatedMeasurements.Where(x => x.OriginalIdentity == shape.Identity).FirstOrDefault();
                    if (replicatedMeasurement != null)
                    {
                        var newPlotMeasurementShape = new PlotMeasurementShape(Count)
                        {
                            IdentityOriginal = shape.Identity,
                            IdentityCopy = replicatedMeasurement.ReplicateIdentity
                        };
                        plotMeasurementShapes.Add(newPlotMeasurementShape);
                        resetCurrentIndex.Set();
                        SyncMeasurements();
                        wakeUpDetectionThread.Set();
                    }
                }
            }
            finally
            {
                plotSequenceFile.SequenceToMonitor.ThermalImage.ExitLock();
            }
        }
        public event EventHandler<PlotSeriesRemovedEventArgs> SeriesRemoved;
        /// <summary>
        /// Removes the copy shape and the series, and raises SeriesRemoved only when the series was
        /// actually in the list. The list goes back to null once it is empty, which every reader
        /// treats as having no series.
        /// </summary>
        public void Unsubscribe(MeasurementShape shape)
        {
            lock (lockMeasurements)
            {
                if (plotMeasurementShapes == null)
                    return;
                var plotMeasurementShape = plotMeasurementShapes.Where(x => x.IdentityOriginal == shape.Identity).FirstOrDefault();
                if (plotMeasurementShape != null)
                {
                    var shapeCopy = plotSequenceFile.ThermalImage.Measurements.Where(x => x.Identity == plotMeasurementShape.IdentityCopy).FirstOrDefault();
                    if (shapeCopy != null)
                        plotSequenceFile.ThermalImage.Measurements.Remove(shapeCopy);
                    if (plotMeasurementShapes.Remove(plotMeasurementShape))
                        SeriesRemoved?.Invoke(this, new PlotSeriesRemovedEventArgs(plotMeasurementShape.IdentityOriginal));
                }
                if (plotMeasurementShapes.Count == 0)
                {
                    plotMeasurementShapes = null;
                }
            }
            wakeUpDetectionThread.Set();
        }
        /// <summary>
        /// Drops the image series and every series whose original is among the monitored image's
        /// current shapes.
        /// </summary>
        public void Unsubscribe()
        {
            UnsubscribeToImage();
            foreach (var measurementShape in plotSequenceFile.SequenceToMonitor.ThermalImage.Measurements)
                Unsubscribe(measurementShape);
        }
    }
}
