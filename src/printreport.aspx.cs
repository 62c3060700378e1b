/*
 * Builds the printable report HTML for the collection in Session CollectionID and puts it into
 * divReport. Page_Load fetches one DataSet: its first table gives the header, the exam date and
 * the r.htno values; Table1 holds the records; the third table's first cell goes into the
 * signature block; and the fourth table gives studentsReporting. NSR_PRINTIDCARD and
 * GNM_PRINTIDCARD first store a per-record XML table and a student table in each Table1 row, then
 * add barcode paths and render from those. Any other Session Code gives a single way-bill grid.
 * reporthead1, getheaderLabel and getSignatoryLabel supply the header and signature text.
 */
using System; 
using System.Data; 
using System.IO;
using System.Web; 
using System.Web.Security; 
using System.Web.UI; 
using System.Web.UI.WebControls; 
using System.Web.UI.WebControls.WebParts; 
using System.Web.UI.HtmlControls; 
using System.Text; 
using System.Data.SqlClient; 
using AmountInWords; 
using System.Management;  

public class printreport : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected Label lblDummy;
    protected HtmlGenericControl divReport;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e) 
    { 
        // lblDummy carries the tblid query value in its name attribute, or an empty name when the
        // query has none.
        if (Request.QueryString["tblid"] != null)
            lblDummy.Attributes.Add("name", Request.QueryString["tblid"]);
        else
            lblDummy.Attributes.Add("name", "");

        NsCAPDAL.CAPAdminDAL dal = new NsCAPDAL.CAPAdminDAL();
        // Session CollectionID and Session Code must both be set, because ToString on a missing
        // session value throws before any HTML is built.
        DataSet ds = dal.GetReportDeatils(Session["CollectionID"].ToString());
        // Row 0 of the fourth table supplies studentsReporting, which is used both as the number
        // of blank rows per record and as the hall number in the way-bill headings.
        DataTable drecordcount = ds.Tables[3];
        String strPrint;    
        String suffix;
        string signatory;
        string header;
        string ExamDate;

        // When the first table has no rows, nothing is rendered and divReport keeps its existing
        // markup.
        if (ds.Tables[0].Rows.Count > 0)
        {
            // The header reads row 0 of the table named Table and joins CollegeName and
            // CollegeCode with trailing spaces; the way-bill headings append /HALL NO. to it.
            header = "College Name: " + ds.Tables["Table"].Rows[0]["CollegeName"] + "  Exam Code: " + ds.Tables["Table"].Rows[0]["CollegeCode"] + "              ";
            // Signatory labels 1 and 2 are fetched once, upper-cased and placed on one line
            // separated by spaces, and that line is reused for every record.
            signatory = "       " + getSignatoryLabel("1").ToUpper() + "                                    " + getSignatoryLabel("2").ToUpper();
            ExamDate = ds.Tables["Table"].Rows[0]["examdate"].ToString();
            strPrint = "";

            // The suffix comes from the first two characters of the first row's examdate, which
            // must be at least two long. 01, 21 and 31 give st; 02 and 22 give nd; 03 and 23 give
            // rd; anything else, such as 11 or 12, gives th. This one suffix is later appended to
            // every record's date.
            switch (ExamDate.Substring(0, 2))
            {
                case "01":
                    suffix = "st";
                    break;
                case "02":
                    suffix = "nd";
                    break;
                case "03":
                    suffix = "rd";
                    break;
                case "21":
                    suffix = "st";
                    break;
                case "22":
                    suffix = "nd";
                    break;
                case "23":
                    suffix = "rd";
                    break;
                case "31":
                    suffix = "st";
                    break;
                default:
                    suffix = "th";
                    break;
            }

            // Both ID-card branches run the same steps. They differ only in cell widths and in the
            // header that reporthead1 picks from the same Session Code.
            if (Session["Code"].ToString() == "NSR_PRINTIDCARD")
            {
                #region NSR center wise Id barcode generation

                // One StudentDataProvider serves every record in this branch; its course fields
                // are overwritten for each record below before its image URLs are requested.
                sap.ids.printformat.StudentDataProvider dp = new sap.ids.printformat.StudentDataProvider();
                // Physical folder that is checked for each student's signature JPG in the student
                // table; the file name is appended to it as is.
                string PartBpath = HttpContext.Current.Server.MapPath(dp.GetStudentImagePath());

                foreach (DataRow dr in ds.Tables["Table1"].Rows)
                {
                    DataSet dsresult = new DataSet();
                    DataTable dtrecords;

                    DataTable dtrecordcount;
                    int rec;

                    // Clone copies only Table1's schema, so the new table starts empty and keeps
                    // the name Table1, which the inner loop later looks up in dsresult.
                    dtrecordcount = ds.Tables["Table1"].Clone();

                    DataRow drrecords;
                    // Adds studentsReporting blank rows; a value of 3 gives three empty rows
                    // before the real record. A value that is not a whole number makes int.Parse
                    // throw.
                    for (rec = 0; rec < int.Parse(drecordcount.Rows[0]["studentsReporting"].ToString()); rec++)
                    {
                        drrecords = dtrecordcount.NewRow();
                        dtrecordcount.Rows.Add(drrecords);
                    }
                    dtrecords = dtrecordcount;
                    dsresult.Tables.Add(dtrecords);
                    // ImportRow appends a copy of the current record after the blank rows, so the
                    // record is last. The blank rows have no HTNO and never match a student below.
                    dsresult.Tables[0].ImportRow(dr);
                    // Constraint checking is turned off before the HTNO plus StudID key is
                    // declared, while the blank rows still hold no values in those columns.
                    dsresult.EnforceConstraints = false;
                    dsresult.Tables[0].PrimaryKey = new DataColumn[2] { dsresult.Tables[0].Columns["HTNO"], dsresult.Tables[0].Columns["StudID"] };
                    string Imagename = "";

                    dp.Course = dr["Course"].ToString();
                    dp.YearSem = dr["YearSem"].ToString();
                    dp.PractGroup = dr["PreExGroup"].ToString();
                    dp.RegulationYear = dr["Regulation"].ToString();
                    dp.ElectiveSub = dr["ElectiveSub"].ToString();

                    // Runs once per row of the per-record table, blank rows first and the copied
                    // record last. records and PartA are overwritten on each pass, so the values
                    // written on the last pass are the ones kept.
                    foreach (DataRow drr in dsresult.Tables["Table1"].Rows)
                    {
                        var sbparta = new StringBuilder();
                        sbparta.Append("<table border=\"1\" class=\"reportStyle\" width=\"100%\" cellpadding='2' cellspacing='2'>");
                        sbparta.Append("<tr height ='24' width ='100%'>");
                        sbparta.Append("<td width='15%' style=\"text-align: center; height: 26px;\">&nbsp; &nbsp;&nbsp;</td>");
                        sbparta.Append("<td width='45%' style=\"font-weight: bold; height: 26px;\">NAME</td>");
                        sbparta.Append("<td width='10%' style=\"height: 26px\">GENDER</td>");
                        sbparta.Append("<td width='15%' style=\"height: 26px;text-align: center;\">SIGNATURE</td>");
                        sbparta.Append("<td width='15%' style=\"height: 26px\" align=\"center\">FATHER SIGN</td>");
                        sbparta.Append("</tr>");

                        int recordscount = 0;
                        // Finds the first student in the first table whose r.htno equals this
                        // row's HTNO and adds one table row for that student; the break stops at
                        // that match.
                        foreach (DataRow drt in ds.Tables[0].Rows)
                        {
                            if (drt["r.htno"].ToString() != "" && drt["r.htno"].ToString() == drr["HTNO"].ToString())
                            {
                                sbparta.Append("<tr width ='100%'>");
                                sbparta.Append("<td width='15%' ><p style=\" word-break: break-all; font-size: 8pt;word-wrap: break-word;height: 8%;padding-top:6px; text-align: center;font-weight: bold;\">");
                                      sbparta.Append(drt["r.htno"].ToString());
                                Imagename= drt["r.htno"].ToString();
                                // Image names drop hyphens: an r.htno of 12-34-56 looks for
                                // 123456.JPG.
                                Imagename =Imagename.Replace("-","");
                                sbparta.Append("</p></td>");
                                sbparta.Append("<td width='30%' ><div style=\"height:8px\"></div>");

                                // Only the first row of the default view is touched, because the
                                // loop breaks at once, and the name is written there only while
                                // recordscount is still 0. With three blank rows ahead of the
                                // record, that first view row is a blank row, so the student's
                                // name lands in that blank row's studentName.
                                foreach (DataRowView pdrv in dtrecords.DefaultView)
                                {
                                    if (recordscount == 0)
                                        pdrv.Row["studentName"] = drr["NAME"].ToString();
                                       
                                    recordscount++;
                                    break;
                                }
                                sbparta.Append(HttpUtility.HtmlEncode(drr["NAME"].ToString()));
                                sbparta.Append("<div style=\"height:8px\"></div></td>");
                                sbparta.Append("<td width='10%' ><div style=\"height:8px\"></div>");
                                // Any gender value other than M, including an empty one, prints
                                // Female.
                                sbparta.Append(drr["gender"].ToString() == "M" ? "Male" : "Female");
                                sbparta.Append("<div style=\"height:8px\"></div></td>");
                                sbparta.Append("<td width='10%'><div style=\"height:3px\"></div>");

                                Imagename = Imagename +".JPG";
                                // The signature image is shown only when the JPG exists in the
                                // mapped folder; otherwise the cell stays empty.
                                if ((File.Exists(PartBpath + Imagename)))
                                    sbparta.Append("<img width='78px' height='44px' style='background-color:Gray' src='" + dp.GetStudSignImageURL(Imagename) + "' alt='image' />");
                                sbparta.Append("<div style=\"height:3px\"></div></td>");
                                sbparta.Append("<td width='15%'>");
                                sbparta.Append("<div style=\"height:12px\"></div></td>");

                                break;
                            }
                        }
                        sbparta.Append("</table>");
                        // records keeps the whole per-record table as XML, including the
                        // studentName just written, for the rendering loop; PartA holds the
                        // student table built above.
                        dr["records"] = dsresult.GetXml();
                        dr["PartA"] = sbparta;
                    }
                }
                // Commits the values written into Table1 before the column is added and the table
                // is renamed.
                ds.AcceptChanges();

                #region Bcard format
                // The generator is given Table1 before the barcodeimgpath column exists and before
                // the table is renamed to temp.
                LinebarcodeGenerator generator = new LinebarcodeGenerator(ds.Tables["Table1"]);
                ds.Tables["Table1"].Columns.Add("barcodeimgpath", typeof(string));
                // After this rename ds has no table named Table1, so every later lookup uses temp.
                ds.Tables["Table1"].TableName = "temp";

                foreach (DataRow drow in ds.Tables["temp"].Rows)
                {
                    // Each record's value is the Generator result for its ExamCenter; it is later
                    // placed after AppRootPath and barcodeimage/ to form the image source.
                    drow["barcodeimgpath"] = generator.Generator(drow["ExamCenter"].ToString());
                }
                #endregion

                dp.Report = ds.Tables["temp"];

                var sb = new StringBuilder();
                // Physical folder checked for the HTNO.JPG signature images in the numbered grid.
                string SignBpath = HttpContext.Current.Server.MapPath(dp.GetstudentSignImagePath());

                sb.Append("<div style=\"padding-top:20px\">");
                sb.Append(reporthead1());
                sb.Append("</div>");
                sb.Append("<div style=\"padding-top:30px\">");

                // Each record becomes one outer table holding its date, subject, student table,
                // barcode, counts and numbered grid.
                foreach (DataRow drrecords in dp.Report.Rows)
                {
                    var recordsStudent = new DataSet();
                   
                    // Rebuilds the per-record table from the XML saved earlier in records.
                    recordsStudent.ReadXml(new System.IO.StringReader(drrecords["records"].ToString()));

                    sb.Append("<table align=\"left\">"); sb.Append("<tr class=\"padding-top:30px\"><td><table  align=\"left\"   width= \"300mm\" cellpadding=\"0\" cellspacing=\"0\" >");
                    sb.Append(" <tr class=\"padding-top:30px\"><td colspan=\"2\"   align=\"left\"  style=\"font-size: 8pt; font-weight: bold;padding-left:42px;padding-top:1px;padding-bottom:0px;\">");

                    // Each record's own examdate is printed with the single suffix that was
                    // derived from the first table's date.
                    sb.Append("Date & Session: <b> " + drrecords["examdate"].ToString() + suffix);
                    sb.Append("</b>" + "&nbsp;" + "" + drrecords["strsession"].ToString() + "</td></tr>");
                    sb.Append("<tr class=\"padding-top:30px\"><td colspan=\"2\" align=\"left\"  style=\"font-size: 8pt; font-weight: bold;padding-left:42px;padding-top:1px;padding-bottom:0px;\">");

                    // The subject line shows attTopHeaderLabel, followed by attendanceHdr when
                    // that is present. With no top label it shows attendanceHdr alone, and with
                    // both empty the cell stays blank.
                    if (drrecords["attTopHeaderLabel"].ToString() != "")
                    {
                        sb.Append("Subject: " + drrecords["attTopHeaderLabel"].ToString());                    
                           
                        if (drrecords["attendanceHdr"].ToString() != "")
                            sb.Append("&nbsp;" + "&nbsp;" + drrecords["attendanceHdr"].ToString());
                    }
                    if (drrecords["attTopHeaderLabel"].ToString() == "")
                    {

                        if (drrecords["attendanceHdr"].ToString() != "")
                            sb.Append("Subject: " + drrecords["attendanceHdr"].ToString());
                    }

                    sb.Append("</td></tr>");  
                    sb.Append("<tr><td colspan=\"2\">");

                    // Inserts the student table built for this record in the first loop.
                    sb.Append(drrecords["PartA"].ToString());

                    sb.Append("</td></tr>");
                    sb.Append("<tr>");
                    sb.Append("<td colspan=\"2\">");
                    sb.Append("</td>");
                    sb.Append("</tr> ");
                    sb.Append("<tr>");
                    sb.Append("<td align=\"center\" colspan=\"1\" width=\"40%\" style=\"font-size: 8pt;text-align:left\">");
                   
                    sb.Append("<img style=\"height:50px; width:160px\" src='" + dp.AppRootPath + "barcodeimage/" + drrecords["barcodeimgpath"].ToString() + "' alt=\"\"  />");
                  
                    sb.Append("</td>");
                    sb.Append("<td align=\"right\" style=\"font-size: 8pt;text-align: right;padding-left:0px;padding-bottom:0px;style=\"table-layout: fixed; width: 520px; margin: 1px 3px 0.1mm 3px;\"> ");
                    sb.Append("<table align=\"right\">");
                    // RepCount and AbesentCount are printed side by side, separated by
                    // non-breaking spaces.
                    sb.Append("<tr class=\"padding-top:30px\" ><td colspan=\"4\"  width=\"60%\" style=\"font-size: 8pt;font-weight: bold;padding-bottom:0px;padding-left:300px;\">" + drrecords["RepCount"].ToString() + "&nbsp; &nbsp;&nbsp; &nbsp;&nbsp;&nbsp;&nbsp;" + drrecords["AbesentCount"].ToString() + "</td></tr>");
                    
                    // col only decides whether the previous row must be closed first, so each
                    // record gets its own table row; recb numbers the records.
                    int col = 0;
                    int recb = 0;
                    foreach (DataRow drrecord in recordsStudent.Tables[0].Rows)
                    {
                        if (col == 0)
                            sb.Append("<tr  >");
                        if (col > 0)
                            sb.Append("</tr><tr  >");

                        // Final, Late, Irregular or an empty status, which covers every blank row,
                        // gets a blank Absentee Sign line. Any other status shows the signature
                        // image, or the placeholder GIF when HTNO.JPG is not found.
                        if (drrecord["Statusname"].ToString() == "Final" || drrecord["Statusname"].ToString() == "Late" || drrecord["Statusname"].ToString() == "Irregular" || drrecord["Statusname"].ToString() == "")
                        { sb.Append("<td  align=\"left\"  style=\" font-size: 8pt;font-weight: bold;padding-left:0px;padding-top:4px;width: 320px;\">_______<hr>" + "Absentee Sign" + "</td>"); }
                        else
                        {
                            sb.Append("<td   align=\"left\"  style=\"font-size: 8pt;text-align:left\">");
                            // This file name keeps the hyphens of HTNO, unlike the hyphen-free
                            // name used for the student table's image.
                            FileInfo ImgExists = new FileInfo(SignBpath + drrecord["HTNO"].ToString() + ".JPG");
                            if (ImgExists.Exists)
                            { sb.Append("<img    style=\"height:40px; width:120px;padding-bottom:0px;padding-right:1px;\"    src='" + dp.GetStudSignImageURL(drrecord["HTNO"].ToString() + ".JPG") + "' alt=\"\"  /><hr>"); }
                            else
                                { sb.Append("<img    style=\"height:40px; width:120px;padding-bottom:0px;padding-right:1px;\"    src='images/1-16-digit-hall-ticket-number.gif' alt=\"\"  /><hr>"); }
                        
                            sb.Append("</td>");
                        }
                        // Only records with a status get a numbered HTNO cell, but recb still
                        // counts the blank rows: with three blank rows first, the copied record is
                        // numbered 4.
                        if (drrecord["Statusname"].ToString() != "")
                        { sb.Append("<td  align=\"left\"        style=\"vertical-align: text-bottom; font-size: 8pt;font-weight: bold;padding-left:0px;padding-right:0px;padding-top:6px;width: 320px;\">" + (recb + 1) + "." + drrecord["HTNO"].ToString() + "</td>"); }
                        
                        recb = recb + 1;
                        col = col + 1;
                    }
                    sb.Append("</table></td></tr>");
                    
                       // The signature block is repeated for every record. Labels 1 and 2 come
                       // first, then label 3 beside the third table's first value in upper case,
                       // which needs at least one row in that table.
                       sb.Append("<tr align=\"left\" style=\"padding-left:300px\"><td colspan=\"1\" style=\"vertical-align: text-bottom;font-size: 8pt;font-weight: bold;padding-bottom:0px;padding-top:20px;\">"
                          + signatory + "</td></tr>");
                    
                    sb.Append("<tr align=\"left\"   style=\"padding-left:300px\" ><td colspan=\"1\"        style=" + "font-size:8pt;font-weight:bold;width:30%\"     align=\"left\"  >");
                    
                    sb.Append(getSignatoryLabel("3").ToUpper() + "<br /><br /></td>");
                      sb.Append("<td colspan=\"1\"  style=" + "font-size:8pt; font-weight:bold;text-align:center; width:30%\" align=\"center\">" + ds.Tables[2].Rows[0][0].ToString().ToUpper() + "</td>"); 
                    sb.Append("</tr></table>");

                    sb.Append("</td>");
                    sb.Append("</tr>"); 
                    sb.Append("</table>");
                }
                sb.Append("</div>");

                // The whole report replaces divReport's content in one assignment.
                this.divReport.InnerHtml = sb.ToString();

                #endregion
            }
           
            
            
            else if (Session["Code"].ToString() == "GNM_PRINTIDCARD")
            {
                #region GNM center wise Id barcode generation

                // Mirrors the NSR_PRINTIDCARD branch step for step. Only the 230px cell widths in
                // the numbered grid and the header chosen by reporthead1 differ, so both branches
                // read the same columns and tables.
                sap.ids.printformat.StudentDataProvider dp = new sap.ids.printformat.StudentDataProvider();
                string PartBpath = HttpContext.Current.Server.MapPath(dp.GetStudentImagePath());

                foreach (DataRow dr in ds.Tables["Table1"].Rows)
                {
                    DataSet dsresult = new DataSet();
                    DataTable dtrecords;

                    DataTable dtrecordcount;
                    int rec;

                    dtrecordcount = ds.Tables["Table1"].Clone();

                    DataRow drrecords;
                    // As above, studentsReporting blank rows go in first and ImportRow then adds
                    // the record, so the record is the last row of dsresult's table.
                    for (rec = 0; rec < int.Parse(drecordcount.Rows[0]["studentsReporting"].ToString()); rec++)
                    {
                        drrecords = dtrecordcount.NewRow();
                        dtrecordcount.Rows.Add(drrecords);
                    }
                    dtrecords = dtrecordcount;
                    dsresult.Tables.Add(dtrecords);
                    dsresult.Tables[0].ImportRow(dr);
                    dsresult.EnforceConstraints = false;
                    dsresult.Tables[0].PrimaryKey = new DataColumn[2] { dsresult.Tables[0].Columns["HTNO"], dsresult.Tables[0].Columns["StudID"] };
                    string Imagename = "";

                    dp.Course = dr["Course"].ToString();
                    dp.YearSem = dr["YearSem"].ToString();
                    dp.PractGroup = dr["PreExGroup"].ToString();
                    dp.RegulationYear = dr["Regulation"].ToString();
                    dp.ElectiveSub = dr["ElectiveSub"].ToString();

                    foreach (DataRow drr in dsresult.Tables["Table1"].Rows)
                    {
                        var sbparta = new StringBuilder();
                        sbparta.Append("<table border=\"1\" class=\"reportStyle\" width=\"100%\" cellpadding='2' cellspacing='2'>");
                        sbparta.Append("<tr height ='24' width ='100%'>");
                        sbparta.Append("<td width='15%' style=\"text-align: center; height: 26px;\">&nbsp; &nbsp;&nbsp;</td>");
                        sbparta.Append("<td width='45%' style=\"font-weight: bold; height: 26px;\">NAME</td>");
                        sbparta.Append("<td width='10%' style=\"height: 26px\">GENDER</td>");
                        sbparta.Append("<td width='15%' style=\"height: 26px;text-align: center;\">SIGNATURE</td>");
                        sbparta.Append("<td width='15%' style=\"height: 26px\" align=\"center\">FATHER SIGN</td>");
                        sbparta.Append("</tr>");

                        int recordscount = 0;
                        foreach (DataRow drt in ds.Tables[0].Rows)
                        {
                            if (drt["r.htno"].ToString() != "" && drt["r.htno"].ToString() == drr["HTNO"].ToString())
                            {
                                sbparta.Append("<tr width ='100%'>");
                                sbparta.Append("<td width='15%' ><p style=\" word-break: break-all; font-size: 8pt;word-wrap: break-word;height: 8%;padding-top:6px; text-align: center;font-weight: bold;\">");
                                sbparta.Append(drt["r.htno"].ToString());
                                Imagename = drt["r.htno"].ToString();
                                Imagename = Imagename.Replace("-", "");
                                sbparta.Append("</p></td>");
                                sbparta.Append("<td width='30%' ><div style=\"height:8px\"></div>");

                                // The name again lands in the first view row, which is a blank row
                                // whenever studentsReporting is above 0.
                                foreach (DataRowView pdrv in dtrecords.DefaultView)
                                {
                                    if (recordscount == 0)
                                        pdrv.Row["studentName"] = drr["NAME"].ToString();

                                    recordscount++;
                                    break;
                                }
                                sbparta.Append(HttpUtility.HtmlEncode(drr["NAME"].ToString()));
                                sbparta.Append("<div style=\"height:8px\"></div></td>");
                                sbparta.Append("<td width='10%' ><div style=\"height:8px\"></div>");
                                sbparta.Append(drr["gender"].ToString() == "M" ? "Male" : "Female");
                                sbparta.Append("<div style=\"height:8px\"></div></td>");
                                sbparta.Append("<td width='10%'><div style=\"height:3px\"></div>");

                                Imagename = Imagename + ".JPG";
                                if ((File.Exists(PartBpath + Imagename)))
                                    sbparta.Append("<img width='78px' height='44px' style='background-color:Gray' src='" + dp.GetStudSignImageURL(Imagename) + "' alt='image' />");
                                sbparta.Append("<div style=\"height:3px\"></div></td>");
                                sbparta.Append("<td width='15%'>");
                                sbparta.Append("<div style=\"height:12px\"></div></td>");

                                break;
                            }
                        }
                        sbparta.Append("</table>");
                        // Written on every pass over dsresult's rows; the last pass, for the
                        // copied record, leaves the final records XML and PartA.
                        dr["records"] = dsresult.GetXml();
                        dr["PartA"] = sbparta;
                    }
                }
                ds.AcceptChanges();

                #region Bcard format
                LinebarcodeGenerator generator = new LinebarcodeGenerator(ds.Tables["Table1"]);
                ds.Tables["Table1"].Columns.Add("barcodeimgpath", typeof(string));
                // Renamed to temp as in the NSR branch, so dp.Report and the loop below see the
                // added barcodeimgpath column.
                ds.Tables["Table1"].TableName = "temp";

                foreach (DataRow drow in ds.Tables["temp"].Rows)
                {
                    drow["barcodeimgpath"] = generator.Generator(drow["ExamCenter"].ToString());
                }
                #endregion

                dp.Report = ds.Tables["temp"];

                var sb = new StringBuilder();
                string SignBpath = HttpContext.Current.Server.MapPath(dp.GetstudentSignImagePath());

                sb.Append("<div style=\"padding-top:20px\">");
                sb.Append(reporthead1());
                sb.Append("</div>");
                sb.Append("<div style=\"padding-top:30px\">");

                foreach (DataRow drrecords in dp.Report.Rows)
                {
                    var recordsStudent = new DataSet();

                    recordsStudent.ReadXml(new System.IO.StringReader(drrecords["records"].ToString()));

                    sb.Append("<table align=\"left\">"); sb.Append("<tr class=\"padding-top:30px\"><td><table  align=\"left\"   width= \"300mm\" cellpadding=\"0\" cellspacing=\"0\" >");
                    sb.Append(" <tr class=\"padding-top:30px\"><td colspan=\"2\"   align=\"left\"  style=\"font-size: 8pt; font-weight: bold;padding-left:42px;padding-top:1px;padding-bottom:0px;\">");

                    sb.Append("Date & Session: <b> " + drrecords["examdate"].ToString() + suffix);
                    sb.Append("</b>" + "&nbsp;" + "" + drrecords["strsession"].ToString() + "</td></tr>");
                    sb.Append("<tr class=\"padding-top:30px\"><td colspan=\"2\" align=\"left\"  style=\"font-size: 8pt; font-weight: bold;padding-left:42px;padding-top:1px;padding-bottom:0px;\">");

                    if (drrecords["attTopHeaderLabel"].ToString() != "")
                    {
                        sb.Append("Subject: " + drrecords["attTopHeaderLabel"].ToString());

                        if (drrecords["attendanceHdr"].ToString() != "")
                            sb.Append("&nbsp;" + "&nbsp;" + drrecords["attendanceHdr"].ToString());
                    }
                    if (drrecords["attTopHeaderLabel"].ToString() == "")
                    {

                        if (drrecords["attendanceHdr"].ToString() != "")
                            sb.Append("Subject: " + drrecords["attendanceHdr"].ToString());
                    }

                    sb.Append("</td></tr>");
                    sb.Append("<tr><td colspan=\"2\">");

                    sb.Append(drrecords["PartA"].ToString());

                    sb.Append("</td></tr>");
                    sb.Append("<tr>");
                    sb.Append("<td colspan=\"2\">");
                    sb.Append("</td>");
                    sb.Append("</tr> ");
                    sb.Append("<tr>");
                    sb.Append("<td align=\"center\" colspan=\"1\" width=\"40%\" style=\"font-size: 8pt;text-align:left\">");

                    sb.Append("<img style=\"height:50px; width:160px\" src='" + dp.AppRootPath + "barcodeimage/" + drrecords["barcodeimgpath"].ToString() + "' alt=\"\"  />");

                    sb.Append("</td>");
                    sb.Append("<td align=\"right\" style=\"font-size: 8pt;text-align: right;padding-left:0px;padding-bottom:0px;style=\"table-layout: fixed; width: 520px; margin: 1px 3px 0.1mm 3px;\"> ");
                    sb.Append("<table align=\"right\">");
                    sb.Append("<tr class=\"padding-top:30px\" ><td colspan=\"4\"  width=\"60%\" style=\"font-size: 8pt;font-weight: bold;padding-bottom:0px;padding-left:300px;\">" + drrecords["RepCount"].ToString() + "&nbsp; &nbsp;&nbsp; &nbsp;&nbsp;&nbsp;&nbsp;" + drrecords["AbesentCount"].ToString() + "</td></tr>");

                    int col = 0;
                    int recb = 0;
                    // Blank rows read back from the XML again give Absentee Sign cells and still
                    // count toward recb.
                    foreach (DataRow drrecord in recordsStudent.Tables[0].Rows)
                    {
                        if (col == 0)
                            sb.Append("<tr  >");
                        if (col > 0)
                            sb.Append("</tr><tr  >");

                        if (drrecord["Statusname"].ToString() == "Final" || drrecord["Statusname"].ToString() == "Late" || drrecord["Statusname"].ToString() == "Irregular" || drrecord["Statusname"].ToString() == "")
                        { sb.Append("<td  align=\"left\"  style=\" font-size: 8pt;font-weight: bold;padding-left:0px;padding-top:4px;width: 230px;\">_______<hr>" + "Absentee Sign" + "</td>"); }
                        else
                        {
                            sb.Append("<td   align=\"left\"  style=\"font-size: 8pt;text-align:left\">");
                            FileInfo ImgExists = new FileInfo(SignBpath + drrecord["HTNO"].ToString() + ".JPG");
                            if (ImgExists.Exists)
                            { sb.Append("<img    style=\"height:40px; width:120px;padding-bottom:0px;padding-right:1px;\"    src='" + dp.GetStudSignImageURL(drrecord["HTNO"].ToString() + ".JPG") + "' alt=\"\"  /><hr>"); }
                            else
                            { sb.Append("<img    style=\"height:40px; width:120px;padding-bottom:0px;padding-right:1px;\"    src='images/1-16-digit-hall-ticket-number.gif' alt=\"\"  /><hr>"); }

                            sb.Append("</td>");
                        }
                        if (drrecord["Statusname"].ToString() != "")
                        { sb.Append("<td  align=\"left\"        style=\"vertical-align: text-bottom; font-size: 8pt;font-weight: bold;padding-left:0px;padding-right:0px;padding-top:6px;width: 230px;\">" + (recb + 1) + "." + drrecord["HTNO"].ToString() + "</td>"); }

                        recb = recb + 1;
                        col = col + 1;
                    }
                    sb.Append("</table></td></tr>");

                    sb.Append("<tr align=\"left\" style=\"padding-left:300px\"><td colspan=\"1\" style=\"vertical-align: text-bottom;font-size: 8pt;font-weight: bold;padding-bottom:0px;padding-top:20px;\">"
                       + signatory + "</td></tr>");

                    sb.Append("<tr align=\"left\"   style=\"padding-left:300px\" ><td colspan=\"1\"        style=" + "font-size:8pt;font-weight:bold;width:30%\"     align=\"left\"  >");

                    sb.Append(getSignatoryLabel("3").ToUpper() + "<br /><br /></td>");
                    // Needs a row in the third table, as in the NSR branch.
                    sb.Append("<td colspan=\"1\"  style=" + "font-size:8pt; font-weight:bold;text-align:center; width:30%\" align=\"center\">" + ds.Tables[2].Rows[0][0].ToString().ToUpper() + "</td>");
                    sb.Append("</tr></table>");

                    sb.Append("</td>");
                    sb.Append("</tr>");
                    sb.Append("</table>");
                }
                sb.Append("</div>");

                this.divReport.InnerHtml = sb.ToString();

                #endregion
            }

            else
            {
                // Any other Session Code gets one grid of all Table1 records, with two way-bill
                // heading blocks inserted once inside it.
                StringBuilder sb = new StringBuilder();
                sb.Append("<center><table align=\"left\" >");
                int col = 0;          
                              
                foreach (DataRow drrecord in ds.Tables["Table1"].Rows)
                {
                   
                    // Only the first record opens a row; later records continue in the same row,
                    // apart from the heading block before the eighth record.
                    if (col == 0)
                        sb.Append("<tr  >");

                    // The headings are added once, just before the eighth record. With ten
                    // records, records 1 to 7 come before the GENERAL and INTERNAL WAY BILL blocks
                    // and records 8 to 10 after them; with seven or fewer records no heading is
                    // printed.
                    if (col ==7)
                    {
                        sb.Append("<tr  >"); sb.Append("<td colspan=\"42\" id=\"h8heading\" int=\"true\" style=\"width: 100%; height: 28px; text-align:right; position: relative;  font-family: sans-serif;  font-size: 8pt; font-weight: bold; text-decoration:overline;\"> GENERAL WAY BILL</td>"); sb.Append("</tr>");
                        // The hall number printed after the header is the fourth table's
                        // studentsReporting, and the date is the first table's examdate with the
                        // same suffix.
                        sb.Append("</tr><tr  >"); sb.Append("<td colspan=\"42\" id=\"h8classsec\" int=\"true\" style=\"width: 100%; position: relative;font-family: sans-serif;  font-size: 8pt; font-weight: bold;\">"+header+"/HALL NO. " + drecordcount.Rows[0]["studentsReporting"].ToString() + "</td>"); sb.Append("</tr>");
                        sb.Append("</tr><tr  >"); sb.Append("<td colspan=\"21\" id=\"h8classsec\" int=\"true\" style=\"width: 100%; position: relative;font-family: sans-serif;  font-size: 8pt; font-weight: bold;\">Date & Session: " + ds.Tables["Table"].Rows[0]["examdate"].ToString() + suffix + " " + ds.Tables["Table"].Rows[0]["strsession"].ToString() + "</td>");
                        // The subject comes from the eighth record. With no attTopHeaderLabel the
                        // subject cell is skipped, and attendanceHdr is not shown either.
                        if (drrecord["attTopHeaderLabel"].ToString() != "")
                        {
                            sb.Append("<td colspan=\"21\" id=\"h8classsec\" int=\"true\" style=\"width: 100%; position: relative;font-family: sans-serif;  font-size: 8pt; font-weight: bold;\">Subject: " + drrecord["attTopHeaderLabel"].ToString());

                            if (drrecord["attendanceHdr"].ToString() != "")
                                sb.Append("     " + "&nbsp;" + "&nbsp;" + drrecord["attendanceHdr"].ToString());
                        }

                        sb.Append("</td></tr>");
                        sb.Append("<tr  >"); sb.Append("<td colspan=\"42\" id=\"h8heading\" int=\"true\" style=\"width: 100%; height: 28px; text-align:left; position: relative;  font-family: sans-serif;  font-size: 8pt; font-weight: bold; text-decoration:overline;\"> INTERNAL WAY BILL</td>"); sb.Append("</tr>");
                        sb.Append("</tr><tr  >"); sb.Append("<td colspan=\"42\" id=\"h8classsec\" int=\"true\" style=\"width: 100%; position: relative;font-family: sans-serif;  font-size: 8pt; font-weight: bold;\">" + header + "/HALL NO. " + drecordcount.Rows[0]["studentsReporting"].ToString() + "</td>"); sb.Append("</tr>");
                        sb.Append("</tr><tr  >"); sb.Append("<td colspan=\"21\" id=\"h8classsec\" int=\"true\" style=\"width: 100%; position: relative;font-family: sans-serif;  font-size: 8pt; font-weight: bold;\">Date & Session: " + ds.Tables["Table"].Rows[0]["examdate"].ToString() + suffix + " " + ds.Tables["Table"].Rows[0]["strsession"].ToString() + "</td>");
                        if (drrecord["attTopHeaderLabel"].ToString() != "")
                        {
                            sb.Append("<td colspan=\"21\" id=\"h8classsec\" int=\"true\" style=\"width: 100%; position: relative;font-family: sans-serif;  font-size: 8pt; font-weight: bold;\">Subject: " + drrecord["attTopHeaderLabel"].ToString());

                            if (drrecord["attendanceHdr"].ToString() != "")
                                sb.Append("     " + "&nbsp;" + "&nbsp;" + drrecord["attendanceHdr"].ToString());
                        }

                        sb.Append("</td></tr>");
                    }
                   
                    // Final, Late, Irregular or an empty status gets a blank underline. Any other
                    // status gets the placeholder GIF, because this layout has no per-student
                    // signature lookup.
                    if (drrecord["Statusname"].ToString() == "Final" || drrecord["Statusname"].ToString() == "Late" || drrecord["Statusname"].ToString() == "Irregular" || drrecord["Statusname"].ToString() == "")
                    { sb.Append("<td style=\"width: 80px\" id=\"h8classsec\" int=\"true\" class=\"h8classsec\">______________"); }
                    else
                    {
                        sb.Append("<td   align=\"left\" width: 80px\" style=\"font-size: 8pt;text-align:left\">");
                        sb.Append("<img    style=\"width: 80px;height:30px\"    src='images/1-16-digit-hall-ticket-number.gif' alt=\"\"  /></hr>"); }

                        sb.Append("</td>");
                    // Numbers come from col + 1, so they run 1, 2, 3 in Table1 order.
                    sb.Append("<td id=\"h8classsec\" width: 80px\"    int=\"true\"   align=\"center\" class=\"h8classsec\" style=\" vertical-align: text-bottom;font-size: 8pt;font-weight: bold;\">" + (col + 1) + "." + drrecord["HTNO"].ToString() + "</td>");
                                 
                    col = col + 1;
                }
                
                // Two spacer rows close the grid.
                sb.Append("<tr><td colspan=\"42\" align=\"left\">&nbsp;&nbsp;</td></tr>");
                sb.Append("<tr><td colspan=\"42\">&nbsp;</td></tr>");
                sb.Append("</center></table>");
                this.divReport.InnerHtml = sb.ToString();
            }

        } 
        } 
         /// <summary>
         /// Returns header markup chosen by the same Session Code as Page_Load. The two ID-card
         /// codes each get a logo and name block, Session RPTCOLLEGENAME and an underlined Session
         /// RPTHeader. Any other code gets a different logo and name, the college name with the
         /// header label in brackets, and an empty date-and-session label.
         /// </summary>
         public string reporthead1()
        { 
              StringBuilder sb = new StringBuilder();
            if (Session["Code"].ToString() == "NSR_PRINTIDCARD")
            {
                sb.Append("<table cellpadding=\"3\" cellspacing=\"3\" width='100%'>");
                sb.Append("<tr>");
                sb.Append("<td style=\"padding-left:10px;\" align=\"left\" rowspan=\"2\">");
                sb.Append("<table>"); sb.Append("<tr  >"); sb.Append("<td colspan=\"2\" align=\"center\" style=\"font-size: 24px; font-weight: bold;\">");
                sb.Append("<img width='65px' height='65px' src='images/northfield_logo.jpg' alt=\"\" /></td></tr>");
                sb.Append("</table></td>");
                sb.Append("</td>");

                sb.Append("<td align=\"center\" rowspan=\"2\">");
                sb.Append("<table>"); sb.Append("<tr id=\"trfontlabel\" >"); sb.Append("<td colspan=\"2\" align=\"center\" style=\"font-size: 24px; font-weight: bold;\">");
                sb.Append("<label>NORTHFIELD ACADEMIES</label>");
                sb.Append("</td></tr>");
                sb.Append(  "<tr id=\"trfontlabel\">"); sb.Append("<td colspan=\"2\" align=\"center\" style=\"font-size: 16px;\">");
                sb.Append("<label>YOUR EDUCATION IS OUR MISSION- PAST MOVES , FUTURE LIFTS, PAST MOVES, FUTURE LIFTS</label>");
                sb.Append("</td></tr>");
                sb.Append("<tr>");
                sb.Append("<td colspan=\"2\" style=\"font-size: 14px; font-weight: bold;\" align=\"center\">");
                // The college line stays empty when RPTCOLLEGENAME is an empty string; a missing
                // session value makes ToString throw.
                if (Session["RPTCOLLEGENAME"].ToString() != "")
                    sb.Append(Session["RPTCOLLEGENAME"].ToString());
                sb.Append("</td>");
                sb.Append("</tr>");
                sb.Append("</table></td></tr>");
                sb.Append("<tr id=\"trfontlabel\">");
                sb.Append("<tr>");
                sb.Append("<td align=\"center\" >");
                sb.Append(" <label style=\"text-align: center; font-size: 16px;\" runat=\"server\" ");
                // RPTHeader is concatenated as it is, so a missing value gives an empty label
                // rather than an exception.
                sb.Append("id=\"lblHeader\" class=\"lblStyle\"><u>" + Session["RPTHeader"] + "</u></label>");
                sb.Append("</td>");
                sb.Append("</tr>");

                sb.Append("</table>");
            }

            else
                if (Session["Code"].ToString() == "GNM_PRINTIDCARD")
                {
                    sb.Append("<table cellpadding=\"3\" cellspacing=\"3\" width='100%'>");
                    sb.Append("<tr>");
                    sb.Append("<td style=\"padding-left:10px;\" align=\"left\" rowspan=\"2\">");
                    sb.Append("<table>"); sb.Append("<tr  >"); sb.Append("<td colspan=\"2\" align=\"center\" style=\"font-size: 24px; font-weight: bold;\">");
                    sb.Append("<img width='65px' height='65px' src='images/riverbend_logo.jpg' alt=\"\" /></td></tr>");
                    sb.Append("</table></td>");
                    sb.Append("</td>");

                    sb.Append("<td align=\"center\" rowspan=\"2\">");
                    sb.Append("<table>"); sb.Append("<tr id=\"trfontlabel\" >"); sb.Append("<td colspan=\"2\" align=\"center\" style=\"font-size: 24px; font-weight: bold;\">");
                    sb.Append("<label>RIVERBEND POLYTECHNIC</label>");
                    sb.Append("</td></tr>");
                    sb.Append("<tr id=\"trfontlabel\">"); sb.Append("<td colspan=\"2\" align=\"center\" style=\"font-size: 16px;\">");
                    sb.Append("<label></label>");
                    sb.Append("</td></tr>");
                    sb.Append("<tr>");
                    sb.Append("<td colspan=\"2\" style=\"font-size: 14px; font-weight: bold;\" align=\"center\">");
                    if (Session["RPTCOLLEGENAME"].ToString() != "")
                        sb.Append(Session["RPTCOLLEGENAME"].ToString());
                    sb.Append("</td>");
                    sb.Append("</tr>");
                    sb.Append("</table></td></tr>");
                    sb.Append("<tr id=\"trfontlabel\">");
                    sb.Append("<tr>");
                    sb.Append("<td align=\"center\" >");
                    sb.Append(" <label style=\"text-align: center; font-size: 16px;\" runat=\"server\" ");
                    sb.Append("id=\"lblHeader\" class=\"lblStyle\"><u>" + Session["RPTHeader"] + "</u></label>");
                    sb.Append("</td>");
                    sb.Append("</tr>");

                    sb.Append("</table>");
                }

                else
                {
                    sb.Append("<table cellpadding=\"3\" cellspacing=\"3\">");
                    sb.Append("<tr>");
                    sb.Append("<td align=\"right\">");
                    sb.Append("<img width=\"85px\" height=\"85px\" class=\"imageblending\" src=");
                    sb.Append("\"images/hillcrest_logo.png\" \\>");
                    sb.Append("</td>");
                    sb.Append("<td align=\"center\">");
                    sb.Append("<table>"); sb.Append("<tr id=\"trfontlabel\" >"); sb.Append("<td colspan=\"2\" align=\"center\" style=\"font-size: 24px; font-weight: bold;\">");
                    sb.Append("<label>HILLCREST COLLEGE</label>");
                    sb.Append("</td></tr>");
                    sb.Append("<tr id=\"trfontlabel\" >"); sb.Append("<td colspan=\"2\" align=\"center\" style=\"font-size: 15px;\">");
                    sb.Append("<label>LAKESIDE - 100001</label>");
                    sb.Append("</td></tr>");
                    sb.Append("<tr>");
                    sb.Append("<td colspan=\"2\" style=\"font-size: 18px; font-weight: bold;\" align=\"center\">");
                    // A college name of ABC and a header label of XYZ print ABC(XYZ);
                    // getheaderLabel is called only when the name is not empty.
                    if (Session["RPTCOLLEGENAME"].ToString() != "")
                        sb.Append(Session["RPTCOLLEGENAME"].ToString() + '(' + getheaderLabel() + ')');
                    sb.Append("</td>");
                    sb.Append("</tr>");
                    sb.Append("</table></td></tr>");
                    sb.Append("<tr id=\"trfontlabel\">");
                    sb.Append("<tr>");
                    sb.Append("<td align=\"center\" colspan=\"2\">");
                    sb.Append(" <label style=\"text-align: center; font-size: 16px;\" runat=\"server\" ");
                    sb.Append("id=\"lblHeader\" class=\"lblStyle\"><u>" + Session["RPTHeader"] + "</u></label>");
                    sb.Append("&nbsp;:&nbsp;<b><label runat=\"server\" id=\"lblDateandSes\" class=\"lblStyle\">");
                    sb.Append("</label></b>");
                    sb.Append("</td>");
                    sb.Append("</tr>");
                    sb.Append("</table>");
                }

            return sb.ToString();
}

    public string getheaderLabel()
    {
        NsCAPDAL.CAPAdminDAL dal = new NsCAPDAL.CAPAdminDAL();
        // Uses the first row returned for key 1, upper-cased, or "" when no rows come back.
        DataTable dt = dal.FetchHeaderLabel("1");
        if (dt.Rows.Count > 0)
            return dt.Rows[0]["ExtractHeaderVariableText"].ToString().ToUpper();
        else return "";
    }

    //returns the Header Label of a signatory
    public string getSignatoryLabel(string signatoryno)
    {
        NsCAPDAL.CAPAdminDAL dal = new NsCAPDAL.CAPAdminDAL();
        // The first argument is an SQL expression: the MAX of the matching HeaderLabel values,
        // with ISNULL giving INVIGILATOR's SIGNATURE when none match. The doubled quote is an
        // escaped apostrophe, and only rows whose RevaluationType is null count.
        return dal.GetCommonValue("ISNULL(MAX(HeaderLabel),'INVIGILATOR''s SIGNATURE')", "SignatorylblMaster", "SignatoryType='" + signatoryno + "' AND RevaluationType IS NULL");
         } 
    } 
