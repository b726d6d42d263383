/*
 * Holds a serializable beam placement, a type code and a distance in metres, annotated for display
 * with category and description attributes.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace TorvoTra.PsModels
{
	[Serializable]
	[DataContract]
	public class ais7BeamInfo
	{
		[CategoryAttribute("Размещение балки"),
		DescriptionAttribute("Тип балки"),
		DataMember]
		public short Код { get; set; }

		[CategoryAttribute("Размещение балки"),
		DescriptionAttribute("Расстояние, м"),
		DataMember]
		public double C { get; set; }

		/// <summary>
		/// The code is stored zero-based but shown one-based, so a Код of 0 with a C of 3.456
		/// prints type 1 and 3.46, using the current culture's decimal separator.
		/// </summary>
		public override string ToString()
		{
			return string.Format("Тип {0}, {1:F2}, м", Код + 1, C);
		}
	}
}
