/*
 * Keeps a privilege table in the ASP.NET session under one key and hands it back, either whole or
 * cut down to the given module IDs. SetUserGroupPrivileges must run first in a session, since
 * GetUserRights reads that key.
 */
using System.Web;
using System.Collections;
using System.Data;

public class UserGroupPrivileges
{

    #region Public Methods
    private static Hashtable SessionUserGroupPrivileges = new Hashtable();
    public static void SetUserGroupPrivileges(DataTable userGroupPrivileges, string sessionID)
    {
        HttpContext.Current.Session["UserGroupPrivileges"] = userGroupPrivileges;
    }
    public static void RemoveSessionUserGroupPrivileges(string sessionID)
    {
    }
    public static DataTable GetUserRights(string moduleID, string sessionID)
    {
        // A null or empty moduleID returns the stored table itself, with no filter applied.
        if (string.IsNullOrEmpty(moduleID))
        {
            return HttpContext.Current.Session["UserGroupPrivileges"] as DataTable;

        }

        if (!string.IsNullOrEmpty(moduleID))
        {
            (HttpContext.Current.Session["UserGroupPrivileges"] as DataTable).DefaultView.RowFilter = "ModuleID in (" + moduleID + ")";
        }
        // For moduleID "3,7" the filter is "ModuleID in (3,7)", and ToTable returns a new table
        // holding only the rows that pass it.
        return (HttpContext.Current.Session["UserGroupPrivileges"] as DataTable).DefaultView.ToTable();

    }

    #endregion


}
