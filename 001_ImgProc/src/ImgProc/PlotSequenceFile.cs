/*
 * Provides a second, synchronized view of a sequence that another SequenceThermalImage already has
 * open. Open binds a fresh sequence helper to the monitored image's helper, then builds this
 * instance's own ThermalImage from it. SyncImageParameters and SyncWithShape copy thermal
 * parameters and a measurement shape from the monitored image into this one. SyncDelta tests
 * whether a delta measurement refers to a given shape. The two GetStatistics overloads read
 * results for the frame currently selected in the helper, and each Sync method holds this image's
 * lock for its whole check-and-copy, returning whether anything changed or matched.
 */
using Flir.Atlas.Image;
using Flir.Atlas.Image.Measurements;
using Flir.Cronos.IR.Formats;
using System;
using System.IO;
using System.Linq;

namespace ImgProc
{
    /// <summary>
    ///     Class dedicated for SEQ files
    /// </summary>
    class PlotSequenceFile:SequenceThermalImage
    {
        /// <summary>
        /// The image whose helper and thermal parameters this instance follows; assigned once in
        /// the constructor.
        /// </summary>
        public SequenceThermalImage SequenceToMonitor { get; }

        #region constructors

        public PlotSequenceFile(SequenceThermalImage sequenceThermalImage)
        {
            // Must be assigned before Open runs, because Open reads this image's helper; in the
            // other order Open would dereference a null property.
            this.SequenceToMonitor = sequenceThermalImage;
            this.Open(sequenceThermalImage.Stream);
        }

        #endregion

        #region public methods

        /// <summary>
        ///     Open image stream and load measurements
        /// </summary>
        /// <param name="stream">The stream to read</param>
        public override void Open(Stream stream)
        {
            // Disposes any previous helper and, unless released, the previous ThermalImage, so a
            // repeated Open starts fresh; unlike the base Open, the stream goes to the helper
            // together with the monitored image's helper rather than through OpenFff, so
            // IsUpsampleEnabled is not used here.
            Clean();
            FffBase = new ManagedSeq();
            this.SeqHelper.Open(stream, SequenceToMonitor.FffBase as ManagedSeq, false);
            // Builds ThermalImage from the helper's bytes, applies its format and refreshes the
            // histogram.
            LoadImage();

            // Count and Stream are set last; a non-null Stream is what lets PlotManager be used.
            Count = this.SeqHelper.Count;
            Stream = stream;
        }

        #endregion

        #region thermal image changes

        /// <summary>
        ///     Syncronize image parameters 
        /// </summary>
        public bool SyncImageParameters()
        {
            this.ThermalImage.EnterLock();
            try
            {
                // The nine parameters are copied only when IsEqual reports a difference; an equal
                // set returns false without writing anything.
                if (!ThermalImage.ThermalParameters.IsEqual(this.SequenceToMonitor.ThermalImage.ThermalParameters))
                {
                    this.ThermalImage.ThermalParameters.Emissivity = this.SequenceToMonitor.ThermalImage.ThermalParameters.Emissivity;
                    this.ThermalImage.ThermalParameters.AtmosphericTemperature = this.SequenceToMonitor.ThermalImage.ThermalParameters.AtmosphericTemperature;
                    this.ThermalImage.ThermalParameters.Distance = this.SequenceToMonitor.ThermalImage.ThermalParameters.Distance;
                    this.ThermalImage.ThermalParameters.ExternalOpticsTemperature = this.SequenceToMonitor.ThermalImage.ThermalParameters.ExternalOpticsTemperature;
                    this.ThermalImage.ThermalParameters.ExternalOpticsTransmission = this.SequenceToMonitor.ThermalImage.ThermalParameters.ExternalOpticsTransmission;
                    this.ThermalImage.ThermalParameters.ReferenceTemperature = this.SequenceToMonitor.ThermalImage.ThermalParameters.ReferenceTemperature;
                    this.ThermalImage.ThermalParameters.ReflectedTemperature = this.SequenceToMonitor.ThermalImage.ThermalParameters.ReflectedTemperature;
                    this.ThermalImage.ThermalParameters.RelativeHumidity = this.SequenceToMonitor.ThermalImage.ThermalParameters.RelativeHumidity;
                    this.ThermalImage.ThermalParameters.Transmission = this.SequenceToMonitor.ThermalImage.ThermalParameters.Transmission;
                }
                else
                {
                    return false;
                }                
            }
            catch (Exception)
            {               
                throw;
            }
            finally
            {
                this.ThermalImage.ExitLock();
            }
            // Reached only after a copy, so true means the parameters were changed.
            return true;
        }

        #endregion

        #region measurement changes

        public bool SyncDelta(Guid idSource, Guid id)
        {
            this.ThermalImage.EnterLock();
            try
            {
                // The source is looked up in this image's own measurements, not in the monitored
                // image.
                MeasurementShape source = this.ThermalImage.Measurements.Where(x => x.Identity == idSource).FirstOrDefault();

                // A missing source, or a source that is itself a delta, cannot be an operand, so
                // the answer is false.
                if (source == null || source is MeasurementDelta)
                {
                    return false;
                }

                // The as cast yields null when id is absent or names a non-delta shape, which
                // falls through to false.
                MeasurementDelta delta = this.ThermalImage.Measurements.Where(x => x.Identity == id).FirstOrDefault() as MeasurementDelta;

                if (delta != null)
                {

                    string name1 = delta.Measurement1;
                    string name2 = delta.Measurement2;

                    // Deltas refer to their operands by name; for example, a delta whose
                    // Measurement1 is "Sp1" matches a source named "Sp1" and returns true.
                    if (name1 == source.Name || name2 == source.Name)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                this.ThermalImage.ExitLock();
            }
            return false;
        }

        /// <summary>
        ///     Syncronize measurements
        /// </summary>
        public bool SyncWithShape(Guid idSource, Guid id)
        {
            this.ThermalImage.EnterLock();
            try
            {
                // The source comes from the monitored image and the target from this one; a
                // missing id on either side gives null and returns false.
                var sourceShape = this.SequenceToMonitor.ThermalImage.Measurements.Where(x => x.Identity == idSource).FirstOrDefault();
                var shape = this.ThermalImage.Measurements.Where(x => x.Identity == id).FirstOrDefault();

                if (sourceShape != null && shape != null)
                {

                    // Shapes that are already equal return false, so callers can skip redundant
                    // work.
                    if (shape.IsEqual(sourceShape))
                    {
                        return false;
                    }

                    // Copy runs with IsSilent set, and IsSilent is cleared right after it.
                    shape.IsSilent = true;
                    shape.Copy(sourceShape);
                    shape.IsSilent = false;

                    // Every delta naming the updated shape as either operand is invalidated, since
                    // its result was based on the shape before the copy.
                    foreach (MeasurementDelta delta in this.ThermalImage.Measurements.MeasurementDeltas)
                    {
                        string name1 = delta.Measurement1;
                        string name2 = delta.Measurement2;

                        if (name1 == shape.Name || name2 == shape.Name)
                        {
                            delta.Invalidate();
                        }
                    }
                }
                else
                {
                    return false;
                }

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                this.ThermalImage.ExitLock();
            }
            return true;
        }

        /// <summary>
        ///     Gets calculated shape statistics
        /// </summary>
        public Measurement GetStatistics(MeasurementShape shape)
        {
            // Stats are looked up by the shape's Identity for whatever frame the helper has
            // selected; a null result means none are available.
            MeasureResult result = SeqHelper.GetStats(shape.Identity);

            if (result == null)
            {
                return null;
            }

            // Min, Max and Avg are each wrapped in a ThermalValue, Index records the selected
            // frame at read time, and IsValid is true on every non-null return.
            return new Measurement
            {
                Max = new ThermalValue(result.Max),
                Min = new ThermalValue(result.Min),
                Avg = new ThermalValue(result.Avg),
                DateTime = result.DateTime,
                Index = SeqHelper.SelectedIndex,
                IsValid = true
            };
        }

        #endregion

        /// <summary>
        ///     Gets calculated image result for all shapes
        /// </summary>
        public ImageResult GetStatistics()
        {
            // Works like the shape overload but for the whole image: a null result from the helper
            // gives null, otherwise image-wide Min, Max and Avg tagged with the selected frame
            // index.
            ImageResults results = SeqHelper.GetStats();

            if (results == null)
            {
                return null;
            }

            return new ImageResult
            {
                DateTime = results.DateTime,
                Avg = new ThermalValue(results.ImageAvg),
                Min = new ThermalValue(results.ImageMin),
                Max = new ThermalValue(results.ImageMax),
                Index = SeqHelper.SelectedIndex,
                IsValid = true
            };
        }
    }
}
