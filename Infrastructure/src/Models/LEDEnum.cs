/*
 * Enumerations for LED setup: color hardware types, indicator sources, power states, Ethernet port
 * choices, LED slots whose display text comes from Description attributes, color modes and
 * intensity levels.
 */
using System.ComponentModel;

namespace Infrastructure.Models
{

	public enum WMI_LED_DUAL_COLOR_VALUE
	{
		BLUE,
		WHITE_AMBER
	}

	public enum WMI_LED_COLOR_TYPE
	{
		DUAL_BLUE_AMBER,
		DUAL_BLUE_WHITE,
		RGB,
		ERROR,
	}

	public enum WMI_LED_INDICATOR_OPTION
	{
		POWER_STATE_INDICATOR,
		HDD_ACTIVITY_INDICATOR,
		ETHERNET_INDICATOR,
		WIFI_INDICATOR,
		SOFTWARE_INDICATOR,
		POWER_LIMIT_INDICATOR,
		DISABLE,
		SOFTWARE_INDICATOR_CPU,
		ERROR,
	}

	public enum POWER_STATE
	{
		/// <summary>
		/// Numbering starts at 1, so default(POWER_STATE), which is 0, matches no named member.
		/// </summary>
		S0 = 1,
		S3 = 2,
		READY_MODE = 3,
		S5 = 4,
	}

	public enum ETHERNET_OPTION
	{
		LAN1,
		LAN2,
		LAN1_LAN2
	}

	public enum WMI_LED_TYPE
	{
		//Global LED Slot Types
		[Description("Power Button")]
		POWER_BUTTON,
		[Description("HDD")]
		HDD,
		[Description("Skull \t \t")]
		SKULL,
		[Description("Eyes")]
		EYES,
		[Description("Front LED 1")]
		FRONT_LED1,
		[Description("Front LED 2")]
		FRONT_LED2,
		[Description("Front LED 3")]
		FRONT_LED3,
		ERROR
	}

	public enum COLOR_OPTION
	{
		GREEN_RED,
		SINGLE_COLOR,
		DISABLE,
		BLUE_RED
	}
	public enum COLOR_INTENSITY
	{
		UNSET,
		ERROR,
		BLUE_10,
		/// <summary>
		/// BLUE_10 is implicitly 2, so this explicit 3 keeps the sequence; YELLOW_50 through
		/// RED_100 follow as 4, 5 and 6.
		/// </summary>
		GREEN_30 = 3,
		YELLOW_50,
		ORANGE_75,
		RED_100
	}
	
}
