/*
 * Restarts every object in the view model that implements IRestartableObjectData, sending an
 * update for each one. It then resets the zoom, refreshes the toolbar and re-arranges the panel
 * with animation. Restart is allowed once any such object reports that a restart is available.
 */
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Tool.Restart
{
    internal class RestartableRestartToolBehaviour : RestartToolBehaviour
    {
        public override void Run()
        {
            Game.InvokeObjectEventSound(SoundEnum.GameRestart);
            var objects = Game.ViewModel.GetAllObjects();
            // Objects that don't implement the interface are skipped without any update event.
            foreach (var obj in objects)
            {
                var r = obj as IRestartableObjectData;
                if(r != null)
                {
                    r.Restart();
                    Game.InvokeObjectEventUpdate(obj);
                }
            }
            Game.InvokeObjectEventZoom();
            Game.InvokeGameEventUpdateToolbar();
            Game.InvokePanelEventArrange(AnimationEnum.Animated);
        }

        /// <summary>
        /// Returns true at the first restartable object with a restart available. If there are no
        /// objects, or none are restartable, the result is false.
        /// </summary>
        public override bool IsRestartAllowed()
        {
            var objects = Game.ViewModel.GetAllObjects();
            foreach (var obj in objects)
            {
                var r = obj as IRestartableObjectData;
                if (r != null)
                {
                    if (r.IsRestartAvailable)
                        return true;
                }
            }

            return false;
        }
    }
}
