/*
 * Turns fetched feed content into feed items for the game, and forwards poll requests and shutdown
 * to the device. ParseXmlFeed picks the Atom or RSS parser, which walks each entry or item and
 * fills a FeedItem. AddFeedItem then decodes the item's text and drops repeats of items already
 * given to the game. It also drops titles starting with VIDEO:, numbers each remaining item, links
 * it to its author's device node and submits it. The first item from a new author creates that
 * author's node and announces a join.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using MILATOR.Response.Core;
using MILATOR.Response.Webfeed.Device;
using MILATOR.Response.Webfeed.Game;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Response.Webfeed.Interface
{
	public class WebfeedInterface : IWebfeedInterface
	{
		/// <summary>
		/// A longer description is cut to 700 characters plus '...', 703 in all.
		/// </summary>
		private const int maxCharacterInDescription = 700;

		public WebfeedInterface()
		{
			DeviceNodes = new List<WebfeedDeviceNode>();
		}
		public List<WebfeedDeviceNode> DeviceNodes { get; private set; }

		public string Url { get; set; }
		public int PollingTime { get; set; }
		public IWebfeedGame Game
		{
			protected get; set;
		}

		private int arrivalIndex;

		/// <summary>
		/// Only items passed to the game are recorded, so while no game is set nothing is stored
		/// and nothing later counts as a duplicate.
		/// </summary>
		protected List<FeedItem> oldFeedItems = new List<FeedItem>();
		protected void InvokeWebfeedCommandUpdate(FeedItem feedItem)
		{
			if (Game != null)
			{
				Game.OnWebfeedCommandSubmit(feedItem);
				oldFeedItems.Add(feedItem);
			}
		}

		protected void InvokeWebfeedCommandJoin(WebfeedDeviceNode deviceNode)
		{
			if (Game != null)
			{
				Game.OnWebfeedCommandJoin(deviceNode);
			}
		}

		protected void AddFeedItem(FeedItem feedItem)
		{
			if (feedItem.Title != null)
			{
				feedItem.Title = WebUtility.HtmlDecode(feedItem.Title);
			}
			if (feedItem.Description != null)
			{
				feedItem.Description = WebUtility.HtmlDecode(feedItem.Description);
			}

			// Decoding comes first, so duplicates are compared on decoded text. A guid, when
			// present, is the only key; otherwise title, description and author must all match.
			if (feedItem.Guid != null)
			{
				foreach(var checkItem in oldFeedItems)
				{
				  if(checkItem.Guid == feedItem.Guid)
					return;
				}
			}
			else
			{
				foreach(var checkItem in oldFeedItems)
				{
				  if(checkItem.Title == feedItem.Title && checkItem.Description == feedItem.Description && checkItem.Author == feedItem.Author)
					return;
				}				
			}

			// Checked after the duplicate test and before numbering, so a skipped item uses no
			// arrival index.
			if(feedItem.Title != null && feedItem.Title.StartsWith("VIDEO:"))
				return;
			
			feedItem.ArrivalIndex = arrivalIndex++;
			// For a new author the game's join handler runs inside this call, before the node's
			// player is read below; a blank author gets no node.
			var deviceNode = GetDeviceNode(feedItem.Author);
			if (deviceNode != null)
			{
				feedItem.Player = deviceNode.WebfeedPlayer;
			}

			InvokeWebfeedCommandUpdate(feedItem);
		}

		private WebfeedDeviceNode GetDeviceNode(string author)
		{
			if(string.IsNullOrWhiteSpace(author))
			{
				return null;
			}

			foreach(var node in DeviceNodes)
			{
				// 'Alice' and 'ALICE' share one node.
				if (node.Author.Equals(author, StringComparison.InvariantCultureIgnoreCase))
				{
					return node;
				}
			}

			var newNode = new WebfeedDeviceNode(author);
			DeviceNodes.Add(newNode);
			InvokeWebfeedCommandJoin(newNode);
			return newNode;
		}

		protected void ParseXmlFeed(string content)
		{
			using (var stringReader = new StringReader(content))
			{
				using (var xmlReader = new XmlTextReader(stringReader))
				{
					// With no resolver, external DTDs and entities are not fetched.
					xmlReader.XmlResolver = null;
					while(xmlReader.Read())
					{
						if (xmlReader.NodeType == XmlNodeType.Element)
						{
							// The chosen parser reads to the end of the content, hence the return;
							// content with neither element yields no items.
							switch(xmlReader.Name)
							{
							case "feed":
								ParseAtomFeed(xmlReader);
								return;
							case "rss":
								ParseRssFeed(xmlReader);
								return;
							}
						}
					}
				}
			}
		}


		private void ParseItemDescription(XmlTextReader reader, FeedItem feedItem)
		{
			// ReadInnerXml returns the element's markup with its entities still escaped and moves
			// the reader past the end tag, which is why callers set fastForward.
			var element = reader.ReadInnerXml();
			ParseItemDescription(feedItem, element, true);
		}
		private void ParseItemDescription(FeedItem feedItem, string element, bool isRaw)
		{
			if(string.IsNullOrWhiteSpace(element))
			{
				return;
			}

			if (isRaw)
			{
				// Escaped markup is unescaped and a double-escaped nbsp removed. Without
				// Singleline the CDATA pattern matches only a block on one line; otherwise the
				// whole text is kept.
				element = element.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;nbsp;", "");

				var cData = Regex.Match(element, @"<!\[CDATA\[(.*?)\]\]>", RegexOptions.IgnoreCase).Groups[1].Value;
				if(!string.IsNullOrWhiteSpace(cData))
				{
					element = cData;
				}
			}

			// Takes the first img tag with a quoted src; it fills only an empty ImageUrl, with
			// size 0 meaning unknown.
			var imgSource = Regex.Match(element, @"<img.+?src=[""'](.+?)[""'].+?>", RegexOptions.IgnoreCase).Groups[1].Value;

			if(feedItem.ImageUrl == null && !string.IsNullOrWhiteSpace(imgSource))
			{
				feedItem.ImageUrl = imgSource;
				feedItem.ImageWidth = 0;
				feedItem.ImageHeight = 0;
			}

			feedItem.Description = element.StripTags();

			if(feedItem.Description.Length > maxCharacterInDescription)
			{
				feedItem.Description = feedItem.Description.Substring(0, maxCharacterInDescription) + "...";
			}
		}

		protected void ParseRssItem(XmlTextReader reader)
		{
			var feedItem = new FeedItem();
			// ReadElementString and ReadInnerXml leave the reader on the node after the element,
			// so fastForward inspects that node without a Read that would skip it.
			bool fastForward = false;
			int counter = 0;
			while(fastForward || reader.Read())
			{
				counter++;
				// An item still open after 1000 nodes is dropped unadded, and the feed loop
				// resumes from the current position.
				if(counter == 1000)
				{
					return;
				}

				fastForward = false;
				if(reader.NodeType == XmlNodeType.EndElement && reader.Name == "item")
				{
					AddFeedItem(feedItem);
					return;
				}
				if (reader.NodeType == XmlNodeType.Element)
				{
					// A failed read or parse of one field, such as an unparsable date, is ignored
					// and the item keeps its other fields.
					try
					{
						switch (reader.Name)
						{
						case "title":
							feedItem.Title = reader.ReadElementString();
							fastForward = true;
							break;
						case "description":
							ParseItemDescription(reader, feedItem);
							fastForward = true;
							break;
						case "guid":
							feedItem.Guid = reader.ReadElementString();
							fastForward = true;
							break;
						case "link":
							feedItem.LinkUrl = reader.ReadElementString();
							fastForward = true;
							break;
						case "author":
							feedItem.Author = reader.ReadElementString();
							fastForward = true;
							break;
						case "media:content":
						case "enclosure":
							// Overwrites any earlier url; width and height are filled only while
							// 0, and a missing attribute makes int.Parse throw after the url is
							// set.
							feedItem.ImageUrl = reader.GetAttribute("url");
							if(feedItem.ImageWidth == 0)
								feedItem.ImageWidth = int.Parse(reader.GetAttribute("width"));
							if(feedItem.ImageHeight == 0)
								feedItem.ImageHeight = int.Parse(reader.GetAttribute("height"));
							break;
						case "media:thumbnail":
							if(feedItem.ImageUrl == null)
							{
								feedItem.ImageUrl = reader.GetAttribute("url");
								if(feedItem.ImageWidth == 0)
									feedItem.ImageWidth = int.Parse(reader.GetAttribute("width"));
								if(feedItem.ImageHeight == 0)
									feedItem.ImageHeight = int.Parse(reader.GetAttribute("height"));
							}
							else
							{
								// Keeps the larger image by area: 120x90 (10800) gives way to
								// 640x480 (307200), and a 0x0 image from the description gives way
								// to any sized thumbnail.
								var width = int.Parse(reader.GetAttribute("width"));
								var height = int.Parse(reader.GetAttribute("height"));
								if(feedItem.ImageHeight*feedItem.ImageWidth < height * width)
								{
									feedItem.ImageUrl = reader.GetAttribute("url");
									feedItem.ImageWidth = width;
									feedItem.ImageHeight = height;
								}
							}
							break;
						case "google:image_link":
							// The reader advances only when the element was read; otherwise the
							// next Read steps into it.
							if(feedItem.ImageUrl == null)
							{
								feedItem.ImageUrl = reader.ReadElementString();
								fastForward = true;
							}
						   break;
						case "pubDate":
							feedItem.Published = DateTime.Parse(reader.ReadElementString());
							fastForward = true;
							break;
						}
					}
					catch (Exception)
					{
					}
				}
			}
		}

		protected void ParseAtomItem(XmlTextReader reader)
		{
			var feedItem = new FeedItem(); 
			bool fastForward = false;
			int counter = 0;
			while(fastForward || reader.Read())
			{
				counter++;
				if(counter == 1000)
				{
					return;
				}
				fastForward = false;
				if(reader.NodeType == XmlNodeType.EndElement && reader.Name == "entry")
				{
					AddFeedItem(feedItem);
					return;
				}
				if (reader.NodeType == XmlNodeType.Element)
				{
					try
					{
						// No case reads an author, so Atom items get no device node and are
						// deduplicated by id when present.
						switch (reader.Name)
						{
						case "title":
							feedItem.Title = reader.ReadElementString(); 
							fastForward = true;
							break;
						case "content":
							ParseItemDescription(reader, feedItem);
							fastForward = true;
							break;
						case "id":
							feedItem.Guid = reader.ReadElementString(); 
							fastForward = true;
							break;
						case "link":
							// Link is taken from its href attribute; with several links the last
							// wins.
							feedItem.LinkUrl = reader.GetAttribute("href"); 
							break;
						case "published":
							feedItem.Published = DateTime.Parse(reader.ReadElementString()); 
							fastForward = true;
							break;
						}
					}
					catch (Exception)
					{
					}
				}
			}
		}

		protected void ParseRssFeed(XmlTextReader reader)
		{
			while(reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					switch(reader.Name)
					{
					case "item":
						ParseRssItem(reader);
						break;
					}
				}
			}
		}

		protected void ParseAtomFeed(XmlTextReader reader)
		{
			while(reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					switch(reader.Name)
					{
					case "entry":
						ParseAtomItem(reader);
						break;
					}
				}
			}
		}

		public void OnWebfeedDeviceEventUpdate(string content, string contentType)
		{
			try
			{
				// Either branch parses the content as XML. Errors such as malformed XML or a null
				// content type are swallowed, so they never reach the device, whose catch-all
				// would stop polling.
				if (contentType.Contains("xml"))
				{
					ParseXmlFeed(content);
				}
				else
				{
					ParseXmlFeed(content);
				}
			}
			catch (Exception)
			{
			}
		}

		public void OnGameEventShutdown()
		{
			// Dispose sets the device's abort flag, so later poll requests are ignored until the
			// device is initialized again.
			if (Device != null)
			{
				Device.Dispose();	
			}
		}

		public void OnWebfeedEventRequest(string url, int pollingTime)
		{
			// Values are stored only when both are given, so a call with null and 0 repeats the
			// last request: ('u', 30) then (null, 0) polls 'u' with 30 again.
			if (url != null && pollingTime != 0)
			{
				this.Url = url;
				this.PollingTime = pollingTime;
			}

			if (this.Url != null && this.PollingTime != 0)
			{
				InvokeWebfeedDeviceCommandRequest(this.Url, this.PollingTime);
			}
		}

		public WebfeedDevice Device
		{
			protected get; set;
		}
		protected void InvokeWebfeedDeviceCommandRequest(string url, int pollingTime)
		{
			if (Device != null)
			{
				Device.OnWebfeedDeviceCommandRequest(url, pollingTime);
			}
		}
	}
}
