using System.Data;
using System.Web;

namespace sap.ids.printformat
{
    /// <summary>
    /// What the printed exam reports need beside their data: where the students' signature images
    /// lie, the URLs they are shown with, and the fields of the report being printed.
    /// </summary>
    public class StudentDataProvider
    {
        private const string SignFolder = "StudentSigns/";

        public string Course;
        public string YearSem;
        public string PractGroup;
        public string RegulationYear;
        public string ElectiveSub;
        public DataTable Report;

        /// <summary>The site's root URL, ending in "/".</summary>
        public string AppRootPath
        {
            get { return VirtualPathUtility.AppendTrailingSlash(HttpRuntime.AppDomainAppVirtualPath ?? "/"); }
        }

        public string GetStudentImagePath()
        {
            return "~/" + SignFolder;
        }

        public string GetstudentSignImagePath()
        {
            return "~/" + SignFolder;
        }

        public string GetStudSignImageURL(string imageName)
        {
            return AppRootPath + SignFolder + HttpUtility.UrlPathEncode(imageName);
        }
    }
}
