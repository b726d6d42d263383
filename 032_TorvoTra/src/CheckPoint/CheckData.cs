/*
 * Collects validation messages, one entry per message, for checkpoints of structures, and answers
 * queries over them. Each entry takes the structure id, checkpoint number and name from its
 * checkpoint when it is made. Queries filter entries by structure id and checkpoint number. The
 * plain lists skip entries of type None, while the Full variants keep them. The overall severity
 * is the largest numeric value of the entry types.
 */
using System;
using System.Collections.Generic;
using AisLog;
using System.Linq;
using AisIssoCore;

namespace TorvoTra.CheckPoint
{
    public class ais7CpCheckDataItem
    {
        public string Text { get; protected set; }
        public aisLogItemType ItemType { get; protected set; }
        public string IssoInfo { get; set; }
        public string CpName { get; protected set; }
        public Int16 NPs { get; protected set; }
        public Int16 N { get; protected set; }
        public Int32 CIsso { get; protected set; }

        public ais7CpCheckDataItem(ais7CheckPoint cpData, string text, aisLogItemType textType)
        {
            CIsso = cpData.CIsso;
            CpName = cpData.ToString();
            NPs = cpData.Nps;
            // N is narrowed to Int16, the type the checkpoint lists return.
            N = (Int16)cpData.N;
            Text = text;
            ItemType = textType;
        }

        public override string ToString()
        {
            return Text;
        }
    }

    public class ais7CpCheckData : List<ais7CpCheckDataItem>
    {
        public ais7CpCheckData() : base() { }

        public ais7CpCheckData(IEnumerable<ais7CpCheckDataItem> source)
        {
            AddRange(source);
        }

        /// <summary>
        /// Returns the new entry so the caller can still set IssoInfo, its only publicly settable
        /// property.
        /// </summary>
        public ais7CpCheckDataItem Add(ais7CheckPoint cpData, string text, aisLogItemType textType)
        {
            ais7CpCheckDataItem item = new ais7CpCheckDataItem(cpData, text, textType);
            Add(item);
            return item;
        }

        public Int32[] IssoList
        {
            get
            {
                // Only entries whose type is not None count, so a structure with only None entries
                // is left out. The result holds sorted distinct ids, or is empty.
                return this.Where(item => item.ItemType != aisLogItemType.None).Count() > 0 ?
                    this.Where(item => item.ItemType != aisLogItemType.None).ToList().ConvertAll(item => item.CIsso).Distinct().OrderBy(item => item).ToArray() :
                    new Int32[0];
            }
        }

        public Int32[] IssoListFull
        {
            get
            {
                // Counts every entry, None included.
                return this.Count() > 0 ?
                    ConvertAll(item => item.CIsso).Distinct().OrderBy(item => item).ToArray() :
                    new Int32[0];
            }
        }

        public Int16[] CpList(Int32 cIsso)
        {
            // For example, entries with N values 3, 1, 3 for this structure give the array [1, 3].
            return this.Where(item => item.ItemType != aisLogItemType.None && item.CIsso == cIsso).Count() > 0 ?
                this.Where(item => item.ItemType != aisLogItemType.None && item.CIsso == cIsso).ToList().ConvertAll(item => item.N).Distinct().OrderBy(item => item).ToArray() :
                new Int16[0];
        }

        public Int16[] CpListFull(Int32 cIsso)
        {
            return this.Where(item => item.CIsso == cIsso).Count() > 0 ?
                this.Where(item => item.CIsso == cIsso).ToList().ConvertAll(item => item.N).Distinct().OrderBy(item => item).ToArray() :
                new Int16[0];
        }

        public String CpName(Int32 cIsso, Int16 nCp)
        {
            // Takes the name from the first matching entry in insertion order. With no match it
            // returns a fixed placeholder text.
            return this.Where(item => item.CIsso == cIsso && item.N == nCp).Count() > 0 ?
                this.Where(item => item.CIsso == cIsso && item.N == nCp).FirstOrDefault().CpName :
                "[нет данных]";
        }

        public String[] MessagesAsText(Int32 cIsso, Int16 nCp)
        {
            // Keeps insertion order, so texts line up with Messages.
            return Messages(cIsso, nCp).ToList().ConvertAll(item => item.Text).ToArray();
        }

        public ais7CpCheckDataItem[] Messages(Int32 cIsso, Int16 nCp)
        {
            // Returns the entries in insertion order, or an empty array when none match.
            return Count > 0 && this.Where(item => item.CIsso == cIsso && item.N == nCp).Count() > 0 ?
                this.Where(item => item.CIsso == cIsso && item.N == nCp).ToArray() :
                new ais7CpCheckDataItem[0];
        }

        /// <summary>
        /// Ranks severity by the enum's numeric value. An empty list reports Ok.
        /// </summary>
        public aisLogItemType CDataType { get { return Count > 0 ? (aisLogItemType)this.Max(item => (Int16)item.ItemType) : aisLogItemType.Ok; } }
    }
}
