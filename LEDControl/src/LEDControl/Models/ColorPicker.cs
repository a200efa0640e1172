using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Mvvm;
using LEDControl.Interfaces;
using Infrastructure.Events;
using Infrastructure.Libraries;

namespace LEDControl.Models
{
    /// <summary>
    /// ColorPicker.
    /// </summary>
    public class ColorPicker : BindableBase, IColorPicker
    {
        #region Fields
        private IEventAggregator _events;
        private ILoggerFacade _logger;
        private Color _colorPickerColor;
        private bool _enabled;
        private COLOR_PICKER_ID _id;
        /// <summary>
        /// Static, so all pickers share one ring image, and each construction reloads and replaces
        /// it.
        /// </summary>
        private static BitmapSource _colorRingSource;
        private double _colorPickerTopPosition = 0;
        private double _colorPickerLeftPosition = 0;
        private DelegateCommand<Object> _imageMouseDown;
        private Visibility _selectorVisibility;
        private LinearGradientBrush _sliderColor;
        private double _sliderValue;
        private Color _selectedColor;
        private Color _adjustedColor;
        private string _hexValue;
        #endregion // Fields

        #region Properties
        /// <summary>
        /// Handles the enabling and disabling of most controls. Doesn't apply to mouse hover.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set { SetProperty(ref _enabled, value); }
        }
        /// <summary>
        /// Handles mouse down on color picker DelegateCommands.
        /// </summary>
        public DelegateCommand<Object> ImageMouseDown { get { return _imageMouseDown; } }
        /// <summary>
        /// Image of color ring.
        /// </summary>
        public BitmapSource ColorRingSource { get { return _colorRingSource; } }
        /// <summary>
        /// Top position of color picker selector on Canvas.
        /// </summary>
        public double ColorPickerTopPosition
        {
            get { return _colorPickerTopPosition; }
            set { SetProperty(ref _colorPickerTopPosition, value); }
        }
        /// <summary>
        /// Left position of color picker selector on Canvas.
        /// </summary>
        public double ColorPickerLeftPosition
        {
            get { return _colorPickerLeftPosition; }
            set { SetProperty(ref _colorPickerLeftPosition, value); }
        }
        /// <summary>
        /// Visibility of selector on Canvas.
        /// </summary>
        public Visibility SelectorVisibility
        {
            get { return _selectorVisibility; }
            set { SetProperty(ref _selectorVisibility, value); }
        }
        /// <summary>
        /// Color of slider.
        /// </summary>
        public LinearGradientBrush SliderColor
        {
            get { return _sliderColor; }
            set { SetProperty(ref _sliderColor, value); }
        }
        /// <summary>
        /// Value of slider.
        /// </summary>
        public double SliderValue
        {
            get { return _sliderValue; }
            set
            {
                // The colour is recomputed from SelectedColor, not AdjustedColor, so repeated
                // slider moves do not compound. The UpdateColor call also publishes both change
                // events.
                SetProperty(ref _sliderValue, value);
                UpdateColor(AdjustColor(SelectedColor, SliderValue), false);
            }
        }
        /// <summary>
        /// Color selected before slider adjustment.
        /// </summary>
        public Color SelectedColor
        {
            get { return _selectedColor; }
            set { SetProperty(ref _selectedColor, value); }
        }
        /// <summary>
        /// Color to be updated.
        /// </summary>
        public Color AdjustedColor
        {
            get { return _adjustedColor; }
            set
            {
                // The textboxes refresh and ColorPickerColorChangeEvent is published on every set,
                // even when the value is unchanged.
                SetProperty(ref _adjustedColor, value);
                UpdateTextBoxes();
                _events.GetEvent<ColorPickerColorChangeEvent>().Publish(_id);
            }
        }
        /// <summary>
        /// Values of RGB textboxes updated with every keystroke.
        /// </summary>
        public string RedValue
        {
            get { return AdjustedColor.R.ToString(); }
            set
            {
                // Rejected input leaves the colour unchanged. UpdateTextBoxes then rewrites the
                // box from the current colour, which undoes the keystroke. Convert.ToByte throws
                // above 255, so this check must reject such values. The Green and Blue setters
                // follow the same rules.
                if (ColorConversion.ValidIntRGB(value))
                {
                    UpdateColor(Color.FromArgb(255, Convert.ToByte(int.Parse(value)), AdjustedColor.G, AdjustedColor.B), true);
                }

                UpdateTextBoxes();
                // Hidden because a typed colour no longer matches a point on the ring.
                SelectorVisibility = Visibility.Hidden;

            }
        }
        public string GreenValue
        {
            get { return AdjustedColor.G.ToString(); }
            set
            {
                if (ColorConversion.ValidIntRGB(value))
                {
                    UpdateColor(Color.FromArgb(255, AdjustedColor.R, Convert.ToByte(int.Parse(value)), AdjustedColor.B), true);
                }

                UpdateTextBoxes();
                SelectorVisibility = Visibility.Hidden;
            }
        }
        public string BlueValue
        {
            get { return AdjustedColor.B.ToString(); }
            set
            {
                if (ColorConversion.ValidIntRGB(value))
                {
                    UpdateColor(Color.FromArgb(255, AdjustedColor.R, AdjustedColor.G, Convert.ToByte(int.Parse(value))), true);
                }

                UpdateTextBoxes();
                SelectorVisibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Value of hex textbox with every valid keystroke.
        /// </summary>
        public string HexValue
        {
            get { return _hexValue; }
            set
            {
                // Seven characters is a complete entry: '#' plus six digits. Shorter values are
                // kept as partial text without changing the colour.
                if (value.Length == 7)
                {
                    if (!ColorConversion.ValidHexChars(value))
                    {
                        // Returns before the selector is hidden, so the box and the selector both
                        // stay as they were.
                        return;
                    }
                    if (ColorConversion.ValidHexRGB(value))
                    {
                        UpdateColor(ColorConversion.ColorFromHexString(value), true);
                        // The box is rewritten from the resulting colour, so the stored text is
                        // the formatted form of what was applied.
                        SetProperty(ref _hexValue, ColorConversion.HexStringFromColor(AdjustedColor));
                    }
                    else
                    {
                        UpdateTextBoxes();
                    }
                }
                else if (value.Length > 7)
                {
                    // Overlong input is discarded by rewriting the box with the current colour.
                    UpdateTextBoxes();
                }
                else if (ColorConversion.ValidHexChars(value))
                {
                    // A partial entry gets a leading '#', so typing "FF" stores "#FF".
                    string SetVal = (value.Length >= 1 && value[0] != '#') ? "#" + value : value;
                    SetProperty(ref _hexValue, SetVal);
                }

                SelectorVisibility = Visibility.Hidden;
            }
        }
        #endregion // Properties

        /// <summary>
        /// Constructor. Initializes all needed fields.
        /// </summary>
        /// <param name="events">Pub/sub event broker.</param>
        /// <param name="logger">Handles logging.</param>
        public ColorPicker(IEventAggregator events, ILoggerFacade logger)
        {
            _enabled = true;
            this._events = events;
            this._logger = logger;

            _events.GetEvent<DisableAllEvent>().Subscribe(DisableControl);
            _events.GetEvent<LoadingEvent>().Subscribe(DisableControl);

            _imageMouseDown = new DelegateCommand<object>(OnImageMouseDown);
            _colorRingSource = new BitmapImage(new Uri("pack://application:,,,/LEDControl;component/Assets/colorbar2.png"));
        }
        /// <summary>
        /// Used to initialize ColorPicker components.
        /// </summary>
        /// <param name="ID">ID of ColorPicker.</param>
        /// <param name="Color">Initial color.</param>
        public void Initialize(COLOR_PICKER_ID ID, Color Color)
        {
            _id = ID;
            SetColor(Color);
            _hexValue = ColorConversion.HexStringFromColor(AdjustedColor);
        }
        /// <summary>
        /// Changes color picker default slider value, value adjustment and color.
        /// </summary>
        /// <param name="NewColor">New color to be implemented.</param>
        public void SetColor(Color NewColor)
        {
            // The selector is hidden only when the colour actually changes.
            if (NewColor != _colorPickerColor)
            {
                SelectorVisibility = Visibility.Hidden;
            }
            _colorPickerColor = NewColor;
            // Backing fields are written directly so no setter runs. SetColor therefore publishes
            // neither ColorPickerColorChangeEvent nor ColorChangeEvent, and the notifications
            // below are raised by hand instead.
            _adjustedColor = _colorPickerColor;
            _selectedColor = AdjustedColor;
            _sliderValue = 255;
            // Must run after _selectedColor is set, because the gradient reads SelectedColor.
            CreateAlphaLinearBrush();
            _hexValue = ColorConversion.HexStringFromColor(AdjustedColor);
            RaisePropertyChanged("AdjustedColor");
            RaisePropertyChanged("SelectedColor");
            RaisePropertyChanged("SliderValue");
            RaisePropertyChanged("RedValue");
            RaisePropertyChanged("GreenValue");
            RaisePropertyChanged("BlueValue");
            RaisePropertyChanged("HexValue");
        }
        /// <summary>
        /// Handles enabling and disabling of controls on published events.
        /// </summary>
        /// <param name="disable">True to disable, false to enable.</param>
        private void DisableControl(bool disable)
        {
            Enabled = !disable;
        }
        /// <summary>
        /// Used to update textboxes with newly selected color.
        /// </summary>
        private void UpdateTextBoxes()
        {
            RaisePropertyChanged("RedValue");
            RaisePropertyChanged("GreenValue");
            RaisePropertyChanged("BlueValue");
            // Written to the field so the HexValue setter's parsing is bypassed.
            _hexValue = ColorConversion.HexStringFromColor(AdjustedColor);
            RaisePropertyChanged("HexValue");
        }
        /// <summary>
        /// Primary function of color picker. Takes the color clicked on the color ring and adjusts it by the slider value.
        /// </summary>
        /// <param name="canvas">The canvas with the color ring souce attached.</param>
        private void OnImageMouseDown(Object canvas)
        {
            try
            {
                // Must use for XAML as sender returns as Object on this call
                Canvas c = (Canvas)canvas;

                Point XY = Mouse.GetPosition(c);

                // Point under the mouse is used to find the color value of the image.
                Int32Rect pixel = new Int32Rect()
                {
                    X = (int)XY.X,
                    Y = (int)XY.Y,
                    Height = 1,
                    Width = 1
                };
                // Canvas coordinates are used directly as ring image pixel coordinates, truncated
                // to whole pixels. A point outside the image makes this throw; the outer catch
                // logs it, and nothing changes.
                CroppedBitmap pixelSource = new CroppedBitmap(ColorRingSource, pixel);
                // One pixel of four bytes, matching the stride of 4 below.
                byte[] pixelBytes = new byte[4];

                try
                {
                    // If the copy fails, the bytes stay zero and black is picked.
                    pixelSource.CopyPixels(pixelBytes, 4, 0);
                }
                catch(Exception ex)
                {
                    _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                }

                // An offset is used to help line up cursor on color ring.
                ColorPickerLeftPosition = Mouse.GetPosition(c).X - 3;
                ColorPickerTopPosition = Mouse.GetPosition(c).Y - 3;
                SelectorVisibility = Visibility.Visible;

                // Bytes are read in blue, green, red order, and alpha is forced to 255.
                _colorPickerColor = Color.FromArgb(255, pixelBytes[2], pixelBytes[1], pixelBytes[0]);              
                Color RingColor = _colorPickerColor;
                Color PickedColor = AdjustColor(_colorPickerColor, SliderValue);
                // This also overwrites _colorPickerColor with the adjusted colour.
                UpdateColor(PickedColor, false);

                // The unadjusted ring colour is kept, so later slider moves start from it.
                SelectedColor = RingColor;

                // Rebuilt after SelectedColor has changed, since the gradient's middle stop uses
                // it.
                CreateAlphaLinearBrush();
            }
            catch(Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }
        /// <summary>
        /// Updates slider color.
        /// </summary>
        private void CreateAlphaLinearBrush()
        {
            GradientStopCollection gsc = new GradientStopCollection();

            // The gradient runs white at offset 0, the selected colour at 0.5 and black at 1.
            // Start (1,1) and end (0,0) put white at the bottom right.
            gsc.Add(new GradientStop(Colors.White, 0));
            gsc.Add(new GradientStop(Color.FromArgb(255, SelectedColor.R, SelectedColor.G, SelectedColor.B), .5));
            gsc.Add(new GradientStop(Colors.Black, 1));

            SliderColor = new LinearGradientBrush(gsc, new Point(1, 1), new Point(0, 0));
        }
        /// <summary>
        /// Uses intensity value from ColorConversion method to adjust new color.
        /// </summary>
        /// <param name="OldColor">Color that needs to be adjusted.</param>
        /// <param name="Intensity">Adjustment amount.</param>
        private Color AdjustColor(Color OldColor, double Intensity)
        {
            int Red = ColorConversion.AdjustIntensity(OldColor.R, Intensity);
            int Green = ColorConversion.AdjustIntensity(OldColor.G, Intensity);
            int Blue = ColorConversion.AdjustIntensity(OldColor.B, Intensity);

            // Byte casts keep only the low 8 bits, so AdjustIntensity must return values from 0 to
            // 255; 256 would become 0.
            return Color.FromArgb(255, (byte)Red, (byte)Green, (byte)Blue);
        }
        /// <summary>
        /// Applies a new color. A color from a textbox also becomes the selected color and resets the slider.
        /// The new color is then published.
        /// </summary>
        /// <param name="NewColor">Color picked.</param>
        /// <param name="FromTextBox">True if color is inherited from a textbox.</param>
        private void UpdateColor(Color NewColor, bool FromTextBox)
        {
            _colorPickerColor = NewColor;
            // The setter publishes ColorPickerColorChangeEvent first. ColorChangeEvent follows at
            // the end of this method.
            AdjustedColor = _colorPickerColor;

            if (FromTextBox)
            {
                // Fields are set directly so the SliderValue setter does not recompute and publish
                // again. Typed colours become the new base at full slider value.
                _selectedColor = AdjustedColor;
                _sliderValue = 255;
                RaisePropertyChanged("SliderValue");
            }

            // Must follow the _selectedColor update above, because the gradient reads it.
            CreateAlphaLinearBrush();
            
            _events.GetEvent<ColorChangeEvent>().Publish(_colorPickerColor);
        }
    }
}
