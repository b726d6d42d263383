/*
 * Extends the beam layout with a list of orthotropic plates. Each plate gets the same default
 * strength values, elastic modulus, m value and rib shape, whether it is created by Parse or by
 * AddOrthoplate. The XML round trip goes through the base serializer. Unlike the base
 * FromMemoryStream, this version lets deserialization errors propagate to the caller.
 */
using AisDatabaseCore;
using AisIssoCore.IssoShema;
using AisIssoEnum;
using AisModuleCore;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace TorvoTra.PsModels
{
	public class ais7GeneralPSDataOrthoplate : ais7GeneralBeamSxema
	{
		public int selectedPlate { get; set; } = 0;
		public List<ais7OrthoPlate> plates { get; set; } = new List<ais7OrthoPlate>();

		public static ais7GeneralPSDataOrthoplate  ParseFromDb(int cIsso,  short nPs)
		{
			var ret = new ais7GeneralPSDataOrthoplate { C_isso = cIsso, n_ps = nPs };
			// Dispatches to the override below, so the base fields are read before the default
			// plate is appended.
			ret.Parse();
			return ret;
		}

		protected override void Parse()
		{
			base.Parse();
			plates.Add(new ais7OrthoPlate { Ry = 350, Ryn = 390, Rs = 201, mVal = ais7Ortho_mValue.m100, ribShape = ais7OrthoLongRibShape.IShape, E = 206000 });
		}

		public override MemoryStream ToMemoryStream()
		{
			return base.ToMemoryStream();
		}

		internal static ais7BeamSxema FromMemoryStream(MemoryStream ms, int cIsso, short nPs)
		{
			ais7GeneralPSDataOrthoplate ret = null;
			if (ms != null && ms.Length > 0)
			{
				XmlSerializer xSrz = new XmlSerializer(typeof(ais7GeneralPSDataOrthoplate));
				// There is no catch here, so a malformed stream throws to the caller instead of
				// giving a default instance.
				ret = (ais7GeneralPSDataOrthoplate)xSrz.Deserialize(ms);
			}
			else ret = new ais7GeneralPSDataOrthoplate();
			// Set from the given keys on both paths, just as in the base class.
			ret.psSxema = new ais7PsShema(cIsso, nPs); 
			return ret;
		}

		public void AddOrthoplate()
		{
			plates.Add(new ais7OrthoPlate { Ry = 350, Ryn = 390, Rs = 201, mVal = ais7Ortho_mValue.m100, ribShape = ais7OrthoLongRibShape.IShape, E = 206000 });
		}

		public void RemoveOrthoplate(ais7OrthoPlate ais7OrthoPlate)
		{
			// Removes only the first matching entry. If the plate is not in the list, nothing
			// changes.
			plates.Remove(ais7OrthoPlate);
		}
	}
}
