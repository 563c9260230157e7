/*
 * Persists a form's bounds and window state, plus a map area, as XML through
 * DataContractSerializer. The constructor loads from the given file, or from
 * Personal\MapWindowSettings\MapWindowSettings.xml, and HasValue records whether that load
 * succeeded. Save copies the form's geometry and writes it to FileName, or to the default path
 * when FileName is empty. While the process is named devenv, both loading and saving are skipped.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using RaldaNo.Logger;

namespace RaldaNo.TelreVio
{
    [DataContract(Name = "MapWindowSettings")]
    public class MapWindowSettings
    {
        public const  string DEF_SETTINGS_FILENAME = "MapWindowSettings.xml";
        private static readonly ILogWrapper m_Log    = LogWrapperManager.GetLogWrapper(MethodBase.GetCurrentMethod().DeclaringType, null);
        /// <summary>
        /// Evaluated once, when the type is initialised.
        /// </summary>
        private readonly static Boolean m_DesignMode = Process.GetCurrentProcess().ProcessName == "devenv";
        public bool HasValue { get; }

        /// <summary>
        /// Stays empty when the default path is used, which makes Save fall back to that same
        /// default path.
        /// </summary>
        public string FileName { get; } = "";

        public MapWindowSettings(string filename=null)
        {
            // In this mode HasValue stays false and FileName stays empty.
            if (m_DesignMode)
            {
                return;
            }

            if (string.IsNullOrEmpty(filename))
            {
                HasValue = DeSerializeObject();
                return;
            }

            FileName = filename;
            HasValue = DeSerializeObject(filename);
        }

        /// <summary>
        /// Creates the folder if needed, and FileMode.Create truncates any existing file. Errors
        /// are only logged, so a failed save does not reach the caller.
        /// </summary>
        private void SerializeObject(string filename=null)
        {
            try
            {
                string dir;

                if (string.IsNullOrEmpty(filename))
                {
                    var directoryPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    dir = Path.Combine(directoryPath, "MapWindowSettings");
                    filename = Path.Combine(dir, DEF_SETTINGS_FILENAME);
                }
                else
                {
                    dir = Path.GetDirectoryName(filename);
                }

                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                using (var stream = new FileStream(filename, FileMode.Create))
                {
                    SerializeObject(stream);
                }
            }
            catch (Exception ex)
            {
                if (m_Log.IsErrorEnabled)
                {
                    m_Log.Error("Can not serialize Map Settings", ex);
                }
            }
        }

        /// <summary>
        /// Returns false when the file is missing. A FileNotFoundException raised between the
        /// existence check and the open is ignored, while other errors are logged.
        /// </summary>
        private bool DeSerializeObject(string filename=null)
        {
            if (string.IsNullOrEmpty(filename))
            {
                var directoryPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                filename = Path.Combine(directoryPath, "MapWindowSettings", DEF_SETTINGS_FILENAME);
            }

            if (!File.Exists(filename))
            {
                return false;
            }

            try
            {
                using (var stream = new FileStream(filename, FileMode.Open))
                {
                    return DeSerializeObject(stream);
                }
            }
            catch (FileNotFoundException)
            {
            }
            catch (Exception ex)
            {
                m_Log.Error("Can not deserialize Map Settings", ex);
            }

            return false;
        }

        public void SerializeObject(Stream stream)
        {
            var serializer = new DataContractSerializer(typeof(MapWindowSettings));
            serializer.WriteObject(stream, this);
        }

        /// <summary>
        /// Copies Bounds, WindowState and MapRect from the read object into this one, and returns
        /// false if the root is not a MapWindowSettings. DataContractSerializer builds that object
        /// without running constructors, so no nested load happens.
        /// </summary>
        public bool DeSerializeObject(Stream stream)
        {
            var serializer = new DataContractSerializer(typeof(MapWindowSettings));
            var obj = serializer.ReadObject(stream) as MapWindowSettings;

            if (obj != null)
            {
                Bounds   = obj.Bounds;
                WindowState = obj.WindowState;
                MapRect  = obj.MapRect;
                return true;
            }

            return false;
        }

        public void Save(Form form)
        {
            if (m_DesignMode)
            {
                return;
            }

            // When the form is minimised or maximised, RestoreBounds gives its normal-state
            // rectangle, so a reopened window gets a sensible normal size.
            Bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            WindowState = form.WindowState;
            SerializeObject(FileName);
        }

        private System.Drawing.Rectangle m_Bounds;

        /// <summary>
        /// Not a DataMember itself; it is stored through Location and Size, which read and write
        /// the parts of m_Bounds.
        /// </summary>
        public System.Drawing.Rectangle Bounds
        {
            get  { return m_Bounds; }
            set { m_Bounds = value; }
        }

        [DataMember(Order = 1)]
        public System.Drawing.Point Location
        {
            get  { return m_Bounds.Location; }
            // Writes into the field's struct directly, so the change is kept rather than lost on a
            // copy.
            set { m_Bounds.Location = value; }
        }

        [DataMember(Order = 2)]
        public System.Drawing.Size Size
        {
            get  { return m_Bounds.Size; }
            set { m_Bounds.Size = value; }
        }

        [DataMember(Order = 3)]
        public FormWindowState WindowState { get; set; }

        [DataMember(Order = 4)]
        public MapArea MapRect { get; set; }
    }
}
