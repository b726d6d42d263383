/*
 * A list of role ids loaded for one item and database, with helpers that format the ids as
 * comma-separated strings for use in other queries.
 */
using System.Collections.Generic;
using AisDatabaseCore;
using AisModuleCore;
using System.Data;
using AisConfig;

namespace Ais7Sequrity
{
  public class ais7UserRoleList : List<ais7UserRole>
  {
    public void SetAdminLogin() => isAdminLogin = true;
    public bool isAdminLogin { get; protected set; } = false;
    
    public ais7UserRoleList() { }

    /// <summary>
    /// A c_database of 0 marks the list as an admin login. Each sys_itemrights row adds one role,
    /// using the row's second column as the id and tagging it with forGroup.
    /// </summary>
    public void LoadList(int c_item, bool forGroup, int c_database)
    {
      if (c_database == 0)
        isAdminLogin = true;
      IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
      DataTable list = db.ExecSQLReader(string.Format("select * from sys_itemrights where c_item={0} and c_database={1}", c_item, c_database));
      foreach (DataRow role in list.Rows)
        this.Add(new ais7UserRole((int)role[1], forGroup));
    }

    /// <summary>
    /// Joins the ids of one kind, e.g. roles 3 and 7 give "3,7"; with none of that kind the result
    /// is "-1".
    /// </summary>
    public string ToString(bool forGroup)
    {
      string res = "";
      foreach (ais7UserRole item in this)
        if (item.forGroup == forGroup)
          res += item.roleId.ToString() + ",";
      if (res != "")
        return res.Substring(0, res.Length - 1);
      else
        return "-1";
    }

    /// <summary>
    /// Always starts with -1, so roles 3 and 7 give "-1,3,7" and an empty list gives "-1".
    /// </summary>
    public override string ToString()
    {
      string str = "-1,";
      foreach (ais7UserRole item in this)
        str += item.roleId.ToString() + ",";
      str = str.Substring(0, str.Length - 1);
      return str;
    }
  }

  public class ais7UserRole
  {
    public int roleId { get; protected set; }
    public bool forGroup { get; protected set; }

    public ais7UserRole(int roleId, bool forGroup)
    {
      this.roleId = roleId;
      this.forGroup = forGroup;
    }
  }
}
