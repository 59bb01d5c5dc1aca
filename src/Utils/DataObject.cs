/*
 * Resolves clipboard format names and numeric ids through the ClipboardFormats enum, and keeps
 * payloads keyed by format name. DataFormats builds Format name/id pairs from either side, and
 * DataObject stores one object per format string in a Hashtable.
 */
using System;
using System.Collections;

namespace Alteno.Utils
{
	/// <summary>
	/// Summary description for DataFormats.
	/// </summary>
	public class DataFormats
	{
        /// <summary>
        /// Pairs a format name with its numeric id. Both values are set only by the constructor.
        /// </summary>
        public class Format
        {
            private int m_id;
            private string m_name;
            public Format(string name, int id)
            {
                m_name = name;
                m_id = id;
            }

            public string Name
            {
                get { return m_name; }
            }

            public int Id
            {
                get { return m_id; }
            }
        }
        /// <summary>
        /// Each field holds the enum member's name as text, so it matches the name that
        /// GetFormat(string) looks up.
        /// </summary>
        public static readonly string Bitmap = ClipboardFormats.Bitmap.ToString();
        public static readonly string Dib = ClipboardFormats.Dib.ToString();
        public static readonly string Dif = ClipboardFormats.Dif.ToString();
        public static readonly string OemText = ClipboardFormats.OemText.ToString();
        public static readonly string Palette = ClipboardFormats.Palette.ToString();
        public static readonly string PenData = ClipboardFormats.PenData.ToString();
        public static readonly string Riff = ClipboardFormats.Riff.ToString();
        public static readonly string SymbolicLink = ClipboardFormats.SymbolicLink.ToString();
        public static readonly string Text = ClipboardFormats.Text.ToString();
        public static readonly string Tiff = ClipboardFormats.Tiff.ToString();
        public static readonly string UnicodeText = ClipboardFormats.UnicodeText.ToString();
        public static readonly string WaveAudio = ClipboardFormats.WaveAudio.ToString();

		public static DataFormats.Format GetFormat(int id)
        {
            try
            {
                // Casting any int to the enum succeeds, so an id with no named member gets its
                // number as text for the name.
                return new DataFormats.Format(((ClipboardFormats)id).ToString(), id);
            }
            catch
            {
                return null;
            }
		}

        public static DataFormats.Format GetFormat(string format)
        {
            try
            {
                ClipboardFormats x = (ClipboardFormats)0;
                // Looks up a public static field of the enum by exact, case-sensitive name. An
                // unknown name makes GetField return null, so GetValue throws and control lands in
                // the catch below.
                int id = (int)x.GetType().GetField(format,
                    System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public).GetValue(x);
                return new DataFormats.Format(format, id);
            }
            catch
            {
                throw new Exception("Resolving Clipboard typue failed");
            }
        }
	}

    /// <summary>
    /// Summary description for DataObject.
    /// </summary>
    public class DataObject : IDataObject
    {
        private Hashtable m_data;

        public DataObject()
        {
            m_data = new Hashtable();
        }

        public DataObject(string format, object data) : this()
        {
            m_data.Add(format, data);
        }

        #region IDataObject Members

        public object GetData(string format)
        {
            try
            {
                // A missing format gives null from the Hashtable indexer, and a null format throws
                // and is also turned into null.
                return m_data[format];
            }
            catch
            {
                return null;
            }
            
        }

        public bool GetDataPresent(string format)
        {
            return m_data.ContainsKey(format);
            
        }

        public void SetData(string format, object data)
        {
            // Add rejects a format that is already present with an ArgumentException, so data for
            // a format cannot be replaced here.
            m_data.Add(format, data);
        }

        #endregion
    }

}
