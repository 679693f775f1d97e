/*
 * Serializable pair of a location ID and its name, which defaults to empty.
 */
using System;

namespace ApptBrokerService.models
{
    [Serializable]
    public class LobbyCentralLocationModel
    {
        #region Properties

        public int LocationID { get; set; }

        public string LocationName { get; set; } = "";

        #endregion
    }
}
