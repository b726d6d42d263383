namespace Ais7IssoManagement.Requests
{
    using Ais7IssoManagement.Report;
    using System.Collections.Generic;
    using System.ServiceModel;

    /// <summary>
    /// Функции по управлению состояниями ИССО
    /// </summary>
    [ServiceContract]
    public interface Iais7Request
    {
        /// <summary>
        /// Метод для составления запроса на изменение состояния ИССО
        /// </summary>
        [OperationContract]
        int IssoModify(ais7IssoModifyRequest request);

        /// <summary>
        /// Метод для составления запроса о новом ремонте
        /// </summary>
        [OperationContract]
        int NewRemontExec(ais7RemontExecRequest request);

        [OperationContract]
        IEnumerable<aisIssoChangesData> GetChanges(int cDatabase, int year);

    }
}
