/*
 * Copies image metadata from the library's Flir.Cronos.IR.Formats.ExifInfo into public fields of
 * this assembly's own types, so callers read plain strings, numbers, Coord and StichtParameters
 * rather than library objects. The internal constructor is the only way to fill an instance, and
 * JpgThermalImage.Open creates one after reading a file. Nested objects are copied field by field
 * into new instances, and optional values stay null when the source has none.
 */
namespace ImgProc
{
    /// <summary>
    /// Four unsigned stitching values copied from the source's Sticht object; the whole object
    /// stays null when the source has none.
    /// </summary>
    public class StichtParameters
    {
        public uint StitchXCoor;
        public uint StitchYCoor;
        public uint StitchSeqID;
        public uint StitchLastImage;
    }

    public class ExifInfo
    {
        #region Variables
        public string GroupId;
        public string ImageId;
        public string SiteId;
        public double Fov;
        public StichtParameters StichtParameters;
        public int ImageWidth;
        public int ImageHeight;
        public string ImageDescription;
        public string UserComment;
        public string Make;
        public string Model;
        public string SerialNumber;
        /// <summary>
        /// Null when the source has no latitude components; otherwise a fresh Coord, so later edits
        /// to it do not touch the library object.
        /// </summary>
        public Coord LatComponents;
        public Coord LonComponents;
        /// <summary>
        /// Nullable so that a missing altitude, position or orientation angle can be told apart
        /// from a real zero.
        /// </summary>
        public double? Altitude;
        public double? Latitude;
        public double? Longitude;
        public double? RollDegree;
        public double? PitchDegree;
        public double? YawDegree;
        #endregion

        internal ExifInfo(Flir.Cronos.IR.Formats.ExifInfo exifInfo)
        {
            ImageWidth = exifInfo.ImageWidth;
            ImageHeight = exifInfo.ImageHeight;
            ImageDescription = exifInfo.ImageDescription;
            UserComment = exifInfo.UserComment;
            Make = exifInfo.Make;
            Model = exifInfo.Model;
            SerialNumber = exifInfo.SerialNumber;
            SiteId = exifInfo.SiteId;
            ImageId = exifInfo.ImageId;
            GroupId= exifInfo.GroupId;
            Fov=exifInfo.Fov;

            if (exifInfo.Sticht != null)
                StichtParameters = new StichtParameters { StitchLastImage = exifInfo.Sticht.StitchLastImage, StitchSeqID = exifInfo.Sticht.StitchSeqID, StitchXCoor = exifInfo.Sticht.StitchXCoor, StitchYCoor = exifInfo.Sticht.StitchYCoor};
            
            if (exifInfo.LonComponents != null)
                LonComponents = new Coord { degrees = exifInfo.LonComponents.degrees, minutes = exifInfo.LonComponents.minutes,
                                            seconds = exifInfo.LonComponents.seconds, direction = exifInfo.LonComponents.direction};
            
            if (exifInfo.LatComponents != null)
                LatComponents = new Coord { degrees = exifInfo.LatComponents.degrees, minutes = exifInfo.LatComponents.minutes,
                                            seconds = exifInfo.LatComponents.seconds, direction = exifInfo.LatComponents.direction};

            if (exifInfo.Altitude != null)
                Altitude = exifInfo.Altitude;
            
            if (exifInfo.Longitude != null)
                Longitude = exifInfo.Longitude;

            if (exifInfo.Latitude != null)
                Latitude = exifInfo.Latitude;

            if (exifInfo.RollDegree != null)
                RollDegree = exifInfo.RollDegree;

            if (exifInfo.YawDegree != null)
                YawDegree = exifInfo.YawDegree;

            if (exifInfo.PitchDegree != null)
                PitchDegree = exifInfo.PitchDegree;
        }
    }
}
