/*
 * Models closed ranges [X1, X2] on a line and lists of them. A single range supports intersection,
 * union, addition, subtraction and picking profile extremes inside it. The list drops null and
 * non-positive-length entries on Add, intersects and unites in place, joins close neighbours,
 * splits members at given points and builds ranges from sampled positions. Join reads neighbours
 * in list order, so it expects members in ascending order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TallaRel
{
    [System.Runtime.Serialization.DataContract]
    public class aisInterval
    {
        [System.Runtime.Serialization.DataMember]
        public double X1 { get; set; }
        [System.Runtime.Serialization.DataMember]
        public double X2 { get; set; }

        public aisInterval() { }
        public aisInterval(double x1, double x2)
        {
            X1 = x1;
            X2 = x2;
        }
        /// <summary>
        /// Negative when X2 &lt; X1, since nothing here reorders the ends.
        /// </summary>
        public double Length { get { return X2 - X1; } }
        public bool IsPointInside(double x)
        {
            // The bounds are rounded to four decimals before the inclusive test: X2 = 1.99996
            // rounds to 2, so x = 1.99998 counts as inside.
            double xx1 = Math.Round(X1, 4);
            double xx2 = Math.Round(X2, 4);
            return (x >= xx1) && (x <= xx2);
        }
        /// <summary>
        /// Orders the pair by X1. Disjoint ranges give null and touching ends give a zero-length
        /// range. When one range contains the other, the inner instance itself is returned, not a
        /// copy; otherwise the result is the overlap. Example: [0,5] with [3,8] gives [3,5], while
        /// [0,10] with [3,8] returns the [3,8] object.
        /// </summary>
        public aisInterval And(aisInterval source)
        {
            aisInterval interval1 = this;
            aisInterval interval2 = source;
            if (interval1.X1 > interval2.X1)
            {
                interval1 = source; interval2 = this;
            }
            if (interval1.X2 < interval2.X1) return null;
            if (interval1.X2 > interval2.X2) return interval2;
            return new aisInterval(interval2.X1, interval1.X2);
        }
        /// <summary>
        /// Union of overlapping or touching ranges; null when a gap separates them.
        /// </summary>
        public aisInterval Or(aisInterval source)
        {
            aisInterval interval1 = this;
            aisInterval interval2 = source;
            if (interval1.X1 > interval2.X1)
            {
                interval1 = source; interval2 = this;
            }
            if (interval1.X2 < interval2.X1) return null;
            return new aisInterval(Math.Min(interval1.X1, interval2.X1), Math.Max(interval1.X2, interval2.X2));
        }
        /// <summary>
        /// Disjoint ranges come back as both. Otherwise they come back merged, using the
        /// later-starting range's X2 unless the earlier range reaches further, in which case that
        /// earlier instance itself is returned.
        /// </summary>
        public aisIntervals Add(aisInterval source)
        {
            if (And(source) == null) return new aisIntervals(new aisInterval[] { this, source });
            aisInterval interval1 = this;
            aisInterval interval2 = source;
            if (interval1.X1 > interval2.X1)
            {
                interval1 = source; interval2 = this;
            }
            if (interval1.X2 > interval2.X2) return new aisIntervals(interval1);
            return new aisIntervals(new aisInterval(interval1.X1, interval2.X2));
        }
        /// <summary>
        /// Subtracts source from this range. With no overlap, this range comes back unchanged. If
        /// source lies wholly inside, the pieces before and after it remain; if one end is inside,
        /// the range is trimmed from that side; if source covers this range, the list is empty.
        /// Example: [0,10] minus [3,4] gives [0,3] and [4,10], and pieces of zero length are
        /// dropped by aisIntervals.Add.
        /// </summary>
        public aisIntervals Minus(aisInterval source)
        {
            if (And(source) == null)
                return new aisIntervals(new aisInterval[] { this });
            if (IsPointInside(source.X1) && IsPointInside(source.X2)) return new aisIntervals(new aisInterval[] { new aisInterval(X1, source.X1), new aisInterval(source.X2, X2) });
            if (IsPointInside(source.X1)) return new aisIntervals(new aisInterval(X1, source.X1));
            if (IsPointInside(source.X2)) return new aisIntervals(new aisInterval(source.X2, X2));
            return new aisIntervals();
        }
        public override string ToString()
        {
            return string.Format("{0:f2}-{1:f2} ({2:f2})", X1, X2, Length);
        }
        public virtual aisExtreme[] Filter(aisExtreme[] ExData, aisPoints2D profile)
        {
            // With a profile, keeps only the extreme inside the range whose profile ordinate is
            // highest, the first one on ties, and rebuilds it from the profile so its angles are
            // recomputed. With no profile, returns every extreme inside the range. Bounds are
            // inclusive, and an empty result is an empty array.
            if (profile != null)
            {
                aisVector2D val = null;
                foreach (aisExtreme item in ExData.ToList().Where(item => item.X >= X1 && item.X <= X2))
                {
                    double ii = profile.GetOrdinat(item.X);
                    if (val == null || val.Y < ii) val = new aisVector2D(item.X, ii);
                }

                return val != null ? new aisExtreme[] { new aisExtreme(val.X, profile) } : new aisExtreme[] { };
            }
            else
                return ExData.Length > 0 ? ExData.ToList().Where(item => item.X >= X1 && item.X <= X2).ToArray() : new aisExtreme[] { };
        }
        public override bool Equals(object obj)
        {
            return obj is aisInterval ? (Math.Abs((obj as aisInterval).X1 - X1) < 0.001 && Math.Abs((obj as aisInterval).X2 - X2) < 0.001) : false;

        }
        /// <summary>
        /// Unlike IsPointInside, the Contains overloads compare against unrounded bounds.
        /// </summary>
        public bool Contains(double value)
        {
            return value >= X1 && value <= X2;
        }
        public bool Contains(aisExtreme value)
        {
            return value.X >= X1 && value.X <= X2;
        }
        public bool Contains(aisInterval value)
        {
            return value.X1 >= X1 && value.X2 <= X2;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// A list of ranges whose Add and AddRange are hidden by filtering versions, so entries added
    /// through a plain List&lt;aisInterval&gt; reference or through Insert skip the filter.
    /// </summary>
    public class aisIntervals : List<aisInterval>
    {
        public aisIntervals() : base() { }
        public aisIntervals(aisIntervals source)
        {
            foreach (aisInterval interval in source)
                Add(interval);
        }
        public aisIntervals(aisInterval source)
        {
            Add(source);
        }
        public aisIntervals(aisInterval[] source)
        {
            foreach (aisInterval interval in source)
                Add(interval);
        }
        public new void Add(aisInterval interval)
        {
            // Drops null and zero or negative length ranges; the constructors and AddRange pass
            // through here.
            if (interval != null && interval.Length > 0) base.Add(interval);
        }
        public new void AddRange(IEnumerable<aisInterval> collection)
        {
            foreach (aisInterval col in collection)
                Add(col);
        }
        /// <summary>
        /// Replaces the contents with every pairwise overlap longer than 0.001. A result can be the
        /// very object held by source or by this list, because aisInterval.And may return an input
        /// unchanged, so editing X1 or X2 through one list shows in the other. Example:
        /// {[0,4],[6,10]} and {[3,7]} give {[3,4],[6,7]}.
        /// </summary>
        public void And(aisIntervals source)
        {
            aisIntervals inter = new aisIntervals();
            foreach (aisInterval interval in this)
            {
                foreach (aisInterval i in source)
                {
                    aisInterval et = interval.And(i);
                    if (et != null && et.Length > 0.001) inter.Add(et);
                }
            }
            Clear();
            if (inter.Count() > 0) AddRange(inter);
        }
        public void And(aisInterval source)
        {
            And(new aisIntervals(source));
        }
        /// <summary>
        /// Each member that overlaps or touches source is replaced by its union with source, and
        /// the others stay; members are not merged with one another. Source is appended only when
        /// it meets no member. Example: {[0,2],[5,6]} united with [1,3] gives {[0,3],[5,6]}.
        /// </summary>
        public void Or(aisInterval source)
        {
            if (Count == 0)
            {
                Add(source); return;
            }
            aisIntervals inter = new aisIntervals();
            foreach (aisInterval interval in this)
            {
                aisInterval et = interval.Or(source);
                inter.Add((et != null && et.Length > 0.001) ? et : interval);
            }
            if (!this.Any(interval => interval.Or(source) != null)) inter.Add(source);
            Clear();
            if (inter.Count() > 0) AddRange(inter);
        }
        /// <summary>
        /// Longest member, the first one on ties; null when the list is empty.
        /// </summary>
        public aisInterval Max
        {
            get
            {
                aisInterval res = null;
                foreach (aisInterval i in this)
                    if (res == null || res.Length < i.Length) res = i;
                return res;
            }
        }
        /// <summary>
        /// First member containing x under IsPointInside's rounded bounds; null if none does.
        /// </summary>
        public aisInterval Locate(double x)
        {
            foreach (aisInterval interval in this)
                if (interval.IsPointInside(x)) return interval;
            return null;
        }
        public bool Contains(double x) => this.Any(i => i.Contains(x));
        public double[][] ToArray()
        {
            return this.ToList().ConvertAll(item => new double[] { item.X1, item.X2 }).ToArray();
        }
        public override string ToString()
        {
            string res = "";
            foreach (aisInterval interval in this)
            {
                res += string.Format("{0:f2}:{1:f2}; ", interval.X1, interval.X2);
            }
            // Drops the trailing separator; an empty list gives an empty string.
            return res.Length >= 2 ? res.Substring(0, res.Length - 2) : "";
        }
        /// <summary>
        /// For each member, fits as many whole columns of width NWidth as it can from X1 and
        /// returns their centres; any leftover space at the end stays unused. Example: [0,10] with
        /// NWidth 3 gives 1.5, 4.5 and 7.5.
        /// </summary>
        public double[] ColumnsLocation(double NWidth)
        {
            List<double> res = new List<double>();
            foreach (aisInterval interval in this)
            {
                for (int i = 0; i < Convert.ToInt32(Math.Truncate(interval.Length / (NWidth))); i++) res.Add(interval.X1 + (i * NWidth) + NWidth / 2);
            }
            return res.ToArray();
        }
        /// <summary>
        /// Merges list neighbours whose gap is less than p, taking X1 of the first and X2 of the
        /// second, and skips the second after a merge. The pass repeats while any merge happened
        /// and more than one range remains. Example with p = 2: [0,2],[3,5],[10,12] becomes
        /// [0,5],[10,12] in the first pass and stays so in the second.
        /// </summary>
        public aisIntervals Join(int p)
        {
            aisIntervals res = new aisIntervals(); bool fl = false;
            for (int i = 0; i < Count; i++)
            {
                if (i < Count - 1 && this[i].X2 + p > this[i + 1].X1)
                {
                    res.Add(new aisInterval(this[i].X1, this[i + 1].X2));
                    fl = true;
                    i++;
                }
                else
                    res.Add(this[i]);
            }
            if (res.Count > 1 && fl) res = res.Join(p);
            return res;
        }
        /// <summary>
        /// Turns sample positions into runs whose consecutive steps are at most maxStep, and a
        /// larger step ends the current run. A range is added when its run starts and then widened
        /// in place through current. Example: 0, 1, 2, 5, 6 with maxStep 1.5 gives [0,2] and [5,6];
        /// fewer than two samples give an empty list.
        /// </summary>
        public static aisIntervals FromArray(double[] array, double maxStep)
        {
            aisIntervals res = new aisIntervals();
            aisInterval current = null;
            for (int i = 0; i < array.Length - 1; i++)
            {
                double dx = array[i + 1] - array[i];
                if (dx > maxStep)
                    current = null;
                else if (current == null)
                {
                    current = new aisInterval { X1 = array[i], X2 = array[i + 1] };
                    res.Add(current);
                }
                else
                    current.X2 += dx;
            }
            return res;
        }

        /// <summary>
        /// An empty list returns double.MinValue for MinX and double.MaxValue for MaxX.
        /// </summary>
        public double MinX { get { return Count > 0 ? this.ConvertAll(i => i.X1).Min() : double.MinValue; } }

        public double MaxX { get { return Count > 0 ? this.ConvertAll(i => i.X2).Max() : double.MaxValue; } }
        /// <summary>
        /// For each split point ex that falls in a member, collects the pExList positions inside
        /// that member and finds the nearest one below and above ex, falling back to the member's
        /// ends. The member is split at ex when at least two positions were found and those
        /// neighbours are more than minDy apart. Example: member [0,10], ex 5, pExList 2, 5, 8 and
        /// minDy 4 give neighbours 2 and 8, which are 6 apart, so [0,5] and [5,10] replace the
        /// member.
        /// </summary>
        public void Divide(double[] exList, double[] pExList, double minDy)
        {
            foreach (double ex in exList)
            {
                aisInterval ii = Locate(ex);
                if (ii != null)
                {
                    double[] foundValues = pExList.Where(i => ii.Contains(i)).Distinct().ToArray();
                    double minDx1 = foundValues.Where(i => i < ex).Count() > 0 ? foundValues.Where(i => i < ex).Max() : ii.X1;
                    double minDx2 = foundValues.Where(i => i > ex).Count() > 0 ? foundValues.Where(i => i > ex).Min() : ii.X2;//разделить если возле есть экстремумы далее не соседние
                    if (foundValues.Length > 1 && minDx2 - minDx1 > minDy)
                    {
                        int iii = IndexOf(ii);
                        // Inserting the right half first and then the left at the same index keeps
                        // the halves in order ahead of the original, which Remove then takes out.
                        Insert(iii, new aisInterval(ex, ii.X2));
                        Insert(iii, new aisInterval(ii.X1, ex));
                        Remove(ii);
                    }
                }
            }
            // Insert bypasses the Add filter, so a split at a member's end leaves a zero-length
            // piece, which is removed here.
            RemoveAll(i => i.Length <= 0);
        }
    }
}
