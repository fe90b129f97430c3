/*
 * Declares a context type that adds no members and only hands its network provider to the
 * BaseContext constructor.
 */
using WeltaTra.NetworkLayer.Providers;

namespace WeltaTra.BusinessContexts
{
    public class UserContext : BaseContext
    {
        public UserContext(INetworkProvider networkProvider) : base(networkProvider)
        {
        }
    }
}
