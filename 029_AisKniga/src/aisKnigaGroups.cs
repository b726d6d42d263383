/*
 * Describes named document groups, each with optional fixed document names and an edit check by
 * access level. Groups builds a fresh array of the two concrete groups on every read. The
 * technical-state group lists two fixed document names and, with the base CanEdit, never allows
 * editing; the checkpoint group allows editing only for a level above zero, e.g. level 1 yes,
 * level 0 no.
 */
using System.Collections.Generic;

namespace AisKniga
{
    public abstract class aisKnigaGroup
    {
        public abstract string Name { get; }
        public virtual string SubFolderName { get { return null; } }
        public virtual string[] FixedDocNames { get { return null; } }

        public static IEnumerable<aisKnigaGroup> Groups
        {
            get { return new aisKnigaGroup[]{ new aisKnigaGroupOtc(), new aisKnigaGroupCheckpoint() }; }
        }

        public virtual bool CanEdit(int level)
        {
            return false;
        }
    }

    public class aisKnigaGroupOtc : aisKnigaGroup
    {
        public override string Name { get { return "Оценка технического состояния"; } }

        public override string[] FixedDocNames
        {
            get { return new string[] { "Пояснительная записка", "Титульный лист" }; }
        }
    }

    public class aisKnigaGroupCheckpoint : aisKnigaGroup
    {
        public override string Name { get { return "Данные к расчету условий пропуска"; } }

        public override bool CanEdit(int level)
        {
            return level > 0;
        }
    }


}
