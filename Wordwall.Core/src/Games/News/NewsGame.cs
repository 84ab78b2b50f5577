/*
 * Abstract base for news games. It owns one feed item collection per game, created in the
 * constructor and open to subclasses, and registers text feed logging, webfeed submit and request
 * behaviours, and an optional timer set to continue on page change.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.Response.Webfeed.Request;
using MILATOR.Wordwall.Core.Behaviours.Response.Webfeed.Submit;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed;
using MILATOR.Wordwall.Core.Behaviours.Timer;

namespace MILATOR.Wordwall.Core.Games.News
{
    internal abstract class NewsGame : WordwallGame
    {
        protected readonly FeedItemCollection feedCollection;

        protected NewsGame()
        {
            feedCollection = new FeedItemCollection();
        }

        protected override void InitializeBehaviours()
        {
            var logBehaviour = new TextFeedLogBehaviour();
            AddBehaviour(logBehaviour);
            // The submit behaviour receives the same log behaviour instance registered just above,
            // together with the shared feed collection and the value 300.
            AddBehaviour(new WebfeedSubmitBehaviour(logBehaviour, feedCollection, 300));
            AddBehaviour(new WebfeedRequestBehaviour());
            AddBehaviour(new OptionalTimerBehaviour(TimerOnPageChangeEnum.Continue));
        }
    }
}
