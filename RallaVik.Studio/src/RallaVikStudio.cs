/*
 * Static studio settings: name, help file and version constants, lazily created licensing features
 * for graphics and reports, and mapping of diagram objects to help pages. InitializeLicensing must
 * run before LicenseErrorOccurred or LicenseErrorText, since those read the feature fields
 * directly instead of going through the lazy properties.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

using Help = System.Windows.Forms.Help;

using RallaVik.Common;
using RallaVik.Graphics;

namespace RallaVik.Studio {
    public static class RallaVikStudio {

        public const int MaxRecentlyUsedFileCount = 12;
        public static string Name {
            get { return "RallaVik Studio"; }
        }

        #region Version and Build Info

        public static readonly string HelpFile = "studio.chm";
        public static readonly string SpecialNotes = string.Empty;
        public static readonly int StartYear = 2003;
        public static readonly string Version = "2.2.6";
        
        #endregion
        static StudioFeature graphicsFeature;
        static StudioFeature reportsFeature;
        /// <summary>
        /// Created on first access and then reused for the rest of the process.
        /// </summary>
        internal static StudioFeature Graphics {
            get {
                if(graphicsFeature == null) graphicsFeature = new StudioFeature("Graphics");
                return graphicsFeature;
            }
        }
        internal static StudioFeature Reports {
            get {
                if(reportsFeature == null) reportsFeature = new StudioFeature("Reports");
                return reportsFeature;
            }
        }

        internal static bool LicenseErrorOccurred {
            get { return graphicsFeature.LicenseErrorOccurred || reportsFeature.LicenseErrorOccurred; }
        }
        /// <summary>
        /// Builds one line per feature whose licensing failed, each prefixed with its feature name;
        /// the result is an empty string when neither failed.
        /// </summary>
        internal static string LicenseErrorText {
            get {
                StringWriter sw = new StringWriter();
                if(graphicsFeature.LicenseErrorOccurred) sw.WriteLine(graphicsFeature.FeatureName + ": " + graphicsFeature.LicenseErrorText);
                if(reportsFeature.LicenseErrorOccurred) sw.WriteLine(reportsFeature.FeatureName + ": " + reportsFeature.LicenseErrorText);
                return sw.ToString();
            }
        }

        #region Launch

        internal static void InitializeLicensing() {
            Graphics.Initialize<DgtModel>();
            Reports.Initialize<RallaVik.Reports.ReportTemplate>();
        }

        #endregion Launch
        #region IRallaVik.GetHelpTopic

        /// <summary>
        /// Objects implementing IDgtObject map to a page named after their DgtType: if
        /// SpacedTitleCase yields "Flow Chart", the topic is "FlowChart.htm". Any other context,
        /// including null, returns defaultTopic.
        /// </summary>
        public static string GetHelpTopic(object context, string defaultTopic) {
            string helpTopic = defaultTopic;

			// find an IDgtElement or IDgtModel implementation
			IDgtObject elt = context as IDgtObject;
            if(elt != null) {
				helpTopic = RallaVik.Common.StringTool.SpacedTitleCase(elt.DgtType);
				helpTopic = helpTopic.Replace(" ", string.Empty) + ".htm";
            }
            return helpTopic;
        }
        #endregion
    }
}
