/*
 * Tests the site's file uploads, its printable voucher and receipt, the report and PDF pages, and
 * the export to Excel. Uploads are posted as multipart forms built from the hidden fields of the
 * page last fetched, and every file they save under TempPhotos is deleted in a finally block. The
 * report, PDF and export pages run in process with a hand-made session, and their controls are
 * read by reflection. Export ends its response with Response.End, which aborts the thread, so
 * those runs go through Catch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using System.Web.UI.HtmlControls;
using Xunit;

namespace CAP.Tests
{
    public class UploadsPrintingExportTests
    {
        /// <summary>
        /// The site's TempPhotos folder, where every upload tested here is saved.
        /// </summary>
        private static readonly string TempPhotos = Path.Combine(InProcess.SiteRoot, "TempPhotos");
        // A 1x1 GIF.
        private static readonly byte[] Gif = Convert.FromBase64String("R0lGODlhAQABAIAAAAAAAP///yH5BAEAAAAALAAAAAABAAEAAAIBRAA7");

        /// <summary>
        /// Builds a multipart post that carries every hidden field of the page the browser last
        /// fetched, so a Web Forms page treats it as its own postback. A non-null button is added
        /// with the value "Upload", and Web Forms raises the click of a button whose name is
        /// posted. The file goes last, under fileField with the given file name; Upload.ashx gets
        /// no button field.
        /// </summary>
        private static HttpContent Form(Browser browser, string button, string fileField, string fileName, byte[] file)
        {
            var content = new MultipartFormDataContent();
            foreach (var f in browser.HiddenFields()) content.Add(new StringContent(f.Value), f.Key);
            if (button != null) content.Add(new StringContent("Upload"), button);
            content.Add(new ByteArrayContent(file), fileField, fileName);
            return content;
        }

        [Fact]
        public void UploadHandlerSavesAnImageAndRefusesOtherFiles()
        {
            var browser = new Browser();
            // A GUID in its "N" format, 32 hex digits, keeps the saved name apart from other runs
            // and other files in the folder.
            string name = "up" + Guid.NewGuid().ToString("N") + ".gif";
            try
            {
                browser.PostContent("Upload.ashx", Form(browser, null, "file", name, Gif));
                // The handler answers with the full path it saved to, joined with a backslash.
                Assert.Equal(TempPhotos + "\\" + name, browser.Html);
                Assert.True(File.Exists(Path.Combine(TempPhotos, name)));

                // Two bytes that aren't an image are refused even with a .gif name, so the content
                // is checked and not only the extension.
                browser.PostContent("Upload.ashx", Form(browser, null, "file", "notes.gif", new byte[] { 104, 105 }));
                Assert.Equal("Error: The uploaded file is not a supported image.", browser.Html);

                // With a roll number in the session the file is saved, and answered, as roll_name.
                InProcess.Context("Upload.ashx", "", new Dictionary<string, object> { { "crollno", "10A01" } }, Form(browser, null, "file", name, Gif));
                new Upload().ProcessRequest(HttpContext.Current);
                Assert.Equal(TempPhotos + "\\10A01_" + name, InProcess.Answer());
                Assert.True(File.Exists(Path.Combine(TempPhotos, "10A01_" + name)));
            }
            finally
            {
                File.Delete(Path.Combine(TempPhotos, name));
                File.Delete(Path.Combine(TempPhotos, "10A01_" + name));
            }
        }

        [Fact]
        public void FileUploaderSavesAPictureAsTempNAndRefusesOtherKinds()
        {
            // temp<N> of the count was deleted earlier, and the next one is still there.
            string earlier = Path.Combine(TempPhotos, "temp" + (Directory.GetFiles(TempPhotos).Length + 2) + ".jpg");
            // With five files already in the folder, for example, this earlier file is temp7.jpg.
            // The upload below must not overwrite it, and its text is checked afterwards.
            File.WriteAllText(earlier, "an earlier upload");
            var browser = new Browser();
            browser.Get("frmFileUploader.aspx");
            browser.PostContent("frmFileUploader.aspx", Form(browser, "upload", "fileUploader", "photo.jpg", Gif));
            // The page hands the saved path back in the hidden field hdPathValue as
            // ..\TempPhotos\name, and the file name is whatever follows the last backslash.
            string path = browser.HiddenFields()["hdPathValue"];
            string saved = Path.Combine(TempPhotos, path.Substring(path.LastIndexOf('\\') + 1));
            try
            {
                // The saved name is "temp", a number, an underscore, 32 hex digits and .jpg, so it
                // can't collide with an earlier tempN file.
                Assert.Matches(@"^\.\.\\TempPhotos\\temp\d+_[0-9a-f]{32}\.jpg$", path);
                Assert.True(File.Exists(saved));
                Assert.Equal("an earlier upload", File.ReadAllText(earlier));
                Assert.Equal("Uploaded Successfully", browser.Element("lblError"));
                Assert.Contains("CloseThisWindow();", browser.Html);

                // A .txt name is refused by its extension even though the bytes are a valid GIF.
                browser.PostContent("frmFileUploader.aspx", Form(browser, "upload", "fileUploader", "notes.txt", Gif));
                Assert.Equal("Please select files with extension 'jpg' or 'gif'", browser.Element("lblError"));
            }
            finally
            {
                File.Delete(saved);
                File.Delete(earlier);
            }
        }

        [Fact]
        public void UploadFileNewSavesAsUserPtypeCtlid()
        {
            var browser = new Browser();
            browser.Get("Default.aspx");
            // The student sign-in gives the session the user id that begins the saved name, 1
            // here, followed by ptype and ctlid: 1_P_txtPhoto.jpg.
            browser.Post("Default.aspx", new Dictionary<string, string> { { "txtId2", "10A01" }, { "txtPwd2", "student1" } }, "imgBtn2");
            string page = "uploadfilenew.aspx?ctlid=txtPhoto&ptype=P";
            string saved = Path.Combine(TempPhotos, "1_P_txtPhoto.jpg");
            try
            {
                browser.Get(page);
                // An .aspx name is refused and no file is written under that extension.
                browser.PostContent(page, Form(browser, "btnUpload", "filePlan", "photo.aspx", Gif));
                Assert.Equal("Please select files with extension 'jpg' or 'gif'", browser.Element("lblError"));
                Assert.False(File.Exists(Path.ChangeExtension(saved, ".aspx")));

                // Tried again from the page that showed the error.
                browser.PostContent(page, Form(browser, "btnUpload", "filePlan", "photo.JPG", Gif));
                // An upper-case .JPG is accepted and saved with a lower-case .jpg extension.
                Assert.True(File.Exists(saved));
                // closeWindow hands the original name, the saved name and the control id to the
                // page's script.
                Assert.Contains("closeWindow('photo.JPG','1_P_txtPhoto.jpg','txtPhoto')", browser.Html);

                // A browser that never signed in has no user id, so the same post is refused with
                // the expiry message.
                var signedOut = new Browser();
                signedOut.Get(page);
                signedOut.PostContent(page, Form(signedOut, "btnUpload", "filePlan", "photo.JPG", Gif));
                Assert.Equal("Session has expired", signedOut.Element("lblError"));
            }
            finally
            {
                File.Delete(saved);
                File.Delete(Path.ChangeExtension(saved, ".aspx"));
            }
        }

        [Fact]
        public void VoucherShowsTheQueryWithTheAmountInWords()
        {
            var browser = new Browser();
            // Everything the voucher shows comes from the query. PayMode CH is shown as Cheque,
            // and 1250.50 is written as 1250 rupees in words plus 50 paise.
            browser.Get("voucher.aspx?rcvdfrom=Ravi&amt=1250.50&towards=Fees&rno=7&PayMode=CH&CHNo=1234&Dated=01-01-2025&DrawnOn=SBI");
            Assert.Equal("One Thousand Two Hundred Fifty Rupees and Fifty Paise Only", browser.Element("lblRupees"));
            Assert.Equal("1250.50", browser.Element("lblAmount"));
            Assert.Equal("Ravi", browser.Element("lblDetails"));
            Assert.Equal("Cheque", browser.Element("lblPayMode"));
            Assert.Equal("SBI", browser.Element("lblDrawnOn"));

            // An amount that isn't a number ends in the page's error text instead of a voucher.
            browser.Get("voucher.aspx?amt=abc");
            Assert.StartsWith("Sorry, some error in internally", browser.Html);
        }

        [Fact]
        public void ReceiptShowsTheSeedReceiptWithTheAmountInWords()
        {
            var browser = new Browser();
            browser.Get("receipt.aspx?id=1");
            Assert.Equal("HCC/2025/101", browser.Element("lblNo"));
            // 45000.00 has no paise, so the words end at the rupees with no paise clause.
            Assert.Equal("Forty Five Thousand Rupees Only", browser.Element("lblRupees"));
            Assert.Equal("45000.00", browser.Element("lblAmount"));
            Assert.Equal("Cheque", browser.Element("lblPayMode"));
            Assert.Equal("Tuition Fee", browser.Element("lblTowards"));
        }

        [Fact]
        public void PrintPdfCarriesTheReceiptNo()
        {
            // printpdf reads the receipt number from the session, not from the query.
            InProcess.Context("printpdf.aspx", "", new Dictionary<string, object> { { "receiptno", "101" } });
            printpdf page = InProcess.Create<printpdf>();
            InProcess.Run(page, "Page_Load");
            Assert.Equal("101", Field<HtmlGenericControl>(page, "spnreceiptno").Attributes["name"]);
        }

        /// <summary>
        /// Session values shared by the report tests. Each test copies them into a new dictionary,
        /// so this static one is never changed.
        /// </summary>
        private static readonly Dictionary<string, object> Report = new Dictionary<string, object>
            { { "CollectionID", "COL001" }, { "RPTCOLLEGENAME", "Hillcrest College of Engineering" } };

        [Fact]
        public void PrintReportWritesTheHallReport()
        {
            var session = new Dictionary<string, object>(Report) { { "Code", "ATTENDANCE" } };
            // tblid in the query ends up in lblDummy's name attribute. Code ATTENDANCE selects the
            // hall report, whose rows carry a serial number followed by a hall ticket number.
            InProcess.Context("printreport.aspx", "tblid=T7", session);
            printreport page = InProcess.Create<printreport>();
            InProcess.Run(page, "Page_Load");
            Assert.Equal("T7", Field<System.Web.UI.WebControls.Label>(page, "lblDummy").Attributes["name"]);
            string html = Field<HtmlGenericControl>(page, "divReport").InnerHtml;
            Assert.Contains("1.25HC1A0401</td>", html);
            Assert.Contains("3.25HC1A0502</td>", html);
        }

        /// <summary>The id card branches draw their barcodes into the site folder.</summary>
        [Theory]
        [InlineData("NSR_PRINTIDCARD", "NORTHFIELD ACADEMIES")]
        [InlineData("GNM_PRINTIDCARD", "RIVERBEND POLYTECHNIC")]
        public void PrintReportWritesIdCardsWithHeaderAndBarcode(string code, string heading)
        {
            // Sets studentsreporting to 2 and puts markup in a student name so the test can check
            // that the id cards encode it.
            UserControlsTests.Execute("UPDATE reportcollections SET studentsreporting = 2; UPDATE students SET studentname = 'Arjun <b>Reddy</b>' WHERE studentid = 1");
            string html;
            try
            {
                InProcess.Context("printreport.aspx", "tblid=T7", new Dictionary<string, object>(Report) { { "Code", code }, { "RPTHeader", "Hall Tickets" } });
                printreport page = InProcess.Create<printreport>();
                InProcess.Run(page, "Page_Load");
                html = Field<HtmlGenericControl>(page, "divReport").InnerHtml;
            }
            finally
            {
                // Restores the rows before any assert runs, so the database is reset even when
                // Page_Load throws or an assert fails.
                UserControlsTests.Execute("UPDATE reportcollections SET studentsreporting = 0; UPDATE students SET studentname = 'Arjun Reddy' WHERE studentid = 1");
            }
            Assert.Contains(heading, html);
            Assert.Contains("Hillcrest College of Engineering", html);
            // The barcode is written as a .png under the site's barcodeimage folder, and the card
            // links to it by a root-relative src.
            Match barcode = Regex.Match(html, "src='/barcodeimage/([^']+\\.png)'");
            Assert.True(barcode.Success);
            Assert.True(File.Exists(Path.Combine(InProcess.SiteRoot, "barcodeimage", barcode.Groups[1].Value)));
            // The name appears HTML-encoded, so its markup shows as text instead of bold.
            Assert.Contains("Arjun &lt;b&gt;Reddy&lt;/b&gt;", html);
            Assert.Contains("<u>Hall Tickets</u>", html);
            foreach (string htno in new[] { "25HC1A0401", "25HC1A0501", "25HC1A0502" })
                Assert.Contains("font-weight: bold;\">" + htno + "</p>", html);
        }

        [Fact]
        public void ExportSendsTheSessionFileAndTheSessionReport()
        {
            // The file's full temporary path goes into the session and is echoed back in
            // Content-Disposition unchanged.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "%PDF-1.4 report");
            try
            {
                InProcess.Context("exporttoexcel.aspx", "", new Dictionary<string, object> { { "filename", file } });
                exporttoexcel page = InProcess.Create<exporttoexcel>();
                // Page_Load writes the file and ends the response, and Catch stops that end from
                // failing the test.
                Catch(() => InProcess.Run(page, "Page_Load"));
                Assert.Equal("attachment; filename=" + file, HttpContext.Current.Response.Headers["Content-Disposition"]);
                Assert.Equal("%PDF-1.4 report", InProcess.Answer());
            }
            finally
            {
                File.Delete(file);
            }

            var report = new DataSet();
            DataTable table = report.Tables.Add("Table");
            table.Columns.Add("HTNO");
            table.Rows.Add("25HC1A0501");
            // Another user's report in the application cache is not the one exported.
            var another = new DataSet();
            another.Tables.Add("Table").Columns.Add("HTNO");
            another.Tables[0].Rows.Add("25HC1A0401");
            // The report to export sits in the session under "Report", and the query's filename
            // becomes Marks.xls.
            InProcess.Context("exporttoexcel.aspx", "filename=Marks", new Dictionary<string, object> { { "Report", report } });
            // A different DataSet under the same key in the application cache checks that the
            // export reads the session's copy.
            HttpRuntime.Cache.Insert("Report", another);
            exporttoexcel export = InProcess.Create<exporttoexcel>();
            Catch(() => InProcess.Run(export, "btnExport_Click"));
            // The cache is shared by the whole process, so the entry is removed before other tests
            // can see it.
            HttpRuntime.Cache.Remove("Report");
            Assert.Equal("application/vnd.xls", HttpContext.Current.Response.ContentType);
            Assert.Equal("attachment;filename=Marks.xls", HttpContext.Current.Response.Headers["content-disposition"]);
            // The table is written as HTML cells, with the column name as the first row above the
            // data rows.
            Assert.Contains("<td>HTNO</td>", InProcess.Answer());
            Assert.Contains("<td>25HC1A0501</td>", InProcess.Answer());
            Assert.DoesNotContain("25HC1A0401", InProcess.Answer());
        }

        /// <summary>
        /// Instance and NonPublic together match the protected and private fields a page declares
        /// for its controls.
        /// </summary>
        private const System.Reflection.BindingFlags Flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;

        /// <summary>
        /// Reads a page's control field by reflection. An unknown name makes GetField return null,
        /// and the GetValue call then throws.
        /// </summary>
        private static T Field<T>(object page, string field)
        {
            return (T)page.GetType().GetField(field, Flags).GetValue(page);
        }

        // Response.End ends the request by aborting the thread.
        private static void Catch(Action action)
        {
            // Thread.ResetAbort cancels the abort from Response.End so the test can go on to read
            // the response. Only that exception is caught, and any other exception still fails the
            // test.
            try { action(); }
            catch (System.Threading.ThreadAbortException) { System.Threading.Thread.ResetAbort(); }
        }
    }
}
