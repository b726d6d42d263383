/*
 * Carries out the fix action for a warning found by the ISSO checks. The public DoFix uses
 * reflection to pick a private static one-parameter DoFix overload whose parameter type equals the
 * item's runtime type exactly, then invokes it. Each overload returns true when the fix was
 * applied and false when the user cancelled or it failed. The fixes record a warranty defect as
 * dismissed, open a new-defect form, or rebuild a structure's single passage row with w_proezd 10.
 */
using System;
using System.Linq;
using System.Reflection;
using Ais7IssoManagement.IssoCheck;
using AisModuleCore;
using AisDatabaseCore;
using AisDatabaseCore.Drivers;
using AisDatabaseCore.dbObjects;
using Ais7Sequrity;
using AisModuleCoreUI;
using System.Windows.Forms;

namespace AisIssoManagementUI.IssoCheck
{
  public class aisWarningFix
  {
    /// <summary>
    /// Matching is by exact type, so an item whose runtime type is a subclass of a handled type
    /// finds no overload and ends in NotImplementedException. BindingFlags.NonPublic keeps this
    /// public overload out of the search.
    /// </summary>
    public static bool DoFix(ais7WarningItem item)
    {
      MethodInfo[] mi = typeof(aisWarningFix).GetMethods(BindingFlags.Static | BindingFlags.NonPublic);
      foreach (MethodInfo m in mi)
      {
        var args = m.GetParameters();
        if (args.Count() > 1)
          continue;
        var first = args.First();
        if (first.ParameterType == item.GetType())
          return (bool)m.Invoke(null, new object[] { item });
      }
      throw new NotImplementedException(String.Format("Для типа {0} не реализована операция исправления", item.GetType()));
    }

    /// <summary>
    /// After OK, stores the ISSO, warranty and defect numbers in I_WARRANTY_DEF; the message tells
    /// the user the defect will no longer be shown. Cancel leaves the database untouched and
    /// returns false. An empty Info is shown as placeholder text instead of quoted text.
    /// </summary>
    static private bool DoFix(ais7WarrantyWarningItem item)
    {
      if(MessageBox.Show(String.Format("Сведения о дефекте №{0}, связанном с гарантийным контрактом {1} (номер записи {2}), более отображаться не будут.", item.NDef, item.Info == "" ? "[нет данных]" : "\"" + item.Info + "\"", item.NWarranty), item.GrName, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
        return false;

      aisDataTableDriver.Create("I_WARRANTY_DEF");
      aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL(String.Format("insert into I_WARRANTY_DEF (C_ISSO, N_WARRANTY, N_DEF) values({0}, {1}, {2})", item.CIsso, item.NWarranty, item.NDef));
      return true;
    }

    /// <summary>
    /// Success means the new-defect form was closed with OK.
    /// </summary>
    static private bool DoFix(ais7WarningCheckerI_DEFECT.ais7WarningItemObAbsent item)
    {
      AisIssoManagementUI.IssoCheck.FixForms.aisFormNewDefect form = new FixForms.aisFormNewDefect(item);
      return form.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK;
    }

    static private bool DoFix(ais7WarningCheckerI_DEFECT.ais7WarningItemMpProezd_Gab item)
    {
      AisIssoManagementUI.IssoCheck.FixForms.aisFormNewDefect form = new FixForms.aisFormNewDefect(item);
      return form.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK;
    }

    /// <summary>
    /// The cast makes compile-time overload resolution send this item to the overall-dimension
    /// overload and its defect form. The ObForce overload below works the same way.
    /// </summary>
    static private bool DoFix(ais7WarningCheckerI_DEFECT.ais7WarningItemMpProezd_ObHeight item)
    {
      return DoFix((ais7WarningCheckerI_DEFECT.ais7WarningItemMpProezd_Gab)item);
    }

    static private bool DoFix(ais7WarningCheckerI_DEFECT.ais7WarningItemMpProezd_ObForce item)
    {
      return DoFix((ais7WarningCheckerI_DEFECT.ais7WarningItemMpProezd_Gab)item);
    }

    /// <summary>
    /// Acts only when the structure has exactly one i_proezd row and none with w_proezd 10. The row
    /// is copied with w_proezd set to 10, child tables that have a W_PROEZD column are repointed to
    /// 10, and every non-10 row is deleted. For one row with w_proezd 1, the result is one row with
    /// 10 and its children following it. In any other case nothing changes and true is returned; an
    /// exception is shown to the user and yields false.
    /// </summary>
    static bool DoFix(ais7WarningCheckerI_PROEZD.ais7WarningItemProezd item)
    {
      try
      {
        IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
        var proezdCount = Convert.ToInt32(db.ExecSQLScalar("select count(*) from i_proezd where c_isso = " + item.CIsso.ToString()));
        var u10_count = Convert.ToInt32(db.ExecSQLScalar(String.Format("select count(*) from i_proezd where w_proezd={0} and c_isso ={1} ", 10, item.CIsso)));
        if (proezdCount == 1 && u10_count == 0)
        {
          var dbinfo = aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo("I_PROEZD");
          string sql = "insert into i_proezd (";
          string sql2 = " select ";
          foreach (aisDbColumn col in dbinfo.Columns)
          {
            sql = sql + col.Name + ",";
            // Both column lists are built in the same order, so the select copies each column into
            // itself except W_PROEZD, which gets the literal 10. The trailing commas are cut in
            // the next statement.
            sql2 += col.Name.ToUpper() == "W_PROEZD" ? 10.ToString() + "," : col.Name + ",";

          }
          sql = sql.Substring(0, sql.Length - 1) + ") " + sql2.Substring(0, sql2.Length - 1) + " from i_proezd where c_isso = " + item.CIsso.ToString();
          db.ExecSQL(sql);

          foreach (string s in dbinfo.DependsOn)
          {
            var dbrinfo = aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo(s);
            if (dbrinfo.TableType == aisDbObjectType.Child && dbrinfo.Columns["W_PROEZD"] != null)
              db.ExecSQL(String.Format("update {0} set w_proezd={1} where c_isso={2}", s, 10, item.CIsso));
          }
          // Deleting last means the child rows were already moved to the new row before the old
          // one disappears.
          db.ExecSQL(String.Format("delete from i_proezd where c_isso = {0} and w_proezd<>{1}", item.CIsso, 10));
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(String.Format("Ошибка исправления ситуации {0}: {1}", item.Text, ex.Message), "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }
      return true;
    }


  }
}
