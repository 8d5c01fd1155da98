// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
namespace Flir.Cronos.IR.Formats
{
    /// <summary>
    ///     The fields of a JPEG's EXIF block (Tiff.cs names the tags)
    /// </summary>
    public class ExifInfo
    {
        public string GroupId;
        public string ImageId;
        public string SiteId;
        public double Fov;
        public ExifStitch Sticht;
        public int ImageWidth;
        public int ImageHeight;
        public string ImageDescription;
        public string UserComment;
        public string Make;
        public string Model;
        public string SerialNumber;
        public ExifCoord LatComponents;
        public ExifCoord LonComponents;
        public double? Altitude;
        public double? Latitude;
        public double? Longitude;
        public double? RollDegree;
        public double? PitchDegree;
        public double? YawDegree;

        internal ExifInfo(Tiff tiff)
        {
            GroupId = tiff.Text(Tiff.GroupId);
            ImageId = tiff.Text(Tiff.ImageUniqueId);
            SiteId = tiff.Text(Tiff.SiteId);
            Fov = tiff.Number(Tiff.Fov) ?? 0;
            ImageWidth = (int)(tiff.Number(Tiff.PixelXDimension) ?? 0);
            ImageHeight = (int)(tiff.Number(Tiff.PixelYDimension) ?? 0);
            ImageDescription = tiff.Text(Tiff.ImageDescription);
            UserComment = tiff.Text(Tiff.UserComment);
            Make = tiff.Text(Tiff.Make);
            Model = tiff.Text(Tiff.Model);
            SerialNumber = tiff.Text(Tiff.SerialNumber);
            if (tiff[Tiff.Stitch] is uint[] s && s.Length == 4)
            {
                Sticht = new ExifStitch { StitchXCoor = s[0], StitchYCoor = s[1], StitchSeqID = s[2], StitchLastImage = s[3] };
            }
            LatComponents = Coord(tiff, Tiff.GpsLatitude, Tiff.GpsLatitudeRef, out Latitude);
            LonComponents = Coord(tiff, Tiff.GpsLongitude, Tiff.GpsLongitudeRef, out Longitude);
            if (tiff.Number(Tiff.GpsAltitude) is double altitude)
            {
                Altitude = tiff[Tiff.GpsAltitudeRef] is byte[] below && below.Length > 0 && below[0] == 1 ? -altitude : altitude;
            }
            if (tiff[Tiff.RollPitchYaw] is double[] a && a.Length == 3)
            {
                RollDegree = a[0];
                PitchDegree = a[1];
                YawDegree = a[2];
            }
        }

        static ExifCoord Coord(Tiff tiff, int key, int directionKey, out double? degrees)
        {
            degrees = null;
            if (!(tiff[key] is double[] d && d.Length == 3))
            {
                return null;
            }
            var direction = string.IsNullOrEmpty(tiff.Text(directionKey)) ? "N" : tiff.Text(directionKey);
            degrees = (d[0] + d[1] / 60 + d[2] / 3600) * (direction == "S" || direction == "W" ? -1 : 1);
            return new ExifCoord { degrees = d[0], minutes = d[1], seconds = d[2], direction = (byte)direction[0] };
        }
    }
}
