/*
 * Parses surveyed points from semicolon-separated tacheometer lines and classifies each point by
 * the letters kept in its name: m marks deck, p superstructure and t footway, and b comes before a
 * two-digit beam number. The numbers between these letters give the spans a point belongs to.
 * aisGeoData keeps the points filtered to one span and offers filters by kind over them.
 * aisDeckBeam, aisDeckProfile and aisDeckPS hold points grouped by beam and by cross-profile for a
 * span.
 */
using TallaRel;
using TorvoTra.SfData;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace AisPcUI.PSModels
{
    public class aisGeoPoint : aisVector3D
    {
        public string Name;
        /// <summary>
        /// Name keeps only the digits and the letters m, p, t and b of the lowercased input, so
        /// "M12-P3 B05" becomes "m12p3b05". When no character qualifies, Name stays null.
        /// </summary>
        public aisGeoPoint(string _name, double x, double y, double z) : base (x,y, z)
        {
            string nm = _name.ToLower();
            char[] ncs = { 'm', 'p', 't', 'b' };
            foreach (var ch in nm)
            {
                if (Char.IsDigit(ch) || ncs.Contains(ch))
                    Name += ch;
            }
        }
        public aisGeoPoint(string tacheometerOneString) : this(tacheometerOneString.Split(';'))
        {

        }

        private aisGeoPoint(string[] parts) : this(parts[0], Convert.ToDouble(parts[1]), Convert.ToDouble(parts[2]), Convert.ToDouble(parts[3]))
        {
        }

        public aisGeoPointType GeoPointType
        {
            get
            {
                // The checks run in order, so a name containing m counts as deck even if it also
                // contains p or t.
                if (Name == null)
                    return aisGeoPointType.Unknown;
                if (Name.Contains("m"))
                    return aisGeoPointType.BridgeDeck;
                if (Name.Contains("p"))
                    return aisGeoPointType.Superstructure;
                if (Name.Contains("t"))
                    return aisGeoPointType.Footway;
                return aisGeoPointType.Unknown;
            }
        }

        /// <summary>
        /// Everything from b onward is dropped, p and t are turned into m, and the text is split on
        /// m; the parts that parse as integers are kept. Example: "p3m4b05" becomes "p3m4", then
        /// "m3m4", then ["", "3", "4"], giving [3, 4]. Returns null for Unknown points.
        /// </summary>
        public int [] PSNumbers
        {
            get
            {
                List<int> ns = new List<int>();
                if (GeoPointType == aisGeoPointType.Unknown)
                    return null;
                string pnm = Name;
                int bpos = pnm.IndexOf('b');
                if (bpos > -1)
                    pnm = pnm.Remove(bpos);
                pnm = pnm.Replace('p', 'm');
                pnm = pnm.Replace('t', 'm');
                string [] pss = pnm.Split('m');
                foreach (var str in pss)
                {
                    int n;
                    if (Int32.TryParse(str,out n))
                        ns.Add(n);
                }
                return ns.ToArray();
            }
        }

        /// <summary>
        /// A null PSNumbers (an Unknown point) gives false.
        /// </summary>
        public bool IsPointOnPS(int PSNumber)
        {
            return PSNumbers?.Contains(PSNumber) ?? false;
        }

        /// <summary>
        /// Reads exactly the two digits after b, so "p3b05" gives 5. Points that are not
        /// superstructure give 0.
        /// </summary>
        public int GetBeamNumber()
        {
            if (GeoPointType != aisGeoPointType.Superstructure)
                return 0;
            int bpos = Name.IndexOf('b');
            if (bpos > -1 && bpos + 2 < Name.Length && Char.IsDigit(Name[bpos + 1]) && Char.IsDigit(Name[bpos + 2]))
                return Convert.ToInt32($"{Name[bpos + 1]}{Name[bpos + 2]}");
            return 0;
        }
    }


    public class aisGeoData
    {

        List<aisGeoPoint> sourcePoints;

        /// <summary>
        /// A PSNumber of 0 means no filter, and the given list itself is returned rather than a
        /// copy.
        /// </summary>
        static List<aisGeoPoint>GetPSGeoPoints(List<aisGeoPoint>_sourcePoints, int PSNumber = 0)
        {
            if(PSNumber == 0)
                return _sourcePoints;
            return _sourcePoints.Where(pt => pt.IsPointOnPS(PSNumber)).ToList();
        }

        /// <summary>
        /// Joins this span's points with every deck point of the source, then passes the combined
        /// list to NormalizeGeoPoint.
        /// </summary>
        List<aisGeoPoint> GetNormalizeGeoPoints(int PSNumber)
        {
            List<aisGeoPoint> geoPoints = new List<aisGeoPoint>();
            var gpIsso = sourcePoints.Where(pt => pt.IsPointOnPS(PSNumber));
            var gmIsso = sourcePoints.Where(pt => pt.GeoPointType == aisGeoPointType.BridgeDeck);
            geoPoints.AddRange(gpIsso);
            geoPoints.AddRange(gmIsso);
            NormalizeGeoPoint(geoPoints);
            return geoPoints;
        }

        void NormalizeGeoPoint(List<aisGeoPoint>_source)
        {
            var psgps = _source.Where(pt => pt.GeoPointType == aisGeoPointType.Superstructure).OrderBy(pt => pt.GetBeamNumber());
            var maxBeamNumb = psgps.Select(pt => pt.GetBeamNumber()).DefaultIfEmpty().Max();
        }

        List<aisGeoPoint>GetGeoPointsByType(aisGeoPointType _type)
        {
            return sourcePoints.Where(pt => pt.GeoPointType == _type).ToList();
        }

        List<aisGeoPoint> GetGeoPointsSuperstructure()
        {
            return GetGeoPointsByType(aisGeoPointType.Superstructure);
        }

        List<aisGeoPoint> GetGeoPointsFootway()
        {
            return GetGeoPointsByType(aisGeoPointType.Footway);
        }

        List<aisGeoPoint> GetGeoPointsBridgeDeck()
        {
            return GetGeoPointsByType(aisGeoPointType.BridgeDeck);
        }

        /// <summary>
        /// With the default PSNumber of 0, every given point is kept.
        /// </summary>
        public aisGeoData(List<aisGeoPoint> _sourcePoints, int PSNumber = 0)
        {
            sourcePoints = GetPSGeoPoints(_sourcePoints, PSNumber);

        }
    }

    public class aisDeckBeam
    {
        public double H { get; set; }

        public List<aisGeoPoint> HK;
    }

    public class aisDeckProfile
    {
        public double Position;

        public List<aisGeoPoint> Profile;

        /// <summary>
        /// Position is stored as given. A null profile throws ArgumentNullException.
        /// </summary>
        public aisDeckProfile(List<aisGeoPoint> profile, double position)
        {
            Position = position;
            Profile = profile ?? throw new ArgumentNullException(nameof(profile));
        }
    }

    public class aisDeckPS
    {
        public List<aisDeckBeam> Beams;

        public List<aisDeckProfile> Profiles;

        aisGeoData GeoData;


        public ais7Surface GetTopPSSurface()
        {
            return null;
        }

        public ais7Surface GetCoverSurface()
        {
            return null;
        }

        /// <summary>
        /// This constructor sets only GeoData, so Beams and Profiles stay null. The other
        /// constructor sets those two and leaves GeoData null.
        /// </summary>
        public aisDeckPS(aisGeoData _geoData)
        {
            GeoData = _geoData ?? throw new ArgumentNullException(nameof(_geoData));
        }

        public aisDeckPS(List<aisDeckBeam> beams, List<aisDeckProfile> alignments)
        {
            Beams = beams ?? throw new ArgumentNullException(nameof(beams));
            Profiles = alignments ?? throw new ArgumentNullException(nameof(alignments));
        }
    }

}
