/*
 * Shows the defects of one structure, those whose datef is null, as a six-column table, either as
 * raw object rows through getData or as an HTML table through StandardViewHtml. Both paths load
 * the same defects and use getColumns for the column layout.
 */
using AisDatabaseCore.dbObjects;
using AisIssoCore.DefectsTree;
using System.Collections.Generic;
using System.Linq;

namespace AisShortIssoView
{
    class aisIssoShortViewObject_i_defect : aisIssoShortViewObject
    {

        public aisIssoShortViewObject_i_defect(int cIsso, int cGrConstr, aisSViewConfigItem config) : base(cIsso, cGrConstr, config, -1)
        {

        }

        public override aisDbColumn[] getColumns()
        {
            // The order here must match the cell order built in getData and StandardViewHtml,
            // since cells are matched to columns by position.
            return new aisDbColumn[]
            {
                new aisIssoShortViewColumn("n", "№"),
                new aisIssoShortViewColumn("location", "Местоположение дефекта"),
                new aisIssoShortViewColumn("ndefect", "Тип и описание дефекта"),
                new aisIssoShortViewColumn("params", "Определяющие параметры степени развития и их значения"),
                new aisIssoShortViewColumn("category", "Категории дефекта"),
                new aisIssoShortViewColumn("remontinfo", "Характеристика объема дефекта по ремонтопригодности")
            };
        }

        protected override IEnumerable<object[]> getData()
        {
            var defects = aisIssoDefect.Create(cIsso, "datef is null");
            // The first cell joins Ord and NDef with a slash, so Ord 2 and NDef 5 give "2/5".
            return defects.Select(
                i => new object[] {
                    i.Ord + "/" + i.NDef,
                    i.Location,
                    i.NDefect,
                    i.Params,
                    i.Category,
                    i.RemontInfo
                }).ToArray();
        }

        /// <summary>
        /// Loads defects for the cIsso argument, not the instance field that getData uses.
        /// </summary>
        public override string StandardViewHtml(int cIsso)
        {
            var defects = aisIssoDefect.Create(cIsso, "datef is null");
            // The header row takes its text from the Caption of each column in getColumns, the "n"
            // column included.
            string result = "<tr>" + string.Join("", getColumns().Select(i => "<th>" + i.Caption + "</th>").ToArray()) + "</tr>";
            foreach (var i in defects)
            {
                // The combined number is passed to wrapInRow separately, so this array holds only
                // the five remaining cells.
                string[] row = { i.Location, i.NDefect, i.Params, i.Category, i.RemontInfo };
                result += wrapInRow(i.Ord + "/" + i.NDef, row);
            }
            return wrapInTable(result);
        }

    }
}
