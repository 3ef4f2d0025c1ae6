// Stand-in for the agent framework's contract, which the SupportAssist agent provides.
using System;

namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// What a plug-in tells the agent of itself.
    /// </summary>
    public class AgentPluginInfo
    {
        /// <summary>
        /// Gets or sets the plug-in's name.
        /// </summary>
        public string PluginName { get; set; }

        /// <summary>
        /// Gets or sets the plug-in's id.
        /// </summary>
        public Guid PluginGuid { get; set; }

        /// <summary>
        /// Gets or sets the plug-in's version.
        /// </summary>
        public string PluginVersion { get; set; }

        /// <summary>
        /// Gets or sets the plug-in's description.
        /// </summary>
        public string PluginDescription { get; set; }

        /// <summary>
        /// Gets or sets the version of the plug-in API that the plug-in uses.
        /// </summary>
        public string PluginApiVersion { get; set; }

        /// <summary>
        /// Gets or sets whether the plug-in is enabled.
        /// </summary>
        public bool PluginEnabled { get; set; }
    }
}
