using System.Linq;

namespace AisSysUtils
{
  internal static class aisArrayExtensions
  {
    /// <summary>
    /// Двумерный массив в одномерный (построчно)
    /// </summary>
    public static double[] ToSingle(this double[,] array) => array.Cast<double>().ToArray();
  }
}
