/*
 * Loads white-label branding from a JSON file under AppPath. GetResellerModel returns null when
 * the file is absent. Any read or parse error is rethrown as a plain Exception whose text holds
 * this method's name, the inner message and the stack trace.
 */
using GalsaRel.LobbyCentral.AppServer.Remoting.DataStruct;
using System;
using System.IO;
using System.Reflection;
using System.Web.Script.Serialization;


namespace ApptBrokerService.classes
{
    public class Reseller
    {
        #region Properties

        /// <summary>
        /// Base folder, read on each call. A null value interpolates as empty, giving the path
        /// "\whitelabel\branding.json".
        /// </summary>
        public string AppPath { get; set; }

        #endregion

        #region Methods

        public ResellerModel GetResellerModel()
        {
            try
            {
                var path = $"{AppPath}\\whitelabel\\branding.json";

                if (File.Exists(path))
                {
                    var serializer = new JavaScriptSerializer();
                    return serializer.Deserialize<ResellerModel>(File.ReadAllText(path));
                }

                return null;
            }
            catch (Exception ex)
            {
                throw new Exception($"{MethodBase.GetCurrentMethod().DeclaringType.FullName}.{MethodBase.GetCurrentMethod().Name}:{ex.Message} {ex.StackTrace}");
            }
        }

        #endregion
    }
}
