/*
 * Base for the game interfaces, sitting between a game and a device. Game-side events (preload,
 * start, page, review, status, stop) become device commands, mostly run on single-worker threads
 * with the UI culture taken from RequestManager.LocaleId. Device refusals come back to the game as
 * errors. Device-side events go the other way: player updates map to join, leave, start, name and
 * pick callbacks, and submissions are parsed by each subclass into game submit calls. Options
 * collected beforehand are the configuration sent to the device at preload or start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MILATOR.Wordwall.View.Toolbox.Threading;
using MILATOR.Webgames.Shared;
using MILATOR.Response.Webgame.Device;
using MILATOR.Response.Webgame.Device.Offline;
using MILATOR.Response.Webgame.Game;
using System.Globalization;

namespace MILATOR.Response.Webgame.Interface
{
    public abstract class WebgameInterface : IWebgameInterface
    {
        /// <summary>
        /// Set by the preload worker on success and cleared by start, which then sends a short
        /// start instead of the full id and options.
        /// </summary>
        private bool isPreloaded = false;
        /// <summary>
        /// Zero means uninitialized; a SetupFatal error resets it to zero, which makes
        /// IsInitialized false.
        /// </summary>
        private int webgameId;
        /// <summary>
        /// Created once per interface and sent with both the preload and the start command, so the
        /// two calls carry the same value.
        /// </summary>
        private Guid gameInstance;
        /// <summary>
        /// Tag/value pairs, at most one per tag, with every value stored as a string. They are sent
        /// to the device by preload, or by start when no preload succeeded.
        /// </summary>
        private List<OptionValue> options;

        protected WebgameInterface(int webgameId)
        {
            this.webgameId = webgameId;
            this.gameInstance = Guid.NewGuid();
            this.options = new List<OptionValue>();
            this.IsStarted = false;
          } 
        public bool IsStarted { get; private set; }
        public bool IsPreloading { get; private set; }

        /// <summary>
        /// True while webgameId is nonzero; after a SetupFatal error it stays false, since nothing
        /// sets the id again.
        /// </summary>
        public bool IsInitialized
        {
            get { return this.webgameId != 0; }
        }

        /// <summary>
        /// Adds one option per value with an index suffix. For example, tagBase "item" with values
        /// [5, 7] gives item0 = "5" and item1 = "7", and a repeat call overwrites the same tags.
        /// </summary>
        public void AddOptions(string tagBase, IEnumerable<object> values)
        {
            int index = 0;
            foreach (var value in values)
            {
                this.AddOption(tagBase + index, value);
                index++;
            }
        }
        
        /// <summary>
        /// An existing tag is removed before the new value is added, so the newest value wins and
        /// the option moves to the end of the list. A null value throws on ToString.
        /// </summary>
        public void AddOption(string tag, object value)
        {
            if (this.options == null)
            {
                this.options = new List<OptionValue>();
            }

            OptionValue optionValue = this.options.Find(o => o.Tag == tag);
            if (optionValue != null)
            {
                this.options.Remove(optionValue);
            }

            this.options.Add(new OptionValue { Tag = tag, Value = value.ToString() });
        }

        /// <summary>
        /// Like AddOption but for a list: each value is stringified, the whole array is packed into
        /// one option value by DataHelper.ArrayToData, and any earlier option with the same tag is
        /// replaced.
        /// </summary>
        public void AddOptionArray(string tag, IEnumerable<object> values)
        {
            if (this.options == null)
            {
                this.options = new List<OptionValue>();
            }

            OptionValue optionValue = this.options.Find(o => o.Tag == tag);
            if (optionValue != null)
            {
                this.options.Remove(optionValue);
            }

            List<string> stringValues = new List<string>();
            foreach (var value in values)
            {
                stringValues.Add(value.ToString());
            }

            this.options.Add(new OptionValue { Tag = tag, Value = DataHelper.ArrayToData(stringValues.ToArray()) });
        }

        /// <summary>
        /// Blocks the caller by polling every 100 ms up to 600 times, about 60 seconds. Returns
        /// true if no preload is running or it finishes in time, and false on timeout. True means
        /// only that preloading ended, not that the device accepted it.
        /// </summary>
        public bool WaitForPreload()
        {
            if (this.IsPreloading)
            {
                for (int n = 0; n < 600; n++)
                {
                    Thread.Sleep(100);
                    if (!this.IsPreloading)
                    {
                        return true;
                    }
                }

                return false;
            }


            return true;
        }

        

        /// <summary>
        /// Every device call checks this for null, so without a device the commands do nothing and
        /// no error is raised.
        /// </summary>
        public IWebgameDevice Device { get; set; }

        /// <summary>
        /// Starts the device preload on a worker and returns at once. The outcome reaches the game
        /// through InvokeWebgameCommandPreload, preceded by a SetupFatal error when the device
        /// refuses.
        /// </summary>
        private void InvokeWebgameDeviceCommandGamePreload()
        {
            if (this.Device != null)
            {
                // Set on the calling thread before the worker starts, so a WaitForPreload call
                // made straight after sees the preload as running.
                this.IsPreloading = true;

                var thread = new ThreadManager(ThreadEnum.SingleWorker, 0, 1, MILATOR.Wordwall.Toolbox.Threading.ThreadProtectionEnum.Application);
                thread.Execute += delegate(object s, ThreadEventArgs e)
                {
                    // Each worker takes the request locale as its UI culture, so culture-sensitive
                    // work during the device call uses that locale.
                    Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(RequestManager.LocaleId);

                    if (this.Device.OnWebgameDeviceCommandGamePreload(this.gameInstance, this.webgameId, this.options.ToArray()))
                    {
                        this.isPreloaded = true;
                    }
                    else
                    {
                        this.isPreloaded = false;
                        // SetupFatal zeroes webgameId and clears IsStarted, and the game gets this
                        // error before the preload callback with false.
                        this.InvokeWebgameCommandError(WebgameErrorEnum.SetupFatal);
                    }

                    // Cleared before the callback, so the game sees the preload as finished from
                    // inside that callback.
                    this.IsPreloading = false;
                    this.InvokeWebgameCommandPreload();                    
                };
                
                thread.Start(ThreadPriority.Normal);
            }
        }

        /// <summary>
        /// Runs the start on a worker. A successful preload is consumed here, and start then sends
        /// the literal 1 and no options in place of the id and options. If this worker reads
        /// isPreloaded before the preload worker has set it, it takes the full-start branch;
        /// calling WaitForPreload first settles the flag.
        /// </summary>
        private void InvokeWebgameDeviceCommandGameStart()
        {
            var thread = new ThreadManager(ThreadEnum.SingleWorker, 0, 1, MILATOR.Wordwall.Toolbox.Threading.ThreadProtectionEnum.Application);
            thread.Execute += delegate(object s, ThreadEventArgs e)
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(RequestManager.LocaleId);

                if (this.Device != null)
                {
                    if (this.isPreloaded)
                    {
                        // Cleared before the device call, so any later start sends the full id and
                        // options, whatever this start returns.
                        this.isPreloaded = false;
                        if (this.Device.OnWebgameDeviceCommandGameStart(this.gameInstance, 1, null))
                        {
                            this.IsStarted = true;
                        }
                        else
                        {
                            this.InvokeWebgameCommandError(WebgameErrorEnum.SetupFatal);
                        }
                    }
                    else
                    {
                        // Without a preload, start sends the real id and options.
                        if (this.Device.OnWebgameDeviceCommandGameStart(this.gameInstance, this.webgameId, this.options.ToArray()))
                        {
                            this.IsStarted = true;
                        }
                        else
                        {
                            this.InvokeWebgameCommandError(WebgameErrorEnum.SetupFatal);
                        }
                    }
                }
            };

            thread.Start(ThreadPriority.Normal); 
        }

        /// <summary>
        /// Forwards review data to the device on a worker. A refusal is a SetupError, which leaves
        /// webgameId and IsStarted untouched.
        /// </summary>
        private void InvokeWebgameDeviceCommandGameReview(PlayerOptionValue[] data)
        {
            var thread = new ThreadManager(ThreadEnum.SingleWorker, 0, 1, MILATOR.Wordwall.Toolbox.Threading.ThreadProtectionEnum.Application);
            thread.Execute += delegate(object s, ThreadEventArgs e)
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(RequestManager.LocaleId);

                if (this.Device != null)
                {
                    if (!this.Device.OnWebgameDeviceCommandGameReview(data))
                    {
                        this.InvokeWebgameCommandError(WebgameErrorEnum.SetupError);
                    } 
                }
            };
            thread.Start(ThreadPriority.Normal); 
        }

        /// <summary>
        /// Unlike most of the other commands, this runs on the caller's thread and blocks until the
        /// device answers.
        /// </summary>
        private void InvokeWebgameDeviceCommandGamePage(int page)
        {
            if (this.Device != null)
            {
                if (!this.Device.OnWebgameDeviceCommandGamePage(page))
                {
                    this.InvokeWebgameCommandError(WebgameErrorEnum.SetupError);
                }
            }
        }
        
        /// <summary>
        /// IsStarted is cleared only when the device accepts the stop; a refusal raises SetupError
        /// and leaves the game marked as started.
        /// </summary>
        private void InvokeWebgameDeviceCommandGameStop()
        {
            if (this.Device != null)
            {
                if (this.Device.OnWebgameDeviceCommandGameStop())
                {
                    this.IsStarted = false;
                }
                else
                {
                    this.InvokeWebgameCommandError(WebgameErrorEnum.SetupError);
                }
            }
        }

        /// <summary>
        /// Sends a game status for a player to the device on a worker; a refusal raises SetupError.
        /// </summary>
        private void InvokeWebgameDeviceCommandGameStatus(GameStatusEnum status, WebgamePlayer player)
        {
            var thread = new ThreadManager(ThreadEnum.SingleWorker, 0, 1, MILATOR.Wordwall.Toolbox.Threading.ThreadProtectionEnum.Application);
            thread.Execute += delegate(object s, ThreadEventArgs e)
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(RequestManager.LocaleId);

                if (this.Device != null)
                {
                    if (!this.Device.OnWebgameDeviceCommandGameStatus(status, player))
                    {
                        this.InvokeWebgameCommandError(WebgameErrorEnum.SetupError);
                    }
                }
            };
            thread.Start(ThreadPriority.Normal);
        }

        /// <summary>
        /// Same pattern for the status of one game object by index; a refusal raises SetupError.
        /// </summary>
        private void InvokeWebgameDeviceCommandGameObjectStatus(int index, ObjectStatusEnum status)
        {
            var thread = new ThreadManager(ThreadEnum.SingleWorker, 0, 1, MILATOR.Wordwall.Toolbox.Threading.ThreadProtectionEnum.Application);
            thread.Execute += delegate(object s, ThreadEventArgs e)
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(RequestManager.LocaleId);

                if (this.Device != null)
                {
                    if (!this.Device.OnWebgameDeviceCommandGameObjectStatus(index, status))
                    {
                        this.InvokeWebgameCommandError(WebgameErrorEnum.SetupError);
                    }
                }
            };

            thread.Start(ThreadPriority.Normal);
        }

        
        /// <summary>
        /// Set from outside but read only by this class and subclasses. Every game-callback helper
        /// checks it for null, so events arriving before a game is attached are dropped.
        /// </summary>
        public IWebgameGame Game { protected get; set; }

        private void InvokeWebgameCommandPreload()
        {
            if (this.Game != null)
            {
                // Reports whether preload succeeded; a false here comes after a SetupFatal error
                // has already been sent.
                this.Game.OnWebgameCommandPreload(this.isPreloaded);
            }
        }

        private void InvokeWebgameCommandName(int playerId, string forename, string surname, string uniqueId)
        {
            if (this.Game != null)
            {
                this.Game.OnWebgameCommandName(playerId, forename, surname, uniqueId);
            }
        }

        private void InvokeWebgameCommandPick(int playerId, string pickGuid)
        {
            if (this.Game != null)
            {
                this.Game.OnWebgameCommandPick(playerId, pickGuid);
            }
        }

        private void InvokeWebgameCommandJoin(int playerId)
        {
            if (this.Game != null)
            {
                this.Game.OnWebgameCommandJoin(playerId);
            }
        }

        private void InvokeWebgameCommandStart(int playerId)
        {
            if (this.Game != null)
            {
                this.Game.OnWebgameCommandStart(playerId);
            }
        }

        private void InvokeWebgameCommandLeave(int playerId)
        {
            if (this.Game != null)
            {
                this.Game.OnWebgameCommandLeave(playerId);
            }
        }

        protected void InvokeWebgameCommandSubmitBuzz(int? page, int playerId)
        {
            if (this.Game != null)
            {
                this.Game.OnWebgameCommandSubmitBuzz(page, playerId);
            }
        }

        protected void InvokeWebgameCommandSubmitText(string text, int? page, int playerId)
        {
            if (this.Game != null)
            {
                this.Game.OnWebgameCommandSubmitText(text, page, playerId);
            }
        }

        protected void InvokeWebgameCommandSubmitAnswer(int index, string answer, bool isCorrect, int? page, int playerId)
        {
            if (this.Game != null)
            {
                this.Game.OnWebgameCommandSubmitAnswer(index, answer, isCorrect, page, playerId);
            }
        }

        protected void InvokeWebgameCommandSubmitChoice(int choice, int? page, int playerId)
        {
            if (this.Game != null)
            {
                this.Game.OnWebgameCommandSubmitChoice(choice, page, playerId);
            }
        }

        protected void InvokeWebgameCommandSubmitChoices(int[] choices, int? page, int playerId)
        {
            if (this.Game != null)
            {
                this.Game.OnWebgameCommandSubmitChoices(choices, page, playerId);
            }
        }

        protected void InvokeWebgameCommandSubmitPin(int selection, double x, double y, int answer, int playerId)
        {
            if (this.Game != null)
            {
                this.Game.OnWebgameCommandSubmitPin(selection,  x,  y,  answer,  playerId);
            }
        }

        protected void InvokeWebgameCommandSubmitSketch(SketchEnum mode, List<Sketch.Line> lines, int? page, int playerId)
        {
            if (this.Game != null)
            {
                this.Game.OnWebgameCommandSubmitSketch(mode, lines, page, playerId);
            }
        }
               
        /// <summary>
        /// Called from worker threads as well as the caller's. SetupFatal disables this instance
        /// for good by zeroing webgameId and clearing IsStarted before the game is told; every
        /// other error is only passed on.
        /// </summary>
        private void InvokeWebgameCommandError(WebgameErrorEnum error)
        {
            if (error == WebgameErrorEnum.SetupFatal)
            {
                this.webgameId = 0;
                this.IsStarted = false;
            }

            if (this.Game != null)
            {
                this.Game.OnWebgameCommandError(error);
            }
        }
        
        
        /// <summary>
        /// Connection changes are reported through the error path, as UpdateReconnect or UpdateDisconnect.
        /// </summary>
        public void OnWebgameDeviceEventError(bool isConnected)
        {
            this.InvokeWebgameCommandError(isConnected ? WebgameErrorEnum.UpdateReconnect : WebgameErrorEnum.UpdateDisconnect);
        }

        /// <summary>
        /// Each update becomes exactly one game callback chosen by its Action, in array order;
        /// actions without a case are ignored.
        /// </summary>
        public void OnWebgameDeviceEventPlayerUpdates(PlayerUpdate[] playerUpdates)
        {
            foreach (var update in playerUpdates)
            {
                switch (update.Action)
                {
                    case PlayerUpdate.ActionEnum.Join:
                        this.InvokeWebgameCommandJoin(update.PlayerId);
                        break;

                    case PlayerUpdate.ActionEnum.Leave:
                        this.InvokeWebgameCommandLeave(update.PlayerId);
                        break;

                    case PlayerUpdate.ActionEnum.Start:
                        this.InvokeWebgameCommandStart(update.PlayerId);
                        break;

                    case PlayerUpdate.ActionEnum.Name:
                        this.InvokeWebgameCommandName(update.PlayerId, update.Forename, update.Surname, update.UniqueId);
                        break;

                    case PlayerUpdate.ActionEnum.Pick:
                        this.InvokeWebgameCommandPick(update.PlayerId, update.PickGuid);
                        break;
                }
            }
        }
        

        /// <summary>
        /// Returns immediately; the preload runs on a worker and its result arrives through the
        /// game's preload callback.
        /// </summary>
        public void OnWebgameEventGamePreload()
        {
            this.InvokeWebgameDeviceCommandGamePreload();
        }


        /// <summary>
        /// Also returns immediately; whether the start counts as preloaded is decided on the start
        /// worker when it runs.
        /// </summary>
        public void OnWebgameEventGameStart()
        {
            this.InvokeWebgameDeviceCommandGameStart();
        }

        public void OnWebgameEventGamePage(int page)
        {
            this.InvokeWebgameDeviceCommandGamePage(page);
        }

        public void OnWebgameEventGameReview(PlayerOptionValue[] data)
        {
            this.InvokeWebgameDeviceCommandGameReview(data);
        }

        /// <summary>
        /// The stop command itself is synchronous, so it is wrapped in a worker here to keep this
        /// call from blocking.
        /// </summary>
        public void OnWebgameEventGameStop()
        {
            var thread = new ThreadManager(ThreadEnum.SingleWorker, 0, 1, MILATOR.Wordwall.Toolbox.Threading.ThreadProtectionEnum.Application);
            thread.Execute += delegate(object s, ThreadEventArgs e)
            {
                if (this.Device != null)
                {
                    this.InvokeWebgameDeviceCommandGameStop();
                }
            };

            thread.Start(ThreadPriority.Normal);
        }

        public void OnWebgameEventGameStatus(GameStatusEnum status, WebgamePlayer player)
        {
            this.InvokeWebgameDeviceCommandGameStatus(status, player);
        }

        public void OnWebgameEventGameObjectStatus(int index, ObjectStatusEnum status)
        {
            this.InvokeWebgameDeviceCommandGameObjectStatus(index, status);
        }
                              
        
        /// <summary>
        /// Each subclass parses its own field layout and forwards results through the protected
        /// submit helpers.
        /// </summary>
        public abstract void OnWebgameDeviceEventSubmissions(Submission[] submissions);

        /// <summary>
        /// Shared multi-choice parser: each field becomes one slot of the choices array in field
        /// order, and a field that isn't an integer leaves its slot at 0. For example,
        /// ["3","x","1"] gives [3, 0, 1]. The array goes to the game with the submission's page.
        /// </summary>
        protected void ProcessChoicesSubmissions(Submission[] submissions)
        {
            foreach (var submission in submissions)
            {
                // Any exception drops only this submission; the rest of the batch is still
                // processed.
                try
                {
                    if (submission.Fields != null)
                    {
                        // An empty field list sends nothing.
                        if (submission.Fields.Length > 0)
                        {
                            int[] choices = new int[submission.Fields.Length];
                            for (int n = 0; n < submission.Fields.Length; n++)
                            {
                                int choice;
                                if (Int32.TryParse(submission.Fields[n], out choice))
                                {
                                    choices[n] = choice;
                                }
                            }

                            this.InvokeWebgameCommandSubmitChoices(choices, submission.Page, submission.PlayerId);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
