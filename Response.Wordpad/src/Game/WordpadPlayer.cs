using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Interface.Image;

namespace MILATOR.Response.Wordpad.Game
{
    /// <summary>
    /// A player answering on a Wordpad handset. The current zone decides which page the handset
    /// shows; a zone to return to is kept while the player is paused or waiting to reload.
    /// </summary>
    public class WordpadPlayer : Player
    {
        private Zone resumeZone;
        private Zone reloadZone;
        private PlayerIdentity identity;

        public WordpadPlayer()
        {
            ForeColor = new Wp2Colour(0, 0, 0);
            BackColor = new Wp2Colour(255, 255, 255);
            IdentityIndex = 0;
            ClearGameData();
        }

        public Zone CurrentZone { get; set; }

        public WordpadDeviceNode WordpadDeviceNode
        {
            get { return DeviceNode as WordpadDeviceNode; }
        }

        /// <summary>
        /// The handset firmware version, or 0 while no handset is attached.
        /// </summary>
        public int Firmware
        {
            get { return WordpadDeviceNode != null ? WordpadDeviceNode.Firmware : 0; }
        }

        public bool Blocked { get; set; }

        public Wp2Colour BackColor { get; set; }

        public Wp2Colour ForeColor { get; set; }

        public bool IsJoined { get; set; }

        public bool IsStarted { get; set; }

        public bool IsLoaded { get; set; }

        public bool IsNoGame { get; set; }

        public bool NameEntered { get; set; }

        public bool HasSubmitted { get; set; }

        public int SubmitCount { get; set; }

        /// <summary>
        /// The special page shown, or -1 for none.
        /// </summary>
        public int SpecialPage { get; set; }

        /// <summary>
        /// Text to insert into the handset's textbox on its next update, or null.
        /// </summary>
        public string InsertChar { get; set; }

        /// <summary>
        /// The index of the letter chosen before this one, or -1 for none.
        /// </summary>
        public int PreviousLetter { get; set; }

        public List<int?> Answers { get; set; }

        public PlayerIdentity[] IdentityChoices { get; set; }

        public int IdentityIndex { get; set; }

        /// <summary>
        /// Picks which page version of a zone with several versions to show: an integer hint
        /// selects that version, any other hint the first.
        /// </summary>
        public int GetZoneVersion(WordpadPlayer player, object hint)
        {
            if (hint is int && (int)hint >= 0 && player.CurrentZone != null && (int)hint < player.CurrentZone.Pages.Length)
            {
                return (int)hint;
            }
            return 0;
        }

        public void ClearGameData()
        {
            Answers = new List<int?>();
            SubmitCount = 0;
            SpecialPage = -1;
            InsertChar = null;
            PreviousLetter = -1;
            HasSubmitted = false;
        }

        #region Reload

        public bool IsReloadAvailable
        {
            get { return reloadZone != null; }
        }

        /// <summary>
        /// Keeps the current zone so the player can return to it after the handset reloads. An
        /// earlier record is kept until it is restored or cleared.
        /// </summary>
        public void RecordReload()
        {
            if (reloadZone == null)
            {
                reloadZone = CurrentZone;
            }
        }

        public void RestoreReload()
        {
            if (reloadZone != null)
            {
                CurrentZone = reloadZone;
                reloadZone = null;
            }
        }

        public void ClearReload()
        {
            reloadZone = null;
        }

        #endregion

        #region Pause

        public bool IsResumeAvailable
        {
            get { return resumeZone != null; }
        }

        /// <summary>
        /// Moves the player to the paused zone, keeping the zone to resume.
        /// </summary>
        public void Pause(Zone pausedZone)
        {
            if (resumeZone == null)
            {
                resumeZone = CurrentZone;
            }
            CurrentZone = pausedZone;
        }

        public void Resume()
        {
            if (resumeZone != null)
            {
                CurrentZone = resumeZone;
                resumeZone = null;
            }
        }

        #endregion

        #region Identity

        /// <summary>
        /// Takes the name of the chosen identity. Returns false when another player holds it.
        /// </summary>
        public bool AssumeIdentity()
        {
            PlayerIdentity choice = IdentityChoices[IdentityIndex];
            if (choice.IsTaken && choice.TakenByPlayer != this)
            {
                return false;
            }

            DropIdentity();
            identity = choice;
            identity.TakenByPlayer = this;
            Forename = choice.Forename;
            Surname = choice.Surname;
            UniqueId = choice.UniqueId;
            NameEntered = true;
            return true;
        }

        /// <summary>
        /// Gives back any identity held and clears the name and the identity choices.
        /// </summary>
        public void DropIdentity()
        {
            if (identity != null && identity.TakenByPlayer == this)
            {
                identity.TakenByPlayer = null;
            }
            identity = null;
            Forename = null;
            Surname = null;
            UniqueId = null;
            NameEntered = false;
            IdentityChoices = null;
            IdentityIndex = 0;
        }

        #endregion
    }
}
