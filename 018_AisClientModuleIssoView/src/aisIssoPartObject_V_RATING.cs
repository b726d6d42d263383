/*
 * Read-only rating area whose photo gallery comes from i_rating_foto rows matching the record's
 * c_isso and d_rating. Overridden names tell the photo base class which columns to use. A photo
 * module can be opened for the focused record; it is kept in step with focus changes and closed
 * together with this area. On the first paint the grid jumps to the last record.
 */
using System;
using AisIssoCore.IssoTree;
using ZaldeVex;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using System.Data;
using Ais7Utils;
using AisSysUtils;
using AisModuleCore;
using AisModuleCoreUI;
using AisClientModuleIssoView.ais7GridControl;

namespace AisClientModuleIssoView
{    
    /// <summary>
    /// Часть карточки. Таблица с одной записью и ссылки на файлы
    /// </summary>
    public class aisIssoPartObject_V_RATING : aisIssoPartObjectWithPhotos
    {
        /// <summary>
        /// Table and column names read by the photo base class to find, key and caption gallery
        /// items.
        /// </summary>
        protected override string fotoTableName { get { return "i_rating_foto"; } }
        protected override string rootKeyColumnName { get { return ("d_rating"); } }
        protected override string fotoColumnName { get { return ("photo"); } }
        protected override string titrColumnName { get { return ("title"); } }
        protected override string dateColumnName { get { return ("photodate"); } }
        protected override string childKeyColumnName { get { return ("n"); } }
        /// <summary>
        /// Quotes the focused gallery item's date as SQL text; the date is formatted by
        /// DateTime.ToString under the current culture.
        /// </summary>
        protected override string ThirdKeyValue { get { return ("'" + ((DateTime)((aisFotoItemDb)gallery.FocusedItem)[ThirdKeyName]).ToString() + "'"); } }

        private BarButtonItem bFoto;

        public aisIssoPartObject_V_RATING(aisIssoViewForm form)
            : base(form)
        {
        }

        public override void Init(int CIsso, aisIssoTreeTable myObject, RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);
            // The firstPaint flag limits the jump to the last record to the first paint only;
            // later repaints leave focus alone.
            Paint += (sender, e) =>
            {
                if (firstPaint) (rootGrid as ais7VGridControl).Last();
                firstPaint = false;
            };
            // The module button may be null, which is why it is checked here and in AlignButtons.
            bFoto = Ais7ClientModuleFoto.ais7ClientModuleFoto.GetModuleButton(ais7FotoView.Istgeo, false);

            if (bFoto != null)
            {                
                bFoto.ItemClick += bFoto2_ItemClick;
            }
            rootGrid.FocusedRecordChanged += RootGrid_FocusedRecordChanged;
        }

        public override bool Close()
        {
            // Closes a visible photo window before the area closes, so it does not outlive the
            // record it shows.
            if (ratingFoto != null && ratingFoto.ModuleForm != null && ratingFoto.ModuleForm.Visible)
                ratingFoto.ModuleForm.Close();

            return base.Close();
        }

        /// <summary>
        /// The single photo module opened from this area, or null when none is open; its FormClosed
        /// handler resets it to null.
        /// </summary>
        aisClientInterfaceModule ratingFoto;
        private bool firstPaint = true;

        private void bFoto2_ItemClick(object sender, ItemClickEventArgs e)
        {
            // A second click brings the open window forward instead of opening another.
            if (ratingFoto != null)
            {
                ratingFoto.ModuleForm.BringToFront();
            }
            else if (rootGrid.FocusedRecord != null)
            {
                DataRow row = rootGrid.FocusedRecord;
                int cisso = (int)row["c_isso"];
                DateTime date = (DateTime)row["d_rating"];
                aisModuleParams p = new aisModuleParams(new aisModuleParam[] {
                    new aisModuleParam(aisModuleParamKey.Isso, cisso),
                    new aisModuleParam(aisModuleParamKey.FotoDate, date),
                    new aisModuleParam(aisModuleParamKey.FotoType, ais7FotoView.Istgeo),
                    new aisModuleParam(aisModuleParamKey.RootModule, this)});

                // If no module is returned, nothing is subscribed and the next click tries again.
                ratingFoto = aisAppCoordinator.Instance.GetModule<Ais7ClientModuleFoto.ais7ClientModuleFoto>(p, false, false);
                if (ratingFoto != null)
                    ratingFoto.ModuleForm.FormClosed += (s1, e1) => { ratingFoto = null; };
            }
        }

        private void RootGrid_FocusedRecordChanged(object sender, ais7RowArgs e)
        {
            if (ratingFoto != null && rootGrid.FocusedRecord != null)
                {
                DataRow row = rootGrid.FocusedRecord;
                int cisso = (int)row["c_isso"];
                DateTime date = (DateTime)row["d_rating"];                

                aisModuleParams p = new aisModuleParams(new aisModuleParam[] {
                   new aisModuleParam(aisModuleParamKey.Isso, cisso),
                new aisModuleParam(aisModuleParamKey.FotoDate, date)});
                // Sends only the new Isso and FotoDate; the photo type and root module given at
                // opening are not resent.
                ratingFoto.UpdateParams(p);
            }
        }

        protected override DataTable getFotoData()
        {
            // With no current row the key falls back to DateTime.MinValue plus one minute.
            DateTime date = (currentRow != null) ? (DateTime)currentRow[rootKeyColumnName] : DateTime.MinValue.AddMinutes(1);
            // title shifts photodate by the rating's timezone, counted in milliseconds (timezone
            // 3600000 gives one hour), and appends the comment when present. n and ord number the
            // photos 1, 2, 3 by photodate.
            string query = String.Format(@"select *, cast((i_rating_foto.photodate + i_rating.timezone::double precision * '00:00:00.001'::interval) as varchar) || coalesce(' ' || comment, '') as title,
	                    ROW_NUMBER() OVER(ORDER BY photodate):: int as n, ROW_NUMBER() OVER(ORDER BY photodate):: int as ord
                from i_rating_foto left outer join i_rating on i_rating.c_isso = i_rating_foto.c_isso and  i_rating.d_rating = i_rating_foto.d_rating
                where i_rating_foto.c_isso = {0} and i_rating_foto.d_rating = {1}",
                CIsso, date.DateTimeToDbString());
            return aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQLReader(query);
        }

        public override bool AllowEdit
        {
            get
            {
                // Always false, so the area is never editable.
                return false;
            }
        }

        public override void AlignButtons()
        {
            base.AlignButtons();
            if (bFoto != null)
                myGroup.ItemLinks.Add(bFoto);
        }
    }
}
