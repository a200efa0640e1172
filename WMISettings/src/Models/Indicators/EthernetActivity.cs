/*
 * Holds the Ethernet-activity indicator setting for one LED and writes it to the WMI wrapper as
 * separate control items rather than as one composite setting. The color goes out as three byte
 * writes, red, green and blue, and the Ethernet option as one byte. Initialize supplies the LED
 * and color type and, when the setting is already applied, reads the color and option back from
 * WMI. Enabling ApplySetting selects the indicator, writes both values and publishes
 * UpdateSettingEvent; the color option is always SINGLE_COLOR.
 */
using Infrastructure.Events;
using Infrastructure.Interfaces;
using Infrastructure.Models;
using Unity;
using Prism.Events;
using Prism.Logging;
using Prism.Mvvm;
using System;
using System.Windows.Media;
using WMISettings.Interfaces;
using WMISettings.Models.ControlItems;

namespace WMISettings.Models.Indicators
{
    public class EthernetActivity : BindableBase, IEthernetActivity
    {
        private IEventAggregator _aggregator;
        private ILoggerFacade _logger;
        private IWMIWrapper _wmi;

        private WMI_LED_TYPE _led = WMI_LED_TYPE.ERROR;
        private WMI_LED_COLOR_TYPE _colorType = WMI_LED_COLOR_TYPE.ERROR;
        private WMI_LED_INDICATOR_OPTION _indicator = WMI_LED_INDICATOR_OPTION.ETHERNET_INDICATOR;

        private bool _applySetting = false;
        /// <summary>
        /// Blue is also the value used when the stored color cannot be read back.
        /// </summary>
        private Color _color = Colors.Blue;
        private ETHERNET_OPTION _ethernetOption = ETHERNET_OPTION.LAN1_LAN2;

        public WMI_LED_TYPE LED
        {
            get { return _led; }
        }

        public WMI_LED_COLOR_TYPE ColorType
        {
            get { return _colorType; }
        }

        /// <summary>
        /// Fixed at SINGLE_COLOR with no setter, since this indicator takes only one color.
        /// </summary>
        public COLOR_OPTION ColorOption
        {
            get { return COLOR_OPTION.SINGLE_COLOR; }
        }

        public WMI_LED_INDICATOR_OPTION Indicator
        {
            get { return _indicator; }
        }

        public bool ApplySetting
        {
            get { return _applySetting; }
            set
            {
                // Switching to false only records the flag; no WMI call is made to remove the
                // indicator.
                SetProperty(ref _applySetting, value);

                if (ApplySetting)
                {
                    try
                    {
                        // On failure the error is logged and the return skips writing the color,
                        // the option and the event.
                        _wmi.SetIndicatorOption(_led, _indicator);
                    }
                    catch (Exception ex)
                    {
                        _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                        return;
                    }

                    // The color is written before the Ethernet option; each helper catches its own
                    // exceptions, so a failure in one still lets the other and the event run.
                    SetWMIColor();
                    SetWMIEthernetOption();
                    _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
                }
            }
        }

        public ETHERNET_OPTION EthernetOption
        {
            get { return _ethernetOption; }
            set
            {
                // A change is written to WMI while applied, but unlike the Color setter no
                // UpdateSettingEvent is published.
                SetProperty(ref _ethernetOption, value);

                // If the setting is being applied, update.
                if (ApplySetting)
                {
                    SetWMIEthernetOption();
                }
            }
        }

        public Color Color
        {
            get { return _color; }
            set
            {
                SetProperty(ref _color, value);

                // If the setting is being applied, update.
                if (ApplySetting)
                {
                    SetWMIColor();
                    _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
                }
            }
        }

        public EthernetActivity(IEventAggregator aggregator, IUnityContainer container, ILoggerFacade logger)
        {
            _logger = logger;

            try
            {
                _wmi = container.Resolve<IWMIWrapper>();
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }

            _aggregator = aggregator;
        }

        /// <summary>
        /// Fields are set directly with no change notification or WMI write; with currentSetting
        /// true the stored values are read back and the event is published.
        /// </summary>
        public void Initialize(WMI_LED_TYPE led, WMI_LED_COLOR_TYPE colorType, bool currentSetting)
        {
            _led = led;
            _colorType = colorType;
            _applySetting = currentSetting;

            if (_applySetting)
            {
                GetEthernetActivityControlItems();
                _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
            }
        }

        /// <summary>
        /// Assigns the field with no notification and no WMI write.
        /// </summary>
        public void InitializeColor(Color NewColor)
        {
            _color = NewColor;
        }

        private void GetEthernetActivityControlItems()
        {
            Color? color;

            try
            {
                // Reads the three color items; if that throws, the method returns early, so both
                // _color and _ethernetOption keep their earlier values.
                color = _wmi.GetColor(_led, _indicator, WMIEthernetControlItems.COLOR_RED, WMIEthernetControlItems.GREEN, WMIEthernetControlItems.BLUE);
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                return;
            }

            // When WMI has no color, blue is used.
            _color = color.HasValue ? color.Value : Colors.Blue;

            var option = _wmi.GetIndicatorControlItem(_led, _indicator, WMIEthernetControlItems.TYPE);
            // A missing item gives LAN1_LAN2; any value that is present is cast to the enum as it
            // is.
            _ethernetOption = (ETHERNET_OPTION)(option.HasValue ? option.Value : (int)ETHERNET_OPTION.LAN1_LAN2);
        }

        private void SetWMIEthernetOption()
        {
            try
            {
                // The enum is sent as a byte and read back as an int in
                // GetEthernetActivityControlItems.
                _wmi.SetIndicatorControlOption(_led, _indicator, WMIEthernetControlItems.TYPE, (byte)EthernetOption);
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        private void SetWMIColor()
        {
            // The components go out in the order red, green, blue; if one write throws, the later
            // ones are skipped and the earlier ones stay written. Example: a color of (255, 128,
            // 0) writes 255, 128 and 0.
            try
            {
                // Set the color.
                _wmi.SetIndicatorControlOption(_led, _indicator, WMIEthernetControlItems.COLOR_RED, Color.R);
                _wmi.SetIndicatorControlOption(_led, _indicator, WMIEthernetControlItems.GREEN, Color.G);
                _wmi.SetIndicatorControlOption(_led, _indicator, WMIEthernetControlItems.BLUE, Color.B);
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }
    }
}
