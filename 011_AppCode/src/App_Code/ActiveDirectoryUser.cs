/*
 * Holds a user's id, name and group id in private fields, read and written only through paired get
 * and set methods that apply no checks.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OracleClient;

public class ActiveDirectoryUser
{
    private String userId;
    private String userName;
    /// <summary>
    /// Stays 0 until setGroupId is called, while userId and userName stay null until set.
    /// </summary>
    private int groupId;

    public String getUserId()
    {
        return userId;
    }
    public String getUserName()
    {
        return userName;
    }
    public int getGroupId()
    {
        return groupId;
    }
    public void setUserId(String userId)
    {
        this.userId = userId;
    }
    public void setUserName(String userName)
    {
        this.userName = userName;
    }
    public void setGroupId(int groupId)
    {
        this.groupId = groupId;
    }
}
