/*
 * Polls one url on a single worker thread and passes each response body, decoded by its declared
 * charset, to the attached interface. OnWebfeedDeviceCommandRequest stores the url and timings and
 * replaces any earlier worker. Each run of DoRequest sets the worker's Delay: the full polling
 * time after a success, a shorter wait after a network error. Dispose sets the abort flag, which
 * blocks new requests and the delivery of results, and only Initialize clears it.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using MILATOR.Response.Webfeed.Interface;
using MILATOR.Wordwall.View.Toolbox.Threading;
using MILATOR.Wordwall.Toolbox.Threading;

namespace MILATOR.Response.Webfeed.Device
{
	public class WebfeedDevice
	{
		/// <summary>
		/// Also the multiplier applied to the polling time, and the limit on consecutive network
		/// failures before the device disposes itself.
		/// </summary>
		private const int retryMax = 1000;
		private const int timeOutMarginForError = 5000;
		private const int minimumRetryDelay = 5000;

		private const string spoofUserAgent =  "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 6.1; WOW64; Trident/4.0)";

		public IWebfeedInterface Interface
		{
			private get; set;
		}

		private int retryCounter;
		private string webRequestUrl;
		private bool abortWebRequest;
		private int timeOutInMilliseconds;

		private int pollingTimeInMilliseconds;
		private int pollingTime;
		private DateTime lastRequestTime;

		private MILATOR.Wordwall.View.Toolbox.Threading.ThreadManager workerThread;

		public void Initialize()
		{
			abortWebRequest = false;
			if (workerThread != null)
			{
				workerThread.Stop();	
			}
		}

		public void Dispose()
		{
			abortWebRequest = true;
			if (workerThread != null)
			{
				workerThread.Stop();	
			}
		}

		protected void InvokeWebfeedDeviceEventUpdate(string content, string contentType)
		{
			if (Interface != null)
			{
				Interface.OnWebfeedDeviceEventUpdate(content, contentType);
			}
		}

		public void OnWebfeedDeviceCommandRequest(string url, int pollingTime)
		{
			if (abortWebRequest)
			{
				return;
			}

			// A pollingTime of 30 gives 30000 ms between polls and a request timeout of 35000 ms.
			pollingTimeInMilliseconds = pollingTime * retryMax;
			webRequestUrl = url;
			this.pollingTime = pollingTime;
			timeOutInMilliseconds = timeOutMarginForError + pollingTimeInMilliseconds;

			// A new request replaces the poller of the previous one, which is stopped first.
			if (workerThread != null)
			{
				workerThread.Stop();
			}
			workerThread = new ThreadManager(ThreadEnum.SingleWorker, 0, (pollingTime == 0 ? 1 : int.MaxValue), ThreadProtectionEnum.Application);
			workerThread.Execute = delegate
			{
				DoRequest();
			};
			workerThread.Start(ThreadPriority.Normal);
		}

		private void DoRequest()
		{	
			try
			{
				if (abortWebRequest)
				{
					return;
				}

				WebRequest request = WebRequest.Create(webRequestUrl);
				request.Timeout = timeOutInMilliseconds;
				if (request is HttpWebRequest)
				{
					((HttpWebRequest)request).UserAgent = spoofUserAgent;
				}
				lastRequestTime = DateTime.Now;
				WebResponse response = request.GetResponse();
				// Appending ';' lets the lazy match end when charset is the last parameter, so
				// 'text/xml; charset=utf-8' yields 'utf-8'; with no charset the group is empty.
				var charSet = Regex.Match(response.ContentType + ";", "charset=(.*?);", RegexOptions.IgnoreCase).Groups[1].Value;
				string content;
				try
				{
					Encoding encode = System.Text.Encoding.GetEncoding(charSet);
					using (StreamReader sr = new StreamReader(response.GetResponseStream(), encode))
						content = sr.ReadToEnd();
				}
				catch(ArgumentException)
				{
					// GetEncoding throws ArgumentException for an empty or unknown charset name,
					// so the body is read with the StreamReader default encoding instead.
					using (StreamReader sr = new StreamReader(response.GetResponseStream()))
						content = sr.ReadToEnd();
				}
				// Checked again because Dispose may run while the request is in flight.
				if (!abortWebRequest)
				{
					InvokeWebfeedDeviceEventUpdate(content, response.ContentType);
				}
			}
			catch (WebException)
			{
				// Success resets the counter below, so only consecutive failures count. The retry
				// waits until 5000 ms after the failed request began, so a failure after 1200 ms
				// waits 3800 ms.
				retryCounter++;
				if (retryCounter < retryMax)
				{
					TimeSpan timeSinceLastRequest = DateTime.Now - lastRequestTime;
					var delayInMilliseconds = timeOutMarginForError - ((int)timeSinceLastRequest.TotalMilliseconds);

					workerThread.Delay = delayInMilliseconds;
				}
				else
				{
					// After 1000 consecutive failures the device stops until Initialize is called.
					Dispose();
				}
				return;
			}
			catch(Exception)
			{
				// Any other failure stops the device at once.
				Dispose();
				return;
			}
			workerThread.Delay = pollingTimeInMilliseconds;
			retryCounter = 0;
		}
	}
}
