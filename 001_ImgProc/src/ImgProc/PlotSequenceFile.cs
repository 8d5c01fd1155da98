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
        public SequenceThermalImage SequenceToMonitor { get; }

        #region constructors

        public PlotSequenceFile(SequenceThermalImage sequenceThermalImage)
        {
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
            Clean();
            FffBase = new ManagedSeq();
            this.SeqHelper.Open(stream, SequenceToMonitor.FffBase as ManagedSeq, false);
            LoadImage();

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
            return true;
        }

        #endregion

        #region measurement changes

        public bool SyncDelta(Guid idSource, Guid id)
        {
            this.ThermalImage.EnterLock();
            try
            {
                MeasurementShape source = this.ThermalImage.Measurements.Where(x => x.Identity == idSource).FirstOrDefault();

                if (source == null || source is MeasurementDelta)
                {
                    return false;
                }

                MeasurementDelta delta = this.ThermalImage.Measurements.Where(x => x.Identity == id).FirstOrDefault() as MeasurementDelta;

                if (delta != null)
                {

                    string name1 = delta.Measurement1;
                    string name2 = delta.Measurement2;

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
                var actSh = this.SequenceToMonitor.ThermalImage.Measurements.Where(x => x.Identity == idSource).FirstOrDefault();
                var sh = this.ThermalImage.Measurements.Where(x => x.Identity == id).FirstOrDefault();

                if (actSh != null && sh != null)
                {

                    if (sh.IsEqual(actSh))
                    {
                        return false;
                    }

                    sh.IsSilent = true;
                    sh.Copy(actSh);
                    sh.IsSilent = false;

                    foreach (MeasurementDelta delta in this.ThermalImage.Measurements.MeasurementDeltas)
                    {
                        string name1 = delta.Measurement1;
                        string name2 = delta.Measurement2;

                        if (name1 == sh.Name || name2 == sh.Name)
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
            MeasureResult measurement = SeqHelper.GetStats(shape.Identity);

            if (measurement == null)
            {
                return null;
            }

            var meatRes = new Measurement
            {
                Max = new ThermalValue(measurement.Max),
                Min = new ThermalValue(measurement.Min),
                Avg = new ThermalValue(measurement.Avg),
                DateTime = measurement.DateTime,
                Index = SeqHelper.SelectedIndex,
                IsValid = true
            };
            return meatRes;
        }

        #endregion

        /// <summary>
        ///     Gets calculated image result for all shapes
        /// </summary>
        public ImageResult GetStatistics()
        {
            ImageResults measurement = SeqHelper.GetStats();

            if (measurement == null)
            {
                return null;
            }

            var measRes = new ImageResult
            {
                DateTime = measurement.DateTime,
                Avg = new ThermalValue(measurement.ImageAvg),
                Min = new ThermalValue(measurement.ImageMin),
                Max = new ThermalValue(measurement.ImageMax),
                Index = SeqHelper.SelectedIndex,
                IsValid = true
            };
            return measRes;
        }
    }
}
