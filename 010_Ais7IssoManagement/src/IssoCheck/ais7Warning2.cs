/*
 * Gathers validation messages for one ISSO record by running pluggable checkers.
 * ais7Warning.Refresh builds a fresh set of ais7WarningChecker subclasses from the calling
 * assembly. It keeps the checkers whose group code matches the record in the database and collects
 * their message lists. Each ais7WarningItem carries the record id, the checker's group code and
 * caption, a text with optional detail, and a severity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AisDatabaseCore;
using AisModuleCore;
using AisLog;
using AisSysUtils;

namespace Ais7IssoManagement.IssoCheck
{
    public class ais7WarningItem
    {
        public int CIsso;

        public string GrKod { get; set; }
        public string GrName { get; set; }
        public virtual string Text { get; set; }
        public virtual string ExText { get; set; }

        public int ErrorCount { get; set; }

        public override string ToString()
        {
            // Detail is appended in parentheses: Text "A" with ExText "B" gives "A (B)", and a
            // null ExText yields Text alone.
            return ExText != null ? string.Format("{0} ({1})", Text, ExText) : Text;
        }

        /// <summary>
        /// Same as the next constructor with severity Warning; each new item starts with ErrorCount
        /// 1.
        /// </summary>
        public ais7WarningItem(int cIsso, string grKod, string grName, string text, string exText = null)
        {
            this.CIsso = cIsso;
            this.MessageType = aisLogItemType.Warning;
            this.GrKod = grKod;
            this.GrName = grName;
            this.Text = text;
            this.ExText = exText;
            this.ErrorCount = 1;
        }

        public ais7WarningItem(aisLogItemType msgType, int cIsso, string grKod, string grName, string text, string exText = null)
        {
            this.CIsso = cIsso;
            this.MessageType = msgType;
            this.GrKod = grKod;
            this.GrName = grName;
            this.Text = text;
            this.ExText = exText;
            this.ErrorCount = 1;
        }

        public aisLogItemType MessageType { get; protected set; }
        public virtual string FixText { get { return null; } }
        /// <summary>
        /// True only when a subclass overrides FixText to return non-null text, because the base
        /// returns null.
        /// </summary>
        public bool CanFix { get { return FixText != null; } }
    }

	public abstract class ais7WarningChecker
	{

        public string issoGrKod { get; protected set; }
        public string issoGrName { get; protected set; }
        /// <summary>
        /// A checker returning true is still created by GetCheckers but is left out of the returned
        /// array.
        /// </summary>
        public virtual bool SkipThisCheck
        {
            get { return false; }
        }

        /// <summary>
        /// True when the record's type links through s_typisso and s_cnct to a construction group
        /// whose n_gr_constr, after vtoi and lowercasing, equals issoGrKod in lower case.
        /// </summary>
        public bool IsActual(int cIsso)
        {
            return aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar<bool>($@"select exists(select 1
                    from i_isso
                        join s_typisso using (c_typisso)
                        join s_cnct on c_nmd1 = s_typisso.c_gr_constr
                        join s_gr_constr on c_nmd2 = s_gr_constr.c_gr_constr
                    where c_isso = {cIsso} and lower(vtoi(n_gr_constr)) = '{issoGrKod.ToLower()}')");
        }

        public ais7WarningChecker()
        {
            issoGrKod = "";
            issoGrName = "";
        }

        public virtual List<ais7WarningItem> GetMessages(int cIsso)
        {
            return new List<ais7WarningItem>();
        }

        /// <summary>
        /// Only the caller's assembly is scanned. Each subclass is created through its
        /// parameterless constructor, so any lookups that constructor makes run again on every
        /// call.
        /// </summary>
        public static ais7WarningChecker[] GetCheckers()
		{
			List<ais7WarningChecker> Data = new List<ais7WarningChecker>();
			foreach (var type in Assembly.GetCallingAssembly().GetTypes())
			{
				if (type.IsSubclassOf(typeof(ais7WarningChecker)))
				{
                    var objType = (ais7WarningChecker)Activator.CreateInstance(type);
                    if(!objType.SkipThisCheck)
                        Data.Add(objType);
                }
			}
			return Data.ToArray();
		}

		public static ais7WarningChecker GetCheckers(string tableName)
		{
			// The upper-cased table name is appended to this class's full type name, so "i_adp"
			// gives Ais7IssoManagement.IssoCheck.ais7WarningCheckerI_ADP. Null is returned when
			// Type.GetType finds no such type.
			string typeName = typeof(ais7WarningChecker).ToString() + tableName.ToUpper();
			Type type = Type.GetType(typeName);
			return type != null ? (ais7WarningChecker)Activator.CreateInstance(type) : null;
		}
	}

    public class ais7Warning
    {
        public int CIsso { get; protected set; }
        public List<ais7WarningItem> Items { get; protected set; } = new List<ais7WarningItem>();
        public event EventHandler OnRefresh;

        public ais7Warning(int cIsso)
        {
            this.CIsso = cIsso;
        }

        /// <summary>
        /// Items is rebuilt from scratch; the result is true when any applicable checker produced a
        /// message.
        /// </summary>
        public bool Refresh()
        {
            Items.Clear();
            foreach (var checker in ais7WarningChecker.GetCheckers())
            {
                if (checker.IsActual(this.CIsso))
                    Items.AddRange( checker.GetMessages(CIsso) );
            }
            return Items.Count > 0;
        }
    }
}
