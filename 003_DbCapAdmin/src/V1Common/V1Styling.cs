/*
 * Applies a visual theme from a style folder chosen through the registry: defaults under the
 * common program files folder are overridden by machine-wide and then per-user registry values.
 * When both path and name are non-empty, an Infragistics style library and a VisualStyler skin are
 * loaded from that folder if their files exist. The skin is loaded only when a license object is
 * found in the named resource set. The folder's icon and logo paths are then stored in the
 * application settings.
 */
using System;
using Infragistics.Win.AppStyling;
using Microsoft.Win32;
using System.IO;
using SkinSoft.VisualStyler;
using System.Windows.Forms;
using System.Configuration;
using System.Resources;

namespace V1Common
{
    public class V1Styling
    {
        /// <summary>
        /// This function will attempt to find the name/contents of the registry and apply the styling to the 
        /// infragistics and visualstylers
        /// </summary>
        /// <param name="resourceName">This is the resourcename to apply it to the visualstyler</param>
        public static bool ApplyStyling(string resourceName, bool loadFavIcon)
        {
            // Creates the Styles key under the current user if absent.
            RegistryKey myKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Styles");
            myKey.Close();
            string stylePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
            stylePath = Path.Combine(stylePath, "ElviRa Shared\\Styles");
            string styleName = "Current";

            // Machine-wide values come first; GetValue is given the current value as its default,
            // so an absent name leaves that value unchanged.
            myKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\ElviRa\\Style");
            if (myKey != null)
            {
                stylePath = (string)myKey.GetValue("StylePath", stylePath);
                styleName = (string)myKey.GetValue("Style", styleName);
                myKey.Close();
            }

            // Read second, so per-user values win: machine Style "Blue" with no user Style keeps
            // styleName "Blue", giving the folder ...\Styles\Blue.
            myKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\ElviRa\\Style");
            if (myKey != null)
            {
                stylePath = (string)myKey.GetValue("StylePath", stylePath);
                styleName = (string)myKey.GetValue("Style", styleName);
                myKey.Close();
            }

            if (!string.IsNullOrEmpty(stylePath) && !string.IsNullOrEmpty(styleName))
            {
                stylePath = Path.Combine(stylePath, styleName);
                string visualsPath = Path.Combine(stylePath, "Controls.isl");
                string vsspath = Path.Combine(stylePath, "Forms.vssf");

                if (File.Exists(visualsPath))
                {
                    StyleManager.Load(visualsPath);
                }

                if (File.Exists(vsspath))
                {
                    VisualStyler vs = new VisualStyler();
                    ResourceManager res = new System.Resources.ResourceManager(resourceName, System.Reflection.Assembly.GetExecutingAssembly());
                    if (vs != null && res != null)
                    {
                        vs.License = (SkinSoft.VisualStyler.Licensing.VisualStylerLicense)res.GetObject("visualStyler1.License");
                        // The skin is loaded only when the resource set holds a license under that
                        // name.
                        if (vs.License != null)
                        {
                            vs.TargetControls = SkinSoft.VisualStyler.TargetControls.Forms | SkinSoft.VisualStyler.TargetControls.Controls;
                            vs.LoadVisualStyle(vsspath);
                        }
                    }
                }

                // Mono keeps the application settings read-only: the paths are then not recorded.
                try
                {
                if (loadFavIcon)
                {
                    ConfigurationManager.AppSettings.Set("ApplicationIcon", Path.Combine(stylePath, "favicon.ico"));
                }

                ConfigurationManager.AppSettings.Set("BranchLogo", Path.Combine(stylePath, "masterlogo.jpg"));
                }
                catch (NotSupportedException)
                {
                }
            }
            // Returns false on every path, even after styling was applied.
            return false;
        }
    }
}
