using Flir.Atlas.Image;
using ImgProc.FlirFileFormat;
using System;
using System.Drawing;

namespace ImgProc.Meta
{
    /// <summary>
    ///     The metadata of an image's FFF data (ThermalImageBase.GetFlirFileFormat): spot positions are mapped by
    ///     rotateFlipType from the unrotated image of orgWidth x orgHeight pixels
    /// </summary>
    public class ImageMeta
    {
        /// <summary>
        /// The frame is released once the three metadata objects are built, so none of them keeps a
        /// reference to it.
        /// </summary>
        public ImageMeta(byte[] fff, TemperatureUnit temperatureUnit, DistanceUnit distanceUnit, RotateFlipType rotateFlipType, int orgWidth, int orgHeight)
        {
            using (var frame = new FffFrame())
            {
                // A buffer that does not load as a frame is rejected here rather than yielding
                // empty metadata.
                if (!frame.Load(fff))
                {
                    throw new ArgumentException("No FFF frame with pixels", nameof(fff));
                }
                CameraInformation = new CameraInformationMeta(frame.GetCalibInfo(), temperatureUnit);
                ImageParameters = new ImageParametersMeta(frame.GetObjectParameters(), temperatureUnit, distanceUnit);
                Measurements = new MeasurementsMeta(frame, temperatureUnit, rotateFlipType, orgWidth, orgHeight);
            }
        }

        public CameraInformationMeta CameraInformation { get; }

        public ImageParametersMeta ImageParameters { get; }

        public MeasurementsMeta Measurements { get; }
    }
}
