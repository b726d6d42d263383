/*
 * Вкладки конструктора пролетов: первая - схема поперечного сечения, следующие - типы балок схемы по порядку.
 * Вкладка типа выбранной на схеме балки выделяется цветом и открывается.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTab;
using TorvoTra.PsModels;

namespace AisClientModuleIssoView.Controls
{
    public class ais7ColoredTabControl : XtraTabControl
    {
        public ais7BeamSxema BeamSxema { get; set; }

        /// <summary>
        /// Открывает вкладку типа балки с номером beamId (без балки - вкладку схемы)
        /// </summary>
        public void SelectPage(short beamId)
        {
            int page = 0;
            if (BeamSxema is ais7GbBeamSxema gb && gb.Балки != null && beamId >= 0 && beamId < gb.Балки.Length)
                page = gb.Балки[beamId].Код + 1;
            for (int i = 0; i < TabPages.Count; i++)
                TabPages[i].BackColor = i == page && i > 0 ? Color.LightSteelBlue : SystemColors.Control;
            if (page < TabPages.Count) SelectedTabPageIndex = page;
        }
    }
}
