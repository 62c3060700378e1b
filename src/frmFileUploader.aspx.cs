/*
 * Handles an image upload from the upload button and checks the extension of the posted file. An
 * accepted file is saved under TempPhotos with a generated name; the name goes into session and a
 * relative path into hdPathValue, then a startup script calls CloseThisWindow. A success,
 * wrong-type or exception message ends up in lblError.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

public partial class frmFileUploader : System.Web.UI.Page
{
    protected string strSmallImages = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(frmFileUploader));
     
    }

    protected void upload_Click(object sender, EventArgs e)
    {
        UploadFile();
    }
    private void UploadFile()
    {

        if (fileUploader.PostedFile != null)
        {
            string uploadFileExt = Path.GetExtension(fileUploader.PostedFile.FileName);
            // Lowercasing lets names ending in .JPG or .Gif pass the extension check below.
            uploadFileExt = uploadFileExt.ToLower();
            StringBuilder sbResult = new StringBuilder();

            try
            {

                if (uploadFileExt == ".jpg" || uploadFileExt == ".gif"  || uploadFileExt == ".jpeg")
                {

                    imgUpload.ImageUrl = fileUploader.PostedFile.FileName;

                    DirectoryInfo dir = new DirectoryInfo(Server.MapPath("TempPhotos"));
                    // The number of files already in the folder plus one becomes a prefix, so with
                    // 3 files the name starts temp4_. The GUID in N format (32 hex digits) keeps
                    // names distinct when two uploads see the same count.
                    int fileCount = dir.GetFiles().Length + 1;

                   
                    String imgFileName = "\\temp" + fileCount + "_" + Guid.NewGuid().ToString("N") + uploadFileExt;
                  String strPath1 = "..\\TempPhotos" + imgFileName;


                  Session["imgFileName"] =  imgFileName;

                    fileUploader.PostedFile.SaveAs(Server.MapPath("TempPhotos") + "\\" + imgFileName );

                 
                    hdPathValue.Value = strPath1;
                    ClientScript.RegisterStartupScript(this.GetType() , "ttt", "<script language='javascript'>CloseThisWindow();</script>");

                    sbResult.Append("Uploaded Successfully");
                }
                else
                {
                    sbResult.Append("Please select files with extension 'jpg' or 'gif'");
                }


            }
            catch (Exception ex)
            {
                sbResult.Append(ex.Message + " : Some Error.....While Uploading. Please Try Again ");
            }

            lblError.Text = sbResult.ToString();
        }
    }
   
}
