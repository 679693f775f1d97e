/*
 * Serializable name and value text pair, both empty by default.
 */
using System;

namespace ApptBrokerService.models
{
    [Serializable]
    public class SingleResponseModel
    {
        #region Properties

        public string Name { get; set; } = "";

        public string Value { get; set; } = "";

        #endregion
    }
}
