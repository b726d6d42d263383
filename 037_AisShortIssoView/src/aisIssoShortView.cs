/*
 * Builds a standalone HTML summary page for one object identified by cIsso. The constructor looks
 * up the object's construction group through i_isso and s_typisso, then reads from s_cnct the
 * child codes linked to that group. It keeps only the codes listed in config.cRgConstrs and turns
 * each row into a view object through aisIssoShortViewObject.GetObject, passing that code's config
 * entry. Html() later joins each object's own HTML into one page with embedded CSS. The query runs
 * once, in the constructor, so the page shows the data as it stood when the view was created.
 */
using AisModuleCore;
using AisDatabaseCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;


namespace AisShortIssoView
{
    public class aisIssoShortView
    {
        public int cIsso { get; set; }
        protected aisSViewConfig config { get; set; }
        protected IEnumerable<aisIssoShortViewObject> objects { get; set; }

        public aisIssoShortView(int cIsso, aisSViewConfig config)
        {
            this.cIsso = cIsso;
            this.config = config;
            // Comma-joined list of allowed codes for the SQL IN clause; for example, codes 3 and 7
            // give "3,7".
            string prms = string.Join(",", config.cRgConstrs.Select(i => i.ToString()));

            // The order by 1 sorts rows by c_nmd2, which sets the order of the page sections.
            // ToArray keeps the built objects so the query is not repeated each time objects is
            // enumerated.
            this.objects = aisAppCoordinator.Instance.GetModule<IaisDatabase>()
                .ExecSQLReader($@"select c_nmd2, cnct from s_cnct
                    where c_nmd1 = (select c_gr_constr from
                        i_isso
                        left outer join s_typisso on s_typisso.c_typisso = i_isso.c_typisso
                    where c_isso = {cIsso}) and c_nmd2 in ({prms}) order by 1").Select()
                        .Select(i => aisIssoShortViewObject.GetObject(cIsso, Convert.ToInt32(i[0]), config[Convert.ToInt32(i[0])]))
                    .ToArray();
        }

        public string Html()
        {
            const string css = @"
                .tableItem { text-align: center; margin-bottom: 15px; }
                .tableItem .overflow { overflow-x: auto; }
                .tableItem .m-0 {margin: 0px;}
                .tableItem h3 .name {margin: 18px 0px 5px; }
                .tableItem .table_shortView { width: 100%; overflow: hidden; border-spacing: 0px; }
                .tableItem .table_shortView thead { display: table-header-group; vertical-align: middle;  }
                .tableItem .table_shortView th { background-color: #bdbdbd; text-align: center; color: #000; border-right: 1px solid #ffffff; vertical-align: bottom; font-size: smaller; padding: 10px; }
                .tableItem .table_shortView tbody td { white-space: normal; width: 1%; vertical-align: middle; padding: 6px; border-bottom: 1px solid #dee2e6; border-right: 1px solid #dee2e6;}
                .tableItem .table_shortView tbody td:first-child { border-left: 1px solid #dee2e6; }
                .tableItem .table_shortView.view { width: 50%; margin: auto; }
                .tableItem .table_shortView.view tbody td { width: 65%; border-right: 1px solid #dee2e6; text-align: left; }
                .tableItem .table_shortView.view tbody tr:first-child td { border-top: 1px solid #dee2e6 !important; }
                .tableItem .table_shortView.view th { text-align: right; border-bottom: 1px solid #ffffff; }";

            // Fragments are appended in the query's order, each object supplying its own markup.
            string objsHtml = "";
            foreach (var item in objects)
                objsHtml += item.Html();

            // The CSS goes inline in the style element, so the page needs no external stylesheet.
            return $@"<!DOCTYPE HTML>
            <html>
             <head>
              <meta charset='utf-8'>
              <title></title>
              <style type = 'text/css'>{css}</style>
             </head>
             <body>{objsHtml}</body>
            </html>";
        }
    }
}
