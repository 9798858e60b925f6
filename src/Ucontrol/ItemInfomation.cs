/*
 * Holds the state of one file in a conversion list: its source and output paths, progress, status,
 * error flag, target format and saved page range. PersentValue and Status keep each other in step,
 * because reaching 100 percent marks the item Done and setting Done forces progress to 100. Every
 * real status change raises the StatusChanged flag for a caller to read and reset. The display
 * name and both file kinds are worked out again on each read from the two paths, with
 * GetFileExtension mapping an extension to a FileTypeDefine value.
 */
using System;
using System.Windows.Forms;

namespace PDFConvert.WinForm.Ucontrol
{
	public class ItemInfomation
	{
		private string m_ConvertFormat;

		private StatusType m_Status;

		private int m_PersentValue;

		private string m_PersentStr;

		private bool m_HasError;

		private string m_pageRange;

		public string FileFullPath
		{
			get;
			set;
		}

		public string FileFullConvertPath
		{
			get;
			set;
		}

		public string FileName
		{
			get
			{
				return System.IO.Path.GetFileName(this.FileFullPath);
			}
		}

		public string ConvertFileName
		{
			get
			{
				return System.IO.Path.GetFileName(this.FileFullConvertPath);
			}
		}

		/// <summary>
		/// Shows the output file name only once the item is Done and has no error; an item that has
		/// an error or is unfinished shows the source name.
		/// </summary>
		public string DisplayFileName
		{
			get
			{
				if (!this.HasError)
				{
					return (this.Status == StatusType.Done) ? this.ConvertFileName : this.FileName;
				}
				return this.FileName;
			}
		}

		/// <summary>
		/// Clamps the value into 0..100, and any value of 100 or more also sets Status to Done; for
		/// example, 130 stores 100 and marks the item Done.
		/// </summary>
		public int PersentValue
		{
			get
			{
				return this.m_PersentValue;
			}
			set
			{
				this.m_PersentValue = value;
				if (this.m_PersentValue >= 100)
				{
					this.m_PersentValue = 100;
					this.Status = StatusType.Done;
				}
				if (this.m_PersentValue < 0)
				{
					this.m_PersentValue = 0;
				}
			}
		}

		public string PersentStr
		{
			get
			{
				return this.m_PersentStr;
			}
			set
			{
				this.m_PersentStr = value;
			}
		}

		public string ConvertFormat
		{
			get
			{
				return this.m_ConvertFormat;
			}
			set
			{
				this.m_ConvertFormat = value;
			}
		}

		public StatusType Status
		{
			get
			{
				return this.m_Status;
			}
			set
			{
				// StatusChanged is raised only on an actual change, so assigning the same status
				// again leaves the flag as it was.
				if (this.Status != value)
				{
					this.m_Status = value;
					this.StatusChanged = true;
				}
				// Writes the field directly rather than through PersentValue, so the two setters
				// do not call each other.
				if (value == StatusType.Done)
				{
					this.m_PersentValue = 100;
				}
			}
		}

		public bool HasError
		{
			get
			{
				return this.m_HasError;
			}
			set
			{
				this.m_HasError = value;
			}
		}

		public FileTypeDefine FileType
		{
			get
			{
				return this.GetFileExtension(this.FileFullPath);
			}
		}

		public FileTypeDefine ConvertType
		{
			get
			{
				return this.GetFileExtension(this.FileFullConvertPath);
			}
		}

		public bool StatusChanged
		{
			get;
			set;
		}

		public object EditBox
		{
			get;
			private set;
		}

		public ItemInfomation(string fileFullPath)
		{
			this.m_ConvertFormat = "";
			this.m_PersentStr = "";
			this.m_HasError = false;
			this.m_pageRange = "";
			this.FileFullPath = fileFullPath;
			this.PersentValue = 0;
			this.Status = StatusType.Ready;
			// Set explicitly because the Status assignment above raises the flag only if Ready
			// differs from the field's default value.
			this.StatusChanged = true;
		}

		public string pageRangeSave
		{
			get
			{
				return m_pageRange;
			}
			set
			{
				this.m_pageRange = value;
			}
		}

		/// <summary>
		/// Null or empty paths, paths without an extension, and extensions not listed all give
		/// UnKnow. Matching ignores case, so "scan.JPG" yields "JPG", then "jpg", then Image.
		/// </summary>
		public FileTypeDefine GetFileExtension(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return FileTypeDefine.UnKnow;
			}
			string text = System.IO.Path.GetExtension(path);
			text = text.Replace(".", string.Empty);
			switch (text.ToLower())
			{
				case "mobi":
					return FileTypeDefine.MOBI;
				case "xls":
					return FileTypeDefine.Excel;
				case "doc":
					return FileTypeDefine.WORD;
				case "ppt":
					return FileTypeDefine.PPT;
				case "jpg":
				case "tiff":
				case "tif":
				case "png":
				case "bmp":
				case "emf":
				case "gif":
				case "ico":
				case "jpe":
				case "jpeg":
					return FileTypeDefine.Image;
				case "pdf":
					return FileTypeDefine.PDF;
				case "txt":
					return FileTypeDefine.TXT;
				case "epub":
					return FileTypeDefine.EPUB;
				case "htm":
					return FileTypeDefine.HTML;
				default:
					return FileTypeDefine.UnKnow;
			}
		}
	}
}
