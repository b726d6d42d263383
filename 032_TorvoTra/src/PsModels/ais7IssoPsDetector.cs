using System;
using System.Data;

namespace TorvoTra.PsModels
{
    /// <summary>
    /// Вид пролетного строения по строке I_PS: железобетонное балочное - если его схема - ais7GbBeamSxema
    /// </summary>
    public class ais7IssoPsDetector
    {
        public bool IsItGBPS { get; private set; }

        public static ais7IssoPsDetector Create(DataRow row)
        {
            return new ais7IssoPsDetector { IsItGBPS = ais7BeamSxema.GetSchemeType(Convert.ToInt32(row["c_isso"]), Convert.ToInt16(row["n_ps"])) == typeof(ais7GbBeamSxema) };
        }
    }
}
