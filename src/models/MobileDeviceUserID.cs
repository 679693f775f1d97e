/*
 * Fixed negative user ID values for mobile, kiosk and web-scheduler sources.
 */
namespace ApptBrokerService.models
{
    public enum MobileDeviceUserID
    {
        mobileUser = -100,
        mobileKiosk = -101,
        WebScheduler = -102
    }
}
