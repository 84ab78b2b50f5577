using System;
using System.Collections.Generic;
using MILATOR.Response.Webgame.Interface;
using MILATOR.Webgames.Shared;
using MILATOR.Webgames.Shared.Helpers;

namespace MILATOR.Response.Webgame.Device.Offline {
    /// <summary>
    /// Provides services for controlling gameplay and manipulating the game's state
    /// </summary>
    public static class GameManager {

        private static int submissionId = 0;

        private static int playerUpdateId = 0;

        /// <summary>
        /// The number of the session on the device
        /// </summary>
        public static int SessionId { get; private set; }

        /// <summary>
        /// The mode for identifying participants
        /// </summary>
        public static int NameMode { get; private set; }

        /// <summary>
        /// The version of names used by the device
        /// </summary>
        public static int NameVersion { get; private set; }

        /// <summary>
        /// The password to input to join the session
        /// </summary>
        public static string Password {
            get { return "LOCAL"; }
        }

        /// <summary>
        /// The name of the teacher associated with the session
        /// </summary>
        public static string Teacher { get; private set; }

        /// <summary>
        /// List of participants when using the names method
        /// </summary>
        public static List<MILATOR.Webgames.Shared.Identity> NameList { get; private set; }

        /// <summary>
        /// Review data per player
        /// </summary>
        public static Dictionary<int, OptionValue[]> Reviews { get; private set; }

        /// <summary>
        /// Shared review data
        /// </summary>
        public static Dictionary<string, OptionValue[]> SharedReviews { get; private set; }

        /// <summary>
        /// The webgame the host has loaded
        /// </summary>
        public static int WebgameId { get; private set; }

        /// <summary>
        /// The unique identifier of the active game instance
        /// </summary>
        public static Guid GameInstance { get; private set; }

        /// <summary>
        /// The status of individual game objects when WebgameId is not 0
        /// </summary>
        public static Dictionary<int, ObjectStatusEnum> ObjectStatus { get; private set; }

        /// <summary>
        /// The options being used for the started game
        /// </summary>
        public static OptionValue[] Options { get; private set; }

        /// <summary>
        /// The current page number which indicates the point of progress when WebgameId is not 0
        /// </summary>
        public static int Page { get; private set; }

        /// <summary>
        /// The current setting for player status
        /// </summary>
        public static Dictionary<int, GameStatusEnum> PlayerStatus { get; private set; }

        /// <summary>
        /// The current status of the webgame when WebgameId is not 0
        /// </summary>
        public static GameStatusEnum? Status { get; private set; }

        private const int joinSessionLimit = 120;

        private static Guid preloadGameInstance;

        private static int preloadWebgameId;

        private static OptionValue[] preloadOptions;

        private static List<Player> players;

        public static IWebgameInterface Interface {
            private get;
            set;
        }

        /// <summary>
        /// Initializes the game manager and starts a new session
        /// </summary>
        public static void Initialize() {
            // Random ids start at 1, so 0 is left to mean no session, as set by Destroy.
            SessionId = new Random().Next(1, int.MaxValue);
            players = new List<Player>();
            SharedReviews = new Dictionary<string, OptionValue[]>();
        }

        /// <summary>
        /// Removes all players and ends the session
        /// </summary>
        public static void Destroy() {
            players.Clear();
            SessionId = 0;
        }

        /// <summary>
        /// Attempts to join a new player to the session
        /// </summary>
        /// <param name="machine">The unique identifier of the device of the player</param>
        /// <returns>The allocated identifier for the player or 0 if the session is full</returns>
        public static int Join(string machine) {
            Player player;
            lock (players) {
                // A device that joins again gets its existing id back and does not count against
                // the limit, though a JOIN update is still raised for it.
                player = players.Find(delegate (Player p) {
                    return String.Equals(p.Machine, machine, StringComparison.InvariantCultureIgnoreCase);
                });
                if (player == null) {
                    // Only new devices are refused once 120 are present, and 0 is returned so
                    // callers can tell a full session from a valid 1-based id.
                    if (players.Count >= joinSessionLimit) {
                        return 0;
                    }
                    player = new Player();
                    player.Machine = machine;
                    // Ids are 1-based list positions, so players[id - 1] finds a player and the
                    // bound checks elsewhere use 1..Count. Players are never removed singly, which
                    // keeps positions stable; Destroy clears them all.
                    player.PlayerId = players.Count + 1;
                    player.HasChanged = false;
                    players.Add(player);
                }
            }
            // The update counter is incremented outside any lock, so updates from concurrent calls
            // may share an id.
            PlayerUpdate playerUpdate = new PlayerUpdate {
                PlayerUpdateId = playerUpdateId++,
                Action = PlayerUpdate.ActionEnum.Join,
                PlayerId = player.PlayerId
            };
            InvokeWebgameDeviceEventPlayerUpdates(playerUpdate);
            return player.PlayerId;
        }

        /// <summary>
        /// Validates a player registration by name
        /// </summary>
        /// <param name="playerId">The identifier of the player</param>
        /// <param name="forename">The forename entered by the player</param>
        /// <param name="surname">The surname entered by the player</param>
        /// <returns>True if the inputs are accepted or false if the registration fails</returns>
        public static bool RegisterByText(int playerId, string forename, string surname) {
            if (playerId < 1 || playerId > players.Count) {
                return false;
            }

            PlayerUpdate playerUpdate = new PlayerUpdate {
                PlayerUpdateId = playerUpdateId++,
                Action = PlayerUpdate.ActionEnum.Name,
                Forename = forename,
                Surname = surname,
                PlayerId = playerId
            };
            InvokeWebgameDeviceEventPlayerUpdates(playerUpdate);

            return true;
        }

        /// <summary>
        /// Attempts to register a player using their pick guid value
        /// </summary>
        /// <param name="playerId">The identifier of the player</param>
        /// <param name="guid">The unique selection value</param>
        /// <returns>True if the pick is accepted or false if the pick is taken</returns>
        public static bool RegisterByPick(int playerId, string guid) {
            if (playerId < 1 || playerId > players.Count) {
                return false;
            }

            var player = players[playerId - 1];
            // Re-sending the same pick succeeds without raising a PICK update, so repeated
            // requests from one device are harmless.
            var changed = (player.PickGuid != guid);
            if (changed) {
                lock (players) {
                    foreach (var p in players) {
                        // A pick held by another player is refused; the player's own current pick
                        // is not treated as a conflict.
                        if (p.PickGuid == guid && p != player) {
                            return false;
                        }
                    }
                }
                player.PickGuid = guid;
                PlayerUpdate playerUpdate = new PlayerUpdate {
                    PlayerUpdateId = playerUpdateId++,
                    Action = PlayerUpdate.ActionEnum.Pick,
                    PickGuid = guid,
                    PlayerId = playerId
                };
                InvokeWebgameDeviceEventPlayerUpdates(playerUpdate);
                return true;
            } else {
                return true;
            }
        }

        /// <summary>
        /// Informs the application that a player has left the session
        /// </summary>
        /// <param name="playerId">The identifier of the player</param>
        /// <returns>True if the player was removed from the session or false otherwise</returns>
        public static bool Leave(int playerId) {
            // Leave only checks the id and raises LEAVE; the player keeps its slot, so the id
            // stays valid for later calls.
            lock (players) {
                if (playerId < 1 || playerId > players.Count) {
                    return false;
                }
            }

            PlayerUpdate playerUpdate = new PlayerUpdate {
                PlayerUpdateId = playerUpdateId++,
                Action = PlayerUpdate.ActionEnum.Leave,
                PlayerId = playerId
            };
            InvokeWebgameDeviceEventPlayerUpdates(playerUpdate);

            return true;
        }

        /// <summary>
        /// Informs the application that the given player is ready to start
        /// </summary>
        /// <param name="playerId">The identifier of the player</param>
        /// <returns>True if the player has been accepted sucessfully or false otherwise</returns>
        public static bool Start(int playerId) {
            if (playerId < 1 || playerId > players.Count) {
                return false;
            }

            PlayerUpdate playerUpdate = new PlayerUpdate {
                PlayerUpdateId = playerUpdateId++,
                Action = PlayerUpdate.ActionEnum.Start,
                PlayerId = playerId
            };
            InvokeWebgameDeviceEventPlayerUpdates(playerUpdate);

            return true;
        }

        /// <summary>
        /// Queries which players have changed since the last call
        /// </summary>
        /// <param name="player">The identifier of the player or 0 if a group update is checked</param>
        /// <returns>True if the player has changed since the last poll</returns>
        public static bool HasPlayerChanged(int player) {
            Player p = null;
            lock (players) {
                // Ids outside 1..Count, including 0, report no change.
                if (player < 1 || player > players.Count) {
                    return false;
                }
                p = players[player - 1];
            }
            // Reading the flag clears it, so each change is reported once; two pollers for the
            // same player would split the notifications.
            bool result = p.HasChanged;
            p.HasChanged = false;
            return result;
        }

        /// <summary>
        /// Precaches a game on the emulated LRS
        /// </summary>
        /// <param name="gameInstance">The unique generated identifier of the game being played</param>
        /// <param name="webgameId">The identifier of the chosen webgame</param>
        /// <param name="options">The option values chosen for the game</param>
        public static void Preload(Guid gameInstance, int webgameId, OptionValue[] options) {
            preloadGameInstance = gameInstance;
            preloadWebgameId = webgameId;
            preloadOptions = options;
            RequestManager.PrecacheStaticGame(gameInstance, webgameId, options);
        }

        /// <summary>
        /// Starts a webgame configured on the host
        /// </summary>
        /// <param name="gameInstance">The device-generated guid to associate with the game state</param>
        /// <param name="webgameId">The identifier of the chosen webgame</param>
        /// <param name="options">The option values chosen for the game</param>
        public static void StartGame(Guid gameInstance, int webgameId, OptionValue[] options) {
            // A matching Preload wins over the arguments passed here, so the game starts with the
            // preloaded webgame and options even if the caller sends different ones; only an
            // unmatched instance is precached again.
            if (preloadGameInstance == gameInstance) {
                options = preloadOptions;
                webgameId = preloadWebgameId;
            } else {
                RequestManager.PrecacheStaticGame(gameInstance, webgameId, options);
            }

            WebgameId = webgameId;
            GameInstance = gameInstance;
            ObjectStatus = new Dictionary<int, ObjectStatusEnum>();
            PlayerStatus = new Dictionary<int, GameStatusEnum>();
            Options = options;
            Status = null;
            // Self-paced webgames start at page -1 rather than 0.
            Page = GameHelper.IsWebgameSelfPaced(webgameId) ? -1 : 0;
            // Reviews from a previous game are emptied here, while SharedReviews survive across
            // games within the session.
            ClearReviews();

            // Every player is flagged so their next poll picks up the new game.
            lock (players) {
                foreach (var player in players) {
                    player.HasChanged = true;
                }
            }
        }

        /// <summary>
        /// Stops the current webgame
        /// </summary>
        public static void StopGame() {
            WebgameId = 0;
            GameInstance = Guid.Empty;
            ObjectStatus = null;
            PlayerStatus = null;
            Status = null;
            Page = 0;
            Options = null;

            lock (players) {
                foreach (var player in players) {
                    player.HasChanged = true;
                }
            }
        }

        /// <summary>
        /// Sets the page number (progress) of the current webgame
        /// </summary>
        /// <param name="page">The new page number</param>
        public static void SetPage(int page) {
            // Paging is ignored while no game is running.
            if (WebgameId == 0) { // Game not active
                return;
            }

            Page = page;

            lock (players) {
                foreach (var player in players) {
                    player.HasChanged = true;
                }
            }
        }

        /// <summary>
        /// Submits data from a player in the current webgame
        /// </summary>
        /// <param name="player">The player who submitted data</param>
        /// <param name="page">The page number of the submission</param>
        /// <param name="guid">The guid for the action</param>
        /// <param name="fields">The fields to submit</param>
        public static void Submit(int player, int page, string guid, string[] fields) {
            if (WebgameId == 0) { // Game not active
                return;
            }

            if (player < 1 || player > players.Count) {
                return;
            }

            var playerObj = players[player - 1];
            // A repeat of the last non-blank guid from the same player is dropped, so a resent
            // request is not recorded twice; blank or null guids never deduplicate.
            if (playerObj.LastSubmitGuid == guid && !string.IsNullOrWhiteSpace(guid)) { // Duplicate submission
                return;
            }
            // The guid is stored even when blank, so a blank submission between two equal guids
            // lets the second through.
            playerObj.LastSubmitGuid = guid;

            Submission submission = new Submission {
                Fields = fields,
                Page = page,
                PlayerId = player,
                SubmissionId = submissionId++
            };

            InvokeWebgameDeviceEventSubmissions(submission);
        }

        /// <summary>
        /// Set's the current webgame status for all or a given participant
        /// </summary>
        /// <param name="player">The identifier of the player to set the status of or 0 for all players</param>
        /// <param name="status">The new status of the game</param>
        public static void SetStatus(int player, GameStatusEnum status) {
            if (WebgameId == 0) { // Game not active
                return;
            }

            // PlayerStatus is only non-null while a game runs, which the WebgameId check above
            // relies on before locking it.
            lock (PlayerStatus) {
                // Player 0 sets the status for everyone and clears per-player overrides, so the
                // group status then applies to all.
                if (player == 0) {
                    Status = status;
                    if (PlayerStatus != null) {
                        PlayerStatus.Clear();
                    }

                    lock (players) {
                        foreach (var playerObj in players) {
                            playerObj.HasChanged = true;
                        }
                    }
                } else {
                    if (PlayerStatus != null) {
                        // Per-player status is stored even for ids outside 1..Count; only the
                        // change flag is bounded.
                        PlayerStatus[player] = status;
                    }

                    lock (players) {
                        if (player <= players.Count && player > 0) {
                            players[player - 1].HasChanged = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the status of a game object based on its index
        /// </summary>
        /// <param name="index">The index of the object</param>
        /// <param name="status">The new status</param>
        public static void SetObjectStatus(int index, ObjectStatusEnum status) {
            if (WebgameId == 0) { // Game not active
                return;
            }

            lock (ObjectStatus) {
                // Index -1 is stored as an entry of its own; setting it also drops every other
                // entry with the same status, so only differing overrides remain.
                ObjectStatus[index] = status;
                if (index == -1) {
                    // Keys are collected first because a Dictionary cannot be modified while it is
                    // being enumerated.
                    var remove = new List<int>();
                    foreach (var pair in ObjectStatus) {
                        if (pair.Key != -1 && pair.Value == status) {
                            remove.Add(pair.Key);
                        }
                    }
                    foreach (var keyRemove in remove) {
                        ObjectStatus.Remove(keyRemove);
                    }
                }
            }

            {
                lock (players) {
                    foreach (var player in players) {
                        player.HasChanged = true;
                    }
                }
            }
        }

        /// <summary>
        /// Removes all the review data items
        /// </summary>
        public static void ClearReviews() {
            if (Reviews == null) {
                return;
            }

            lock (Reviews) {
                Reviews.Clear();
            }
        }

        /// <summary>
        /// Sets the review data for players and shared across the a session
        /// </summary>
        /// <param name="data">The structured review data</param>
        public static void SetReview(PlayerOptionValue[] data) {
            // Each call replaces all per-player review data rather than merging it.
            Reviews = new Dictionary<int, OptionValue[]>();

            lock (Reviews) {
                foreach (PlayerOptionValue pair in data) {
                    Reviews[pair.PlayerId] = pair.Data;
                    // An entry for PlayerId 0 flags no player and is only used as shared data.
                    if (pair.PlayerId > 0 && pair.PlayerId <= players.Count) {
                        var player = players[pair.PlayerId - 1];
                        player.HasChanged = true;
                    }
                    lock (SharedReviews) {
                        if (pair.PlayerId == 0) {
                            // Shared data is stored under its "shared" option value; without that
                            // value the entry is only kept in Reviews. A later entry with the same
                            // key replaces the earlier one.
                            string key = OptionsHelper.ReadAsString(pair.Data, "shared");
                            if (key != null) {
                                SharedReviews[key] = pair.Data;
                            }
                        }
                    }
                }
            }

            // Setting reviews ends any running game, which flags all players to refresh.
            if (WebgameId != 0) {
                StopGame();
            }
        }

        /// <summary>
        /// Sets the name of the teacher for the session
        /// </summary>
        /// <param name="teacher">The name of the teacher</param>
        public static void SetTeacher(string teacher) {
            // An unchanged name leaves NameVersion and the player flags alone, so repeated calls
            // do not make clients refetch names.
            if (teacher != Teacher) {
                Teacher = teacher;
                NameVersion += 1;

                lock (players) {
                    foreach (var player in players) {
                        player.HasChanged = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the mode for identifying participants and optionally the list of names
        /// </summary>
        /// <param name="nameMode">The mode for identifying participants</param>
        /// <param name="nameList">The list of participant names if the name mode is Names</param>
        public static void SetNameMode(int nameMode, string nameList) {
            // The list is only parsed in Names mode; any other mode, or a null list, clears it.
            if (nameList != null && nameMode == (int)MILATOR.Webgames.Shared.NameModeEnum.Pick) {
                NameList = MILATOR.Webgames.Shared.NameHelper.ParseNameList(nameList);
            } else {
                NameList = null;
            }

            NameMode = nameMode;
            // NameVersion is bumped on every call, even when mode and list are unchanged, so
            // clients always see a new version.
            NameVersion += 1;

            lock (players) {
                foreach (var player in players) {
                    player.HasChanged = true;
                }
            }
        }

        /// <summary>
        /// Without an attached Interface, events are silently dropped; each update is sent alone as
        /// a one-element array.
        /// </summary>
        private static void InvokeWebgameDeviceEventPlayerUpdates(PlayerUpdate playerUpdate) {
            if (Interface == null) {
                return;
            }

            Interface.OnWebgameDeviceEventPlayerUpdates(new[] { playerUpdate });
        }

        private static void InvokeWebgameDeviceEventSubmissions(Submission submission) {
            if (Interface == null) {
                return;
            }

            Interface.OnWebgameDeviceEventSubmissions(new[] { submission });
        }

        private static void InvokeWebgameDeviceEventError(bool isConnected) {
            if (Interface == null) {
                return;
            }

            Interface.OnWebgameDeviceEventError(isConnected);
        }
    }
}
