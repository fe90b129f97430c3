/*
 * Base for business contexts, giving each subclass the network provider it was constructed with.
 */
using WeltaTra.NetworkLayer.Providers;

namespace WeltaTra.BusinessContexts
{
    public class BaseContext
    {
        protected readonly INetworkProvider _networkProvider;

        public BaseContext(INetworkProvider networkProvider)
        {
            _networkProvider = networkProvider;
        }
    }
}
