/*
 * Keeps the roster of a session. Players of three kinds live in separate typed lists and are
 * viewed together through one PlayerEnumerable, alongside a list of identities that players can
 * take. Creating a player switches PlayerMode to that player's kind, adds the player to Players
 * and raises PlayersChanged. Finders and bulk state changes walk the typed lists while holding a
 * lock on Players. Joined, Started and Loaded are counters whose setters raise their change events
 * only when the value actually changes. Identities can be searched by name or by id, and they are
 * written to and read from XML along with the register.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using MILATOR.Response.Core;
using MILATOR.Response.Webgame.Game;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Toolbox.Collections;
using MILATOR.Wordwall.Toolbox.Xml;
using MILATOR.Webgames.Shared;
using MILATOR.Response.Webfeed.Device;
using MILATOR.Wordwall.Localization;
using MILATOR.Response.Wordpad.Device;
using System.Text.RegularExpressions;

namespace MILATOR.Wordwall.Core.Registers
{
    public class Register
    {
        #region EventHandlers
        /// <summary>
        /// Raised after Players is cleared or a player is added. It fires inside the lock on
        /// Players, so handlers run while that lock is held.
        /// </summary>
        public EventHandler PlayersChanged;

        public EventHandler JoinedChanged;
        /// <summary>
        /// Backing fields for the three counters. Change them through the properties so that the
        /// matching events fire.
        /// </summary>
        private int joined = 0;

        public EventHandler StartedChanged;
        private int started = 0;

        public EventHandler LoadedChanged;
        private int loaded = 0;

        #endregion

        #region Constructors

        static Register()
        {
            // A shared instance created once, when the type is first used.
            Empty = new Register();
        }

        public Register()
        {
            WordpadPlayers = new List<WordpadPlayer>();
            WebfeedPlayers = new List<WebfeedPlayer>();
            WebgamePlayers = new List<WebgamePlayer>();
            // Players is built over the three typed lists created just above.
            Players = new PlayerEnumerable(WordpadPlayers, WebgamePlayers, WebfeedPlayers);
            Identities = new ObservableList<PlayerIdentity>();
        }

        #endregion

        #region PlayerMode

        /// <summary>
        /// The value is kept in Players rather than here. Each Create method overwrites it with its
        /// own kind.
        /// </summary>
        public PlayerModeEnum PlayerMode
        {
            get { return Players.Mode; }
            set { Players.Mode = value; }
        }

        #endregion

        #region NameEntryMode

        public NameModeEnum NameEntryMode { get; set; }

        #endregion

        #region Empty

        public static Register Empty { get; private set; }


        #endregion

        #region Clear

        /// <summary>
        /// PlayersChanged is raised even when Players was already empty.
        /// </summary>
        public void Clear()
        {
            lock (Players)
            {
                Players.Clear();
                
                if (PlayersChanged != null)
                    PlayersChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        #region ClearNames

        /// <summary>
        /// Clears every player's names and id, and releases each identity by setting TakenByPlayer
        /// to null.
        /// </summary>
        public void ClearNames()
        {
            lock (Players)
            {
                foreach (Player player in Players)
                {
                    player.Forename = null;
                    player.Surname = null;
                    player.UniqueId = null;
                }

                // Identities is walked while holding the Players lock, not its own lock.
                foreach (PlayerIdentity identity in Identities)
                    identity.TakenByPlayer = null;
            }
        }

        #endregion

        #region Players

        public PlayerEnumerable Players { get; private set; }
        public List<WordpadPlayer> WordpadPlayers { get; private set; }
        public List<WebfeedPlayer> WebfeedPlayers { get; private set; }
        public List<WebgamePlayer> WebgamePlayers { get; private set; }

        #endregion

        #region Identities

        public ObservableList<PlayerIdentity> Identities { get; set; }

        #endregion

       
        #region Xml

        #region Read

        /// <summary>
        /// Each pass moves to the next child of the register element, and a null result ends
        /// reading normally. A child other than players or identities throws. Reaching 100 children
        /// without the end also throws.
        /// </summary>
        public void Read(XmlTextReader xml)
        {
            for (int i = 0; i < 100; i++)
            {
                string element = xml.GoToElement(null, Xml.RegisterElement);
                if (element == null)
                    return;

                if (element == Xml.PlayersElement)
                    ReadPlayers(xml);
                else if (element == Xml.IdentitiesElement)
                    ReadIdentities(xml);
                else
                    throw new XmlException("unexpected element <" + element + ">");

            }

            throw new XmlException("expected element not found");

        }

        #endregion

        #region Write

        public void Write(XmlTextWriter xml)
        {
            xml.WriteStartElement(Xml.RegisterElement);

            WritePlayers(xml);
            WriteIdentities(xml);

            xml.WriteEndElement();
        }

        #endregion

        #region ReadPlayers

        /// <summary>
        /// Consumes up to 1000 elements inside the players element and returns once GoToElement
        /// reports the end.
        /// </summary>
        private void ReadPlayers(XmlTextReader xml)
        {
            for (int i = 0; i < 1000; i++)
            {
                string element = xml.GoToElement(null, Xml.PlayersElement);
                if (element == null)
                    return;

            }
        }
        #endregion

        #region WritePlayers

        private void WritePlayers(XmlTextWriter xml)
        {

        }

        #endregion
        #endregion

        #region ReadIdentities

        #region AreIdentityIdsNumeric

        /// <summary>
        /// Takes a majority vote on the first non-space character of each identity id, counting a
        /// digit as numeric. For example, ids "12", "7B" and "AX" give 2 to 1, so the result is
        /// true. A tie gives false, including the case with no ids, and blank ids are not counted.
        /// </summary>
        public bool AreIdentityIdsNumeric
        {
            get
            {
                int n;
                int badIdCount = 0;
                int goodIdCount = 0;

                lock (Identities)
                {
                    foreach (PlayerIdentity player in Identities)
                    {
                        if (!string.IsNullOrWhiteSpace(player.UniqueId))
                        {
                            string firstCharId = player.UniqueId.Trim().Substring(0, 1);
                            if (int.TryParse(firstCharId, out n))
                                goodIdCount++;
                            else
                                badIdCount++;
                        }
                    }
                }

                return goodIdCount > badIdCount;
            }
        }

        #endregion

        /// <summary>
        /// Removes empty identities.
        /// </summary>
        public void PruneIdentities()
        {
            lock (Identities)
            {
                for(int i = 0; i < Identities.Count; i++)
                {
                    PlayerIdentity identity = Identities[i];
                    if(identity.IsEmpty)
                    {
                        Identities.RemoveAt(i);
                        // Stepping back after a removal keeps the loop on the item that shifted
                        // into this index. Without it, the second of two adjacent empty identities
                        // would be skipped.
                        i--;
                    }
                }
            }
        }

        #region CalculateSearchScore

        /// <summary>
        /// Scores how well one search word matches one name. An exact match scores 3, a name that
        /// starts with the word and is longer scores 2, and a name that contains the word elsewhere
        /// scores 1. Anything else, or a null name, scores 0. For example, "jo" scores 2 against
        /// "jones" and 1 against "mojo".
        /// </summary>
        private int CalculateSearchScore(string needle, string haystack)
        {
            if(haystack == null)
                return 0;
            if (needle == haystack)
                return 3;
            // The length check keeps Substring in range. An equal-length match was already caught
            // by the exact test above.
            if (haystack.Length > needle.Length)
            {
                string contains = haystack.Substring(0, needle.Length);
                if (contains == needle)
                    return 2;
            }
            if (haystack.Contains(needle))
                return 1;
            else
                return 0;
        }

        #endregion

        #region SearchForIdentities

        /// <summary>
        /// Scores each identity in place and returns those with a nonzero score, best first. For
        /// example, "jo smith" against forename "Joe" and surname "Smith" scores 2 + 0 + 0 + 3 = 5.
        /// searchText must not be null.
        /// </summary>
        public PlayerIdentity[] SearchForIdentitiesByName(String searchText)
        {
            searchText = searchText.Trim();
            searchText = searchText.ToLower();
            // Splitting on single spaces leaves empty pieces where spaces repeat. The
            // IsNullOrWhiteSpace check below skips those pieces.
            string[] searchStrings = searchText.Split(' ');

            lock (Identities)
            {
                foreach (PlayerIdentity identity in Identities)
                {
                    // Resetting first wipes scores from earlier searches. That way taken
                    // identities keep 0 and drop out of the results.
                    identity.SearchScore = 0; 
                    if (identity.IsTaken == false)
                    {
                        string identityForename = null;
                        string identitySurname = null;
                        if (!string.IsNullOrWhiteSpace(identity.Forename))
                            identityForename = identity.Forename.ToLower();
                        if (!string.IsNullOrWhiteSpace(identity.Surname))
                            identitySurname = identity.Surname.ToLower();

                        identity.SearchScore = 0;
                        foreach (string searchString in searchStrings)
                        {
                            if (!string.IsNullOrWhiteSpace(searchString))
                            {
                                identity.SearchScore += CalculateSearchScore(searchString, identityForename);
                                identity.SearchScore += CalculateSearchScore(searchString, identitySurname);
                            }
                        }
                    }
                }

                List<PlayerIdentity> results = Identities.FindAll(i => i.SearchScore != 0);
                PlayerIdentity[] sortedResults = results.ToArray();
                // Comparing user2 with user1 sorts scores from high to low. Array.Sort is not
                // stable, so identities with equal scores can come back in any order.
                Array.Sort(sortedResults, (user1, user2) => user2.SearchScore.CompareTo(user1.SearchScore));
                return sortedResults;
            }
        }

        /// <summary>
        /// Matches the trimmed id exactly, ignoring case, and returns a one-element array holding
        /// the first free identity that matches. Blank input or no match returns null rather than
        /// an empty array.
        /// </summary>
        public PlayerIdentity[] SearchForIdentitiesById(String searchText)
        {
            string searchTextLower = searchText.Trim().ToLower();
            if (string.IsNullOrWhiteSpace(searchTextLower))
                return null;

            string uniqueIdLower;

            foreach (PlayerIdentity identity in Identities)
            {
                if (identity.IsTaken == false && identity.UniqueId != null)
                {
                    // Identities without a UniqueId are skipped.
                    uniqueIdLower = identity.UniqueId.Trim().ToLower();

                    if (uniqueIdLower == searchTextLower)
                    {
                        return new PlayerIdentity[] { identity };
                    }
                }
            }

            return null;
        }

        #endregion

        #region ReadXml

        /// <summary>
        /// Replaces the current identities with those read from XML. Each identity joins the list
        /// before reading itself, so if its Read throws, the partly read identity stays in the
        /// list. Other child elements are ignored, and reading stops without error after 1000
        /// elements.
        /// </summary>
        public void ReadIdentities(XmlTextReader xml)
        {
            Identities.Clear();
            for (int i = 0; i < 1000; i++)
            {
                string element = xml.GoToElement(null, Xml.IdentitiesElement);
                if (element == null)
                    return;

                if (element == Xml.IdentityElement)
                {
                    PlayerIdentity identity = new PlayerIdentity();
                    Identities.Add(identity);
                    identity.Read(xml);
                }
            }
        }

        #endregion

        #region WriteXml

        /// <summary>
        /// Writes one identities element and lets each identity write its own child element, in
        /// list order.
        /// </summary>
        private void WriteIdentities(XmlTextWriter xml)
        {
            xml.WriteStartElement(Xml.IdentitiesElement);

            foreach (PlayerIdentity id in Identities)
                id.Write(xml);

            xml.WriteEndElement();
        }

        #endregion

        #region Player Joined, Started, Loaded

        #region Joined
        /// <summary>
        /// Setting the current value again raises no event. ResetPlayers goes through this setter,
        /// so JoinedChanged fires once for each decrement.
        /// </summary>
        public int Joined
        {
            get { return joined; }
            set
            {
                if (value != this.joined)
                {
                    this.joined = value;
                    if (JoinedChanged != null)
                        JoinedChanged(this, EventArgs.Empty);
                }
            }
        }
        #endregion

        #region Started
        public int Started
        {
            get { return started; }
            set
            {
                if (value != this.started)
                {
                    started = value;
                    if (StartedChanged != null)
                        StartedChanged(this, EventArgs.Empty);
                }
            }
        }
        #endregion

        #region Loaded
        public int Loaded
        {
            get { return loaded; }
            set
            {
                if (value != this.loaded)
                {
                    loaded = value;
                    if (LoadedChanged != null)
                        LoadedChanged(this, EventArgs.Empty);
                }
            }
        }
        #endregion

        #endregion

        #region WebgamePlayers
        #region FindPlayers

        /// <summary>
        /// The fast path expects the player with chip id n at index n - 1, so id 3 is checked at
        /// index 2 first. If that slot holds another id, or the id is out of range, a linear scan
        /// over all webgame players follows. Null is returned when nothing matches.
        /// </summary>
        public WebgamePlayer FindWebgamePlayer(int playerId)
        {
            lock (Players)
            {
                if (playerId > 0 && playerId <= WebgamePlayers.Count)
                {
                    WebgamePlayer player = WebgamePlayers[playerId - 1];
                    if (player != null)
                        if (player.ChipId == playerId)
                            return player;
                }

                foreach (WebgamePlayer player in WebgamePlayers)
                    if (player.ChipId == playerId)
                        return player;
            }

            return null;
        }

        #endregion

        #region CreatePlayer

        public WebgamePlayer CreateWebgamePlayer(int playerId)
        {
            // The mode is switched before the player is added, and outside the lock.
            PlayerMode = PlayerModeEnum.Webgame;
            // The chip id comes from the caller, not from the player count as in the other Create
            // methods.
            WebgamePlayer player = new WebgamePlayer { ChipId = playerId };
            
            lock (Players)
            {
                Players.Add(player);

                if (PlayersChanged != null)
                    PlayersChanged(this, EventArgs.Empty);
            }

            return player;
        }

        #endregion

        #endregion

        #region WebfeedPlayers
        #region CreateWebfeedPlayer

        public WebfeedPlayer CreateWebfeedPlayer(WebfeedDeviceNode deviceNode)
        {
            PlayerMode = PlayerModeEnum.Webfeed;
            WebfeedPlayer player = new WebfeedPlayer();
            // Spaces just inside the brackets are removed first, so "ID ( Ann )" becomes "ID
            // (Ann)" and can match the patterns below.
            string DeviceNodeAuthor = deviceNode.Author.Replace("( ", "(").Replace(" )", ")").Trim();

            //First check 'UKA123 (Joe Bloggs)'            
            if (Regex.IsMatch(DeviceNodeAuthor, @"\S+\s\(\S+\s\S+\)"))
            {
                // The patterns are not anchored, so they can match anywhere in the text. This
                // first pattern only fits exactly two words inside the brackets.
                Match match = Regex.Match(DeviceNodeAuthor, @"(?<uniqueid>\S+)\s\((?<forename>\S+)\s(?<surname>\S+)\)");
                player.UniqueId = match.Groups["uniqueid"].Value;
                player.Forename = match.Groups["forename"].Value;
                player.Surname = match.Groups["surname"].Value;
            }
            //Next check  'UKA123 (Joe)'
            else if (Regex.IsMatch(DeviceNodeAuthor, @"\S+\s\(\S+\)"))
            {
                Match match = Regex.Match(DeviceNodeAuthor, @"(?<uniqueid>\S+)\s\((?<forename>\S+)\)");
                player.UniqueId = match.Groups["uniqueid"].Value;
                player.Forename = match.Groups["forename"].Value;
            }
            //Next check  'UKA123 (Joe Multiple Surnames)'
            else if (Regex.IsMatch(DeviceNodeAuthor, @"\S+\s\(\S+\s.*\w.*\)"))
            {
                // The surname takes everything after the first word in the brackets. For example,
                // "ID7 (Ann Lee Ray)" gives forename "Ann" and surname "Lee Ray".
                Match match = Regex.Match(DeviceNodeAuthor, @"(?<uniqueid>\S+)\s\((?<forename>\S+)\s(?<surname>.*\w.*)\)");
                player.UniqueId = match.Groups["uniqueid"].Value;
                player.Forename = match.Groups["forename"].Value;
                player.Surname = match.Groups["surname"].Value;
            }
            else
            {
                // Text that matches no pattern becomes the forename as a whole, with no id or
                // surname.
                player.Forename = DeviceNodeAuthor;
            }

            if (deviceNode != null)
                player.AttachDeviceNode(deviceNode);
            // The chip id is one more than the player count before the add, so the first player
            // gets 1.
            player.ChipId = player.ChipId = Players.Count + 1;

            lock (Players)
            {
                Players.Add(player);

                if (PlayersChanged != null)
                    PlayersChanged(this, EventArgs.Empty);
            }
            return player;
        }

        #endregion
        #endregion

        #region WordpadPlayers

        #region CreatePlayer

        public WordpadPlayer CreateWordpadPlayer(WordpadDeviceNode deviceNode = null, Zone startZone = null, Type gameNodeType = null)
        {
            PlayerMode = PlayerModeEnum.Wordpad;
            WordpadPlayer player = new WordpadPlayer();

            if (deviceNode != null)
                player.AttachDeviceNode(deviceNode);
            // startZone may be null. However, GetPlayersWaitingToStart reads the CurrentZone of
            // joined wordpad players, so a player needs a zone by the time it joins.
            player.CurrentZone = startZone;
            player.ChipId = player.ChipId = Players.Count + 1;

            lock (Players)
            {
                Players.Add(player);

                if (PlayersChanged != null)
                    PlayersChanged(this, EventArgs.Empty);
            }
            return player;
        }

        #endregion

        #region FindPlayer

        /// <summary>
        /// Searches linearly by device MAC address. Players with no device node are skipped, and
        /// null is returned if none match.
        /// </summary>
        public WordpadPlayer FindWordpadPlayer(uint macAddress)
        {
            lock (Players)
            {
                foreach (WordpadPlayer player in WordpadPlayers)
                    if (player.WordpadDeviceNode != null)
                        if (player.WordpadDeviceNode.MacAddress == macAddress)
                            return player;
            }

            return null;
        }

        #endregion

        #region GetPlayersWaitingToStart

        /// <summary>
        /// A wordpad player is waiting when it is joined and outside the lobby zone. A webgame
        /// player is waiting when it is joined and not started. Webfeed players are never included.
        /// </summary>
        public List<Player> GetPlayersWaitingToStart()
        {
            List<Player> players = new List<Player>();

            lock (Players)
            {
                foreach (WordpadPlayer player in WordpadPlayers)
                    if (player.IsJoined && !player.CurrentZone.IsLobby)
                        players.Add(player);

                foreach (WebgamePlayer player in WebgamePlayers)
                    if (player.IsJoined && !player.IsStarted)
                        players.Add(player);
            }

            return players;
        }

        #endregion

        #endregion

        #region ClearReloads

        public void ClearReloads()
        {
            lock (Players)
            {
                foreach (WordpadPlayer player in WordpadPlayers)
                    player.ClearReload();
            }
        }

        #endregion

        #region ReloadPlayers

        /// <summary>
        /// Marks each wordpad player as neither joined nor loaded, records a reload for each, and
        /// then zeroes Joined and Loaded. Started and the other player kinds are left unchanged.
        /// </summary>
        public void ReloadPlayers()
        {
            lock (Players)
            {
                foreach (WordpadPlayer player in WordpadPlayers)
                {
                    player.IsJoined = false;
                    player.IsLoaded = false;
                    player.RecordReload();
                }
                Joined = 0;
                Loaded = 0;
            }
        }

        #endregion

        #region SleepPlayers

        /// <summary>
        /// Does the same as ReloadPlayers, except that no reload is recorded.
        /// </summary>
        public void SleepPlayers()
        {
            lock (Players)
            {
                foreach (WordpadPlayer player in WordpadPlayers)
                {
                    player.IsJoined = false;
                    player.IsLoaded = false;
                }
                Joined = 0;
                Loaded = 0;
            }
        }

        #endregion

        #region SetNoGame

        /// <summary>
        /// Applies only to wordpad players.
        /// </summary>
        public void SetNoGame(bool isNoGame)
        {
            lock (Players)
            {
                foreach (WordpadPlayer player in WordpadPlayers)
                    player.IsNoGame = isNoGame;
            }
        }

        #endregion

        #region ResetPlayers

        /// <summary>
        /// Returns players to a pre-game state and clears each device node's Player link. Joined is
        /// lowered once per joined wordpad player instead of being zeroed, while Loaded and Started
        /// are zeroed outright.
        /// </summary>
        public void ResetPlayers()
        {
            lock (Players)
            {
                foreach (WordpadPlayer player in WordpadPlayers)
                {
                    if (player.IsJoined)
                        Joined--;

                    player.IsJoined = false;
                    player.IsStarted = false;
                    player.IsLoaded = false;
                    player.CurrentZone = null;

                    if (player.DeviceNode != null)
                        player.DeviceNode.Player = null;
                }

                foreach (WebfeedPlayer player in WebfeedPlayers)
                {
                    if (player.DeviceNode != null)
                        player.DeviceNode.Player = null;
                }
                foreach (WebgamePlayer player in WebgamePlayers)
                {
                    // Webgame players are marked not started, but their joined flag is left as it
                    // is.
                    player.IsStarted = false;
                    if (player.DeviceNode != null)
                        player.DeviceNode.Player = null;
                }

                Loaded = 0;
                Started = 0;
            }
        }

        #endregion

        #endregion
    }
}
