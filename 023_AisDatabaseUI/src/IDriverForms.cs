/*
 * Declares three ShowForm overloads, each marked as a WCF operation, that take a module and driver
 * type and return selected items.
 */
namespace AisDatabaseUI {
    using System.ServiceModel;

    using AisModuleCore;
    using AisSysUtils;
    using DevExpress.XtraEditors;

    using System.Data;
    using System;

    using Drivers.CatalogForms;


    public interface IDriverForms {

        [OperationContract]
        aisListItem<int>[] ShowForm(aisModule module, int curValue, System.Data.DataRow curRow, System.Type typeDriver);
        [OperationContract]
        aisListItem<int>[] ShowForm(aisModule module, ais7CatalogFormMode mode, int curValue, System.Data.DataRow curRow, System.Type typeDriver);

        /// <summary>
        /// Takes a parameter list instead of a current value and row.
        /// </summary>
        [OperationContract]
        aisListItem<int>[] ShowForm(aisModule module, ais7CatalogFormMode mode, object[] paramList, System.Type typeDriver);

    }
}
