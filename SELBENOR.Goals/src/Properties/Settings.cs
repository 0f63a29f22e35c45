/*
 * The user settings: the main window's position and size, which ShellWindow binds two-way and
 * saves when it closes.
 */
using System.Configuration;

namespace SELBENOR.Goals.Properties
{
    /// <summary>
    /// The program's user settings.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// The one instance of the settings.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// The window's top edge.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("100")]
        public double Top
        {
            get { return (double)this["Top"]; }
            set { this["Top"] = value; }
        }

        /// <summary>
        /// The window's left edge.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("100")]
        public double Left
        {
            get { return (double)this["Left"]; }
            set { this["Left"] = value; }
        }

        /// <summary>
        /// The window's width.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("800")]
        public double Width
        {
            get { return (double)this["Width"]; }
            set { this["Width"] = value; }
        }

        /// <summary>
        /// The window's height.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("600")]
        public double Height
        {
            get { return (double)this["Height"]; }
            set { this["Height"] = value; }
        }
    }
}
