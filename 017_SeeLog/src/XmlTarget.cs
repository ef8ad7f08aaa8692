/*
 * NLog target that keeps each log file as a well-formed XML document with a LOG_FILE root. Write
 * opens the file, first switching to a new name when the size or age limit is reached, writes the
 * header if the file is empty, then overwrites the closing root tag with the new INFO element
 * followed by the tag again. A reader-writer lock held in write mode serialises writes within one
 * instance, and an optional retry loop covers the file being held elsewhere.
 */
using System;
using System.Security;
using System.IO;
using System.Text;
using System.Threading;

using NLog;
using NLog.Targets;

namespace SeeLog
{
	[Target("XmlTarget")]
	sealed class XmlTarget : TargetWithLayout
	{
		const string AttrPatternUser = "\" USER=\"";
		const string AttrPatternSession = "\" SESSION=\"";
		const string AttrPatternModule = "\" MODULE=\"";
		const string AttrPatternDescription = "\" DESCRIPTION=\"";
		const string AttrPatternLocation = " LOCATION=\"";
		const string NodePatternStart = "<INFO LEVEL=\"{0}\" DATE=\"{1}\" TIME=\"{2}";
		const string NodePatternEnd = "]]>\n</INFO>\n";
		const string CDataBegin = ">\n<![CDATA[";
		const string EmptyPattern = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>\n<LOG_FILE VERSION=\"1.0\" HOST_NAME=\"{0}\" APPLICATION_NAME=\"{1}\" APPLICATION_VERSION=\"{2}\" CREATION_DATE=\"{3}\" CREATION_TIME=\"{4}\">\n</LOG_FILE>";

		const string EndPattern = "</LOG_FILE>";

		ReaderWriterLockSlim fileLock = new ReaderWriterLockSlim();
		/// <summary>
		/// Suffix number for rotated files; it grows with each rotation for the life of the
		/// instance.
		/// </summary>
		int counter = 0;

		public XmlTarget()
		{
		}

		public string ApplicationName
		{
			get;
			set;
		}

		public string ApplicationVersion
		{
			get;
			set;
		}

		public string Path
		{
			get;
			set;
		}

		public bool ConcurrentWrites
		{
			get;
			set;
		}

		public int ConcurrentWriteAttempts
		{
			get;
			set;
		}

		public int ConcurrentWriteAttemptDelay
		{
			get;
			set;
		}

		public int? SizeLimit
		{
			get;
			set;
		}

		public int? DaysLimit
		{
			get;
			set;
		}

		public SeeLogger.EXmlRotation XmlLogRotation
		{
			get;
			set;
		}

		protected override void Write(LogEventInfo logEvent)
		{
			try
			{
				fileLock.EnterWriteLock();

				bool continueTrying = true;
				int i = 0;

				FileStream fileStream = null;

				// With ConcurrentWrites on and the defaults of 10 attempts and 50 ms, the open is
				// tried up to 11 times with 10 sleeps, about 500 ms; if every try fails the stream
				// stays null and the event is dropped.
				while (continueTrying)
				{
					try
					{
                        if (File.Exists(Path))
                        {
                            switch (XmlLogRotation)
                            {
								case SeeLogger.EXmlRotation.eBySize:
									if (IsLogSizeExceeded())
										ChangePathToNewOne();
									break;
								case SeeLogger.EXmlRotation.eByDate:
									if(IsLogDateExceeded())
										ChangePathToNewOne();
									break;
							}
                        }

						// Attempt to open the file.
						fileStream = File.Open(Path, FileMode.OpenOrCreate,FileAccess.Write);

						continueTrying = false;
					}
					catch (Exception)
					{
						if (ConcurrentWrites)
						{
							if (i >= ConcurrentWriteAttempts)
							{
								continueTrying = false;
							}
							else
							{
								i++;
								Thread.Sleep(ConcurrentWriteAttemptDelay);
							}
						}
						else
						{
							continueTrying = false;
						}
					}
				}

				if (fileStream != null)
				{
					using (StreamWriter stream = new StreamWriter(fileStream))
					{
						// A new or emptied file first gets the header with an empty root, so the
						// seek below lands on its closing tag.
						if (stream.BaseStream.Length == 0)
						{
							CreateLogFile(stream);
						}

						string strAddText = PrepareNode(logEvent);
						// Moving back by the length of "</LOG_FILE>" places the new node where
						// that tag began, and the tag is written again after it.
						stream.BaseStream.Seek(-EndPattern.Length, SeekOrigin.End);
						stream.Write(strAddText + EndPattern);
						stream.Close();
					}

					fileStream.Dispose();
				}
			}
			catch (Exception)
			{
				// Always silently dismiss any exceeptions.
			}
			finally
			{
				fileLock.ExitWriteLock();
			}
		}

		private bool IsLogSizeExceeded()
		{
			int currentFileSize = (int)new FileInfo(Path).Length;
			// The limit is in megabytes: 5 gives 5 * 1024 * 1024 = 5,242,880 bytes; a null limit
			// makes the comparison false.
			int? maxFileSize = SizeLimit * 1024 * 1024;

			if (currentFileSize >= maxFileSize)
				return true;
			return false;
		}

		private bool IsLogDateExceeded()
		{
			DateTime createdDay = new FileInfo(Path).CreationTime;
			DateTime currentDay = DateTime.Now;

			// Counts calendar days between the file's creation date and today, so a limit of 1
			// rotates on the first write after midnight.
			int daysDuration= (currentDay.Date - createdDay.Date).Days;
			if (daysDuration >= DaysLimit)
				return true;
			return false;
		}

		private void ChangePathToNewOne()
		{
			// Keeps the path up to the first closing brace and appends the counter, so
			// "..._{guid}.xml" becomes "..._{guid}_1.xml", then "_2.xml"; without a brace after
			// the start the path is left unchanged.
			int index = Path.IndexOf("}");
			if (index > 0)
			{
				counter++;

				string path=Path.Substring(0, index+1);
				path += "_" + counter+ ".xml";
				Path = path;
			}
		}

		private void CreateLogFile(StreamWriter stream)
		{
            string date = DateTime.Now.ToString("yyyy-MM-dd");
			string time = DateTime.Now.ToString("HH:mm:ss");

            stream.Write(string.Format(EmptyPattern, Environment.MachineName,ApplicationName,ApplicationVersion, date, time));
            // Flushing pushes the header into the file stream before Write seeks on that stream
            // directly.
            stream.Flush();
		}

		private string PrepareNode(LogEventInfo logInfo)
		{
			string description = this.Layout.Render(logInfo);
			string date = logInfo.TimeStamp.ToString("yyyy-MM-dd");
			string time = logInfo.TimeStamp.ToString("HH:mm:ss");
			string user = null;
			string session = null;
			string module = null;
			string location = null;
			string file = null;
			object property;
			if (logInfo.Properties.TryGetValue("User", out property))
			{
				user = property as string;
			}
			if (logInfo.Properties.TryGetValue("Session", out property))
			{
				session = property as string;
			}
			if (logInfo.Properties.TryGetValue("Module", out property))
			{
				module = property as string;
			}
			if (logInfo.Properties.TryGetValue("Location", out property))
			{
				location = property as string;
			}
			if (logInfo.Properties.TryGetValue("File", out property))
			{
				file = property as string;
			}
			// Each optional attribute constant begins with a quote that closes the previous value,
			// which is why the time is left open here and the description closes its own quote;
			// non-string or empty properties are omitted.
			StringBuilder info = new StringBuilder(string.Format(NodePatternStart, logInfo.Level.Name.ToUpper(), date, time));
			if (!string.IsNullOrEmpty(user))
			{
				info.Append(AttrPatternUser).Append(SecurityElement.Escape(user));
			}
			if (!string.IsNullOrEmpty(session))
			{
				info.Append(AttrPatternSession).Append(SecurityElement.Escape(session));
			}
			if (!string.IsNullOrEmpty(module))
			{
				info.Append(AttrPatternModule).Append(SecurityElement.Escape(module));
			}
			info.Append(AttrPatternDescription).Append(SecurityElement.Escape(description)).Append("\"");
			if (!string.IsNullOrEmpty(location))
			{
				info.Append(AttrPatternLocation).Append(SecurityElement.Escape(location)).Append("\"");
			}

			if (!string.IsNullOrEmpty(file))
			{
				// File text goes unescaped into a CDATA child; without it the element is
				// self-closing, e.g. <INFO LEVEL="INFO" DATE="d" TIME="t" DESCRIPTION="msg" />.
				info.Append(CDataBegin).Append(file).Append(NodePatternEnd);
			}
			else
			{
				info.Append(" />\n");
			}

			return info.ToString();
		}
	}
}
