// Stand-in for the commercial office-document library that the converter was written against:
// the page-to-image devices (Aspose.Pdf.Devices), written from the converter's calls only. This is
// a plain renderer: a white bitmap of the page's size at the device's resolution, with the page's
// pictures and text (read through PdfPig) drawn where they are, through System.Drawing.
// libgdiplus cannot encode EMF, so the EMF device writes PNG data.
using System.IO;
using SDI = System.Drawing.Imaging;

namespace Aspose.Pdf.Devices
{
    public class Resolution
    {
        internal readonly int Dpi;
        public Resolution(int dpi) { Dpi = dpi; }
    }

    public abstract class ImageDevice
    {
        readonly int _dpi, _quality;
        readonly SDI.ImageFormat _format;

        internal ImageDevice(Resolution resolution, SDI.ImageFormat format, int quality = -1)
        {
            _dpi = resolution?.Dpi > 0 ? resolution.Dpi : 150;
            _format = format;
            _quality = quality;
        }

        public void Process(Page page, string path)
        {
            using (var fs = File.Create(path)) Process(page, fs);
        }

        public void Process(Page page, Stream stream)
        {
            using (var bmp = Kit.Render(page.Owner.Read(page.Index, true), _dpi)) Kit.Encode(bmp, _format, stream, _quality);
        }
    }

    public class BmpDevice : ImageDevice
    {
        public BmpDevice() : this(null) { }
        public BmpDevice(Resolution resolution) : base(resolution, SDI.ImageFormat.Bmp) { }
    }

    public class EmfDevice : ImageDevice
    {
        public EmfDevice() : this(null) { }
        public EmfDevice(Resolution resolution) : base(resolution, SDI.ImageFormat.Emf) { }
    }

    public class GifDevice : ImageDevice
    {
        public GifDevice() : this(null) { }
        public GifDevice(Resolution resolution) : base(resolution, SDI.ImageFormat.Gif) { }
    }

    public class JpegDevice : ImageDevice
    {
        public JpegDevice(Resolution resolution, int quality) : base(resolution, SDI.ImageFormat.Jpeg, quality) { }
    }

    public class PngDevice : ImageDevice
    {
        public PngDevice(Resolution resolution) : base(resolution, SDI.ImageFormat.Png) { }
    }

    public class TiffDevice : ImageDevice
    {
        public TiffDevice() : base(null, SDI.ImageFormat.Tiff) { }
    }
}
