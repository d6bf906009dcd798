/*
 * Configures the floating booking button for a product key, separately for desktop and mobile.
 * Settings cover button type, rotation, position, width, height, diameter, border radius, margins
 * and a full inline CSS style string, plus shared colors, text, font size and font family. Every
 * default applies to new objects and to JSON that omits the field. The prebuilt style strings
 * repeat values also held in separate fields, such as the 22px font size, bottom-right placement
 * and 80px diameter. Nothing in this class keeps the two in step.
 */
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Godseye.Models.OnlineBooking
{
    public class OnlineBookingWidgetTheme
    {
        [JsonProperty("onlineBookingWidgetThemeId")]
        [Key]
        public Guid? OnlineBookingWidgetThemeId { get; set; }

        [Required]
        [JsonProperty("onlineBookingProductKey")]
        public Guid? OnlineBookingProductKey { get; set; }

        [Required]
        [JsonProperty("desktopButtonType")]
        public ButtonType DesktopButtonType { get; set; }

        [Required]
        [JsonProperty("mobileButtonType")]
        public ButtonType MobileButtonType { get; set; }

        [Required]
        [JsonProperty("textStyle")]
        public ButtonTextStyle TextStyle { get; set; }

        /// <summary>
        /// The border radius is a free-form string; no unit or format is enforced here.
        /// </summary>
        [JsonProperty("desktopBorderRadius")]
        public string DesktopBorderRadius { get; set; }

        [JsonProperty("mobileBorderRadius")]
        public string MobileBorderRadius { get; set; }

        [Required]
        [JsonProperty("desktopButtonRotation")]
        public ButtonRotation DesktopButtonRotation { get; set; }

        [Required]
        [JsonProperty("mobileButtonRotation")]
        public ButtonRotation MobileButtonRotation { get; set; }

        //Desktop
        [Required]
        [JsonProperty("desktopWidth")]
        public double DesktopWidth { get; set; } = 40;

        /// <summary>
        /// By default the button is 40 wide and 100 high, while the separate diameter default is
        /// 80.
        /// </summary>
        [Required]
        [JsonProperty("desktopHeight")]
        public double DesktopHeight { get; set; } = 100;

        [Required]
        [JsonProperty("desktopDiameter")]
        public double DesktopDiameter { get; set; } = 80;

        [Required]
        [JsonProperty("desktopButtonPosition")]
        public ButtonPosition DesktopButtonPosition { get; set; } = ButtonPosition.BottomRight;

        //Mobile
        [Required]
        [JsonProperty("mobileButtonPosition")]
        public ButtonPosition MobileButtonPosition { get; set; } = ButtonPosition.BottomRight;

        [Required]
        [JsonProperty("mobileWidth")]
        public double MobileWidth { get; set; } = 40;

        [Required]
        [JsonProperty("mobileHeight")]
        public double MobileHeight { get; set; } = 100;

        [Required]
        [JsonProperty("mobileDiameter")]
        public double MobileDiameter { get; set; } = 80;

        /// <summary>
        /// The color defaults are integer literals cast to long. They are stored as numbers, not as
        /// the hex text used inside the style strings.
        /// </summary>
        [Required]
        [JsonProperty("buttonColor")]
        public long ButtonColor { get; set; } = (long)4294928068;

        [Required]
        [JsonProperty("buttonTextColor")]
        public long ButtonTextColor { get; set; } = (long)4294309365;

        [Required]
        [JsonProperty("buttonText")]
        public string ButtonText { get; set; } = "Book";

        /// <summary>
        /// The style string ends with height and width of 80px and border-radius 40px, half the
        /// size, which CSS renders as a circle. Its font-family is Arial, even though FontFamily
        /// defaults to Comfortaa.
        /// </summary>
        [Required]
        [JsonProperty("desktopHtmlStyle")]
        public string DesktopHtmlStyle { get; set; } = "position:absolute;z-index: 9999;cursor: pointer;font-family: Arial;" +
            "font-size: 22px;bottom:0;right:0;padding: 0px;margin: 0px 10px 8px 0px;color: #ffffff;background-color: #ff66c4;" +
            "border: none;height: 80px;width: 80px;border-radius: 40px;";

        [Required]
        [JsonProperty("mobileHtmlStyle")]
        public string MobileHtmlStyle { get; set; } = "position:absolute;z-index: 9999;cursor: pointer;font-family: Arial;" +
            "font-size: 22px;bottom:0;right:0;padding: 0px;margin: 0px 10px 8px 0px;color: #ffffff;background-color: #ff66c4;" +
            "border: none;height: 80px;width: 80px;border-radius: 40px;";

        /// <summary>
        /// The margin is a four-number array kept as text; it is not parsed or checked here, and it
        /// defaults to all zeros.
        /// </summary>
        [Required]
        [JsonProperty("desktopMargin")]
        public string DesktopMargin { get; set; } = "[0,0,0,0]";

        [Required]
        [JsonProperty("mobileMargin")]
        public string MobileMargin { get; set; } = "[0,0,0,0]";

        /// <summary>
        /// FontSize matches the 22px in the default style strings only as long as both stay
        /// unchanged.
        /// </summary>
        [Required]
        [JsonProperty("fontSize")]
        public int FontSize { get; set; } = 22;

        [Required]
        [JsonProperty("fontFamily")]
        public string FontFamily { get; set; } = "Comfortaa";
    }
}
