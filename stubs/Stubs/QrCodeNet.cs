// Stand-in for Gma.QrCodeNet (QrCode.Net), which no registry serves: the members that
// Login.GetQrImage calls. The encoding is handed on to QRCoder; the matrix is drawn with
// System.Drawing at the fixed size asked, quiet zone included.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using QRCoder;

namespace Gma.QrCodeNet.Encoding
{
    public enum ErrorCorrectionLevel
    {
        /// <summary>
        /// Only H is defined in this stub; QrCode.Net also has L, M and Q.
        /// </summary>
        H
    }

    public class QrCode
    {
        /// <summary>
        /// The modules without quiet zone; true is dark.
        /// </summary>
        public bool[,] Matrix { get; internal set; }
    }

    public class QrEncoder
    {
        private readonly ErrorCorrectionLevel level;

        public QrEncoder(ErrorCorrectionLevel level)
        {
            this.level = level;
        }

        public bool TryEncode(string content, out QrCode qrCode)
        {
            qrCode = new QrCode();
            try
            {
                var ecc = (QRCodeGenerator.ECCLevel)System.Enum.Parse(typeof(QRCodeGenerator.ECCLevel), level.ToString());
                using (var generator = new QRCodeGenerator())
                using (var data = generator.CreateQrCode(content, ecc))
                {
                    // QRCoder's matrix carries a quiet zone of 4 modules on each side.
                    const int quiet = 4;
                    var size = data.ModuleMatrix.Count - 2 * quiet;
                    qrCode.Matrix = new bool[size, size];
                    for (var y = 0; y < size; y++)
                        for (var x = 0; x < size; x++)
                            qrCode.Matrix[x, y] = data.ModuleMatrix[y + quiet][x + quiet];
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}

namespace Gma.QrCodeNet.Encoding.Windows.Render
{
    public enum QuietZoneModules
    {
        /// <summary>
        /// Only Two is defined in this stub; QrCode.Net also has Zero and Four.
        /// </summary>
        Two = 2
    }

    public class FixedCodeSize
    {
        public FixedCodeSize(int qrCodeWidth, QuietZoneModules quietZone)
        {
            QrCodeWidth = qrCodeWidth;
            QuietZone = quietZone;
        }

        public int QrCodeWidth { get; private set; }

        public QuietZoneModules QuietZone { get; private set; }
    }

    public class GraphicsRenderer
    {
        private readonly FixedCodeSize size;
        private readonly Brush darkBrush;
        private readonly Brush lightBrush;

        public GraphicsRenderer(FixedCodeSize size, Brush darkBrush, Brush lightBrush)
        {
            this.size = size;
            this.darkBrush = darkBrush;
            this.lightBrush = lightBrush;
        }

        public void WriteToStream(bool[,] matrix, ImageFormat format, Stream stream)
        {
            var width = size.QrCodeWidth;
            var modules = matrix.GetLength(0) + 2 * (int)size.QuietZone;
            var module = (float)width / modules;
            using (var bitmap = new Bitmap(width, width))
            using (var g = Graphics.FromImage(bitmap))
            {
                g.FillRectangle(lightBrush, 0, 0, width, width);
                for (var y = 0; y < matrix.GetLength(1); y++)
                    for (var x = 0; x < matrix.GetLength(0); x++)
                        if (matrix[x, y])
                            g.FillRectangle(darkBrush, (x + (int)size.QuietZone) * module, (y + (int)size.QuietZone) * module, module, module);
                bitmap.Save(stream, format);
            }
        }
    }
}
