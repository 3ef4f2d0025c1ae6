using System.Threading.Tasks;
using Torritix.SupportAssist.Client.DomainModel;

namespace Torritix.SupportAssist.Client.AgentContracts
{
    /// <summary>
    /// The client's policies, published by the policy manager plug-in.
    /// </summary>
    public interface IPolicyManager
    {
        /// <summary>
        /// Gets whether a feature is on in the given launch context.
        /// </summary>
        Task<bool> GetFeatureStateAsync(EFeatureName featureName, ELaunchContext launchContext);
    }
}
