/*
 * Builds a list editor from every distinct value of enum T, so aliases sharing one value appear
 * once.
 */
using DevExpress.XtraEditors.Repository;
using System;
using System.Linq;

namespace Ais7UserConfig
{
    public class EnumListProvider<T>:EditorProvider
    {
        public override RepositoryItem GetEditor()
        {
            var arr = Enum.GetValues(typeof(T));
            return getList(arr.Cast<Enum>().Distinct().ToArray());
        }
    }
}
