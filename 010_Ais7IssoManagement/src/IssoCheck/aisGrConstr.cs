namespace Ais7IssoManagement.IssoCheck
{
    /// <summary>
    /// Группы конструкций (S_GR_CONSTR), по которым идут проверки дефектов
    /// </summary>
    public enum aisGrConstr
    {
        /// <summary>Мостовой переход (I_ADP; так же в ais7IssoCalculate.GetTypes)</summary>
        ADP = 70,
        /// <summary>Труба (I_TRUBA; так же в ais7IssoOtcSgups)</summary>
        Truba = 80,
        // Коды групп ограждений и проходов в коде нигде не названы: вставка дефекта с ними
        // отвергается ссылкой на S_GR_CONSTR, пока код не задан.
        Ob = -1,
        Prohod = -2
    }
}
