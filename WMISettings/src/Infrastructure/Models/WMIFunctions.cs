/*
 * Builds the four-byte command blocks for the firmware's LED and BIOS-defaults methods, sends them
 * through a caller-supplied delegate and decodes the byte replies. Each high-level method pairs
 * one parameter builder with one method name and passes both to the delegate. A reply is accepted
 * only when its first byte equals NO_ERROR; otherwise the method returns false, null or an empty
 * array. WMICall is one delegate implementation: it packs the four bytes into the method's Cmd
 * argument, invokes the method on the first instance of CISD_WMI in root\WMI, and pulls the reply
 * bytes out of the result's embedded Data object.
 */
using System;
using System.Diagnostics;
using System.Management;

namespace Infrastructure.Models
{
    public static class WMIFunctions
    {

        /// <summary>
        /// The first byte of each reply is a status code. NO_ERROR marks success, and every method
        /// below treats any other value as failure.
        /// </summary>
        public static byte NO_ERROR = 0x00;
        public static byte FUNCTION_NOT_SUPPORTED = 0xE1;
        public static byte UNDEFINED_DEVICE = 0xE2;
        public static byte EC_NO_RESPONSE = 0xE3;
        public static byte INVALID_PARAMETER = 0xE4;
        public static byte UNEXPECTED_ERROR = 0xEF;

        /// <summary>
        /// These method names are passed to the delegate. QueryLed and NewGetLedStatus each serve
        /// two requests, which are told apart by the mode in the first parameter byte.
        /// </summary>
        public static String QUERY_LED_FUNCTION_NAME = "QueryLed";
        public static String GET_LED_STATUS_FUNCTION_NAME = "NewGetLedStatus";
        public static String SET_LED_INDICATOR_FUNCTION_NAME = "SetIndicatorOptionLedType";
        public static String SET_LED_INDICATOR_CONTROL_ITEMS_FUNCTION_NAME = "SetValueIndicatorOptionLedType";
        public static String SAVE_BIOS_DEFAULTS_FUNCTION_NAME = "AppNotify";

        public static byte[] QueryIndicatorParameters(WMI_LED_TYPE Led)
        {
            // Mode 0x00 of NewGetLedStatus reads the LED's current indicator option, while
            // GetIndicatorControlItem uses mode 0x01 of the same method.
            byte QUERY_LED_STATUS_MODE = 0x00;
            return new byte[] { QUERY_LED_STATUS_MODE, (byte)Led, 0x00, 0x00 };
        }

        /// <summary>
        /// Set requests carry no mode byte: the LED comes first, then the option, padded with zeros
        /// to the four bytes WMICall needs.
        /// </summary>
        public static byte[] SetIndicatorOptionParameters(WMI_LED_TYPE Led, WMI_LED_INDICATOR_OPTION Indicator)
        {
            return new byte[] { (byte)Led, (byte)Indicator, 0x00, 0x00 }; //Set LED Status
        }

        /// <summary>
        /// Index picks which control item of the option is written and Value is stored there; the
        /// wrapper's GetColor reads such items back by index.
        /// </summary>
        public static byte[] SetIndicatorControlOptionParameters(WMI_LED_TYPE Led, WMI_LED_INDICATOR_OPTION Indicator, byte Index, byte Value)
        {
            return new byte[] { (byte)Led, (byte)Indicator, Index, Value };
        }

        public static byte[] QueryLEDFunctionParameters()
        {
            // Mode 0x00 of QueryLed asks which LEDs exist, and mode 0x01 of the same method asks
            // for one LED's colour type.
            byte QUERY_LED_FUNCTION_MODE = 0x00;
            return new byte[] { QUERY_LED_FUNCTION_MODE, 0x00, 0x00, 0x00 };
        }

        public static byte[] QueryLEDColorTypeParameters(WMI_LED_TYPE Led)
        {
            byte QUERY_LED_COLOR_TYPE_MODE = 0x01;
            return new byte[] { QUERY_LED_COLOR_TYPE_MODE, (byte)Led, 0x00, 0x00 };
        }

        public static byte[] AppNotifyParameters()
        {
            byte APP_NOTIFY_TYPE = 0x01;
            return new byte[] { APP_NOTIFY_TYPE, 0x00, 0x00, 0x00 };
        }

        public static bool SetIndicatorOption(WMI_LED_TYPE Led, WMI_LED_INDICATOR_OPTION Indicator, WMICallDelegate WMI)
        {
            byte[] param = WMIFunctions.SetIndicatorOptionParameters(Led, Indicator);
            byte[] result = WMI(SET_LED_INDICATOR_FUNCTION_NAME, param);
            // Success needs a reply of at least one byte whose status is NO_ERROR. An empty reply,
            // which WMICall gives on any failure, returns false.
            if (result.Length >= 1 && result[0] == WMIFunctions.NO_ERROR)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static bool SetIndicatorControlOption(WMI_LED_TYPE LED, WMI_LED_INDICATOR_OPTION Indicator, byte Index, byte Value, WMICallDelegate WMI)
        {
            byte[] param = WMIFunctions.SetIndicatorControlOptionParameters(LED, Indicator, Index, Value);
            byte[] result = WMI(SET_LED_INDICATOR_CONTROL_ITEMS_FUNCTION_NAME, param);
            if (result.Length >= 1 && result[0] == WMIFunctions.NO_ERROR)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static byte[] GetLEDTypes(WMICallDelegate WMI)
        {
            byte[] param = WMIFunctions.QueryLEDFunctionParameters();
            byte[] result = WMI(QUERY_LED_FUNCTION_NAME, param);
            // The reply is a status byte followed by three support bytes, and on NO_ERROR those
            // three are copied out as a 24-bit mask. For example, {0x00, 0x05, 0x00, 0x00} gives
            // {0x05, 0x00, 0x00}, while a short or failed reply gives an empty array.
            if (result != null && result.Length >= 4 && result[0] == WMIFunctions.NO_ERROR)
            {
                byte[] support = new byte[3];
                System.Array.Copy(result, 1, support, 0, 3);
                return support;
            }
            return new byte[0];
        }

        public static byte? QueryLEDColorType(WMI_LED_TYPE Led, WMICallDelegate WMI)
        {
            byte[] param = WMIFunctions.QueryLEDColorTypeParameters(Led);
            byte[] result = WMI(QUERY_LED_FUNCTION_NAME, param);
            // Only colour-type values 0 to 2 are accepted, so a reply byte of 3 or more is treated
            // like a failure and gives null.
            if (result.Length >= 2 && result[0] == WMIFunctions.NO_ERROR && result[1] <= 0x02)
            {
                return result[1];
            }

            return null;
        }
        public static WMI_LED_INDICATOR_OPTION? GetIndicatorOption(WMI_LED_TYPE Led, WMICallDelegate WMI)
        {
            byte[] param = WMIFunctions.QueryIndicatorParameters(Led);
            byte[] result = WMI(GET_LED_STATUS_FUNCTION_NAME, param);

            // The second reply byte is cast straight to the option enum, so an unlisted code comes
            // back as an unnamed enum value rather than null.
            if (result.Length >= 2 && result[0] == WMIFunctions.NO_ERROR)
            {
                return (WMI_LED_INDICATOR_OPTION)result[1];
            }
            return null;
        }

        public static byte? GetIndicatorControlItem(WMI_LED_TYPE LED, WMI_LED_INDICATOR_OPTION Indicator, byte Index, WMICallDelegate WMI)
        {
            // Mode 0x01 of NewGetLedStatus reads one control item of the given option, chosen by
            // Index, and the item's value is the second reply byte.
            byte QUERY_LED_SUBSTATUS_MODE = 0x01;
            byte[] param = { QUERY_LED_SUBSTATUS_MODE, (byte)LED, (byte)Indicator, Index };
            byte[] result = WMI(WMIFunctions.GET_LED_STATUS_FUNCTION_NAME, param);

            if (result.Length >= 2 && result[0] == WMIFunctions.NO_ERROR)
            {
                return result[1];
            }
            return null;
        }

        public static byte? SaveBIOSDefaults(WMICallDelegate WMI)
        {
            byte[] param = WMIFunctions.AppNotifyParameters();
            byte[] result = WMI(WMIFunctions.SAVE_BIOS_DEFAULTS_FUNCTION_NAME, param);
            if (result.Length >= 2 && result[0] == WMIFunctions.NO_ERROR)
            {
                return result[1];
            }
            return null;
        }

        /// <summary>
        /// Any method of this shape can carry the requests. The builders and parsers above
        /// therefore work the same whether the bytes go to WMI through WMICall or through the
        /// wrapper's service client.
        /// </summary>
        public delegate byte[] WMICallDelegate(String CommandName, byte[] Parameters);
        public static byte[] WMICall(String CommandName, byte[] Parameters)
        {
            ManagementClass wmiClass = null;
            ManagementBaseObject inParams = null;

            try
            {
                
                // The four parameter bytes become one uint in the machine's byte order, so on a
                // little-endian machine {0x01, 0x02, 0x00, 0x00} gives 0x00000201. Fewer than four
                // bytes makes this throw, which ends in the catch and an empty reply.
                uint Cmd = BitConverter.ToUInt32(Parameters, 0);

                ConnectionOptions WMIConnection = new ConnectionOptions();
                ManagementScope WMIScope = new ManagementScope(@"root\WMI", WMIConnection);
                ManagementPath WMIpath = new ManagementPath("CISD_WMI");                
                wmiClass = new ManagementClass(WMIScope, WMIpath, null);

                // The input block comes from the class definition of the method named by
                // CommandName.
                inParams = wmiClass.Methods[CommandName].InParameters;
                inParams["Cmd"] = Cmd;

                // Only the first instance is invoked, because the return inside the loop ends the
                // call. The collection, the instance and the response are disposed on the way out.
                using (ManagementObjectCollection instances = wmiClass.GetInstances())
                {
                    foreach (var instance in instances)
                    {
                        using (ManagementObject wmi = (ManagementObject)instance)
                        using (ManagementBaseObject response = wmi.InvokeMethod(CommandName, inParams, null))
                        {
                            return ParseResults(response);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {                
                // Every failure is written to the Windows event log under the service name and
                // then falls through to the empty reply, so callers see only a failed status
                // check.
                EventLog eventLog = new EventLog { Source = Constants.SERVICE_NAME };
                eventLog.WriteEntry(e.ToString(), EventLogEntryType.Error);
            }
            finally
            {
                if (wmiClass != null)
                    wmiClass.Dispose();
                if (inParams != null)
                    inParams.Dispose();
            }

            // This is also reached when the class has no instances, since the loop then never
            // runs.
            return new byte[0];
        }

        private static byte[] ParseResults(ManagementBaseObject results)
        {
            // The reply bytes sit two levels down: the top-level Data property holds an embedded
            // object whose Bytes property is the byte array. A missing Data or Bytes property, or
            // a Bytes value of another type, gives an empty array.
            foreach (var x in results.Properties)
            {
                if (x.Name.Equals("Data"))
                {
                    foreach (var p in ((ManagementBaseObject)x.Value).Properties)
                    {
                        if (p.Name.Equals("Bytes"))
                        {
                            if (p.Value.GetType() == typeof(Byte[]))
                            {
                                return (Byte[])p.Value;
                            }
                            return new byte[0];

                        }
                    }
                    return new byte[0];
                }
            }
            return new byte[0];
        }
    }
}
