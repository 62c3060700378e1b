using System;
using System.Data;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Web;
using ZXing;
using ZXing.Common;

/// <summary>
/// Draws a line barcode (Code 128) for a text into the site's barcodeimage folder, one file per
/// text, and gives the file's name.
/// </summary>
public class LinebarcodeGenerator
{
    /// <summary>The report whose rows get barcodes; each one is drawn from its own text.</summary>
    public LinebarcodeGenerator(DataTable report)
    {
    }

    public string Generator(string text)
    {
        string folder = HttpContext.Current.Server.MapPath("~/barcodeimage");
        Directory.CreateDirectory(folder);
        string fileName = "bc_" + BitConverter.ToString(Encoding.UTF8.GetBytes(text)).Replace("-", "") + ".png";
        BarcodeWriter writer = new BarcodeWriter
        {
            Format = BarcodeFormat.CODE_128,
            Options = new EncodingOptions { Height = 50, Width = 160, PureBarcode = true }
        };
        using (System.Drawing.Bitmap image = writer.Write(text))
        {
            image.Save(Path.Combine(folder, fileName), ImageFormat.Png);
        }
        return fileName;
    }
}
