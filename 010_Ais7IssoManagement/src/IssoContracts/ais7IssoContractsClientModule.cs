/*
 * Loads all contract records through a service channel when the module starts, then answers
 * per-object lookups from that in-memory copy. Start fills cData and cTypes in one call. If the
 * call fails, the error is logged, Start still returns true, and cData stays null. The indexer and
 * HasContract then behave as if no contracts exist. A contract matches an object number when its
 * CIsso collection contains that number.
 */
using AisConfig;
using AisIssoEnum;
using AisModuleCore;
using System;
using System.Collections.Generic;
using System.Linq;

using System.ServiceModel;

namespace Ais7IssoManagement.IssoContracts
{
    public class ais7IssoContractsClientModule : aisClientModule
    {
        #region Данные, модули
        ais7IssoContractInfo[] cData;
        ais7IssoContractInfo.ContractType[] cTypes;
        #endregion

        public override bool Start(aisModuleParams mParams)
        {
            try
            {
                // ContractsInfo returns the contracts and, through the out parameter, the contract
                // types.
                cData = IAis7Connect.aisBinding.GetChannel<IaisIssoContracts>().ContractsInfo(out cTypes);
            }
            catch (Exception e)
            {
                AisLog.aisLogger.Write(e);
            }
            return true;
        }

        public ais7IssoContractInfo[] this[int cIsso]
        {
            get
            {
                // When data failed to load, this returns an empty array instead of null, so
                // callers can enumerate the result without a check.
                return cData != null ? cData.Where(i => i.CIsso.Contains(cIsso)).ToArray() : new ais7IssoContractInfo[0];
            }
        }

        public string HasContract(int cIsso)
        {
            ais7IssoContractInfo[] temp = cData != null ? cData.Where(i => i.CIsso.Contains(cIsso)).ToArray() : null;
            if (temp != null)
            {
                List<string> conTypes = new List<string>();
                if (temp.Any(i => i.Active))
                    conTypes.Add("ОБ");
                if (temp.Any(i => i.Warranty))
                    conTypes.Add("ГО");
                // Each code appears at most once, in fixed order. If one matching contract is
                // Active and another has Warranty, the result is "ОБ, ГО". If there are no
                // matches, the empty list yields "".
                return String.Join(", ", conTypes);
            }
            else
                return "";
        }

        public override bool StoreItInCollection()
        {
            return true;
        }
        public override bool Equals(aisModuleParams mParams)
        {
            return true;
        }
    }
}
