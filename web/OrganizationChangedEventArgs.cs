/*
 * Carries an organization identifier as event data, set at construction and replaceable afterward
 * through its public property.
 */
using System;
using System.Web;

public class OrganizationChangedEventArgs : EventArgs {
    public string OrganizationID {
        get { return organizationID; }
        set { organizationID = value; }
    }
    private string organizationID = string.Empty;

    /// <summary>
    /// The argument overwrites the empty-string default unchecked, so a null argument leaves
    /// OrganizationID null.
    /// </summary>
    public OrganizationChangedEventArgs(string organizationID) {
        this.organizationID = organizationID;
    }
}
