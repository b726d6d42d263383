/*
 * WCF service contract with two operations named as preview updates, both keyed by the integer
 * cIsso.
 */
using IAis7Connect;
using System;
using System.ServiceModel;

namespace AisWinServer
{
	[ServiceContract]
	public interface IaisWinServerCAD
	{
		#region Visual constructor
		[OperationContract]
		void UpdatePreview(int cIsso, String fotoImage, String fotoTable);

		[OperationContract]
		void UpdateMainPreview(int cIsso);

		#endregion
	}
}
