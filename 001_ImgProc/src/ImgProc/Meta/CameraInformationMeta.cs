/*
 * Turns the camera name and serial number arrays of a calibration record into strings through
 * StringHelper. Fov is never assigned here, so it stays 0 unless a caller sets it.
 */
using Flir.Atlas.Image;
using ImgProc.Helpers;

namespace ImgProc.Meta
{
    public class CameraInformationMeta
    {

        internal CameraInformationMeta(FlirFileFormat.CALIB_INFO_T calibInfo, TemperatureUnit temperatureUnit)
        {
            Model = StringHelper.GetStringFromArray(calibInfo.camera_name);
            SerialNumber = StringHelper.GetStringFromArray(calibInfo.camera_sn);
        }

        public string Model { get; set; }

        public string SerialNumber { get; set; }

        public double Fov { get; set; }
    }
}
