/*
 * Serializable holder of a version number string, which is null until set.
 */
using System;

namespace ApptBrokerService.models
{
    [Serializable]
    public class PingModel
    {
        #region Properties

        public string VersionNumber { get; set; }

        #endregion
    }
}
