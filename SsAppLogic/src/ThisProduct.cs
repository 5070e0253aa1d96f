/*
 * Product details tied to one assembly. The file version information is read from the assembly's
 * file location on the first request and then cached in the base class field for later calls.
 */
using Seal.General;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace SsAppLogic
{
    public abstract class ThisProduct : ProductDetail
    {
        protected Assembly Assembly { get; private set; }
        
        public ThisProduct(Assembly assembly, List<Seal.ExternallyProduct> externally_products = null) : base(externally_products)
        {
            this.Assembly = assembly;
        }

        protected override FileVersionInfo getFileVersionInfo()
        {
            if (_fileVersionInfo == null)
            {
                _fileVersionInfo = FileVersionInfo.GetVersionInfo(this.Assembly.Location);
            }
            return _fileVersionInfo;
        }
    }
}
