using System.Collections.Generic;
using System.Threading.Tasks;
using Torritix.SupportAssist.Client.AgentContracts;
using Torritix.SupportAssist.Client.DomainModel;

namespace AgentHost
{
    /// <summary>
    /// Stands for the policy manager plug-in: a feature is on when the data file says so.
    /// </summary>
    public class PolicyManager : IPolicyManager
    {
        /// <summary>Gets or sets whether each feature is on.</summary>
        public Dictionary<EFeatureName, bool> Features { get; set; } = new();

        /// <inheritdoc />
        public Task<bool> GetFeatureStateAsync(EFeatureName featureName, ELaunchContext launchContext) => Task.FromResult(Features.GetValueOrDefault(featureName));
    }
}
