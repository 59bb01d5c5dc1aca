using System;
using System.Collections;

namespace Alteno.Engine
{
	/// <summary>
	/// Represents one http connection.
	/// </summary>
	public class HttpStatisticEntry
	{
		private String httpUrl;
		private long startTime;
		private long endTime;
		private bool isTimedOut;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="url">The URL perfomed</param>
		public HttpStatisticEntry(String url) 
		{
			httpUrl = url;

			int pos = url.LastIndexOf('/');
			if (pos != -1)
				httpUrl = url.Substring(pos+1, url.Length-(pos+1));

			// Milliseconds since 1970-01-01: 621355968000000000 ticks is the Unix epoch, and 10000
			// ticks make 1 ms.
			startTime = (DateTime.Now.Ticks-621355968000000000L)/10000;
		}

		/// <summary>
		/// Start time for connection.
		/// </summary>
		public long StartTime
		{
			get { return startTime; }
		}

		/// <summary>
		/// End time for connection.
		/// </summary>
		public long EndTime
		{
			get { return endTime; }
		}

		/// <summary>
		/// Gets the URL for this entry.
		/// </summary>
		public String Url
		{
			get { return httpUrl; }
		}

		/// <summary>
		/// Gets whether the http connection for this entry timed out.
		/// </summary>
		public bool IsTimedOut
		{
			get { return isTimedOut; }
			// Setting IsTimedOut, to either value, stamps the end time, so it must be set once the
			// connection finishes and before the entry is pushed.
			set 
			{ 
				endTime=(DateTime.Now.Ticks-621355968000000000L)/10000;
				isTimedOut = value; 
			}
		}
	}

	/// <summary>
	/// Contains utilities to perform statistics for the last http connections
	/// </summary>
	public class HttpStatistics
	{
		// Size of the sliding window.
		private const int MAX_SIZE = 10;

		protected internal String maxUrl = "";
		protected internal String minUrl = "";

		protected internal long max = 0;
		/// <summary>
		/// min starts at int.MaxValue so the first measured time replaces it; with no entries it
		/// stays at that value.
		/// </summary>
		protected internal long min = int.MaxValue;
		protected internal long average = 0;
		protected internal int amountOfTimeouts = 0;

		protected internal long timeoutTime = 0;

		private ArrayList lastConnections;

		/// <summary>
		/// Constructor
		/// </summary>
		public HttpStatistics()
		{
			lastConnections = ArrayList.Synchronized(new ArrayList(MAX_SIZE));
		}

		/// <summary>
		/// Put a httpstatistic entry into the sliding window fifo.
		/// </summary>
		/// <param name="statistic">The httpentry</param>
		public virtual void Push(HttpStatisticEntry statistic)
		{
			// Once ten entries are held, the oldest is dropped before the new one is considered,
			// even when the new one timed out and is not added.
			if (lastConnections.Count == MAX_SIZE)
				lastConnections.Remove(lastConnections[0]);

			// Timed-out entries only raise the count and record their own duration; they never
			// enter the window or the averages.
			if (statistic.IsTimedOut) 
			{
				amountOfTimeouts++;
				timeoutTime = statistic.EndTime - statistic.StartTime;
			}
			else
				lastConnections.Add(statistic);
		}

		/// <summary>
		/// This method has to be called prior to observing any statistic values.
		/// </summary>
		public virtual void EvaluateStatistics()
		{
			long sigma = 0;

			for (int i = 0 ; i < lastConnections.Count; i++) 
			{
				HttpStatisticEntry statistic = (HttpStatisticEntry)lastConnections[i];
				long connectionTime = statistic.EndTime - statistic.StartTime;
				
				sigma += connectionTime;
					
				// max and min are not reset between calls, so they cover every evaluation since
				// construction, not only the current window.
				if (connectionTime > max) 
				{
					max = connectionTime;
					maxUrl = statistic.Url;
				}

				if (connectionTime < min) 
				{
					min = connectionTime;
					minUrl = statistic.Url;
				}
			}

			// An empty window keeps the previous average rather than dividing by zero.
			if (lastConnections.Count != 0)
				average = sigma / lastConnections.Count;
		}

		/// <summary>
		/// Maximum amount of seconds for a connection.
		/// </summary>
		public virtual String FormattedMax
		{
			get { return GetCurrTimeAsString(max); }
		}

		/// <summary>
		/// Minimum amount of seconds for a connection.
		/// </summary>
		public virtual String FormattedMin
		{
			get { return GetCurrTimeAsString(min); }
		}

		/// <summary>
		/// Average amount of seconds.
		/// </summary>
		public virtual String FormattedAverage
		{
			get { return GetCurrTimeAsString(average); }
		}

		/// <summary>
		/// Maximum amount of time for a connection.
		/// </summary>
		public virtual long Max
		{
			get { return max; }
		}

		/// <summary>
		/// Minimum amount of time for a connection.
		/// </summary>
		public virtual long Min
		{
			get { return min; }
		}

		/// <summary>
		/// Average amount of time.
		/// </summary>
		public virtual long Average
		{
			get { return average; }
		}

		/// <summary>
		/// Returns the amount of time until a connection timedout.
		/// </summary>
		public virtual long TimeoutTime
		{
			get { return timeoutTime; }
		}

		/// <summary>
		/// Returns the amount of consecutiv timeouts.
		/// </summary>
		public virtual int TimeoutAmount
		{
			get { return amountOfTimeouts;}
		}

		/// <summary>
		/// Gets the name for the connection with maximum connection time.
		/// </summary>
		public virtual String MaxConn
		{
			get { return maxUrl; }
		}

		/// <summary>
		/// Gets the name for the connection with minimum connection time.
		/// </summary>
		public virtual String MinConn
		{
			get { return minUrl; }
		}

		/// <summary>
		/// Gets the current size of the sliding window.
		/// </summary>
		public virtual String WindowSize
		{
			get { return Convert.ToString(lastConnections.Count); }
		}

		/// <summary>
		/// Formats the millisecond timestamp to MM:SS:mmm format.
		/// </summary>
		/// <param name="timestamp">The stimestamp to format</param>
		/// <returns>The timestamp in MM:SS:mmm format</returns>
		private String GetCurrTimeAsString(long timestamp)
		{
			// Values under one second print without padding, e.g. 45 gives "00:00:45".
			if (timestamp < 1000)
				return "00:00:" + timestamp;

			// Adding the milliseconds to DateTime's minimum value turns them into minutes, seconds
			// and ms, e.g. 65432 gives "01:05:432"; whole hours are dropped.
			DateTime currTime;
			currTime = new DateTime();
			currTime = currTime.AddMilliseconds(timestamp);

			String day = Convert.ToString(currTime.Minute);
			String sekund = Convert.ToString(currTime.Second);
			String msek = Convert.ToString(currTime.Millisecond);

			try
			{
				if (Int32.Parse(day) < 10)
					day="0"+day;
				
				if (Int32.Parse(sekund) < 10)
					sekund="0"+sekund;
			}
			catch
			{
				day="00";
				sekund="00";
			}
			return day + ":" + sekund + ":" + msek;
		}
	}

	/// <summary>
	/// This class has a clever implementation for how ping times connections are 
	/// saved. The Alteno protocol includes some critical connections. These connections
	/// need to be considered when ping times are calculated.
	/// </summary>
	public class HttpStatisticsLimited : HttpStatistics
	{
		/// <summary>
		/// Unlike the base class, these totals cover every accepted connection since construction,
		/// with no sliding window.
		/// </summary>
		private long sigma = 0;
		private int connections = 0;

		private String[] urlToUse = new String[] 
		{
			"buddy_txt_list.pl", 
			"prepare_call.pl"
		};

		/// <summary>
		/// Constructor
		/// </summary>
		public HttpStatisticsLimited() 
		{
		}

		/// <summary>
		/// Puts a HttpStatisticEntry into the fifo.
		/// </summary>
		/// <param name="statistic">The HttpStatisticEntry</param>
		public override void Push(HttpStatisticEntry statistic)
		{
			// Timeouts are counted for every URL; only successful connections are filtered by URL.
			if (statistic.IsTimedOut) 
			{
				amountOfTimeouts++;
				timeoutTime = statistic.EndTime-statistic.StartTime;
			}
			else 
			{
				if (!UseThisConnection(statistic.Url))
					return;
			
				long pingTime = statistic.EndTime - statistic.StartTime;

				connections++;
				sigma += pingTime;

				if (pingTime > max) 
				{
					max = pingTime;
					maxUrl = statistic.Url;
				}

				if (pingTime < min) 
				{
					min = pingTime;
					minUrl = statistic.Url;
				}
			}
		}

		/// <summary>
		/// Has to be called before observing any statistic values.
		/// </summary>
		public override void EvaluateStatistics()
		{
			if (connections != 0)
				average = sigma / connections;
		}

		/// <summary>
		/// Gets the amount of valid connections.
		/// </summary>
		public override String WindowSize
		{
			get { return Convert.ToString(connections); }
		}

		/// <summary>
		/// Decides whether to step up the counter for this connection.
		/// </summary>
		private bool UseThisConnection(String url)
		{
			// Matches by substring, so any URL that contains either name counts.
			for (int i = 0 ; i < urlToUse.Length ; i++)
				if (url.IndexOf(urlToUse[i]) != -1)
					return true;

			return false;
		}
	}
}
