/*
 * Accepts one uploaded file, keeps it only if it decodes as an image whose format matches its
 * extension, and saves it under ~/TempPhotos, prefixed with the session's crollno when that is
 * set. The reply is plain text: the saved physical path on success, or a line starting with Error:
 * on rejection or on any exception. IsImageFile reads the upload stream and rewinds it in its
 * finally block before ProcessRequest calls SaveAs.
 */
using System;
using System.Web;
using System.IO;
using System.Drawing.Imaging;

public class Upload : IHttpHandler, System.Web.SessionState.IRequiresSessionState
{

    public void ProcessRequest(HttpContext context)
    {
        context.Response.ContentType = "text/plain";
        // A negative expiry marks the reply as already expired, so clients do not reuse a cached
        // answer.
        context.Response.Expires = -1;
        try
        {
            // With no file in the request this index throws, and the catch below reports the
            // message as an Error: line.
            HttpPostedFile postedFile = context.Request.Files[0];
            string savepath = "";
            if (postedFile != null)
            {
                savepath = context.Server.MapPath("~/TempPhotos");
                string filename = Path.GetFileName(postedFile.FileName);

                if (!IsImageFile(postedFile, Path.GetExtension(filename)))
                {
                    context.Response.Write("Error: The uploaded file is not a supported image.");
                    return;
                }

                string newFileName = filename;
                if (context.Session["crollno"] != null && context.Session["crollno"].ToString() != string.Empty)
                {
                    string fileNameOnly = Path.GetFileNameWithoutExtension(filename);
                    string ext = Path.GetExtension(filename);
                    // For example, crollno 17 and photo.png give 17_photo.png; with no crollno, or
                    // an empty one, the client's file name is kept.
                    newFileName = context.Session["crollno"] + "_" + fileNameOnly + ext;
                }

                if (!Directory.Exists(savepath))
                {
                    Directory.CreateDirectory(savepath);
                }

                // To Save in Sever with new name
                string fileSavePath = savepath + "\\" + newFileName;
                postedFile.SaveAs(fileSavePath);

                context.Response.Write(savepath + "\\" + newFileName);
                context.Response.StatusCode = 200;
            }
        }
        catch (Exception ex)
        {
            context.Response.Write("Error: " + ex.Message);
        }
    }
    private static bool IsImageFile(HttpPostedFile postedFile, string extension)
    {
        if (string.IsNullOrEmpty(extension))
            return false;
        try
        {
            // Decoding without validating the image data is enough to read RawFormat; a stream
            // that is not an image throws ArgumentException, which is caught below so the method
            // returns false.
            using (System.Drawing.Image image = System.Drawing.Image.FromStream(postedFile.InputStream, false, false))
            {
                foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageDecoders())
                {
                    if (codec.FormatID != image.RawFormat.Guid || codec.FilenameExtension == null)
                        continue;
                    foreach (string pattern in codec.FilenameExtension.Split(';'))
                    {
                        // Decoder patterns look like *.JPG;*.JPEG, so trimming spaces and the star
                        // leaves .JPG, which matches a .jpg extension in any letter case.
                        if (string.Equals(pattern.Trim().TrimStart('*'), extension, StringComparison.OrdinalIgnoreCase))
                            return true;
                    }
                }
            }
        }
        catch (ArgumentException)
        {
        }
        finally
        {
            postedFile.InputStream.Position = 0;
        }
        return false;
    }
    public bool IsReusable
    {
        get
        {
            return false;
        }
    }
}
