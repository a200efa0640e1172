/*
 * Declares one enum whose nine members take implicit integer values zero through eight.
 */
namespace LEDControl.Models
{
    public enum COLOR_PICKER_ID
    {
        /// <summary>
        /// Values follow declaration order, so inserting or reordering members renumbers those
        /// after.
        /// </summary>
        POWER_S0,
        POWER_S3,
        POWER_READY_MODE,
        POWER_S5,
        HDD,
        CPU,
        ETHERNET,
        POWER_LIMIT,
        WIFI,
    }
}
