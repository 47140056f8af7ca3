using System;

namespace JaldeMex.GatewayServiceTrayApplication.GUI.AboutBox
{
    /// <summary>
    /// Creates and initializes instances of AboutForm
    /// </summary>
    public class AboutFormManager
    {
        /// <summary>
        /// Gets the application icon.
        /// </summary>
        /// <returns></returns>
        public static System.Drawing.Icon GetApplicationIcon()
        {
            // Reads the "App" icon from the AboutForm resources. Each call goes through the
            // ResourceManager.
            return JaldeMex.GatewayServiceTrayApplication.GUI.AboutBox.AboutFormResource.App;
        }

        /// <summary>
        /// Creates an about box initialized with the given tool data.
        /// </summary>
        /// <param name="toolName">Tool name</param>
        /// <param name="applicationIcon">Tool icon</param>
        /// <param name="toolImage">Tool image</param>
        /// <returns></returns>
        public System.Windows.Forms.Form CreateAboutBoxForm(string toolName, System.Drawing.Icon applicationIcon, System.Drawing.Image toolImage)
        {
            // The caller owns the returned form and is responsible for showing and disposing it.
            AboutForm aboutBox = new AboutForm();

            // Initializing revision strings (coreVersion and informationalVersion)
            System.Version informationalVersion = new System.Version(1, 0);
            // Both versions are fixed at 1.0, so the title always shows "V1.0" and never the
            // development suffix.
            System.Version coreVersion = new System.Version(1, 0);
            aboutBox.InitData(toolName, coreVersion, informationalVersion, toolImage, applicationIcon);
            return aboutBox;
        }
    }
}
