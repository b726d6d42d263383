/*
 * Two fixed numeric tables derived from ais7IssoSpeedDataTable. Each constructor fills xList with
 * seven column keys and adds rows, each with a leading key and seven values matching those
 * columns. Both tables use the same keys and columns and differ only in values. How they are
 * looked up is left to the base class.
 */
namespace AisIssoCore.IssoSpeed {
	internal class ais7getVCNapr2030_lMostUp150 : ais7IssoSpeedDataTable
	{
		public ais7getVCNapr2030_lMostUp150()
		{
			xList = new double[] { 4.0, 7.5, 8.5, 9.5, 11.5, 13.25, 15.25 };

			// Each value array must have as many entries as xList, here seven, and rows are added
			// in ascending key order.
			rows.Add(new ais7IssoSpeedDataRow(175, new double[] {   65,120,120,125,150,150,150}));
			rows.Add(new ais7IssoSpeedDataRow(250, new double[] {   60,110,120,125,150,150,150}));
			rows.Add(new ais7IssoSpeedDataRow(375, new double[] {   55,95,120,125,150,150,150}));
			rows.Add(new ais7IssoSpeedDataRow(500, new double[] {   45,85,110,125,150,150,150}));
			rows.Add(new ais7IssoSpeedDataRow(625, new double[] {   40,75,95,110,140,150,150}));
			rows.Add(new ais7IssoSpeedDataRow(750, new double[] {   30,60,75,100,130,145,150}));
			rows.Add(new ais7IssoSpeedDataRow(1000, new double[] {   10,40,55,70,105,125,150}));
		}
	}

	internal class ais7getVCNapr2030_lMostHigher150 : ais7IssoSpeedDataTable
	{
		public ais7getVCNapr2030_lMostHigher150()
		{
			xList = new double[] { 4.0, 7.5, 8.5, 9.5, 11.5, 13.25, 15.25 };

			// Same row keys and column keys as the table above; only the values differ.
			rows.Add(new ais7IssoSpeedDataRow(175, new double[] {   55, 102, 102,	106,	128,	128,	128 }));
			rows.Add(new ais7IssoSpeedDataRow(250, new double[] {   51, 94, 102,	106,	128,	128,	128 }));
			rows.Add(new ais7IssoSpeedDataRow(375, new double[] {   47, 81, 102,	106,	128,	128,	128 }));
			rows.Add(new ais7IssoSpeedDataRow(500, new double[] {	38, 72, 94, 	106,	128,	128,	128 }));
			rows.Add(new ais7IssoSpeedDataRow(625, new double[] {	34, 64, 81, 	94,	119,	128,	128 }));
			rows.Add(new ais7IssoSpeedDataRow(750, new double[] {	26, 51, 64, 	85,	111,	123,	128 }));
			rows.Add(new ais7IssoSpeedDataRow(1000, new double[] {	9, 34, 47, 	60,	89,	106,	128 }));
		}
	}
}
