/*
 * Gives the ThisProduct base its product identity. The assembly and optional external product list
 * go straight to the base constructor, and the overrides supply settings version 1, fixed key
 * strings and the nickname.
 */
using SsAppLogic;

using System.Collections.Generic;
using System.Reflection;

namespace SentinelGuard
{
    public class SentinelGuardProduct : ThisProduct
    {
        public SentinelGuardProduct(Assembly assembly, List<Seal.ExternallyProduct> externally_products = null) : base(assembly, externally_products) { }
        public override int getSettingsVersion() { return 1; }
        protected override string getOemKey() { return "OEM_KEY_PLACEHOLDER"; }
        protected override string getProductKey() { return "PRODUCT_KEY_PLACEHOLDER"; }
        protected override string getProductNickname() { return "SentinelGuard"; }
    }
}
