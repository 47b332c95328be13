/*
 * Provides two lazily created log sources under one name, a summary one and a detailed one; each
 * property builds its LogSource on first read and returns that same instance afterwards.
 */
using DRAVEVIO.TELRINIA.GAC.Utilities.Logging;

namespace DRAVEVIO.TELRINIA.DownloadManager
{
	class Log : ILogSourceProvider
	{
		private static string NAME = "DownloadManager";
		private static string DESCRIPTION_SUMMARY = "Brief summary of activity";
		private static string DESCRIPTION_DETAILED = "Detailed activity";

		/// <summary>
		/// Null until Summary is first read.
		/// </summary>
		private static LogSource _summary = null;
		public static LogSource Summary
		{
			get
			{
				if( _summary == null )
				{
					_summary = new LogSource( NAME, DESCRIPTION_SUMMARY, LogSource.SUMMARY );
				}
				return _summary;
			}
		}

		private static LogSource _detailed = null;
		public static LogSource Detailed
		{
			get
			{
				if( _detailed== null )
				{
					_detailed = new LogSource( NAME, DESCRIPTION_DETAILED, LogSource.DETAILED );
				}
				return _detailed;
			}
		}
	}
}
