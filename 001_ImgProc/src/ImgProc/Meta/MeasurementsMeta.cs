/*
 * Reads every spot measurement from a frame when it is constructed and turns each one into a
 * MeasurementSpotMeta. Coordinates are moved into the rotated image's frame, and temperatures are
 * converted from kelvin to the chosen unit. OrgWidth and OrgHeight must be the dimensions before
 * rotation, because the coordinate mapping depends on them.
 */
using Flir.Atlas.Image;
using ImgProc.FlirFileFormat;
using ImgProc.Helpers;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ImgProc.Meta
{
    public class MeasurementsMeta
    {
        private List<MeasurementSpotMeta> spots = new List<MeasurementSpotMeta>();
        private readonly TemperatureUnit temperatureUnit;
        internal MeasurementsMeta(FffFrame fffImage, TemperatureUnit temperatureUnit, RotateFlipType rotateFlipType, int orgWidth, int orgHeight)
        {
            this.temperatureUnit = temperatureUnit;
            RotateFlipType = rotateFlipType;
            OrgWidth = orgWidth;
            OrgHeight = orgHeight;

            PopulateSpots(fffImage);
        }
        /// <summary>
        /// Spot numbers start at 1 and count up. The loop stops at the first number for which
        /// either the result or the spot definition is missing, so a gap ends the scan. Spots are
        /// named Sp1, Sp2 and so on, following that number.
        /// </summary>
        private void PopulateSpots(FffFrame frame)
        {
            spots.Clear();
            ushort n = 1;
            while (true)
            {
                var spotResult = frame.GetSpotMeasureResult(n);
                var spotMeasure = frame.GetSpotMeasure(n);
                if (spotResult == null || spotMeasure == null)
                    break;

                int x = spotMeasure.Value.x;
                int y = spotMeasure.Value.y;
                // For a 90-degree rotation with OrgHeight 480, the point (10, 20) maps to x = 480
                // - 1 - 20 = 459 and y = 10. Rotate types other than the two handled here keep the
                // original coordinates.
                if (RotateFlipType == RotateFlipType.Rotate90FlipNone)
                {
                    x = OrgHeight - 1 - spotMeasure.Value.y;
                    y = spotMeasure.Value.x;
                }
                else if (RotateFlipType == RotateFlipType.Rotate270FlipNone)
                {
                    // Here y still holds the unrotated y. With OrgWidth 640, the point (10, 20)
                    // becomes x = 20 and y = 640 - 1 - 10 = 629.
                    x = y;
                    y = OrgWidth - 1 - spotMeasure.Value.x;
                }
                var temperatureValue = new ThermalValue(KelvinToCurrentUnit(spotResult.Value.tvalue));
                spots.Add(new MeasurementSpotMeta(x, y, temperatureValue, $"Sp{n}"));

                n++;
            }
        }
        private double KelvinToCurrentUnit(double kelvin)
        {
            switch (temperatureUnit)
            {
                case TemperatureUnit.Celsius:
                    return TemperatureConverter.KelvinToCelsius(kelvin);
                case TemperatureUnit.Fahrenheit:
                    return TemperatureConverter.KelvinToFahrenheit(kelvin);
                default:
                    return kelvin;
            }
        }
        /// <summary>
        /// ToArray builds a new array on every read, so callers cannot change the internal list
        /// through this property.
        /// </summary>
        public IReadOnlyCollection<MeasurementSpotMeta> Spots => spots.ToArray();
        public RotateFlipType RotateFlipType { get; }

        public int OrgWidth { get; }

        public int OrgHeight { get; }
    }
}
