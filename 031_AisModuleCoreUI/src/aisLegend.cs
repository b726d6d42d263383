using System.Collections.Generic;

namespace AisModuleCoreUI
{
    /// <summary>
    /// Легенда модуля: пояснения к цветам, шрифтам и значкам его карточки, сгруппированные по разделам
    /// </summary>
    public class aisLegend
    {
        public class aisLegendItem
        {
            /// <summary>
            /// Обозначение: Image, Color, Brush или FontStyle (null - только текст)
            /// </summary>
            public object Marker { get; set; }
            public string Group { get; set; }
            public string Text { get; set; }
        }

        public List<aisLegendItem> collection = new List<aisLegendItem>();

        public void AddLegendItem(object marker, string group, string text) =>
            collection.Add(new aisLegendItem { Marker = marker, Group = group, Text = text });

        public void AddLegendItem(string group, string text) => AddLegendItem(null, group, text);
    }
}
