/*
 * A named list type for the implementation entries the importer returns.
 */
using System.Collections.Generic;

namespace CALVITRO.FIC.Client
{
   public class ImplementationInfoList: List<ImplementationInfo>
    {
        public ImplementationInfoList() : base() { }
    }
}
