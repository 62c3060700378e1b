using System;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Globalization;

/// <summary>
/// Settings that the sign-in fills, date helpers, the Base64 cipher, and the data the pages share.
/// </summary>
public class General
{
    public static string CollegeName = "";
    public static string CollegeAddress = "";
    public static string CollegeCode = "";
    public static string CollegePhoneNo = "";
    public static string CollegeShortName = "";
    public static string PrincipalName = "";
    public static string CollegePlace = "";
    public static string UniversityPlace = "";
    public static string ApprovedBy = "";
    public static string AffiliatedTo = "";
    public static string AcadamicYear = "";

    public static string SMSUrl = "";
    public static string UserIdParamName = "";
    public static string UserIdParamValue = "";
    public static string PasswordParamName = "";
    public static string PasswordParamValue = "";
    public static string SenderIdParamName = "";
    public static string SenderIdParamValue = "";
    public static string MobileParamName = "";
    public static string MessageParamName = "";
    public static string SMSOtherParameters = "";
    public static string SMSBalanceLink = "";

    private const string DefaultKey = "PLCHLDR0";

    public static DateTime ConvertUTCTimeToIndianTime()
    {
        return DateTime.UtcNow.AddMinutes(330);
    }

    public static string IndianDateFormat(DateTime date)
    {
        return date.ToString("dd/MM/yyyy");
    }

    /// <summary>Takes a date written yyyy-MM-dd and gives it as dd-MM-yyyy.</summary>
    public string changeDateFormat(string date)
    {
        string[] parts = date.Split('-');
        if (parts.Length != 3)
            return date;
        return parts[2] + "-" + parts[1] + "-" + parts[0];
    }

    /// <summary>Section 1 is A, 2 is B, and so on.</summary>
    public static string GetSectionName(int section)
    {
        return ((char)('A' + section - 1)).ToString();
    }

    public static string EncryptFromBase64String(string text)
    {
        return EncryptFromBase64String(text, DefaultKey);
    }

    /// <summary>
    /// AES with a key and IV drawn from the key string, written as Base64; the same text and key
    /// always give the same cipher text. Empty text too gives a cipher text, so that it never
    /// matches an empty one.
    /// </summary>
    public static string EncryptFromBase64String(string text, string key)
    {
        using (SymmetricAlgorithm aes = CreateCipher(key))
        using (ICryptoTransform enc = aes.CreateEncryptor())
        {
            byte[] plain = Encoding.UTF8.GetBytes(text ?? "");
            return Convert.ToBase64String(enc.TransformFinalBlock(plain, 0, plain.Length));
        }
    }

    /// <summary>Gives "" for empty text and for text that was not written with this key.</summary>
    public static string DecryptFromBase64String(string text, string key)
    {
        if (string.IsNullOrEmpty(text))
            return "";
        try
        {
            using (SymmetricAlgorithm aes = CreateCipher(key))
            using (ICryptoTransform dec = aes.CreateDecryptor())
            {
                byte[] cipher = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(dec.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }
        catch (FormatException)
        {
            return "";
        }
        catch (CryptographicException)
        {
            return "";
        }
        catch (ArgumentException)
        {
            return "";
        }
    }

    private static SymmetricAlgorithm CreateCipher(string key)
    {
        byte[] keyBytes = Encoding.UTF8.GetBytes(key);
        SymmetricAlgorithm aes = Aes.Create();
        using (SHA256 sha = SHA256.Create())
            aes.Key = sha.ComputeHash(keyBytes);
        using (MD5 md5 = MD5.Create())
            aes.IV = md5.ComputeHash(keyBytes);
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        return aes;
    }

    // ---- The data the pages share: news, the birthday greeting, photos, selects ----

    private static string Html(object value)
    {
        return HttpUtility.HtmlEncode(Convert.ToString(value)).Replace("'", "&#39;");
    }

    private static string OnChange(string method)
    {
        return string.IsNullOrEmpty(method) ? "" : " onchange='" + Html(method) + "'";
    }

    /// <summary>Every row of tbl_NEWS_FEED, newest first, as the sign-in page and the masters show it.</summary>
    public static string getNewsAndEvents()
    {
        DataTable dt = NsCAPDAL.DataHelper.Fill(
            @"SELECT id AS ""ID"", header AS ""HEADER"", story AS ""STORY"", createddate AS ""CREATEDDATE""
              FROM tbl_news_feed ORDER BY createddate DESC, id DESC");
        General objgeneral = new General();
        StringBuilder sb = new StringBuilder();
        foreach (DataRow dr in dt.Rows)
        {
            sb.Append("<b>" + objgeneral.changeDateFormat(Convert.ToDateTime(dr["CREATEDDATE"]).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
                + " : " + Html(dr["HEADER"]) + "</b><br><div class='divnewsFeed' id='div_" + Html(dr["ID"].ToString().Trim()) + "'>"
                + Html(dr["STORY"]) + "</div>");
        }
        return sb.ToString();
    }

    /// <summary>One row whose Year is the latest year the user saw the greeting; no row if never; null if it cannot be read.</summary>
    public DataTable getGreetingViewedStatus(string userCode)
    {
        try
        {
            return NsCAPDAL.DataHelper.Fill(
                @"SELECT max(year) AS ""Year"" FROM greetingviewed WHERE usercode = @code HAVING count(*) > 0",
                NsCAPDAL.DataHelper.P("code", userCode ?? ""));
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>Notes that the user saw the greeting this year: "" when stored, else the error.</summary>
    public string InsertGreetingViewedStatus(string userCode)
    {
        try
        {
            NsCAPDAL.DataHelper.Execute(
                "INSERT INTO greetingviewed (usercode, year) VALUES (@code, @year) ON CONFLICT DO NOTHING",
                NsCAPDAL.DataHelper.P("code", userCode ?? ""), NsCAPDAL.DataHelper.P("year", ConvertUTCTimeToIndianTime().Year));
            return "";
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }

    public string greet(string userCode, string dob, string name)
    {
        return "<div class='greetings'><b>Happy Birthday, " + Html(name) + "!</b><br/>"
            + "Many happy returns of the day" + (CollegeName != "" ? " from all of us at " + Html(CollegeName) : "") + ".</div>";
    }

    private static string PhotoPath(string sql, string code, string id)
    {
        int personId;
        if (!int.TryParse(id, out personId))
            return "";
        object photo = NsCAPDAL.DataHelper.Scalar(sql, NsCAPDAL.DataHelper.P("code", code ?? ""), NsCAPDAL.DataHelper.P("id", personId));
        string file = photo == null || photo == DBNull.Value ? "" : photo.ToString().Trim();
        return file == "" ? "" : "../Photos/" + file;
    }

    /// <summary>"../Photos/" and the photo file stored for the student, "" when none.</summary>
    public string RetunStudentPhotoPath(string rollNo, string studentId)
    {
        return PhotoPath("SELECT photo FROM students WHERE studentid = @id AND upper(rollno) = upper(@code)", rollNo, studentId);
    }

    /// <summary>"../Photos/" and the photo file stored for the employee, "" when none.</summary>
    public string RetunEmployeePhotoPath(string employeeCode, string employeeId)
    {
        return PhotoPath("SELECT photo FROM employees WHERE employeeid = @id AND upper(employeecode) = upper(@code)", employeeCode, employeeId);
    }

    /// <summary>
    /// The user's branches and semesters of a course: a branch select and a semester select joined by "~",
    /// ids ddlBranch_ and ddlSemester_ with the suffix, calling the change methods given.
    /// </summary>
    public string ShowEmployeeBranchAndYear(int courseId, string suffix, string branchChangeMethod, string semesterChangeMethod, int userId)
    {
        DataSet ds = new NsCAPDAL.CAPAdminDAL().GetUserBranchesAndSemesters(userId, courseId);
        StringBuilder sb = new StringBuilder();
        sb.Append("<select id='ddlBranch_" + Html(suffix) + "'" + OnChange(branchChangeMethod) + "><option value='0'>-All-</option>");
        foreach (DataRow dr in ds.Tables[0].Rows)
            sb.Append("<option value='" + Html(dr["BranchId"]) + "'>" + Html(dr["BranchName"]) + "</option>");
        sb.Append("</select>~");
        sb.Append("<select id='ddlSemester_" + Html(suffix) + "'" + OnChange(semesterChangeMethod) + "><option value='-1'>-All-</option>");
        foreach (DataRow dr in ds.Tables[1].Rows)
            sb.Append("<option value='" + Html(dr["SemesterId"]) + "' title='" + Html(dr["Batch"]) + "'>" + Html(dr["SemesterName"]) + "</option>");
        sb.Append("</select>");
        return sb.ToString();
    }

    /// <summary>A select (id ddlLocation_ and the type) of the locations of one type under a parent (0 at the top).</summary>
    public string FillLocationsDropDown(char locationType, int parentId, string changeMethod)
    {
        DataTable dt = NsCAPDAL.DataHelper.Fill(
            "SELECT locationid, locationname FROM locations WHERE locationtype = @type AND parentid = @parent ORDER BY locationname",
            NsCAPDAL.DataHelper.P("type", locationType.ToString()), NsCAPDAL.DataHelper.P("parent", parentId));
        StringBuilder sb = new StringBuilder();
        sb.Append("<select id='ddlLocation_" + Html(locationType) + "'" + OnChange(changeMethod) + "><option value='0'>-Select-</option>");
        foreach (DataRow dr in dt.Rows)
            sb.Append("<option value='" + Html(dr["locationid"]) + "'>" + Html(dr["locationname"]) + "</option>");
        sb.Append("</select>");
        return sb.ToString();
    }
}
