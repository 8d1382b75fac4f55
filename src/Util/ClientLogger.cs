/*
 * Writes timestamped log lines to one file or the console, shared by all logger instances. The
 * static constructor reads level and file name from ClientConfig once. Each message then passes a
 * level filter before it is written and flushed.
 */
using System;

namespace De.Elranix.Core.Connect.Util
{
	/// <summary>Einfacher Logger mit Ausgabe in eine Datei oder auf die Konsole</summary>
	/// <revision $Rev$ </revision>
	public class ClientLogger 
	{
	    /// <summary>
	    /// Shared by every logger; null means console output.
	    /// </summary>
	    private static System.IO.TextWriter fileWriter;
	    private static LoggerLevel level;

		private string name;
		
		static ClientLogger()
		{
			// Read once, when the class is first used, so later changes to ClientConfig have no
			// effect here.
			level = ClientConfig.LogLevel;
			if (level != LoggerLevel.Off)
			{
				string fileName = ClientConfig.LogFile;
				// An empty name, or "CONSOLE" in any letter case, selects console output.
				if (fileName != null && fileName.Length > 0 && !fileName.ToUpper().Equals("CONSOLE"))
				{
					try 
					{
						// Opens the file anew, overwriting any existing content.
						fileWriter = new System.IO.StreamWriter(fileName, false);
					}
					catch (System.Exception e) 
					{
						// If the file cannot be opened, the error goes to the console and logging
						// falls back to the console.
						fileWriter = null;
						System.Console.WriteLine(e.Message);
						System.Console.WriteLine(e.StackTrace);
					}
				}
			}
			else
			{
				fileWriter = null;
			}
		}

		public ClientLogger(string name) 
		{
			this.name = name;
		}
	
		/// <param name="message">Ausgabetext</param>
		public void Info(string message)
		{
			Info(message, null);
		}
	
		/// <param name="message">Ausgabetext</param>
		/// <param name="e">Ein Objekt vom Typ System.Exception</param>
		public void Info(string message, System.Exception e) 
		{
            WriteLine(LoggerLevel.Info, message, e);
        }
		
        /// <param name="message">Ausgabetext</param>
		public void Trace(string message)
		{
			Trace(message, null);
		}
	
		/// <param name="message">Ausgabetext</param>
		/// <param name="e">Ein Objekt vom Typ System.Exception</param>
		public void Trace(string message, System.Exception e) 
		{
            WriteLine(LoggerLevel.Trace, message, e);
        }
		
        /// <param name="message">Ausgabetext</param>
		public void Debug(string message)
		{
			Debug(message, null);
		}
	
		/// <param name="message">Ausgabetext</param>
		/// <param name="e">Ein Objekt vom Typ System.Exception</param>
		public void Debug(string message, System.Exception e) 
		{
            WriteLine(LoggerLevel.Debug, message, e);
        }
		
		/// <param name="messageLevel">MessageLevel</param>
		/// <param name="message">Ausgabetext</param>
		/// <param name="e">Ein Objekt vom Typ System.Exception</param>
        private void WriteLine(LoggerLevel messageLevel, string message, System.Exception e) 
        {
		    bool write;
            // Info passes only Info messages, Trace passes Info and Trace, and Debug passes all.
            // Off, or any other level, passes none.
            switch (level)
			{
				case LoggerLevel.Info:
					write = (messageLevel == LoggerLevel.Info);
					break;
				case LoggerLevel.Trace:
            		write = (messageLevel != LoggerLevel.Debug);
					break;
				case LoggerLevel.Debug:
            		write = true;
					break;
				default:
            		write = false;
					break;
			}

            if (write) 
            {
            	// "INFO " is padded to five characters to line up with TRACE and DEBUG.
            	string loggerLevelString = "INFO ";
            	switch (messageLevel)
            	{
			    	case LoggerLevel.Trace:
			    		loggerLevelString ="TRACE";
			    		break;
            		case LoggerLevel.Debug: 
			    		loggerLevelString ="DEBUG";
			    		break;
            	}
                System.IO.TextWriter writer;
                if (fileWriter != null) 
                {
                    writer = fileWriter;
                }
                else
                {
                    writer = System.Console.Out;
                }

                // Format is time stamp to milliseconds, level, logger name and message, separated
                // by '|' and ': ', e.g. "…|TRACE|HttpsDataDeliveryHandler: text".
                writer.WriteLine("{0}|{1}|{2}: {3}", DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss.fff"), loggerLevelString, name, message);
                if (e != null)
                {
                    writer.WriteLine(e.Message);
                    writer.WriteLine(e.StackTrace);
                }
                // Flushed after every message, so each line reaches the file or console at once.
                writer.Flush();
            }
		}
	}
}
