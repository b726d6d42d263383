/*
 * A List<T> of 2D or 3D vectors that refuses duplicates through its own Add, sorts by one
 * coordinate and reports coordinate extremes. Add hides List.Add, so calls through this type or a
 * subclass check duplicates, while AddRange, Insert and the indexer setter do not. The extreme
 * properties return 0 on an empty list and round X to 4 decimals, Y to 4 for 3D and 12 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TallaRel
{
    public class aisPolygon<T> : List<T>
    {
        #region Constructor

        public aisPolygon() : base() { }

        /// <summary>
        /// Goes through the checking Add, so equal items in source are stored once; aisPoints2D's
        /// own constructors do not use this one.
        /// </summary>
        public aisPolygon(IEnumerable<T> source)
        {
            foreach (T item in source)
                Add(item);
        }
        #endregion

        /// <summary>
        /// Добавить точку, если такая точка отсутствует в списке
        /// </summary>
        public T Add(T point)
        {
            // Linear scan by Equals: a repeat returns the instance already stored and leaves the
            // list unchanged, so adding n points costs on the order of n squared comparisons.
            foreach (T p in this)
                if (p.Equals(point))
                    return p;
            base.Add(point);
            return point;
        }

        /// <summary>
        /// Добавить без проверки
        /// </summary>
        public T AddNoCheck(T point)
        {
            base.Add(point);
            return point;
        }

        /// <summary>
        /// skipCheck true behaves like AddNoCheck, false like Add.
        /// </summary>
        public T Add(T point, bool skipCheck)
        {
            if (skipCheck)
            {
                base.Add(point);
                return point;
            }
            return Add(point);
        }

        /// <summary>
        /// List.Sort is not stable, so points with equal X may change their relative order.
        /// </summary>
        public void SortPointsByX()
        {
            if (Count > 0)
            {
                Sort(new sortC_X());
                return;
            }
        }

        public void SortPointsByY()
        {
            if (Count > 0)
            {
                Sort(new sortC_Y());
                return;
            }
        }

        /// <summary>
        /// Requires T to be aisVector3D, as the comparer casts without checking the type.
        /// </summary>
        public void SortPointsByZ()
        {
            if (Count > 0)
            {
                Sort(new sortC_Z());
                return;
            }
        }

        #region Min Max


        /// <summary>
        /// минимальная координата Х
        /// </summary>
        public virtual double MinX
        {
            // Items that are not aisVector2D are read as aisVector3D.
            get
            {
                return (Count == 0)
                           ? 0
                           : Math.Round(this.Min(item => 
                           (item is aisVector2D) ? ((item as aisVector2D).X) : ((item as aisVector3D).X)), 4);
            }
        }

        /// <summary>
        /// минимальная координата Y
        /// </summary>
        public virtual double MinY
        {
            get
            {
                return (Count == 0)
                           ? 0
                           : Math.Round(this.Min(item => 
                           (item is aisVector2D) ? ((item as aisVector2D).Y) : ((item as aisVector3D).Y)), (typeof(T) == typeof(aisVector3D))?4:12);
            }
        }

        /// <summary>
        /// минимальная координата Z
        /// </summary>
        public virtual double MinZ
        {
            get
            {
                // Throws InvalidCastException for 2D lists and, unlike MinX and MinY, leaves the
                // value unrounded.
                if (typeof(T) == typeof(aisVector2D))
                    throw new InvalidCastException();
                return (Count == 0)
                           ? 0
                           : this.Min(item => (item as aisVector3D).Z);
            }
        }

        /// <summary>
        /// максимальная координата Х
        /// </summary>
        public virtual double MaxX
        {
            get
            {
                return (Count == 0)
                           ? 0
                           : Math.Round(this.Max(item =>
                              (item is aisVector2D) ? ((item as aisVector2D).X) : ((item as aisVector3D).X)), 4);
            }
        }

        /// <summary>
        /// максимальная координата Y
        /// </summary>
        public virtual double MaxY
        {
            get
            {
                return (Count == 0)
                           ? 0
                           : Math.Round(this.Max(item =>
                           (item is aisVector2D) ? ((item as aisVector2D).Y) : ((item as aisVector3D).Y)), (typeof(T) == typeof(aisVector3D)) ? 4 : 12);
            }
        }

        /// <summary>
        /// максимальная координата Z
        /// </summary>
        public virtual double MaxZ
        {
            get
            {
                if (typeof(T) == typeof(aisVector2D))
                    throw new InvalidCastException();
                return (Count == 0)
                           ? 0
                           : this.Max(item => (item as aisVector3D).Z);
            }
        }

        /// <summary>
        /// Длина по максимальной координате
        /// </summary>
        public double Length
        {
            // Span of X for 2D lists and of Y for any other T, built from the rounded extremes.
            get
            {
                if (typeof(T) == typeof(aisVector2D))
                    return MaxX - MinX;
                else
                    return MaxY - MinY;
            }
        }

        #endregion

        # region Внутренний класс
        /// <summary>
        /// Сортировка по значению Х
        /// </summary>
        private class sortC_X : IComparer<T>
        {
            /// <summary>
            /// Double.Epsilon is the smallest positive double, so the tolerance test holds only for
            /// equal values and the comparison is exact. Any T other than the two vector types
            /// compares as equal, giving Sort no ordering.
            /// </summary>
            public int Compare(T x, T y)
            {
                if (typeof(T) == typeof(aisVector2D))
                {
                    if (Math.Abs((x as aisVector2D).X - (y as aisVector2D).X) < Double.Epsilon)
                        return 0;
                    else if ((x as aisVector2D).X < (y as aisVector2D).X) 
                        return -1;
                    else return 1;
                }
                else if (typeof(T) == typeof(aisVector3D))
                {
                    if (Math.Abs((x as aisVector3D).X - (y as aisVector3D).X) < Double.Epsilon)
                        return 0;
                    else if ((x as aisVector3D).X < (y as aisVector3D).X)
                        return -1;
                    else return 1;
                }
                else return 0;
            }
        } 
        
        /// <summary>
        /// Сортировка по значению Y
        /// </summary>
        private class sortC_Y : IComparer<T>
        {
            public int Compare(T x, T y)
            {
                // Same exact-equality rule as sortC_X, applied to Y.
                if (typeof(T) == typeof(aisVector2D))
                {
                    if (Math.Abs((x as aisVector2D).Y - (y as aisVector2D).Y) < Double.Epsilon)
                        return 0;
                    else if ((x as aisVector2D).Y < (y as aisVector2D).Y)
                        return -1;
                    else return 1;
                }
                else if (typeof(T) == typeof(aisVector3D))
                {
                    if (Math.Abs((x as aisVector3D).Y - (y as aisVector3D).Y) < Double.Epsilon)
                        return 0;
                    else if ((x as aisVector3D).Y < (y as aisVector3D).Y)
                        return -1;
                    else return 1;
                }
                else return 0;
            }
        }

        /// <summary>
        /// Сортировка по значению Z
        /// </summary>
        private class sortC_Z : IComparer<T>
        {
            public int Compare(T x, T y)
            {
                if (Math.Abs((x as aisVector3D).Z - (y as aisVector3D).Z) < Double.Epsilon)
                    return 0;
                else if ((x as aisVector3D).Z < (y as aisVector3D).Z)
                    return -1;
                else return 1;
            }
        }
        #endregion
    }
}
