// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System;
using System.IO;
using Flir.Atlas.Image;
using Flir.Atlas.Image.Measurements;

namespace Flir.Cronos.IR.Formats
{
    /// <summary>
    ///     The IR format behind a ThermalImage (ThermalImage.IrsdkWrapper.Format): the frame the image shows, its thermal
    ///     parameters and measurement shapes, and the ManagedFffBase that ManagedFffBase.SetIFormat linked to it.
    /// </summary>
    public class IRFormat
    {
        internal FffData Frame;
        internal ManagedFffBase Fff;
        internal ThermalParameters ThermalParameters { get; } = new ThermalParameters();
        internal MeasurementShapeCollection Measurements { get; } = new MeasurementShapeCollection();

        internal void Load(FffData frame)
        {
            Frame = frame;
            ThermalParameters.Values = frame.ObjectParameters.Values;
        }

        /// <summary>
        ///     Writes the frame as a radiometric JPEG with a grey picture of it, keeping the linked JPEG's other data
        /// </summary>
        public void Save(Stream stream)
        {
            var jpeg = (Fff as ManagedJpgFff)?.Jpeg.Clone() ?? new JpegFile();
            jpeg.Fff = (Frame ?? throw new InvalidOperationException("No image to save")).ToArray();
            jpeg.Image = JpegFile.Render(Frame);
            jpeg.Write(stream);
        }
    }
}
