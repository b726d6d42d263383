/*
 * A photo tile keeps its id, caption and image bytes in fields rather than in a database row, and
 * it is built without drag support. The date is always today, the order equals the id, and it is
 * never archived or modified; the setters for those properties ignore their values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AisImageCore;
namespace ZaldeVex
{
    public class aisFotoItemMem : aisFotoItem
    {
        // основные данные
        private String titr;
        private System.Byte[] fotoimage = null;
        private short id;
        public override short Id { get => id; }
        public override string Titr
        {
            get
            {
                return titr;
            }
            set
            {
                titr = value;
            }
        }
        public override DateTime FotoDate
        {
            get
            {
                // Every read returns the current day's date.
                return DateTime.Today;
            }
            set
            {
                // можно было бы медленно парсить имя файла, но зачем?
            }
        }
        public override short Ord
        {
            get
            {
                // Ord equals Id, so the gallery's Ord*1000+Id key orders these tiles by Id alone.
                return this.Id;
            }
            set
            {
                // нельзя изменить порядок работы 
            }
        }
        public override bool IsArchive
        {
            get
            {
                return false;
            }
            set
            {
                // не возможно
            }
        }
        public override byte[] FotoImage
        {
            get
            {
                return fotoimage;
            }
            set
            {
                // Setting the bytes does not redraw; the new picture appears on the next Refresh,
                // which calls updateFoto.
                fotoimage = value;
            }
        }
        public override bool Modified
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Passing false turns off dragging. The fields are set before updateFoto, because the base
        /// constructor ran before they existed.
        /// </summary>
        public aisFotoItemMem(short id, string titr, byte[] fotoImage) : base(false)
        {
            this.titr = titr;
            this.id = id;
            fotoimage = fotoImage;
            this.updateFoto();
        }
        protected override void updateFoto()
        {
            try
            {
                // Null bytes leave the viewer image unchanged and still count as not broken.
                if (fotoimage != null)
                {
                    this.myImageViewer.Image = ais7ImageBase.ConvertImage(fotoimage, this.myImageViewer.Width);
                }
                this.IsBroken = false;
            }
            catch
            {
                this.IsBroken = true;
                this.myImageViewer.Image = ZaldeVex.Properties.Resources.Forbidde_image;
                this.myImageViewer.Properties.ZoomPercent = 100;
            }
        }
    }
}
