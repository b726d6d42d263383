/*
 * Base holding NPs, CIsso, a beam scheme and a plate flag, all of them settable only by
 * subclasses.
 */
namespace TorvoTra.PsModels
{
	public abstract class aisPsBase
	{
		public short NPs { get; protected set; }

		public int CIsso { get; protected set; }

		public ais7BeamSxema PsSxema { get; protected set; }

		public bool Symmetric
		{
			get
			{
				// Without a scheme, Symmetric is false.
				return PsSxema?.IsSymmetric ?? false;
			}
		}

		public bool IsPlateEnabled { get; protected set; }
	}
}
