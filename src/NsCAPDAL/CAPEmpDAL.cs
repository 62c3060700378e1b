/*
 * Builds employee lookups as parameterised PostgreSQL queries and runs them through DataHelper,
 * with one shared clause filtering both methods by department and designation.
 */
using System.Data;

namespace NsCAPDAL
{
    /// <summary>Employee searches and lists; 0 for a department or designation means any.</summary>
    public class CAPEmpDAL
    {
        /// <summary>
        /// A test is skipped when its parameter is zero or less, so 0 for both lists every
        /// employee; deptid 3 with desigid 0 keeps only rows whose departmentid is 3.
        /// </summary>
        private const string Filter =
            "(@deptid <= 0 OR e.departmentid = @deptid) AND (@desigid <= 0 OR e.designationid = @desigid)";

        /// <summary>Employees whose name holds the given text, any case.</summary>
        public DataTable EmployeeSearch(int deptId, int desigId, string name)
        {
            // The name is trimmed, and a null name is sent as an empty string. LEFT JOINs keep
            // employees who have no matching department or designation, and those rows show null
            // names.
            return DataHelper.Fill(
                @"SELECT e.employeeid AS ""EmployeeId"", e.employeecode AS ""EmployeeCode"", e.employeename AS ""EmployeeName"",
                         d.departmentname AS ""DepartmentName"", g.designation AS ""Designation""
                  FROM employees e
                  LEFT JOIN departments d ON d.departmentid = e.departmentid
                  LEFT JOIN designations g ON g.designationid = e.designationid
                  WHERE " + Filter + @" AND strpos(lower(e.employeename), lower(@name)) > 0
                  ORDER BY e.employeename",
                DataHelper.P("deptid", deptId), DataHelper.P("desigid", desigId), DataHelper.P("name", (name ?? "").Trim()));
        }

        /// <summary>[0]: EmployeeId, EmployeeCode, EmployeeName.</summary>
        public DataSet GetEmployeesList(int deptId, int desigId)
        {
            // FillSet keeps the whole DataSet, so callers read the single result, ordered by code,
            // as its first table.
            return DataHelper.FillSet(
                @"SELECT e.employeeid AS ""EmployeeId"", e.employeecode AS ""EmployeeCode"", e.employeename AS ""EmployeeName""
                  FROM employees e WHERE " + Filter + @" ORDER BY e.employeecode",
                DataHelper.P("deptid", deptId), DataHelper.P("desigid", desigId));
        }
    }
}
