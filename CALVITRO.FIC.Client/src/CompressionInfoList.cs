/*
 * A named list type for the compression entries the importer returns.
 */
using System.Collections.Generic;

namespace CALVITRO.FIC.Client
{
   public class CompressionInfoList: List<CompressionInfo>
    {
        public CompressionInfoList() : base() { }
    }
}
