/*
 * Wraps a build behaviour together with a build context and an object panel behaviour, and exposes
 * all three through read-only properties. Build passes its theme capabilities and page index
 * straight to the wrapped behaviour. The context and the panel behaviour are only carried along
 * for callers to read.
 */
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Build
{
    internal class BuildBehaviourDecorator
    {
        private readonly IBuildBehaviour buildBehaviour;
        private readonly BuildContextEnum context;
        private readonly IObjectPanelBehaviour objectPanelBehaviour;
        public BuildBehaviourDecorator(IBuildBehaviour buildBehaviour, BuildContextEnum context, IObjectPanelBehaviour objectPanelBehaviour)
        {
            this.buildBehaviour = buildBehaviour;
            this.context = context;
            this.objectPanelBehaviour = objectPanelBehaviour;
        }
        public IBuildBehaviour BuildBehaviour
        {
            get { return buildBehaviour; }
        }
        public IObjectPanelBehaviour ObjectPanelBehaviour
        {
            get { return objectPanelBehaviour; }
        }
        public BuildContextEnum Context
        {
            get { return context; }
        }
        #region IBuildBehaviour Members
        /// <summary>
        /// Adds nothing of its own: the same arguments go through in the same order, with no check
        /// of the context.
        /// </summary>
        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            buildBehaviour.Build(themeCapabilities, pageIndex);
        }
        #endregion
    }
}
