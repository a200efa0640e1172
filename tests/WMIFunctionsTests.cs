/*
 * Tests WMIFunctions by handing it a fake WMI call that records every function name and argument
 * block and returns a fixed reply, so no firmware is touched. The tests fix the four-byte argument
 * block each wrapper sends, the rule that byte 0 of a reply is a status that must be zero, and
 * where each result is read from.
 */
using System.Collections.Generic;
using Infrastructure.Models;
using Xunit;

namespace LEDManager.Tests
{
    public class WMIFunctionsTests
    {
        /// <summary>
        /// Calls in the order they were made; xUnit makes a new class instance for each test, so
        /// the list starts empty in each one.
        /// </summary>
        private readonly List<(string Name, byte[] Args)> _calls = new List<(string, byte[])>();

        private WMIFunctions.WMICallDelegate Reply(params byte[] reply)
        {
            // Every call through this delegate gets back the same reply array.
            return (name, args) => { _calls.Add((name, args)); return reply; };
        }

        [Fact]
        public void EachCallSendsItsFunctionNameAndArgumentBlock()
        {
            WMIFunctions.SetIndicatorOption(WMI_LED_TYPE.SKULL, WMI_LED_INDICATOR_OPTION.WIFI_INDICATOR, Reply(0));
            WMIFunctions.SetIndicatorControlOption(WMI_LED_TYPE.FRONT_LED2, WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR, 3, 200, Reply(0));
            WMIFunctions.GetLEDTypes(Reply(0));
            WMIFunctions.QueryLEDColorType(WMI_LED_TYPE.EYES, Reply(0));
            WMIFunctions.GetIndicatorOption(WMI_LED_TYPE.FRONT_LED1, Reply(0));
            WMIFunctions.GetIndicatorControlItem(WMI_LED_TYPE.FRONT_LED3, WMI_LED_INDICATOR_OPTION.POWER_STATE_INDICATOR, 5, Reply(0));
            WMIFunctions.SaveBIOSDefaults(Reply(0));

            // The item and value given to SetIndicatorControlOption, 3 and 200, appear as its last
            // two bytes, and GetIndicatorControlItem's item 5 as its last byte; GetLEDTypes and
            // QueryLEDColorType share QueryLed and differ in the first byte, 0 or 1.
            Assert.Equal(new (string, byte[])[]
            {
                ("SetIndicatorOptionLedType", new byte[] { 2, 3, 0, 0 }),
                ("SetValueIndicatorOptionLedType", new byte[] { 5, 4, 3, 200 }),
                ("QueryLed", new byte[] { 0, 0, 0, 0 }),
                ("QueryLed", new byte[] { 1, 3, 0, 0 }),
                ("NewGetLedStatus", new byte[] { 0, 4, 0, 0 }),
                ("NewGetLedStatus", new byte[] { 1, 6, 0, 5 }),
                ("AppNotify", new byte[] { 1, 0, 0, 0 }),
            }, _calls);
        }

        [Fact]
        public void AGoodReplyIsReadFromByteOne()
        {
            // A reply of a single zero byte is enough for the setters; the getters read byte 1, so
            // a reply of 0, 77 gives 77.
            Assert.True(WMIFunctions.SetIndicatorOption(WMI_LED_TYPE.EYES, WMI_LED_INDICATOR_OPTION.DISABLE, Reply(0)));
            Assert.True(WMIFunctions.SetIndicatorControlOption(WMI_LED_TYPE.EYES, WMI_LED_INDICATOR_OPTION.DISABLE, 0, 0, Reply(0)));
            Assert.Equal(WMI_LED_INDICATOR_OPTION.HDD_ACTIVITY_INDICATOR, WMIFunctions.GetIndicatorOption(WMI_LED_TYPE.EYES, Reply(0, 1)));
            Assert.Equal((byte)77, WMIFunctions.GetIndicatorControlItem(WMI_LED_TYPE.EYES, WMI_LED_INDICATOR_OPTION.DISABLE, 0, Reply(0, 77)));
            Assert.Equal((byte)2, WMIFunctions.QueryLEDColorType(WMI_LED_TYPE.EYES, Reply(0, 2)));
            Assert.Equal((byte)9, WMIFunctions.SaveBIOSDefaults(Reply(0, 9)));
        }

        [Fact]
        public void AnErrorStatusOrAShortReplyFails()
        {
            // A nonzero status or an empty reply makes the setters return false and GetLEDTypes an
            // empty array.
            foreach (var reply in new[] { new byte[] { 0xE4, 1, 1, 1 }, new byte[0] })
            {
                Assert.False(WMIFunctions.SetIndicatorOption(WMI_LED_TYPE.EYES, WMI_LED_INDICATOR_OPTION.DISABLE, Reply(reply)));
                Assert.False(WMIFunctions.SetIndicatorControlOption(WMI_LED_TYPE.EYES, WMI_LED_INDICATOR_OPTION.DISABLE, 0, 0, Reply(reply)));
                Assert.Empty(WMIFunctions.GetLEDTypes(Reply(reply)));
            }
            // The getters return null on a nonzero status and also on a reply that has no byte 1.
            foreach (var reply in new[] { new byte[] { 0xE1, 1 }, new byte[] { 0 } })
            {
                Assert.Null(WMIFunctions.GetIndicatorOption(WMI_LED_TYPE.EYES, Reply(reply)));
                Assert.Null(WMIFunctions.GetIndicatorControlItem(WMI_LED_TYPE.EYES, WMI_LED_INDICATOR_OPTION.DISABLE, 0, Reply(reply)));
                Assert.Null(WMIFunctions.QueryLEDColorType(WMI_LED_TYPE.EYES, Reply(reply)));
                Assert.Null(WMIFunctions.SaveBIOSDefaults(Reply(reply)));
            }
            // A good status followed by fewer than three mask bytes (two here) also gives an empty
            // array.
            Assert.Empty(WMIFunctions.GetLEDTypes(Reply(0, 0x7D, 0)));
        }

        [Fact]
        public void GetLEDTypesReturnsTheThreeMaskBytes()
        {
            // The three bytes after the status are returned, and anything past them is dropped.
            Assert.Equal(new byte[] { 0x7D, 0x01, 0x80 }, WMIFunctions.GetLEDTypes(Reply(0, 0x7D, 0x01, 0x80, 0xFF)));
        }

        [Fact]
        public void AColorTypeAboveTwoIsUnknown()
        {
            // A good status with type 3 still gives null, while type 2 is accepted in the test
            // above.
            Assert.Null(WMIFunctions.QueryLEDColorType(WMI_LED_TYPE.EYES, Reply(0, 3)));
        }
    }
}
