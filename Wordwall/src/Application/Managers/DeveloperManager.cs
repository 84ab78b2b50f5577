/*
 * Runs a developer batch that fetches a list of activities from the service, downloads each one,
 * opens it as a document on the main thread, renders a 1024x768 screenshot with a thumbnail, and
 * uploads both against the activity id. ScreenshotBatchToolStart shows the settings dialog and
 * hands off to StartBatchTool on a worker. StartBatchTool joins three worker threads with two
 * queues: the downloader fills activityDownloads, the screenshot thread drains it into
 * screenShots, and the upload thread drains that. Manual-reset wait handles throttle the
 * downloader and let the uploader sleep. Completion flags, set under the queue locks, pass
 * downstream and end each loop.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.View.Edit.Popup;
using MILATOR.Wordwall.View.Toolbox.Threading;
using MILATOR.Wordwall.Services.Structures;
using MILATOR.Wordwall.Toolbox.Threading;

#endregion

namespace MILATOR.Wordwall.Application.Managers
{
    public static class DeveloperManager
    {
        /// <summary>
        /// The modal dialog fills batchInfo. Only an explicit true result starts the batch, which
        /// then runs on a single worker thread.
        /// </summary>
        public static void ScreenshotBatchToolStart()
        {
            ScreenshotBatchInfo batchInfo = new ScreenshotBatchInfo();
            ScreenshotBatchTool batchTool = new ScreenshotBatchTool(batchInfo);
            bool? result = batchTool.ShowDialog();

            if (result.HasValue && result.Value)
            {
                ThreadManager executeBatchTool = new ThreadManager(ThreadEnum.SingleWorker);
                executeBatchTool.Execute = (s, e) => { StartBatchTool(batchInfo); };
                executeBatchTool.Start();
            }
        }

        /// <summary>
        /// Builds and starts the three pipeline threads, then returns without waiting for them. An
        /// exception during setup, such as from the activity list request, is swallowed by the
        /// empty catch, so nothing starts and nothing is reported.
        /// </summary>
        private static void StartBatchTool(ScreenshotBatchInfo batchInfo)
        {
            try
            {
                #region Set up the activities queue

                // StartId and Range from the dialog select which activities the service returns.
                // Each returned activity becomes one unit of work through the whole pipeline.
                List<ActivityInfo> activities = ServiceManager.RequestActivityList(batchInfo.StartId, batchInfo.Range);
                Queue<ActivityInfo> activityQueue = new Queue<ActivityInfo>(activities);
                // Downloaded zip archives paired with their activity id. The download and
                // screenshot threads share this queue and lock it around enqueue and dequeue.
                Queue<Tuple<int, MemoryStream>> activityDownloads = new Queue<Tuple<int, MemoryStream>>();
                // Holds (activity id, screenshot, thumbnail) triples waiting for the upload
                // thread.
                Queue<Tuple<int, MemoryStream, MemoryStream>> screenShots = new Queue<Tuple<int, MemoryStream, MemoryStream>>();

                EventWaitHandle waitForOneActivityToBeDownloaded = new EventWaitHandle(false, EventResetMode.ManualReset);
                // Starts signalled so the downloader begins at once. The downloader resets it when
                // more than ten archives are queued, and the screenshot thread sets it again once
                // the count drops below ten. For example, after the 11th enqueue the downloader
                // blocks until two dequeues bring the count to 9.
                EventWaitHandle waitForLessThanTenActivitiesInTheQueue = new EventWaitHandle(true, EventResetMode.ManualReset);
                #endregion
                
                #region We will use one thread to pre-download all activities
                ThreadManager preDownloadThread = new ThreadManager(ThreadEnum.SingleWorker, repeats: 1, protection: ThreadProtectionEnum.Application);

                // Written by the downloader and read by the screenshot loop condition, both under
                // the activityDownloads lock. The screenshot loop therefore ends only when
                // downloading is finished and the queue is empty.
                bool downloadCompleted = false;
                preDownloadThread.Execute = (s, e) =>
                {
                    // Only this thread touches activityQueue, so it has no lock.
                    while (activityQueue.Count > 0)
                    {
                        waitForLessThanTenActivitiesInTheQueue.WaitOne();

                        ActivityInfo nextActivity = activityQueue.Dequeue();
                        // Each download completes before the next starts, so archives are queued
                        // in activity-list order.
                        MemoryStream zipArchive = StartDownloadingActivity(nextActivity.ActivityUrl);
                        Tuple<int, MemoryStream> downloadInfo = Tuple.Create(nextActivity.ActivityId, zipArchive);
                        lock (activityDownloads)
                            activityDownloads.Enqueue(downloadInfo);

                        waitForOneActivityToBeDownloaded.Set();

                        lock (activityDownloads)
                            if (activityDownloads.Count > 10)
                                waitForLessThanTenActivitiesInTheQueue.Reset();
                    }

                    // Setting the flag under the lock means downloadsRemain sees the empty queue
                    // and the finished flag together.
                    lock (activityDownloads)
                        downloadCompleted = true;
                };
                preDownloadThread.Start();
                
                #endregion

                #region We will use one thread for screanshots
                ThreadManager screenshotThread = new ThreadManager(ThreadEnum.SingleWorker, repeats: 1, protection: ThreadProtectionEnum.Application);

                
                bool screenshotsFinished = false;
                // Starts signalled so the uploader's first pass checks the queue instead of
                // blocking. The uploader resets it only when it finds nothing to do, and the Set
                // after the screenshot loop wakes it for its final check.
                EventWaitHandle waitForScreenshotsToBeInTheQueue = new EventWaitHandle(true, EventResetMode.ManualReset);
                // Auto-reset, so each Set from the dispatched open releases one WaitOne below and
                // then clears itself for the next document.
                EventWaitHandle waitForDocumentToBeOpen = new EventWaitHandle(false, EventResetMode.AutoReset);
                
                screenshotThread.Execute = (s, e) =>
                    {
                        // While the downloader is still running, the loop keeps polling even when
                        // nothing is queued. In that case the else branch only resets the open
                        // handle and the loop spins again without blocking.
                        Func<bool> downloadsRemain = () => { lock (activityDownloads) return activityDownloads.Count > 0 || !downloadCompleted; };
                        while (downloadsRemain())
                        {
                            if (activityDownloads.Count > 0)
                            {
                                Tuple<int, MemoryStream> currentDownload;
                                lock (activityDownloads)
                                    currentDownload = activityDownloads.Dequeue();

                                WordwallDocument document = null;

                                // Documents are opened on the main thread through this dispatch,
                                // and this worker blocks on waitForDocumentToBeOpen until the open
                                // has run.
                                ThreadManager openDocumentThread = new ThreadManager(ThreadEnum.DispatchToMain, repeats: 1, protection: ThreadProtectionEnum.Application);

                                openDocumentThread.Execute += (s2, e2) =>
                                {
                                    // Both paths set the handle. A failed open leaves document
                                    // null but still releases the waiting worker.
                                    try
                                    {
                                        document = OpenActivity(currentDownload.Item2);
                                        waitForDocumentToBeOpen.Set();
                                    }
                                    catch (Exception)
                                    {
                                        waitForDocumentToBeOpen.Set();
                                    }
                                };
                                openDocumentThread.Start();

                                waitForDocumentToBeOpen.WaitOne();
                                
                                MemoryStream screenshot = null;
                                MemoryStream thumbnail = null;
                                
                                // If the document is null, or the screenshot call leaves either
                                // stream null, nothing is queued and that activity is not
                                // uploaded.
                                if (document != null)
                                    ScreenshotManager.GetScreenshot(document, out screenshot, out thumbnail, new Size(1024.0, 768.0), ScreenshotTypeEnum.Screenshot, 0.0);
                                
                                if (screenshot != null && thumbnail != null)
                                {
                                    Tuple<int, MemoryStream, MemoryStream> screenshotAndThumbnail = Tuple.Create(currentDownload.Item1, screenshot, thumbnail);
                                    lock (screenShots)
                                    {
                                        screenShots.Enqueue(screenshotAndThumbnail);

                                        waitForScreenshotsToBeInTheQueue.Set();
                                    }
                                }

                                // Reopens the downloader's gate once fewer than ten archives
                                // remain. This check runs whether or not a screenshot was
                                // produced.
                                lock (activityDownloads)
                                    if (activityDownloads.Count < 10)
                                        waitForLessThanTenActivitiesInTheQueue.Set();
                            }
                            else
                                waitForDocumentToBeOpen.Reset();
                        }

                        // The flag and the final Set happen under the screenShots lock, so the
                        // uploader sees the finished state together with the final queue contents.
                        lock (screenShots)
                        {
                            screenshotsFinished = true;
                            waitForScreenshotsToBeInTheQueue.Set();
                        }
                    };

                screenshotThread.Start();
                #endregion

                #region We will use one thread for uploads
                ThreadManager screenshotUploadThread = new ThreadManager(ThreadEnum.SingleWorker, repeats: 1, protection: ThreadProtectionEnum.Application);
                screenshotUploadThread.Execute = (s, e) =>
                    {
                        Func<bool> screenshotsRemain = () => { lock (screenShots) return screenShots.Count > 0 || !screenshotsFinished; };
                        while (screenshotsRemain())
                        {
                            // Returns immediately while the handle is signalled, and blocks only
                            // after the else branch has reset it.
                            waitForScreenshotsToBeInTheQueue.WaitOne();
                            
                            if (screenShots.Count > 0)
                            {
                                Tuple<int, MemoryStream, MemoryStream> screenshot;
                                lock (screenShots)
                                    screenshot = screenShots.Dequeue();
                                int id = screenshot.Item1;
                                MemoryStream screenshotImage = screenshot.Item2;
                                MemoryStream thumbnailImage = screenshot.Item3;

                                if (screenshotImage != null && thumbnailImage != null)
                                    ServiceManager.RequestActivityUploadScreenshotAndThumbnail(id, screenshotImage, thumbnailImage);
                            }
                            else
                                lock (screenShots)
                                    if (screenShots.Count == 0 && !screenshotsFinished)
                                        waitForScreenshotsToBeInTheQueue.Reset();

                        }
                    };
                screenshotUploadThread.Start();

                #endregion


            }
            catch (Exception)
            { 
            }
        }

        /// <summary>
        /// Returns the archive stream fetched from the service. It runs on the downloader thread.
        /// </summary>
        private static MemoryStream StartDownloadingActivity(string activityUrl)
        {
            MemoryStream memoryStream = ServiceManager.DownloadActivity(activityUrl);

            return memoryStream;
        }

        /// <summary>
        /// Runs on the main thread through the dispatch. The archive stream is closed after
        /// OnFileOpen returns, because the pipeline does not read it again.
        /// </summary>
        private static WordwallDocument OpenActivity(MemoryStream activity)
        {
            WordwallDocument document = DocumentManager.OnFileOpen(activity);
            activity.Close();

            return document;
        }
    }
}
