/*
 * Identifiers for the textures the 3D view binds, each tagged with a Description string.
 */
using System.ComponentModel;

namespace Ais7Object3dView
{
    public enum ais7EnumTexture
    {
        [Description("tx_ob")]
        txOb = 0,
        [Description("tx_ob1")]
        txOb1 = 1,
        [Description("tx_asfalt3")]
        txAsfalt = 2,
        [Description("tx_beton")]
        txBeton = 3,
        [Description("tx_concrete")]
        txConcrete = 4,
        [Description("tx_avint")]
        txAvIntervals = 5,
        [Description("tx_chain")]
        txChain = 6,
        [Description("tx_metall")]
        metall = 7,
        [Description("tx_surface_dir")]
        SurfaceActiveDir = 8,
        /// <summary>
        /// Asfalt shares value 2 with txAsfalt, and jlb shares value 4 with txConcrete.
        /// </summary>
        Asfalt = txAsfalt,
        jlb = txConcrete,
    }
}
