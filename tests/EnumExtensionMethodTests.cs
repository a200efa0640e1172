/*
 * Checks that GetDescription gives a light's description text, and null for a number with no enum
 * member.
 */
using Infrastructure.Models;
using Xunit;

namespace LEDManager.Tests
{
    public class EnumExtensionMethodTests
    {
        [Fact]
        public void ALightGivesItsDescriptionAndAnUnnamedValueNull()
        {
            Assert.Equal("Front LED 2", WMI_LED_TYPE.FRONT_LED2.GetDescription());
            Assert.Null(((WMI_LED_TYPE)42).GetDescription());
        }
    }
}
