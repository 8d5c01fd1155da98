/*
 * Runs radiometric statistics and value reads over regions of the current image by delegating to
 * ManagedFffBase. The FFF object and thermal image are reached through the delegates given to the
 * constructor, so each call sees whatever image the owner holds at that moment. Optional
 * RadiometricSettings are turned into the library's RadiometricData, and when IsMaskEnabled is set
 * the mask is passed along, its size checked against the image's width and height.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ImgProc
{
    public class RadiometricSettings
    {
        public RadiometricSettings()
        {
            // Defaults: distance 2, emissivity 0.96 and a reflected temperature of 293.15 K, which
            // is 20 °C.
            Distance = 2;
            Emissivity = 0.96;
            ReflectedTemperatureInKelvin = 293.15;
        }

        public double Distance { get; set; }
        public double Emissivity { get; set; }
        public double ReflectedTemperatureInKelvin { get; set; }
    }

    public class Statistics
    {
        public Point HotSpot { get; set; }
        public Point ColdSpot { get; set; }
        public Flir.Atlas.Image.ThermalValue Min { get; set; }
        public Flir.Atlas.Image.ThermalValue Max { get; set; }
        public Flir.Atlas.Image.ThermalValue Avg { get; set; }
        public Flir.Atlas.Image.ThermalValue StdDev { get; set; }

        public double Sum { get; set; }

        public static Statistics Create(Flir.Cronos.IR.Formats.StatisticsValues statisticsValues)
        {
            // Sum is read through .Value, so a source without a sum throws
            // InvalidOperationException.
            return new Statistics 
            { 
                HotSpot = statisticsValues.HotSpot, ColdSpot = statisticsValues.ColdSpot, 
                Min = new Flir.Atlas.Image.ThermalValue(statisticsValues.Min), Max = new Flir.Atlas.Image.ThermalValue(statisticsValues.Max), 
                Avg = new Flir.Atlas.Image.ThermalValue(statisticsValues.Avg), StdDev = new Flir.Atlas.Image.ThermalValue(statisticsValues.StdDev), 
                Sum = statisticsValues.Sum.Value
            };
        }
    }

    public class Measurements
    {
        readonly Func<Flir.Cronos.IR.Formats.ManagedFffBase> GetFffBase;

        public Func<Flir.Atlas.Image.ThermalImage> GetThermalImage { get; }

        public Measurements(Func<Flir.Cronos.IR.Formats.ManagedFffBase> getFffBase, Func<Flir.Atlas.Image.ThermalImage> getThermalImage)
        {
            GetFffBase = getFffBase;
            GetThermalImage = getThermalImage;
        }

        Flir.Cronos.Measurements.RadiometricData CreateRadiometricData(RadiometricSettings radiometricSettings)
        {
            return new Flir.Cronos.Measurements.RadiometricData
            {
                Distance = radiometricSettings.Distance,
                Emissivity = radiometricSettings.Emissivity,
                ReflectedTemperature = radiometricSettings.ReflectedTemperatureInKelvin
            };
        }

        Size GetImageSize()
        {
            var thermalImage = GetThermalImage();
            // Throws InvalidOperationException when no thermal image is available, which also
            // makes Mask and any masked statistics call fail.
            if (thermalImage == null)
            {
                throw new System.InvalidOperationException();
            }
          
            return new Size(thermalImage.Width, thermalImage.Height);
        }

        public bool IsMaskEnabled { get; set; }

        byte[] mask;

        public byte[] Mask
        {
            get
            {
                var size = GetImageSize();

                var length = size.Height * size.Width;
                // Example: a 640x480 image needs 307200 bytes; a missing or shorter array is
                // replaced by a new zero-filled one, while a longer one is kept.
                if (mask == null || mask.Length < length)
                {
                    mask = new byte[length];
                }

                return mask;
            }
            set
            {
                var size = GetImageSize();

                var length = size.Height * size.Width;

                // A mask shorter than width times height is rejected and a longer one is accepted
                // as is; a null value throws NullReferenceException at the Length check.
                if (value.Length < length)
                {
                    throw new InvalidOperationException("Width and height of the mask have to match the image width and height");
                }

                mask = value;
            }
        }

        public Statistics GetStatistics(Point[] points, RadiometricSettings radiometricSettings = null)
        {
            // Null settings pass null radiometric data; the mask is only read, and possibly
            // allocated, when IsMaskEnabled is set.
            var values = GetFffBase().GetStatistics(points,
                                                    radiometricSettings != null ? CreateRadiometricData(radiometricSettings) : null, 
                                                    IsMaskEnabled ? Mask : null);
            return Statistics.Create(values);
        }

        public Statistics GetStatistics(Rectangle rectangle, RadiometricSettings radiometricSettings = null)
        {
            var values = GetFffBase().GetStatistics(rectangle,
                                                    radiometricSettings != null ? CreateRadiometricData(radiometricSettings) : null,
                                                    IsMaskEnabled ? Mask : null);
            return Statistics.Create(values);
        }

        public Statistics GetStatistics(Flir.Atlas.Image.Measurements.ScanLine[] scanLines, RadiometricSettings radiometricSettings = null)
        {
            // Each Atlas scan line is copied into the Cronos type with its Start and Items,
            // keeping the input order.
            List<Flir.Cronos.IR.Formats.ScanLine> cronosScanLines = new List<Flir.Cronos.IR.Formats.ScanLine>();

            foreach (var scanLine in scanLines)
            {
                cronosScanLines.Add(new Flir.Cronos.IR.Formats.ScanLine { Items = scanLine.Items, Start = scanLine.Start });
            }
            var values = GetFffBase().GetStatistics(cronosScanLines.ToArray(), 
                                                    radiometricSettings != null ? CreateRadiometricData(radiometricSettings) : null, 
                                                    IsMaskEnabled ? Mask : null);
            return Statistics.Create(values);
        }

        public Flir.Atlas.Image.ThermalValueState GetValues(ref double[] values, Rectangle rectangle, RadiometricSettings radiometricSettings = null)
        {
            // The values array is passed by reference so the library can fill or replace it; the
            // returned IR value state is converted to the Atlas ThermalValueState.
            return Flir.Atlas.Image.ThermalValue.ConvertFromIRValueState(
                GetFffBase().GetValues(ref values, rectangle, 
                                       radiometricSettings != null ? CreateRadiometricData(radiometricSettings): null, 
                                       IsMaskEnabled ? Mask : null));
        }
    }
}
