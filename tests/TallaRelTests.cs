using System;
using TallaRel;
using Xunit;

namespace AisTests
{
  public class TallaRelTests
  {
    [Fact]
    public void RectangleSectionProperties()
    {
      // 2 x 4 rectangle with its lower left corner at (-1, 0)
      var r = new ais7Rectangle(new aisVector2D(-1, 0), 0, 2, 4);
      Assert.Equal(8, r.A, 6);
      Assert.Equal(2 * 64 / 12.0, r.Ix, 6);   // b·h³/12
      Assert.Equal(4 * 8 / 12.0, r.Iy, 6);    // h·b³/12
      Assert.Equal(2, r.Region.Cy, 6);
      Assert.Equal(0, r.Region.Cx, 6);
      Assert.Equal(4, r.Top - r.Bottom, 6);
      Assert.Equal(7.324, r.It, 3);           // β·h·b³, β(h/b = 2) ≈ 0.229

      // the same rectangle turned by 90° swaps the axes
      var t = new ais7Rectangle(new aisVector2D(0, 0), Math.PI / 2, 2, 4);
      Assert.Equal(r.Ix, t.Iy, 5);
      Assert.Equal(r.Iy, t.Ix, 5);
    }

    [Fact]
    public void ConjugationRoundsCornerByArc()
    {
      var sq = new aisRegion(new[] { new aisPoint(0, 0), new aisPoint(10, 0), new aisPoint(10, 10), new aisPoint(0, 10) });
      sq.Conjugation(new aisVector2D(0, 0), 2);
      // 90° arc of radius 2 in 12 chords of 7.5°: the corner loses r² − 12·(r²/2)·sin 7.5°
      Assert.Equal(100 - (4 - 24 * Math.Sin(7.5 * Math.PI / 180)), sq.A, 4);
      Assert.Equal(4 + 13 - 1, sq.Count);
      Assert.Throws<Exception>(() => sq.Conjugation(new aisVector2D(5, 5), 1));
    }

    [Fact]
    public void SurfaceCountsOnlyThePositivePart()
    {
      // from −1 at x = 1 up to 1 at x = 3: the line crosses zero at x = 2, above it a triangle of 0.5
      var line = new aisPoints2D(new[] { new aisVector2D(1, -1), new aisVector2D(3, 1) });
      Assert.Equal(0.5, line.Surface, 6);
    }

    [Fact]
    public void IntervalsSpanFromFirstStartToLastEnd()
    {
      var list = new aisIntervals(new[] { new aisInterval(1, 2), new aisInterval(4, 7) });
      Assert.Equal(1, list.MinX, 6);
      Assert.Equal(7, list.MaxX, 6);
    }

    [Fact]
    public void IntervalsFromPointsSplitAtEveryGap()
    {
      // последний шаг 3 > 1.5: интервал 0-2, за конец массива не выходим
      Assert.Equal("0.00:2.00", aisIntervals.FromArray(new double[] { 0, 1, 2, 5 }, 1.5).ToString());
      // два разрыва подряд (1-5 и 5-10): точка 5 с точкой 10 не соединяется
      Assert.Equal("0.00:1.00; 10.00:11.00", aisIntervals.FromArray(new double[] { 0, 1, 5, 10, 11 }, 1.5).ToString());
    }

    [Fact]
    public void IntervalsOrKeepsDisjointInterval()
    {
      var list = new aisIntervals(new aisInterval(0, 2));
      list.Or(new aisInterval(1, 3));
      list.Or(new aisInterval(5, 6));
      Assert.Equal("0.00:3.00; 5.00:6.00", list.ToString());
    }

    [Fact]
    public void ColumnsStandInsideTheirIntervals()
    {
      var strips = new aisIntervals(new[] { new aisInterval(10, 13), new aisInterval(20, 22) });
      Assert.Equal(new[] { 10.5, 11.5, 12.5, 20.5, 21.5 }, strips.ColumnsLocation(1));
    }
  }
}
