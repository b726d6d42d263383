namespace AisIssoCore
{
    /// <summary>
    /// Группы сооружений (S_TYPISSO.C_GR_CONSTR), которые отчеты различают по коду
    /// </summary>
    public enum ais7IssoSuperType
    {
        /// <summary>Линейные объекты сооружений</summary>
        LOS = 130
    }
}
