using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Flir.Atlas.Image.Helpers;
using Flir.FormatPlugin.IRSDK.Fff;
using ImgProc.FlirFileFormat;

namespace ImgProc.Recorder
{
    /// <summary>
    /// Thermal Imager Recorder
    /// </summary>
    public class ThermalRecorder : DisposableObject
    {
        /// <summary>
        /// Event for state change.
        /// </summary>
        public event EventHandler<RecorderStateEventArgs> StateChanged;

        /// <summary>
        /// Event for error.
        /// </summary>
        public event EventHandler<RecorderErrorEventArgs> Error;

        /// <summary>
        /// Instance of image queue.
        /// </summary>
        private Queue<ImageContainer> ImageQueue = new Queue<ImageContainer>();

        /// <summary>
        /// Instance of worker queue.
        /// </summary>
        private Queue<ImageContainer> WorkerQueue = new Queue<ImageContainer>();

        /// <summary>
        /// Write images worker thread.
        /// </summary>
        private Thread WriteImagesWorkerThread;

        /// <summary>
        /// Signals used for the worker thread.
        /// </summary>
        private readonly WaitHandle[] WaitMultiple;

        /// <summary>
        /// Signal to wake the worker thread.
        /// </summary>
        private readonly ManualResetEvent WakeupWorkerThread = new ManualResetEvent(false);

        /// <summary>
        /// Signal to set the recorder state to Stopped and exit the worker thread.
        /// </summary>
        private readonly ManualResetEvent ExitWorkerThread = new ManualResetEvent(false);

        /// <summary>
        /// Sync object.
        /// </summary>
        private readonly object SyncObject = new object();

        /// <summary>
        /// Instance of stream which we are writing the images to.
        /// </summary>
        private Stream storageStream;

        /// <summary>
        /// The offset in stream that we can start to write images.
        /// </summary>
        private long offsetInStream;

        /// <summary>
        /// Index of lastly added image.
        /// </summary>
        private int frameIndex;

        /// <summary>
        /// Stopwatch used for measuring the timelapse.
        /// </summary>
        private readonly Stopwatch stopwatchTimelapse = new Stopwatch();

        /// <summary>
        /// Stopwatch used for measuring the elapsed recording time.
        /// </summary>
        private readonly Stopwatch elapsedTimeRecording = new Stopwatch();

        /// <summary>
        /// The default number of frames in buffer.
        /// </summary>
        /// <remarks>The minimum value based on profiling is 30.</remarks>
        private static readonly int DefaultNumberOfFramesInBuffer = 30;

        /// <summary>
        /// Fields for timelapse settings and prerecording settings.
        /// </summary>
        #region Settings

        private Prerecording prerecording;
        private Timelapse timelapse;
        /// <summary>
        /// FramesInBuffer rebuilds the queues through SetupQueues, except while Recording, when the
        /// new value is only stored and the buffer keeps its old size until the next SetupQueues
        /// call.
        /// </summary>
        private int framesInBuffer;

        #endregion Settings

        /// <summary>
        /// Gets amount of images recorded. Default or last used if this recorder instance has been stopped.
        /// </summary>
        /// <value>Amount of images.</value>
        public int FrameCounter { get; private set; }

        /// <summary>
        /// Gets amount of images lost due to excess load.
        /// </summary>
        /// <value>Amount of lost images.</value>
        public int LostFrames { get; private set; }

        /// <summary>
        /// Gets elapsed recording time.
        /// </summary>
        /// <value>TimeSpan.</value>
        public TimeSpan Elapsed => elapsedTimeRecording.Elapsed;

        /// <summary>
        /// Gets the recorder state.
        /// </summary>
        /// <value>The state.</value>
        public RecorderState State { get; private set; }

        /// <summary>
        /// Gets or sets the amount of frames in buffer.
        /// </summary>
        /// <value>The frames in buffer.</value>
        /// <remarks>The default value is 30 amount of frames, the minimum value based on profiling.</remarks>
        public int FramesInBuffer { get => framesInBuffer; set { framesInBuffer = value; SetupQueues(); } }

        /// <summary>
        /// Gets Timelapse settings.
        /// </summary>
        /// <value>Timelapse instance.</value>
        /// <remarks>Default values in structure are: 0 hours, 0 minutes, 0 seconds and 0 milliseconds. Timelapse is disabled.</remarks>
        public Timelapse TimelapseSettings => timelapse ?? (timelapse = new Timelapse());

        /// <summary>
        /// Gets Prerecording settings.
        /// </summary>
        /// <value>Prerecording instance.</value>
        /// <remarks>Default value of frames is 0. Prerecording is disabled.</remarks>
        public Prerecording PrerecordingSettings => prerecording ?? (prerecording = new Prerecording(SetupQueues));

        /// <summary>
        /// Setups the queues.
        /// </summary>
        private void SetupQueues()
        {
            lock (SyncObject)
            {
                // Returns only while Recording, so the buffer is not replaced while the worker
                // thread is writing from it.
                if (State == RecorderState.Recording)
                {
                    return;
                }

                lock (ImageQueue)
                {
                    // Buffer size is the base frame count plus the prerecording frames when
                    // enabled, e.g. 30 + 10 = 40 containers.
                    int amount = FramesInBuffer;
                    if (PrerecordingSettings.IsEnabled)
                    {
                        amount += PrerecordingSettings.Frames;
                    }

                    // Free containers are rebuilt only on a size change, but pending containers
                    // below are always disposed, so any prerecorded frames are dropped.
                    if (ImageQueue.Count != amount)
                    {
                        foreach (var image in ImageQueue)
                        {
                            image.Dispose();
                        }

                        ImageQueue.Clear();

                        for (int i = 0; i < amount; i++)
                        {
                            ImageQueue.Enqueue(new ImageContainer());
                        }
                    }
                }

                lock (WorkerQueue)
                {
                    foreach (var image in WorkerQueue)
                    {
                        image.Dispose();
                    }

                    WorkerQueue.Clear();
                }
            }
        }

        /// <summary>
        /// Gets the extension.
        /// </summary>
        /// <returns>String containing extension '.csq'.</returns>
        public static string GetExtension()
        {
            return ".csq";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThermalRecorder"/> class.
        /// </summary>
        public ThermalRecorder()
        {
            // WaitAny reports the lowest signaled index, so exit at index 0 wins over a wakeup set
            // at the same time.
            WaitMultiple = new WaitHandle[2];
            WaitMultiple[0] = ExitWorkerThread;
            WaitMultiple[1] = WakeupWorkerThread;
            FramesInBuffer = DefaultNumberOfFramesInBuffer;

            // The FramesInBuffer setter has already built the queues, so this call finds the count
            // unchanged and only empties the pending queue.
            SetupQueues();
        }

        /// <summary>
        /// Disposes the resources.
        /// </summary>
        /// <remarks>Must not be called from class destructor.</remarks>
        protected override void DisposeManagedResources()
        {
            // Stop first so the worker thread has finished with every container before they are
            // disposed.
            Stop();

            foreach (var image in ImageQueue)
            {
                image.Dispose();
            }

            foreach (var image in WorkerQueue)
            {
                image.Dispose();
            }

            base.DisposeManagedResources();
        }

        /// <summary>
        /// Starts the recorder instance.
        /// </summary>
        /// <param name="stream">The stream that the FFF bytes will be stored.</param>
        public void Start(Stream stream)
        {
            // Ends any previous recording, including its header update, before the new stream is
            // checked or taken.
            Stop();

            if (!stream.CanRead || !stream.CanWrite || !stream.CanSeek)
            {
                throw new InvalidOperationException("The stream needs to be writeable and seekable.");
            }

            lock (SyncObject)
            {
                stopwatchTimelapse.Reset();

                // Reset the events just in case someone has used this class instance for recording before.
                ExitWorkerThread.Reset();
                WakeupWorkerThread.Reset();

                storageStream = stream;
                // The header rewrite in FinalizeSequence returns to this position, so a sequence
                // can start after existing data in the stream.
                offsetInStream = stream.Position;
                FrameCounter = 0;
                LostFrames = 0;

                // Keep only the last pre-recorded frames; the rest of the buffer is free for recording.
                while (WorkerQueue.Count > PrerecordingSettings.Frames)
                {
                    // The oldest pending frames are dequeued first, so the newest stay: with 25
                    // pending and Frames of 10, the 15 oldest go back unwritten and 10 are
                    // written.
                    ImageQueue.Enqueue(WorkerQueue.Dequeue());
                }

                WriteImagesWorkerThread = new Thread(Worker)
                {
                    Priority = ThreadPriority.AboveNormal
                };

                // Set inside SyncObject, so an Add only sees Recording once the worker thread
                // object exists.
                State = RecorderState.Recording;

                WriteImagesWorkerThread.Start();

                elapsedTimeRecording.Restart();
            }

            // Raised after the lock is released, so handlers do not run while SyncObject is held.
            OnStateChanged();
        }

        /// <summary>
        /// The worker thread.
        /// </summary>
        private void Worker()
        {
            try
            {
                while (true)
                {
                    // Get the id of the signaled event.
                    int id = WaitHandle.WaitAny(WaitMultiple);
                    if (id == 0)
                    {
                        // On exit the pending frames are still written before the header is
                        // updated with the final count.
                        WriteImages();
                        FinalizeSequence();
                        return;
                    }

                    // Reset the wakeup event.
                    WakeupWorkerThread.Reset();

                    // The wakeup event is reset before draining, so a frame added during this pass
                    // sets it again and triggers another pass instead of waiting.
                    WriteImages();
                }
            }
            catch (Exception exception)
            {
                // Any exception, including one from FinalizeSequence, ends the thread; no more
                // frames are written after it.
                Error?.Invoke(this, new RecorderErrorEventArgs(exception));
            }
        }

        private void FinalizeSequence()
        {
            // Reset stream position to begin writing at first in stream.
            storageStream.Position = offsetInStream;

            // Update FFF header by writing video specific information, overriding the current header.
            FffFrame.UpdateHeader(storageStream, FrameCounter);
        }

        /// <summary>
        /// Event is raised when there is an error worth reporting.
        /// </summary>
        public event EventHandler<RecordingErrorEventArgs> RecordingError;

        private void OnRecordingError(RecordingErrorEventArgs args)
        {
            RecordingError?.Invoke(this, args);
        }

        private void WriteImages()
        {
            while (true)
            {
                ImageContainer image = null;

                // The lock covers only the dequeue, so Add can queue frames while a save is in
                // progress.
                lock (WorkerQueue)
                {
                    if (WorkerQueue.Count == 0)
                    {
                        break;
                    }

                    image = WorkerQueue.Dequeue();
                }

                if (image != null)
                {
                    try
                    {
                        // Applies while no save has succeeded yet, so a failed first save leaves
                        // the next frame to receive it too.
                        if (FrameCounter == 0)
                        {
                            // Write random offset to images so timestamps will make sense.
                            image.FffImage.Offset = 25000;
                        }

                        if (image.Visual?.Data != null && image.Visual.Data.Length > 0)
                        {
                            image.FffImage.AddVisual(image.Visual.Data, image.Fusion);
                        }

                        image.FffImage.Save(storageStream);

                        // Counts successful saves only; this count is the one written into the
                        // header.
                        FrameCounter++;
                    }
                    catch (Exception e)
                    {
                        OnRecordingError(new RecordingErrorEventArgs
                        {
                            ErrorMessage = e.Message,
                            ErrorCode = -1,
                            Name = "Save frame"
                        });
                    }

                    // The container returns to the free queue whether the save succeeded or
                    // failed, keeping the buffer size constant.
                    lock (ImageQueue)
                    {
                        ImageQueue.Enqueue(image);
                    }
                }
            }
        }

        /// <summary>
        /// Stops this recorder.
        /// </summary>
        /// <remarks>This method must be called so the native resources are released.</remarks>
        public void Stop()
        {
            lock (SyncObject)
            {
                // No-op when never started or already stopped; a Paused recorder is stopped too.
                if (WriteImagesWorkerThread == null || State == RecorderState.Stopped)
                {
                    return;
                }

                ExitWorkerThread.Set();
                // Join runs while SyncObject is held, so Add waits until the worker has drained.
                // RecordingError and Error handlers run on the worker thread, so a handler calling
                // a member that takes SyncObject would not return while this waits.
                WriteImagesWorkerThread.Join();
                WriteImagesWorkerThread = null;
                // Set only after the worker has ended, so prerecording Adds resume only once no
                // thread reads the queues.
                State = RecorderState.Stopped;
                elapsedTimeRecording.Stop();
            }

            OnStateChanged();
        }

        public void Close()
        {
            // Stop does not close the stream; this is a separate step and does nothing before any
            // Start.
            storageStream?.Close();
        }

        /// <summary>
        /// Handles the StateChanged events and raises the event.
        /// </summary>
        private void OnStateChanged()
        {
            StateChanged?.Invoke(this, new RecorderStateEventArgs(State));
        }

        /// <summary>
        /// Pauses this recorder.
        /// </summary>
        public void Pause()
        {
            lock (SyncObject)
            {
                if (State != RecorderState.Recording)
                {
                    return;
                }

                // The worker keeps writing frames already queued; IsReady rejects new ones while
                // Paused.
                State = RecorderState.Paused;
                stopwatchTimelapse.Stop();
                elapsedTimeRecording.Stop();
            }

            OnStateChanged();
        }

        /// <summary>
        /// Resumes this recorder.
        /// </summary>
        public void Resume()
        {
            lock (SyncObject)
            {
                if (State != RecorderState.Paused)
                {
                    return;
                }

                State = RecorderState.Recording;
                stopwatchTimelapse.Start();
                elapsedTimeRecording.Start();
            }

            OnStateChanged();
        }
        public bool Add(byte[] fff)
        {
            return Add(fff, null, null, null);
        }
        /// <summary>
        /// Adds the specified image to the recorder instance.
        /// </summary>
        /// <param name="fff">fff.</param>
        /// <param name="applicationData">Application specific data to add to FFF image.</param>
        /// <param name="visual">Visual bytes.</param>
        /// <param name="settings">Fusion settings.</param>
        /// <returns><c>True</c> if the frame was successfully added, otherwise <c>False</c>.</returns>
        public bool Add(byte[] fff, ApplicationData applicationData = null, byte[] visual = null, FusionDataSettings settings= null)
        {
            lock (SyncObject)
            {
                // IsReady also advances the timelapse stopwatch, so it must run once per offered
                // frame and under SyncObject.
                if (!IsReady())
                {
                    return false;
                }

                ImageContainer container = null;

                lock (ImageQueue)
                {
                    // With no free container while prerecording and stopped, the oldest pending
                    // frame is reused, so the prerecord buffer rolls over and keeps the newest
                    // frames.
                    if (ImageQueue.Count > 0)
                    {
                        container = ImageQueue.Dequeue();
                    }
                    else if (PrerecordingSettings.IsEnabled && State == RecorderState.Stopped)
                    {
                        container = WorkerQueue.Dequeue();
                    }
                }

                if (container != null)
                {
                    if (container.FffImage.Load(fff))
                    {
                        container.Visual.Set(visual);

                        if(applicationData != null)
                        {
                            container.FffImage.AddApplicationData(applicationData);
                        }

                        container.Fusion = settings;

                        // frameIndex is never reset by Start, so indexes keep rising across
                        // recordings; the first frame gets 1.
                        container.Index = ++frameIndex;
                        
                        lock (WorkerQueue)
                        {
                            WorkerQueue.Enqueue(container);
                        }

                        // While stopped with prerecording, no thread waits here, and Start resets
                        // this event, so the kept frames are written on the first wakeup after
                        // Start or on Stop.
                        WakeupWorkerThread.Set();

                        return true;
                    }

                    // A frame that fails to load is counted as lost and its container is returned
                    // unused.
                    LostFrames++;
                        
                    lock (ImageQueue)
                    {
                        ImageQueue.Enqueue(container);
                    }
                }
                else
                {
                    // No free container while Recording means the buffer is full, so the frame is
                    // dropped.
                    LostFrames++;
                }
            }

            return false;
        }

        private bool IsReady()
        {
            // Frames are accepted while Recording, or while Stopped with prerecording enabled to
            // fill the prerecord buffer; Paused always rejects.
            if (State != RecorderState.Recording && !(PrerecordingSettings.IsEnabled && State == RecorderState.Stopped))
            {
                return false;
            }

            // The first accepted frame starts the stopwatch, then a frame is accepted only once
            // Span has elapsed: with Span 2 s, frames at 0 s and after 2 s pass. Frames rejected
            // here are not counted in LostFrames.
            if (TimelapseSettings.IsEnabled)
            {
                if (stopwatchTimelapse.IsRunning)
                {
                    if (stopwatchTimelapse.Elapsed < TimelapseSettings.Span)
                    {
                        return false;
                    }
                    stopwatchTimelapse.Restart();
                }
                else
                {
                    stopwatchTimelapse.Start();    
                }
            }

            return true;
        }
    }
}
