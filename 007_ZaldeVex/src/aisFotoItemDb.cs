/*
 * A photo tile is bound to one DataRow, and the column names are given by the caller. Every
 * property reads or writes a field of that row directly. Most getters return a default when the
 * row is null, deleted or detached, or when the field is DBNull. If the row has a non-null PREVIEW
 * column, it replaces the given image column for all image reads and writes. updateFoto turns the
 * stored bytes into the viewer image; on any failure it shows a placeholder and sets IsBroken.
 */
using AisImageCore;
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ZaldeVex
{
    public class aisFotoItemDb : aisFotoItem
    {
        // связь с базой
        protected DataRow fotoDataRow;
        // столбцы для работы с базой
        private string imageColumn;
        private string dateColumn;
        private string titrColumn;
        private string keyColumn;
        /// <summary>
        /// Name of the preview column that is preferred over the caller's image column when it
        /// holds data.
        /// </summary>
        private string imageColumnPreview = "PREVIEW";



        /// <summary>
        /// Gives raw access to any column of the bound row; a missing column throws.
        /// </summary>
        public object this[string fieldName]
        {
            get
            {
                return fotoDataRow[fieldName];
            }
            set
            {
                fotoDataRow[fieldName] = value;
            }
        }
        /// <summary>
        /// Only the Modified row state counts, so a newly added row reports false.
        /// </summary>
        public override bool Modified { get => fotoDataRow.RowState == DataRowState.Modified; }

        public override bool IsArchive
        {
            get
            {
                // Fields of a deleted or detached row cannot be read as current values, so those
                // states give false. So do a null row, a missing STATE column and a DBNull value.
                // Otherwise the value is converted, so 1 becomes true.
                if ((fotoDataRow != null) && (!(new DataRowState[] { DataRowState.Deleted, DataRowState.Detached }).Contains(fotoDataRow.RowState)))
                    if (((fotoDataRow.Table.Columns["STATE"] != null) && (fotoDataRow["STATE"] != DBNull.Value)))
                        return Convert.ToBoolean(fotoDataRow["STATE"]);
                return false;
            }
            set
            {
                // STATE is written as 1 or 0 with no checks, so the column must exist and the row
                // must be set.
                fotoDataRow["STATE"] = (value) ? 1 : 0;
                archivePicture.Visible = value;
            }
        }
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="row">Стока данных</param>
        /// <param name="enabled">Доступна ли модификация</param>
        /// <param name="imageColumn">Колонка с изображением</param>
        /// <param name="dateColumn">Колонка с датой</param>
        /// <param name="titrColumn">Колонко с заголовком</param>
        /// <param name="keyColumn">Ключ записи</param>
        public aisFotoItemDb(DataRow row, bool enabled, string imageColumn, string dateColumn, string titrColumn, bool dragAndDrop = true, string keyColumn = "N") : base(dragAndDrop)
        {

            fotoDataRow = row;
            // The choice is made once per row. If PREVIEW is present and not null, FotoImage and
            // updateFoto use PREVIEW from then on, not the imageColumn argument.
            if (fotoDataRow.Table.Columns.Contains(this.imageColumnPreview) && !(this.fotoDataRow[this.imageColumnPreview] == DBNull.Value))
                this.imageColumn = this.imageColumnPreview;
            else
                this.imageColumn = imageColumn;


            this.dateColumn = dateColumn;
            this.titrColumn = titrColumn;
            this.keyColumn = keyColumn;
            // This call is needed here because the base constructor ran while the row was still
            // null.
            this.updateFoto();
        }
        protected override void updateFoto()
        {
            try
            {
                // A missing column or a null value leaves the current viewer image in place, and
                // it still counts as not broken.
                if ((fotoDataRow != null) && fotoDataRow.Table.Columns.Contains(imageColumn) && (fotoDataRow[imageColumn] != DBNull.Value))
                {
                    // The target width is the viewer's current width; a failing cast or conversion
                    // falls into the catch.
                    myImageViewer.Image = ais7ImageBase.ConvertImage((byte[])fotoDataRow[imageColumn], myImageViewer.Width);
                }
                this.IsBroken = false;
            }
            catch
            {
                this.IsBroken = true;
                myImageViewer.Image = ZaldeVex.Properties.Resources.Forbidde_image;
                // Forces the placeholder to 100% zoom.
                this.myImageViewer.Properties.ZoomPercent = 100;
            }
        }
        public override short Id
        {
            get
            {
                // Returns -1 for a missing, deleted or detached row, or for a null key. A key
                // outside the short range makes Convert.ToInt16 throw.
                return ((fotoDataRow != null) && (!(new DataRowState[] { DataRowState.Deleted, DataRowState.Detached }).Contains(fotoDataRow.RowState) && (fotoDataRow[keyColumn] != DBNull.Value))) ? Convert.ToInt16(fotoDataRow[keyColumn]) : (short)-1;
            }
        }
        public override short Ord
        {
            get
            {
                // A null ORD falls back to Id, and the ORD column must exist. The gallery sorts by
                // Ord*1000+Id, so Ord 2 with Id 5 ranks as 2005.
                return ((fotoDataRow != null) && (fotoDataRow["ORD"] != DBNull.Value)) ? Convert.ToInt16(fotoDataRow["ORD"]) : this.Id;
            }
            set
            {
                if (fotoDataRow != null)
                    fotoDataRow["ORD"] = value;
            }
        }
        public override string Titr
        {
            get
            {
                return ((fotoDataRow != null) && (!(new DataRowState[] { DataRowState.Deleted, DataRowState.Detached }).Contains(fotoDataRow.RowState)) && (fotoDataRow[titrColumn] != DBNull.Value)) ? fotoDataRow[titrColumn].ToString() : "";
            }
            set
            {
                // The write is skipped only when the stored value is non-null and its text already
                // equals value; in every other case the row, caption and tooltip are updated.
                if (((fotoDataRow[titrColumn] != DBNull.Value) && (fotoDataRow[titrColumn].ToString() != value)) || (fotoDataRow[titrColumn] == DBNull.Value))
                {
                    fotoDataRow[titrColumn] = value;
                    lTitle.Text = value;
                    toolTip.SetToolTip(lTitle, value);
                }
            }
        }
        public override DateTime FotoDate
        {
            get
            {
                return ((fotoDataRow != null) && (fotoDataRow[dateColumn] != DBNull.Value)) ? Convert.ToDateTime(fotoDataRow[dateColumn]) : DateTime.MinValue;
            }
            set
            {
                // MinValue is stored as DBNull, the reverse of the getter. object.Equals skips the
                // write when the stored value is already the same.
                var dt = (value != DateTime.MinValue) ? (object)value : DBNull.Value;
                if ((fotoDataRow != null) && !object.Equals(fotoDataRow[dateColumn], dt))
                    fotoDataRow[dateColumn] = dt;
            }
        }
        public override byte[] FotoImage
        {
            get
            {
                // Returns null when the image column is missing or the field is DBNull.
                return fotoDataRow.Table.Columns.Contains(imageColumn) ? ((fotoDataRow[imageColumn] != DBNull.Value) ? (byte[])fotoDataRow[imageColumn] : null) : null;
            }
            set
            {
                // The bytes are written to the row before decoding, so bytes that fail to decode
                // still stay in the row. Refresh then calls updateFoto, which replaces the full
                // decoded image with the converted one and also removes the focus highlight.
                fotoDataRow[imageColumn] = value;
                // иначе почему-то при заруске нет изменений в бд
                if (value != null && value.Length > 0)
                    InternalViewer.Image = Image.FromStream(new MemoryStream(value));
                else
                    InternalViewer.Image = null;
                Refresh();
            }
        }
        public override void Delete()
        {
            // DataRow.Delete detaches an added row and marks other rows Deleted. After that, Id
            // returns -1 and Titr returns "".
            fotoDataRow.Delete();
        }
        public override void Dispose()
        {
            // The row reference is dropped before base disposal; the row itself is left untouched.
            fotoDataRow = null;
            base.Dispose();
        }
        public bool Equals(DataRow row)
        {
            // Compares by reference, so only the same DataRow instance matches. The gallery uses
            // this to find a row's tile.
            return this.fotoDataRow == row;
        }
    }
}
