/*
 * Resolves and creates the application's folders on disk, writes log4net messages with an optional
 * error popup, and scales images down. Every folder helper except GetTemplatePath builds on
 * GetProductPath, which uses the configured DataPath setting or else an IxteVio folder under
 * CommonApplicationData. GetDataPath caches its result in a static field, while the other helpers
 * rebuild and re-check their folder on each call.
 */
using System;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security.AccessControl;
using log4net;

namespace IxteVio.BLL {
    public class Utility {
        private static string productPath;
        /// <summary>
        /// Cached result of GetDataPath; null until its first call.
        /// </summary>
        private static string dataPath;

        public static string GetProductPath() {
            string result;
            if (string.IsNullOrEmpty(Properties.Settings.Default.DataPath)) {
                result = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\IxteVio";
            }
            else {
                result = Properties.Settings.Default.DataPath;
            }
            
            // The Users rule is added only when this call creates the folder, so an existing
            // folder keeps its permissions; the inherit flags pass full control down to new files
            // and subfolders.
            if(!Directory.Exists(result)) {
                Directory.CreateDirectory(result);

                DirectoryInfo dInfo = new DirectoryInfo(result);
                DirectorySecurity dSecurity = dInfo.GetAccessControl();
                dSecurity.AddAccessRule(new FileSystemAccessRule("Users",
                    FileSystemRights.FullControl,
                    InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                    PropagationFlags.None,
                    AccessControlType.Allow));
                dInfo.SetAccessControl(dSecurity);
            }

            return result;
        }
        public static string GetDataPath() {
            if (dataPath == null) {
                Assembly a = Assembly.GetExecutingAssembly();
                Version v = a.GetName().Version;
                // Only major and minor version are used, so every 2.3.x build shares the same 2.3
                // subfolder.
                dataPath = GetProductPath() + "\\" + v.Major + "." + v.Minor;
                
                if (!Directory.Exists(dataPath)) {
                    Directory.CreateDirectory(dataPath);
                }
            }

            return dataPath;
        }
        public static string GetPicturePath(string itemNumber) {
            string tempPath = GetProductPath() + "\\Pictures";
            if (!Directory.Exists(tempPath)) {
                Directory.CreateDirectory(tempPath);
            }
            // Pictures are spread over subfolders named by the last character of the trimmed item
            // number, so " A1047 " maps to Pictures\7; an empty or all-blank number gives index -1
            // and throws.
            string index = itemNumber.Trim();
            tempPath = tempPath + "\\" + index[index.Length-1];
            if (!Directory.Exists(tempPath)) {
                Directory.CreateDirectory(tempPath);
            }
            return tempPath;
        }

        public static string GetTempPath() {
            string tempPath = GetProductPath() + "\\Temp";
            if (!Directory.Exists(tempPath)) {
                Directory.CreateDirectory(tempPath);
            }
            return tempPath;
        }
        public static string GetTemplatePath() {
            // Templates sit beside the executable, not under the product path.
            string tempPath = Application.StartupPath + "\\Templates";
            if (!Directory.Exists(tempPath)) {
                Directory.CreateDirectory(tempPath);
            }
            return tempPath;
        }

        public static void LogMessage(Type type, LogMessageSeverity sev, Exception ex, string msg, params object[] vars) {
            ILog _logger = log4net.LogManager.GetLogger(type);

            // msg is a composite format string, so literal braces in it must be doubled or Format
            // throws.
            string message = string.Format(msg, vars);

            switch (sev) {
                case LogMessageSeverity.Info:
                    _logger.Info(message, ex);
                    break;
                // Both error levels log the same way; only ErrorWithNotify also shows a message
                // box below.
                case LogMessageSeverity.ErrorLogOnly:
                case LogMessageSeverity.ErrorWithNotify:
                    _logger.Error(message, ex);
                    break;
                case LogMessageSeverity.Debug:
                    _logger.Debug(message, ex);
                    break;
            }

            if (sev == LogMessageSeverity.ErrorWithNotify) {
                // The exception text is added only to the popup, not to the logged message.
                if (ex != null)
                    message += "\n\n" + ex.Message;
                MessageBox.Show(message, "Application Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static Image ResizeImage(Image image, int width) {
            // Images no wider than the target come back as the same instance, so callers may get
            // either the input or a new bitmap.
            if (image.Width <= width) {
                return image;
            }
            // Multiplying before dividing keeps integer precision: 1600x1200 at width 400 gives
            // 1200*400/1600 = 300.
            int newHeight = image.Height * width / image.Width;

            Bitmap newImage = new Bitmap(width, newHeight);
            using (Graphics gr = Graphics.FromImage(newImage)) {
                gr.SmoothingMode = SmoothingMode.AntiAlias;
                gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
                gr.PixelOffsetMode = PixelOffsetMode.HighQuality;
                gr.DrawImage(image, new Rectangle(0, 0, width, newHeight));
            }

            return newImage;
        }
    }
}
